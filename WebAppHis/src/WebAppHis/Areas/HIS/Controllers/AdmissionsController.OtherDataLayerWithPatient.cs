/*
 * Saves an admission together with its patient record in one request and then forwards the result
 * to insurer-specific controllers. First it resolves the patient from the posted id or from the
 * logged-in employee's person, and looks up that patient's default Iranian and bank insurers. For
 * an existing admission it loads the current service events through cuAdmissionForServiceEvent. It
 * then normalises the referral fields and calls _upsertServiceEvent before cuPatient, stopping
 * with BadRequest at the first failure. When an emergency insurer and a saved service event are
 * present, it sends the event to the matching detective method(s), logs, and returns the bound
 * admission id.
 */
using Coravel;
using Data;
using Entities.HIS;
using Entities.Identity;
using Entities.LocationsEntities;
using Entities.PersonnelAndEmployment;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.EntityFrameworkCore;
using ScanDoc;
using Service;
using Service.BmiHealthService;
using Service.Exceptions;
using Service.HealthCareServices;
using Service.IhioService;
using Service.IhioService.SubscriptionResponse;
using Service.PersonService;
using ViewModels.Reports;

namespace WebAppHis.Areas.HIS.Controllers
{
    #region actions
    public partial class AdmissionsController : BaseHisController
    {
        /// <summary>
        /// ** تمامی استعلاماتی که نیاز به ورودی دارند
        /// باید نام پارامتر متغیر ورودی آنها برابر با مقدار عنصر ارسال شده باشد **
        /// </summary>
        #region Add Admission
        public async Task<IActionResult> AdmissionWithPatient(ViewModels.HIS.AdmissionWithPatientViewModel vm, int locationid, CancellationToken cancellationToken)
        {
            // Stays null when neither lookup below finds a row; later steps treat null as a new
            // patient (delegate dating, empty app info).
            Patient? patient = null;
            // One service instance over the controller's context, reused for the current employee,
            // the insurer list and every log entry.
            BaseHisService hisService = new(context);
            var employee = await hisService.GetCurrentEmployee();
            var insurers = await hisService.GetInsurer();
            // An explicit PatientId above zero wins; otherwise the patient linked to the current
            // employee's PersonId is used, and SingleOrDefaultAsync throws if two patients share
            // that PersonId.
            if (vm.PatientInfo.PatientId > 0)
            {
                patient = await context.Patients.FindAsync(vm.PatientInfo.PatientId);
            }
            else if (employee.PersonId > 0)
            {
                patient = await context.Patients.SingleOrDefaultAsync(p => p.PersonId == employee.PersonId);
            }
            // Both stay null without a patient or without a warehouseitemid match; SingleOrDefault
            // throws if the insurer list holds the same id twice.
            ViewModels.HIS.HisAdmin.InsurerInfo? iraninsurance = null;
            ViewModels.HIS.HisAdmin.InsurerInfo? bankinsurance = null;
            if (patient is not null)
            {
                iraninsurance = insurers.SingleOrDefault(p => p.warehouseitemid == patient.DefaultIranianInsuranceId);
                bankinsurance = insurers.SingleOrDefault(p => p.warehouseitemid == patient.DefaultBankInsuranceId);
            }
            //if delegate
            if (patient == null)
            {
                // Only reached without a patient; the employee's personnel row decides whether
                // care dates get defaults.
                var personnel = await context.Personals.Where(p => p.PersonId == employee.PersonId).FirstOrDefaultAsync();
                bool isdelegate = false;
                if (personnel != null)
                {
                    // Either the representative or the Delegate employment type counts as a
                    // delegate.
                    if (personnel.EmploymentType == EmploymentType.representative || personnel.EmploymentType == EmploymentType.Delegate)
                    {
                        isdelegate = true;
                    }
                }
                if (isdelegate)
                {
                    // Issuance is today and expiry is the same day two years on, both formatted
                    // with ToFaDate, and they overwrite whatever was posted.
                    vm.PatientCareInfo.IssuanceDate = DateTime.Now.ToFaDate();
                    vm.PatientCareInfo.ExpiryDate = DateTime.Now.AddYears(2).ToFaDate();
                }
            }
            #region Load Serviceevent  
            // Starting with an empty list lets the later FirstOrDefault calls yield null instead
            // of failing when there is no admission id.
            ViewModels.HIS.ServiceEventViewmodel serviceEventviewmodel = new();
            serviceEventviewmodel.ServiceEvents = new List<Entities.HIS.ServiceEvent>();
            // Existing admissions only; a new admission skips straight to field normalisation with
            // no loaded events.
            if (vm.AdmissionInfo.AdmissionId != null)
            {
                // CancelreferralId is the newest SendTo row for this admission by _CreationDate,
                // or null if none exists; this query runs synchronously.
                ViewModels.HIS.AdmissionForServiceEventviewmodel entity = new()
                {
                    AdmissionId = vm.AdmissionInfo.AdmissionId,
                    CancelreferralId = context.SendTos
                        .OrderByDescending(p => p._CreationDate)
                        .FirstOrDefault(p => p.AdmissionId == vm.AdmissionInfo.AdmissionId)?.SendToId,
                    DoctorEmployeeId = vm.AdmissionInfo.DoctorEmployeeId,
                    InsurerId = vm.AdmissionInfo.InsurerIrId,
                    IsEmergency = false,
                    LocationId = vm.AdmissionInfo.LocationId,
                    CostCenterId = vm.AdmissionInfo.CostCenterId
                };
                // The listing below runs only if the returned tuple carries a non-null
                // serviceEvent.
                var serviceEvent = await cuAdmissionForServiceEvent(entity, vm.AdmissionInfo.AdmissionId);
                if (serviceEvent.serviceEvent != null)
                {
                    // Loads the admission's non-deleted events with MasterServices included,
                    // synchronously.
                    var serviceEvents = context.ServiceEvents
                        .Include(p => p.MasterServices)
                        .Where(p => p.AdmissionId == vm.AdmissionInfo.AdmissionId && p.IsDeleted == false)
                        .ToList();
                    foreach (var item in serviceEvents)
                    {
                        // Events without a MasterServices row are dropped; the IsDeleted test
                        // repeats the query filter.
                        if (item.MasterServices is not null && item.IsDeleted != true)
                        {
                            // Copies the listed fields into fresh objects, sharing the same
                            // MasterServices reference; fields not listed keep their defaults.
                            serviceEventviewmodel.ServiceEvents.Add(
                                    new Entities.HIS.ServiceEvent
                                    {
                                        ServiceEventId = item.ServiceEventId,
                                        CreationDate = item.CreationDate,
                                        CreatorEmployeeId = item.CreatorEmployeeId,
                                        Deductible = item.Deductible,
                                        DoctorEmployeeId = item.DoctorEmployeeId,
                                        DoctorInsurerCostFee = item.DoctorInsurerCostFee,
                                        DoctorPatientCostFee = item.DoctorPatientCostFee,
                                        EventDate = item.EventDate,
                                        PatientTariff = item.PatientTariff,
                                        InscostFee = item.InscostFee,
                                        IsDeleted = item.IsDeleted,
                                        MasterServices = item.MasterServices,
                                        MasterServiceId = item.MasterServiceId,
                                        SupplementraryFee = item.SupplementraryFee,
                                        InstitutionDeductible = item.InstitutionDeductible,
                                        InstitutionPayment = item.InstitutionPayment,
                                        Tariff = item.Tariff,
                                        VideoAddress = item.VideoAddress,
                                        PictureAddress = item.PictureAddress,
                                        LastModifiedDate = item.LastModifiedDate,
                                        LastModifierEmployeeId = item.LastModifierEmployeeId,
                                    }
                                );
                            // Exact, case-sensitive path comparison, so the log entry is written
                            // only when this action serves that route.
                            if (Request.Path.ToString() == "/HIS/Admissions/FinalAdmission")
                            {
                                hisService.AddInfoLog($"delete ServiceEvent | شناسه: {item.ServiceEventId} | شرح خدمت:{item.MasterServices.Name} ");
                            }

                        }
                    }
                }
            }
            #endregion

            // ??= keeps any flat id already posted and falls back to the nested info objects;
            // those nested objects must be non-null whenever the flat value is null, or
            // dereferencing them throws.
            vm.AdmissionInfo.DoctorEmployeeId ??= vm.AdmissionInfo.DoctorInfo.Id;
            vm.AdmissionInfo.InsurerIrId ??= vm.AdmissionInfo.InsurerIranInfo.Id;
            vm.AdmissionInfo.InsurerIrccId ??= vm.AdmissionInfo.InsurerIranInfo.CostCenterId;
            vm.AdmissionInfo.InsurerIrTypeId ??= vm.AdmissionInfo.InsurerIranInfo.TypeId;
            vm.AdmissionInfo.InsurerIbId ??= vm.AdmissionInfo.InsurerBankInfo.Id;
            vm.AdmissionInfo.InsurerIbccId ??= vm.AdmissionInfo.InsurerBankInfo.CostCenterId;
            ViewModels.HIS.R4ForwardDoctorInfo? R4info = null;

            // Anything other than true clears the referral block, and IsReferenceToed itself
            // becomes null, so a posted false is stored as null.
            if (vm.AdmissionInfo.IsReferenceToed != true)
            {
                vm.AdmissionInfo.EmDate = null;
                vm.AdmissionInfo.EmDescription = null;
                vm.AdmissionInfo.EmUrgency = null;
                vm.AdmissionInfo.EmpUnit = null;
                vm.AdmissionInfo.HosName = null;
                vm.AdmissionInfo.IsReferenceToed = null;

            }
            // Because R4Date, R4Description and OrginEmployeeId are cleared first, R4info gets
            // null for those three fields. Its SourceDoctorId therefore always falls back to
            // DoctorEmployeeId. Example: doctor 12 with origin 7 gives SourceDoctorId 12 here.
            if (vm.AdmissionInfo.ReceiveType != true)
            {
                vm.AdmissionInfo.R4Date = null;
                vm.AdmissionInfo.R4Description = null;
                vm.AdmissionInfo.OrginEmployeeId = null;
                // ReferralId is the id of the first loaded service event, or null when none was
                // loaded.
                R4info = new ViewModels.HIS.R4ForwardDoctorInfo
                {
                    Id = vm.AdmissionInfo.DoctorEmployeeId,
                    InsurerId = vm.AdmissionInfo.InsurerIrId,
                    IsEmergency = false,
                    LocationId = vm.AdmissionInfo.LocationId,
                    ReferralId = serviceEventviewmodel.ServiceEvents.FirstOrDefault()?.ServiceEventId,
                    SourceDoctorId = vm.AdmissionInfo.OrginEmployeeId ?? vm.AdmissionInfo.DoctorEmployeeId,
                    R4Date = vm.AdmissionInfo.R4Date,
                    R4Description = vm.AdmissionInfo.R4Description
                };
                // Location details are copied only when the medical info and its R4LocationInfo
                // are both present.
                if (vm.PatientMedicalInfo?.R4LocationInfo != null)
                {
                    R4info.Category = vm.PatientMedicalInfo.R4LocationInfo.Category;
                    R4info.CostCenterId = vm.PatientMedicalInfo.R4LocationInfo.CostCenterId;
                    R4info.DoctorName = vm.PatientMedicalInfo.R4LocationInfo.DoctorName;
                    R4info.LocationName = vm.PatientMedicalInfo.R4LocationInfo.LocationName;
                    R4info.SEventDate = vm.PatientMedicalInfo.R4LocationInfo.SEventDate;
                }
            }
            #region _upsertServiceEvent
            // The admission is built from the normalised view model, so the nulls set above reach
            // storage; ServiceEventId links the first loaded event, if any.
            var upsertResults = await _upsertServiceEvent(
                new ViewModels.HIS.ServiceEventViewmodel()
                {
                    Admission = new Entities.HIS.Admission()
                    {
                        AdmissionReasonId = vm.AdmissionInfo.AdmissionReasonId,
                        CreatorEmployeeId = vm.AdmissionInfo.CreatorEmployeeId,
                        EmDate = vm.AdmissionInfo.EmDate,
                        EmDescription = vm.AdmissionInfo.EmDescription,
                        EmUrgency = vm.AdmissionInfo.EmUrgency,
                        EmpUnit = vm.AdmissionInfo.EmpUnit,
                        HosName = vm.AdmissionInfo.HosName,
                        IsCash = vm.AdmissionInfo.IsCash,
                        Description = vm.AdmissionInfo.Description,
                        IsReferenceToed = vm.AdmissionInfo.IsReferenceToed,
                        AdmissionId = vm.AdmissionInfo.AdmissionId,
                        ReceiveType = vm.AdmissionInfo.ReceiveType,
                        OrginEmployeeId = vm.AdmissionInfo.OrginEmployeeId,
                        LocationId = vm.AdmissionInfo.LocationId,
                        InsurerIrId = vm.AdmissionInfo.InsurerIrId,
                        InsurerBnId = vm.AdmissionInfo.InsurerIbId,
                        IRInsuranceNo = vm.AdmissionInfo.IRInsuranceNo,
                        BnInsuranceNo = vm.AdmissionInfo.BnInsuranceNo,
                        CostCenterId = vm.AdmissionInfo.CostCenterId,
                        DoctorEmployeeId = vm.AdmissionInfo.DoctorEmployeeId,
                        R4Date = vm.AdmissionInfo.R4Date,
                        AdmissionDate = vm.AdmissionInfo.AdmissionDate,
                        AdmissionTime = vm.AdmissionInfo.AdmissionTime,
                        AdmissionType = vm.AdmissionInfo.AdmissionType,
                        DischargeDate = vm.AdmissionInfo.DischargeDate,
                        DischargeResultId = vm.AdmissionInfo.DischargeResultId,
                        DischargeTime = vm.AdmissionInfo.DischargeTime,
                        DischargeTypeId = vm.AdmissionInfo.DischargeTypeId,
                        R4Description = vm.AdmissionInfo.R4Description,
                        ServiceEventId = serviceEventviewmodel.ServiceEvents.FirstOrDefault()?.ServiceEventId,
                    }
                }, locationid, null, false, false, false, R4info);
            // A failed upsert returns before the patient is touched; the message and
            // ModelStateErrors are joined with a newline.
            if (upsertResults.Success != true)
            {
                return BadRequest(upsertResults.Message + Environment.NewLine + ModelStateErrors);
            }
            #endregion
            #region cuPatient
            // Runs only after a successful admission upsert. Null sections are replaced with empty
            // objects, while the Eegh, care and stay sections pass through as posted. App info is
            // taken from the request only when an existing patient already has IrMobile; otherwise
            // an empty object is sent.
            var uploadResults = await cuPatient(new ViewModels.HIS.UpsertPatientVM()
            {
                GuarantorInfo = vm.GuarantorInfo ?? (new ViewModels.HIS.Guarantor()),
                PatientInfo = vm.PatientInfo,
                PatientAppInfo = patient != null && patient.IrMobile != null ? vm.PatientAppInfo : (new ViewModels.HIS.PatientAppVM()),
                PatientFeedbackInfo = vm.PatientFeedbackInfo ?? (new ViewModels.HIS.PatientFeedbackVM()),
                PatientHistoryInfo = vm.PatientHistoryInfo ?? (new ViewModels.HIS.PatientHistoryVM()),
                PatientMedicalInfo = vm.PatientMedicalInfo ?? (new ViewModels.HIS.PatientMedicalInfoVM()),
                PatientEeghInfo = vm.PatientEeghInfo,
                PatientCareInfo = vm.PatientCareInfo,
                PatientStayInfo = vm.PatientStayInfo,
            });
            // The admission upsert that already succeeded is not undone by this method when the
            // patient save fails.
            if (uploadResults.Success != true)
            {
                return BadRequest(uploadResults.Message + Environment.NewLine + ModelStateErrors);
            }
            #endregion

            #region ارسال درمانگاه به خدمات خاص
            //جهت ارسال به کنترلر بیمه ای
            if (vm.AdmissionInfo.DoctorEmployeeId != null && vm.AdmissionInfo.R4Date.HasValue
                && (iraninsurance?.isEmergency == true || bankinsurance?.isEmergency == true) &&
                upsertResults.FileName?.serviceEvent != null)
            {
                // Runs when a doctor and R4Date are set, either default insurer is flagged
                // emergency, and the upsert produced a service event. The casts need
                // DoctorEmployeeId non-null, which the condition ensures. sourceDoctor is the
                // origin doctor if set, else the admitting doctor.
                int sourceDoctor = (int)(vm.AdmissionInfo.OrginEmployeeId ?? vm.AdmissionInfo.DoctorEmployeeId);
                int doctor = (int)vm.AdmissionInfo.DoctorEmployeeId;
                // Takes the full name of the patient whose PersonId equals sourceDoctor, or null
                // when no such patient exists.
                string? sourceDoctorName = context.Patients
                       .Include(a => a.Person)
                       .SingleOrDefault(a => a.PersonId == sourceDoctor)?.Person.FullName;
                //کد نسخه تمدیدی
                #region نسخه تمدیدی
                if (upsertResults.FileName.admission.AdmissionReasonId == 3)
                {
                    // Reason 3 goes to the prenatal variant, which also receives the admission id,
                    // and every other reason goes to the clinic variant. Both need a Iranian
                    // insurer, so a bank-only emergency passes the outer test but sends nothing
                    // here. For the amount arguments, SelfCost true uses the first loaded event's
                    // Tariff, else the new event's Tariff. Otherwise the shareBime and score
                    // values are used, each defaulting to 0. Example: SelfCost true with no loaded
                    // events and a new tariff of 500000 passes 500000 in both slots.
                    if (iraninsurance != null) await SendToDetectiveControllerForPreNatalDoctor(
                        vm.AdmissionInfo.SelfCost,
                        vm.ServiceOrderInfo.WarehouseItemId,
                        (long?)vm.AdmissionInfo.DoctorEmployeeId,
                        sourceDoctor,
                        sourceDoctorName,
                        doctor,
                        iraninsurance?.insurerCode,
                        iraninsurance?.centrallCode,
                        (long)vm.AdmissionInfo.InsurerIrId,
                        iraninsurance?.shareBime,
                        (vm.AdmissionInfo.SelfCost ?? false) ? serviceEventviewmodel.ServiceEvents.FirstOrDefault()?.Tariff ?? upsertResults.FileName.serviceEvent.Tariff : iraninsurance?.shareBime ?? 0,
                        (long)upsertResults.FileName.admission.AdmissionId,
                        (long)upsertResults.FileName.serviceEvent.ServiceEventId,
                        (vm.AdmissionInfo.SelfCost ?? false) ? serviceEventviewmodel.ServiceEvents.FirstOrDefault()?.Tariff ?? upsertResults.FileName.serviceEvent.Tariff : iraninsurance?.score ?? 0,
                        cancellationToken);
                }
                else
                {
                    // Unlike the prenatal call, this passes OrginEmployeeId directly, so it may be
                    // null, together with a literal true and no admission id.
                    if (iraninsurance != null)
                    {
                        await SendToDetectiveControllerForClinicDoctor(vm.AdmissionInfo.SelfCost, vm.ServiceOrderInfo.WarehouseItemId,
                        true,
                        vm.AdmissionInfo.DoctorEmployeeId,
                        vm.AdmissionInfo.OrginEmployeeId,
                        sourceDoctorName,
                        doctor,
                        iraninsurance?.insurerCode,
                        iraninsurance?.centrallCode,
                        (long)vm.AdmissionInfo.InsurerIrId,
                        iraninsurance?.shareBime,
                        (vm.AdmissionInfo.SelfCost ?? false) ? serviceEventviewmodel.ServiceEvents.FirstOrDefault()?.Tariff ?? upsertResults.FileName.serviceEvent.Tariff : iraninsurance?.shareBime ?? 0,
                        (long)upsertResults.FileName.serviceEvent.ServiceEventId,
                        (vm.AdmissionInfo.SelfCost ?? false) ? serviceEventviewmodel.ServiceEvents.FirstOrDefault()?.Tariff ?? upsertResults.FileName.serviceEvent.Tariff : iraninsurance?.score ?? 0,
                        cancellationToken);
                    }
                }
                #endregion
            }
            //جهت ارسال به کنترلر آزاد
            if (vm.AdmissionInfo.DoctorEmployeeId != null && vm.AdmissionInfo.OrginEmployeeId != null && vm.AdmissionInfo.InsurerIbId != null &&
                (bankinsurance?.isEmergency == true) && upsertResults.FileName?.serviceEvent != null)
            {
                // A separate, independent check: it needs an origin doctor, a bank insurer id and
                // an emergency bank insurer, and skips reason 3. When both insurers are
                // emergencies, the block above and this one can both send. The amount follows the
                // same SelfCost rule, using the bank insurer's score.
                if (vm.AdmissionInfo.AdmissionReasonId != 3)
                {
                    await SendToDetectiveController(vm.AdmissionInfo.SelfCost, vm.ServiceOrderInfo.WarehouseItemId, (long)vm.AdmissionInfo.DoctorEmployeeId,
                         bankinsurance?.insurerCode, bankinsurance?.centrallCode,
                           (long)vm.AdmissionInfo.InsurerIbId, bankinsurance?.shareBime,
                          null, (long)upsertResults.FileName.admission.AdmissionId, (long)upsertResults.FileName.serviceEvent.ServiceEventId,
                            (vm.AdmissionInfo.SelfCost ?? false) ? serviceEventviewmodel.ServiceEvents.FirstOrDefault()?.Tariff ?? upsertResults.FileName.serviceEvent.Tariff : bankinsurance?.score ?? 0,
                         cancellationToken);
                }
            }
            #endregion


            // Both entries use the ids as bound from the request, not the ids returned by the
            // upsert.
            hisService.AddInfoLog($"AdmissionWithPatient updated | AdmissionId: {vm.AdmissionInfo.AdmissionId} | PatientId: {vm.PatientInfo.PatientId} ");
            hisService.AddInfoLog($"PatientInfo: AdmissionId: {vm.AdmissionInfo.AdmissionId} | PatientId: {vm.PatientInfo.PatientId}");

            // Returns the admission id from the view model, not
            // upsertResults.FileName.admission.AdmissionId.
            return Ok(new { id = vm.AdmissionInfo.AdmissionId });
        }
        #endregion
    }
    #endregion
}

/*
 * Admits a patient together with one initial service from a posted form. It validates the input,
 * finds the patient by national code or builds a new one, builds an Admission with insurer
 * percentages and a turn number, and prices one ServiceEvent. When either insurer has an active
 * basic-insurance web service, a Rasa coverage call can change how the service's cost is split
 * between the insurers and the patient, and the cost is then registered with Rasa; if coverage is
 * refused, the insurer falls back to id 1 and the service is priced again. The admission, the
 * patient changes and the service events are saved in one SaveChangesAsync call. Invalid input
 * instead refills every dropdown and location flag and redisplays the same partial view.
 */
using System.Linq;
using Entities.HealthCareEntity;
using ViewModels.HIS.DataTableModels;
using ViewModels.InitialBiographyViewModels;
using Common.Utilities.Filters;
using Service.HealthCareServices;
using ViewModels.HealthCareServiceViewModels;
using ViewModels.HealthCareServiceViewModels.RasaViewmodel;
using Microsoft.Extensions.Localization;
using Service.AdmissionService;
using Parbad.Gateway.ParbadVirtual;
using Parbad;
using Service.HisAdmissionUpdaterService;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Entities.HIS;
using Entities.LocationsEntities;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;
using Common.Utilities;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {


        #region New Aldavo Methods


        /// <summary>
        /// Every path returns the _CreateWithServiceAldavo partial view, never a redirect. Success
        /// or failure is reported only through TempData["notification"] and ModelState.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Create(AdmissionWithPatientViewModel vm, int locationid, CancellationToken cancellationToken)
        {
            // A mismatch between the posted model location and the locationid argument only adds a
            // model error. Processing continues, but the IsValid check below then sends the
            // request down the dropdown-refill path, so nothing is saved.
            if (vm.LocationId != locationid) ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");
            var parentLocationId = GetParentLocationIdFromSession();
            Entities.HIS.Patient patient = new Entities.HIS.Patient();

            // Picking the same insurer in both slots turns the second into insurer id 1. For
            // example, InsurerID 5 and InsurerID2 5 become 5 and 1.
            if (vm.InsurerID == vm.InsurerID2)
                vm.InsurerID2 = 1;

            // With a national code, FirstOrDefaultAsync either returns the stored patient or null,
            // and null leads to a new patient being created further down. Without a national code,
            // patient keeps the fresh Patient with Id 0, which also leads to creation.
            if (!string.IsNullOrEmpty(vm.NationalCode))
            {
                patient = await _context.Patients.Where(w => w.NationalCode == vm.NationalCode).FirstOrDefaultAsync();
                // No stored patient means a new one will be built, so the PatientID validation
                // error is dropped.
                if (patient == null)
                    ModelState.Remove("PatientID");
                else
                {
                    // A stored patient whose Id differs from the posted id adds a model error, so
                    // the admission is not saved.
                    if (patient.Id != vm.patientID)
                    {
                        ModelState.AddModelError("", "شناسه بیمار و کد ملی هم خوانی ندارد. بیمار شناسایی نشد");
                        vm.PatientId = 0;


                    }

                    // For a known patient these demographic and service fields are taken out of
                    // validation, so the form can pass without them.
                    ModelState.Remove("FirstName");
                    ModelState.Remove("LastName");
                    ModelState.Remove("FatherName");
                    ModelState.Remove("PhoneNumber");
                    ModelState.Remove("Gender");
                    ModelState.Remove("EducationLevel");
                    ModelState.Remove("PersonJob");
                    ModelState.Remove("Address");
                    ModelState.Remove("MasterServiceId");
                    ModelState.Remove("Qty");
                }
            }
            // These three fields are dropped from validation on every request, whether or not the
            // patient is known.
            ModelState.Remove("PersianVisitDate");
            ModelState.Remove("ReasonID");
            ModelState.Remove("PersianInsurerValidityDate");

            if (ModelState.IsValid)
            {
                try
                {
                    // The second insurer defaults to 1 before GetInsurerInfo runs, so the lookup
                    // receives a nonzero id. If the lookup returns nothing, the method stops here
                    // without saving.
                    if (vm.InsurerID2 == 0)
                        vm.InsurerID2 = 1;
                    var insurer = await GetInsurerInfo(parentLocationId, vm.InsurerID, vm.InsurerID2, cancellationToken);
                    if (!insurer.Any())
                    {
                        ModelState.AddModelError("", "خطا در خواندن اطلاعات پذیرش بیمار. مجددا ویرایش انجام دهید.");
                        return PartialView("_CreateWithServiceAldavo", vm);
                    }

                    // The turn number depends on both the location and the doctor, and it is taken
                    // before the admission is built.
                    var turnNo = await GetTurnNo(vm.LocationId, vm.DoctorId);

                    // Zero insurer ids and a zero doctor id are stored as 1. A national code of
                    // ten zeros also forces both insurer ids to 1. DateIn and VisitDate both take
                    // the server's local time.
                    Entities.HIS.Admission admission = new Entities.HIS.Admission
                    {
                        AdmissionType = vm.AdmissionType,
                        UnknownPatientName = vm.UnknownPatientName,
                        DateIn = DateTime.Now,
                        InsurerID = vm.NationalCode == "0000000000" ? 1 : vm.InsurerID == 0 ? 1 : vm.InsurerID,
                        InsuranceNo = vm.InsuranceNo,
                        InsurerID2 = vm.NationalCode == "0000000000" ? 1 : vm.InsurerID2 == 0 ? 1 : vm.InsurerID2,
                        DoctorID = vm.DoctorId == 0 ? 1 : vm.DoctorId,
                        VisitDate = DateTime.Now,
                        LocationID = vm.LocationId,
                        ProviderID = vm.ProviderId,
                        ProviderID2 = vm.ProviderId2,
                        DischargeType = DischargeType.Continue,
                        TurnNo = turnNo,
                        InitialBiography = vm.InitialBiography,
                        PatientAccompanyName = vm.PatientAccompanyName,
                        PatientAccompanyPhoneNumber = vm.PatientAccompanyPhoneNumber,
                        PrescriptionCode = vm.PersonCode,

                    };

                    // Each insurer record is picked by id from the list fetched above. The second
                    // one uses the id as it stands after the defaulting above.
                    InsurerInfo? insurerInfo1 = insurer?.FirstOrDefault(f => f.Id == vm.InsurerID);
                    InsurerInfo? insurerInfo2 = insurer?.FirstOrDefault(f => f.Id == vm.InsurerID2);

                    // IsOtherSickness is true when the first insurer's type is
                    // BasicInsuranceInsuredFund or AllInsurance.
                    bool IsOtherSickness = insurerInfo1.InsurerType == InsurerType.BasicInsuranceInsuredFund || insurerInfo1.InsurerType == InsurerType.AllInsurance;

                    // For a multi-value insurer, or one of those two types, a posted percent of 0
                    // falls back to OutPatientPercentage; otherwise the posted value is kept. For
                    // example, posted 0 with OutPatientPercentage 70 gives 70, and posted 90 gives
                    // 90. Any other first insurer gets a null percent.
                    if (insurerInfo1?.MultiValue == true)
                    {
                        admission.Insurer1Percent = vm.Insurer1Percent == 0 ? insurerInfo1?.OutPatientPercentage : vm.Insurer1Percent;
                    }
                    else if (IsOtherSickness)
                    {
                        admission.Insurer1Percent = vm.Insurer1Percent == 0 ? insurerInfo1?.OutPatientPercentage : vm.Insurer1Percent;
                    }
                    else admission.Insurer1Percent = null;

                    bool IsOtherSickness2 = insurerInfo2.InsurerType == InsurerType.BasicInsuranceInsuredFund || insurerInfo2.InsurerType == InsurerType.AllInsurance;

                    // The second insurer keeps a posted nonzero percent only when it is
                    // MultiValue. Otherwise it always takes its OutPatientPercentage.
                    if (insurerInfo2?.MultiValue == true)
                        admission.Insurer2Percent = vm.Insurer2Percent == 0 ? insurerInfo2?.OutPatientPercentage : vm.Insurer2Percent;
                    else admission.Insurer2Percent = insurerInfo2?.OutPatientPercentage;

                    // A known patient is linked by id, and unless the national code is ten zeros,
                    // the stored details are overwritten from the form. The first and last name
                    // change only when the user has the HIS/Patients/Edit permission; the other
                    // fields change regardless.
                    if (patient is not null && patient.Id != 0)
                    {
                        admission.PatientID = patient.Id;
                        if (vm.NationalCode != "0000000000")
                        {
                            if (_security.CanCurrentUserAccess("HIS", "Patients", "Edit"))
                            {
                                patient.FirstName = vm.FirstName;
                                patient.LastName = vm.LastName;
                            }

                            patient.FatherName = vm.FatherName;
                            patient.IsIsargar = vm.IsIsargar;
                            patient.Address = vm.Address;
                            patient.PersonJob = vm.PersonJob;
                            // When the Shamsi-to-Gregorian conversion yields null, the birth date
                            // is set to today.
                            patient.BirthDate = vm.PersianBirthDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                            patient.MaritalStatus = vm.MaritalStatus;
                            patient.PhoneNumber = vm.PhoneNumber;
                            patient.EducationLevel = vm.EducationLevel;
                            patient.Gender = vm.Gender;
                            // A family relation of 0 is stored as 1.
                            patient.FamillyRelationId = vm.FamilyRelationId == 0 ? 1 : vm.FamilyRelationId;
                            patient.JanbazPercent = vm.JanbazPercent;
                            patient.LastInsurerId = vm.InsurerID;
                            patient.AlzheimerType = vm.AlzheimerType;
                            patient.DependenceToHelp = vm.DependenceToHelp;
                            patient.WorkPlace = vm.WorkPlace;
                            patient.SHIssue = vm.SHIssue;
                            patient.LastInsuranceNo1 = vm.InsuranceNo;
                            patient.LastInsuranceNo2 = vm.InsuranceNo2;

                            // Update only marks the patient as modified. The change is written by
                            // the same SaveChangesAsync that inserts the admission.
                            _context.Patients.Update(patient);


                        }
                    }
                    else
                    {
                        // The new patient is attached through the navigation property, so EF
                        // inserts it together with the admission and fills in the foreign key when
                        // saving.
                        admission.Patients = await _patients.CreatePatientEntity(vm, parentLocationId, true);
                    }
                    if (vm.EnableSaveRelatedAdmissionInfo)
                    {
                        // Related admission information is only attached when the posted model
                        // carries this location flag.
                        admission.AdmissionInformations = InsertAdmissionInformations(vm);
                    }
                    if (vm.DisableDoctor)
                    {
                        // When doctors are disabled, the doctor id is forced to 1, even if one was
                        // chosen.
                        admission.DoctorID = 1;
                    }

                    // The pricing input uses the raw posted insurer ids. The second model below
                    // carries the admission's defaulted ids and the percentages computed above.
                    ServiceEventViewmodel serviceEventViewmodel = new()
                    {
                        AdmissionId = vm.AdmissionID,
                        MasterServiceId = vm.MasterServiceId,
                        IsDental = vm.IsDental,
                        DentalDirection = vm.DentalDirection,
                        InsurerId = vm.InsurerID,
                        InsurerId2 = vm.InsurerID2,
                        Qty = vm.Qty
                    };

                    AdmissionForServiceEventviewmodel admissionForServiceEventviewmodel = new()
                    {
                        NationalCode = vm.NationalCode,
                        InsurerId = admission.InsurerID ?? 1,
                        InsurerId2 = admission.InsurerID2 ?? 1,
                        VisitFamilyType = admission.VisitFamilyType,
                        InsurerType1 = insurerInfo1.InsurerType,
                        InsurerType2 = insurerInfo2.InsurerType,
                        Insurer1Percent = admission.Insurer1Percent ?? 0,
                        Insurer2Percent = admission.Insurer2Percent ?? 0,
                        VisitDate = admission.VisitDate,
                        InsertDate = admission.InsertDate
                    };

                    // A second insurer with id 3 and no percent is priced at 100 percent. For
                    // example, Insurer2Percent null becomes 0 and is then set to 100.
                    if (admissionForServiceEventviewmodel.Insurer2Percent == 0 && admissionForServiceEventviewmodel.InsurerId2 == 3)
                        admissionForServiceEventviewmodel.Insurer2Percent = 100;

                    // The priced event supplies the TotalAmount, FranchiseAmount, insurer share
                    // amounts and PayAmount that the Rasa steps read below.
                    var serviceEvent = await CreateServiceEventEntity(serviceEventViewmodel, admissionForServiceEventviewmodel);

                    // response collects Rasa text that is appended to the success notification.
                    // list holds the events that will be attached to the admission and starts with
                    // the first priced event.
                    string response = "";
                    List<ServiceEvent> list = new();
                    list.Add(serviceEvent);

                    // The Rasa path runs when either insurer has an active web service of type
                    // BasicInsurance. Otherwise the first priced event is saved unchanged.
                    if ((insurerInfo1?.WebServiceIsActive == true && insurerInfo1.InsuranceWebServiceType == InsuranceWebServiceType.BasicInsurance)
                         || (insurerInfo2?.WebServiceIsActive == true && insurerInfo2.InsuranceWebServiceType == InsuranceWebServiceType.BasicInsurance))
                    {
                        // The coverage request starts from the first pricing's amounts, each
                        // truncated to long.
                        HealthCareWebServicesViewmodel rasaViewmodel = new HealthCareWebServicesViewmodel();
                        rasaViewmodel.NationalCode= vm.NationalCode;
                        rasaViewmodel.ParentLocationId = parentLocationId;
                        rasaViewmodel.InsurerId1 = vm.InsurerID;
                        rasaViewmodel.InsurerId2=vm.InsurerID2;
                        rasaViewmodel.RasaServiceCode = _rasaServiceCode;
                        rasaViewmodel.RegisterationNo = await GetDoctorRegistrationNo(vm.LocationId, vm.DoctorId, null, cancellationToken);
                        rasaViewmodel.TotalAmount = (long)serviceEvent.TotalAmount;
                        rasaViewmodel.FranchiseAmount = (long)(serviceEvent.FranchiseAmount ?? 0);
                        rasaViewmodel.FirstCoverAmount = (long)(serviceEvent.Insurer1ShareAmount ?? 0);
                        rasaViewmodel.InsuredAmount = (long)serviceEvent.PayAmount;
                        rasaViewmodel.CoveredAmount = (long)(serviceEvent.Insurer2ShareAmount ?? 0);
                        rasaViewmodel.ServiceEvents = list;

                        // The request type is TakmilifundInsurer when either insurer id is 3, and
                        // BasicInsurer otherwise.
                        rasaViewmodel.RasaInsurerRequestType = insurerInfo1.Id == 3
                            || insurerInfo2?.Id == 3 ?
                            RasaInsurerRequestType.TakmilifundInsurer : RasaInsurerRequestType.BasicInsurer;
                        var rasaInsurer2Response = await _healthCare.RasaGetCoverage(rasaViewmodel);

                        if (rasaInsurer2Response is not null)
                        {
                            // A remaining coverage of -1 is treated as covering the whole
                            // TotalAmount. For example, with a total of 1,000,000 and
                            // FranchisePercent 30, the percent is 70, the gross is 700,000 and the
                            // franchise is 300,000.
                            decimal coverageRemainedAmount = rasaInsurer2Response.CoverageRemainedAmount == -1 ? serviceEvent.TotalAmount : rasaInsurer2Response.CoverageRemainedAmount;
                            int oppisiteInsurerFranchisePercent = 100 - rasaInsurer2Response.FranchisePercent;

                            decimal basicInsurer_Gross = (decimal)(serviceEvent.TotalAmount * oppisiteInsurerFranchisePercent) / 100;
                            decimal basicInsurer_FranchiseAmount = serviceEvent.TotalAmount - basicInsurer_Gross;

                            // The contract status, policy dates and main insured national code are
                            // written to the admission whether or not the coverage call succeeded.
                            admission.InsuranceSystemSectionComment = " Rasa : " + rasaInsurer2Response.ContractStatus + " : "
                           + rasaInsurer2Response.PolicyStartDate + " + " + rasaInsurer2Response.PolicyEndDate + " بیمه شده اصلی : "
                           + rasaInsurer2Response.MainInsuredNationalCode;


                            // Shares are only reallocated when the call succeeded and some
                            // coverage remains.
                            if (rasaInsurer2Response.IsSuccess && coverageRemainedAmount != 0)
                            {

                                if (vm.InsurerID == 3)
                                {
                                    // When insurer 3 is the first insurer, its share is capped at
                                    // the remaining coverage. For example, coverage 500,000
                                    // against a gross of 700,000 gives a share of 500,000 and a
                                    // PayAmount of 500,000.
                                    list.Clear();
                                    admission.Insurer1Percent = oppisiteInsurerFranchisePercent;
                                    admission.InsuranceSerialNo = rasaInsurer2Response.ContractNumber;
                                    admissionForServiceEventviewmodel.Insurer1Percent = oppisiteInsurerFranchisePercent;
                                    serviceEvent.Insurer1Percent = oppisiteInsurerFranchisePercent;

                                    serviceEvent.Insurer1ShareAmount = coverageRemainedAmount < basicInsurer_Gross ? coverageRemainedAmount : basicInsurer_Gross;
                                    serviceEvent.FranchiseAmount = basicInsurer_FranchiseAmount;
                                    serviceEvent.PayAmount = serviceEvent.TotalAmount - (serviceEvent.Insurer1ShareAmount ?? 0);

                                }
                                else if (vm.InsurerID2 == 3)
                                {

                                    // When insurer 3 is the second insurer, the first insurer's
                                    // share is kept, and the franchise and percent come from the
                                    // Rasa response.
                                    admission.Insurer2Percent = oppisiteInsurerFranchisePercent;
                                    admission.InsuranceSerialNo2 = rasaInsurer2Response.ContractNumber;

                                    admissionForServiceEventviewmodel.Insurer2Percent = oppisiteInsurerFranchisePercent;


                                    serviceEvent.FranchiseAmount = basicInsurer_FranchiseAmount;
                                    serviceEvent.Insurer2Percent = oppisiteInsurerFranchisePercent;
                                    decimal coveredAmount = 0;
                                    // coveredAmount is the supplementary share used below when a
                                    // franchise applies.
                                    if (serviceEvent.Insurer1ShareAmount <= basicInsurer_FranchiseAmount)
                                    {
                                        // For example, a first share of 200,000 against a
                                        // franchise of 300,000 gives 100,000.
                                        coveredAmount = basicInsurer_FranchiseAmount - (serviceEvent.Insurer1ShareAmount ?? 0);
                                    }
                                    else
                                    {
                                        // For example, a first share of 400,000 with a gross of
                                        // 700,000 and a franchise of 300,000 gives 700,000 minus
                                        // 100,000, which is 600,000.
                                        coveredAmount =
                                            basicInsurer_Gross - ((serviceEvent.Insurer1ShareAmount ?? 0) - basicInsurer_FranchiseAmount);
                                    }
                                    // With no franchise, the supplementary insurer takes
                                    // everything the main insurer left. Otherwise it takes the
                                    // covered amount.
                                    if (basicInsurer_FranchiseAmount == 0)
                                    {
                                        // For example, a total of 1,000,000 with a first share of
                                        // 600,000 leaves 400,000.
                                        serviceEvent.Insurer2ShareAmount = (serviceEvent.TotalAmount) - (serviceEvent.Insurer1ShareAmount ?? 0);
                                    }
                                    else
                                    {
                                        serviceEvent.Insurer2ShareAmount = coveredAmount;
                                    }
                                    // The patient pays what remains, with a floor of 0. For
                                    // example, a total of 1,000,000 minus 200,000 and 100,000
                                    // gives 700,000; shares that add up to more than the total
                                    // give 0.
                                    serviceEvent.PayAmount = (serviceEvent.TotalAmount) - (serviceEvent.Insurer1ShareAmount ?? 0) - (serviceEvent.Insurer2ShareAmount ?? 0) > 0 ? (serviceEvent.TotalAmount) - (serviceEvent.Insurer1ShareAmount ?? 0) - (serviceEvent.Insurer2ShareAmount ?? 0) : 0;

                                }
                                // The register call reuses the request and adds the credentials
                                // and session from the coverage response. When the first insurer
                                // is 3, its share is sent as CoveredAmount and FirstCoverAmount is
                                // 0.
                                rasaViewmodel.UserName = rasaInsurer2Response.UserName;
                                rasaViewmodel.EconomicCode = rasaInsurer2Response.EconomicCode;
                                rasaViewmodel.Password = rasaInsurer2Response.Password;
                                rasaViewmodel.SessionCode = rasaInsurer2Response.sessionCode;
                                rasaViewmodel.TotalAmount = (long)serviceEvent.TotalAmount;
                                rasaViewmodel.FranchiseAmount = (long)(serviceEvent.FranchiseAmount ?? 0);
                                rasaViewmodel.FirstCoverAmount = vm.InsurerID == 3 ? 0 : (long)(serviceEvent.Insurer1ShareAmount ?? 0);
                                rasaViewmodel.InsuredAmount = (long)serviceEvent.PayAmount;
                                rasaViewmodel.CoveredAmount = vm.InsurerID == 3 ? (long)(serviceEvent.Insurer1ShareAmount ?? 0) : (long)(serviceEvent.Insurer2ShareAmount ?? 0);
                                // rasaViewmodel.ServiceEvents is the same List instance as list,
                                // because it was assigned above. This Clear therefore also empties
                                // list, and the Add that follows leaves exactly the updated event
                                // in it.
                                rasaViewmodel.ServiceEvents.Clear();
                                list.Add(serviceEvent);
                                rasaViewmodel.ServiceEvents = list;
                                rasaViewmodel.ContractNumber = rasaInsurer2Response.ContractNumber;
                                rasaViewmodel.FirstInsuranceCode = rasaInsurer2Response.FirstInsuranceCode;
                                // The returned task's Result is read synchronously. On success the
                                // claim number goes to the admission and to the notification text;
                                // otherwise the error text becomes response.
                                var rasaRegisterCostResponse = _healthCare.RasaRegisterCost(rasaViewmodel);
                                if (rasaRegisterCostResponse is not null)
                                {

                                    if (rasaRegisterCostResponse.Result.IsSuccess)
                                    {
                                        response = " ثبت رسا انجام شد " + rasaRegisterCostResponse.Result.ClaimNumber;
                                        admission.Insurer2ClaimNumber = rasaRegisterCostResponse.Result.ClaimNumber;
                                    }
                                    else
                                    {
                                        response = rasaRegisterCostResponse.Result.Error;
                                    }
                                }
                            }
                            else
                            {
                                if (vm.InsurerID == 3)
                                {
                                    // With no usable coverage, the slot holding insurer 3 becomes
                                    // 1, and both slots become 1 when it was the first insurer.
                                    // The service is then priced again with these ids, and the new
                                    // event replaces the earlier one in list.
                                    admissionForServiceEventviewmodel.InsurerId = 1;
                                    admissionForServiceEventviewmodel.InsurerId2 = 1;
                                    admission.InsurerID = 1;
                                    admission.InsurerID2 = 1;
                                }
                                else if (vm.InsurerID2 == 3)
                                {
                                    admissionForServiceEventviewmodel.InsurerId2 = 1;
                                    admission.InsurerID2 = 1;
                                }
                                response = rasaInsurer2Response?.Error ?? "";
                                list.Clear();

                                var insurer1Service = await CreateServiceEventEntity(serviceEventViewmodel, admissionForServiceEventviewmodel);
                                list.Add(insurer1Service);
                            }

                        }
                    }

                    // If the Rasa path was skipped, list still holds only the first priced event.
                    admission.ServiceEvents = list;

                    // ActionName records the routed action name, for example "Create".
                    admission.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();


                    // Any exception in the try, including one thrown while saving, sets the
                    // failure notification and adds the exception message as a model error.
                    await _context.AddAsync(admission);

                    await _context.SaveChangesAsync();
                    TempData["notification"] = "عملیات با موفقیت انجام شد." + response;

                }
                catch (Exception ex)
                {
                    TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                    ModelState.AddModelError("", ex.Message);
                }
                return PartialView("_CreateWithServiceAldavo", vm);
            }


            // The refill path loads the location by the locationid argument, not by vm.LocationId.
            var locations = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);
            var insurers = await GetInsurersAsync();

            // The first-insurer list offers BasicInsurance and AllInsurance types. The
            // second-insurer list offers BasicInsuranceInsuredFund and AllInsurance types.
            ViewData["InsurerID"] = new SelectList(insurers.Where(w => w.InsurerType == InsurerType.BasicInsurance || w.InsurerType == InsurerType.AllInsurance), "Id", "InsurerName", vm.InsurerID);
            ViewData["InsurerID2"] = new SelectList(insurers.Where(w => w.InsurerType == InsurerType.BasicInsuranceInsuredFund || w.InsurerType == InsurerType.AllInsurance), "Id", "InsurerName", vm.InsurerID2);
            // Doctors are loaded unless the location disables them. A missing location also loads
            // them, because a null flag is not true.
            if (locations?.IsDisableDoctor != true)
            {
                ViewData["DoctorID"] = new SelectList(await GetDoctorsByEducationLevel(vm.LocationId, (DoctorsEducationLevels)vm.EducationLevelId, cancellationToken), "Id", "FullName", vm.DoctorId);
            }
            // One provider list feeds both provider dropdowns.
            var provider = await GetProviders(vm.LocationId);
            ViewData["ProviderID"] = new SelectList(provider, "PersonId", "FullName", vm.ProviderId);
            ViewData["ProviderID2"] = new SelectList(provider, "PersonId", "FullName", vm.ProviderId2);
            ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == vm.LocationId).ToListAsync(cancellationToken), "Id", "ReasonName");
            ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName", vm.FamilyRelationId);
            ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName", vm.JanbazOfficeID);

            ViewBag.SubCategoryId = new SelectList(await GetSubCategoriesWithOutSelectGroups(vm.LocationId, vm.DoctorId), "Id", "SubCategoryName", vm.SubCategoryID);
            // Each service is shown as its national code followed by its ServiceName. When
            // ServiceName is empty, the first 100 characters of DisplayServiceName are used
            // instead.
            ViewBag.MasterServiceID = new SelectList(await _context.MasterServices.Where(w => w.SubCategoryId == vm.SubCategoryID).AsNoTracking()
                .Select(s => new
                {
                    s.Id,
                    ServiceName = s.NationalCode + " " + (!string.IsNullOrEmpty(s.ServiceName) ? s.ServiceName : s.DisplayServiceName.Substring(0, 100))
                }).OrderBy(o => o.ServiceName).ToListAsync(),
                               "Id", "ServiceName", vm.MasterServiceId);
            // Location flags are copied into the model so the redisplayed form follows the
            // location's settings. A missing location gives false flags and ClinicUnit.
            vm.EnableSaveRelatedAdmissionInfo = locations?.EnableSaveRelatedAdmissionInfo ?? false;
            vm.DisableDoctor = locations?.IsDisableDoctor ?? false;
            vm.EnableSecondProvider = locations?.EnableSecondProvider ?? false;
            vm.ParentLocationId = GetParentLocationIdFromSession();
            vm.LocationReceptionType = locations?.LocationReceptionType ?? LocationReceptionType.ClinicUnit;
            vm.ShowDescription = locations?.NotNeedRecordNo ?? false;
            ViewData["CarId"] = new SelectList(await GetCarInfo(), "Id", "Name", vm.CarId);


            return PartialView("_CreateWithServiceAldavo", vm);

        }


        #endregion
    }
}

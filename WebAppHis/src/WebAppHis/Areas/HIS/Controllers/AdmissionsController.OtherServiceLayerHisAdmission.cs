/*
 * Renders and saves clinic admission forms. GetHisAdmission_New fills many ViewBag lookup lists,
 * then branches on id: a positive id loads the stored admission, maps it into the form model and
 * returns early, while any other id builds a model of prefilled defaults for a new admission.
 * Create_New first checks the submitted Tin, opens a repository transaction, then either creates
 * an admission (with an optional transfer record and insurance row) or updates the stored one.
 * Those steps share that transaction and commit it at the end of each branch; any exception rolls
 * it back and is rethrown.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions.Impl;
using Common;
using Entities.Central;
using Entities.HIS;
using Entities.HIS.View;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Service;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;
using ViewModels.HIS.Interface;
using ViewModels.HIS.Tree;
using ViewModels.HIS.Views;
using ViewModels.Public;
using WebAppHis.Areas.HIS.Modells.ViewModels;
using WebAppHis.Areas.HIS.Modells.ViewModels.Common;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {
        #region Read

        /// <summary>
        /// Takes id &gt; 0 to edit an existing admission; any other id, including 0, shows the
        /// new-admission form for locationId.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetHisAdmission_New(long id, int locationId, bool doctorVisit)
        {
            // The location is read only by the new-admission path, for its TemplateConditionId.
            var modelLocation = await _locationServices.FirstOrDefaultAsync(a => a.Id == locationId);

            var lastServices = await GetLastServices();
            // The select list reads the lowercase properties "id" and "name" from each item
            // GetLastServices returns.
            ViewBag.ServicesList = new SelectList(lastServices, "id", "name");

            //کد ملی گروهی
            var codeMelliGrouhi = await _personServices.GetListAsync(p => p.IsGroupped != true && p.NationalId.Length > 9 && !p.NationalId.StartsWith("4771"));
            // Persons not marked as grouped whose national id is longer than 9 characters and
            // lacks the fixed prefix, listed by NationalId with FullName as the shown text.
            ViewBag.Groups = new SelectList(codeMelliGrouhi, "NationalId", "FullName");
            if (id > 0)
            {
                // A positive id means edit, so the stored admission from the service's view
                // supplies every value the form shows.
                var firstAdmin = await _HisAdmissionService.FirstOrDefaultAsync(f => f.Id == id);

                #region بروز رسانی بستری بیماران مراجعه کرده ادمین درمانگاه

                // The inpatient check runs for this patient's national id and location before any
                // form data is built.
                var checkIpd = await _HisAdmissionService.CheckPatientIPD(firstAdmin.NationalId, firstAdmin.LocationId);

                #endregion

                var cost = firstAdmin.WithCost;
                // Only sub-categories whose Cost equals the admission's WithCost value are
                // offered.
                ViewBag.MasterServiceSubCategory = await _context.MasterServiceSubCategoryViewmodels.Where(a => a.Cost == cost).ToListAsync();

                // AutoMapper turns the stored record into the same form model type the
                // new-admission path builds by hand.
                var mapData = _mapper.Map<AdmissionQuanoriaViewModel>(firstAdmin);
                var admission = await _admissionRepository.GetAdmission(id);

                // DoctorPostId comes from the first row GetAdmission returns, or null if it
                // returns none; RegisterDate and PrescriptionDate are both formatted from
                // NewRegDate.
                var admissionViewModel = new AdmissionViewModel
                {
                    AdmId = id,
                    Weight = firstAdmin.Weight,
                    Height = firstAdmin.Height,
                    Pulse = firstAdmin.Pulse,
                    Vaso = firstAdmin.Vaso,
                    Temperature = firstAdmin.Temperature,
                    Tension = firstAdmin.Tension,
                    DoctorPostId = admission.FirstOrDefault()?.DoctorPostId,
                    DatePayment = null,
                    FollowUpNo = firstAdmin.FollowUpNo,
                    RegisterDate = firstAdmin.NewRegDate.ToFaFullDateTime(),
                    PrescriptionDate = firstAdmin.NewRegDate.ToFaFullDateTime()
                };
                ViewBag.AdmissionViewModel = admissionViewModel;
                var civilService = await _generalServices.FirstOrDefaultAsync(w => w.TableName == "CivilService" && w.Value == "1");
                // ViewBag.Services is set only when a general row with TableName "CivilService"
                // and Value "1" exists; otherwise the view gets no Services entry.
                if (civilService != null)
                {
                    var services = await _master_ServicesServices.GetListAsync(w => w.ServiceCategoryCodingId == civilService.Id);
                    ViewBag.Services = new SelectList(services, "Id", "Name");
                }

                // The sub-category id is the Code of a general row found by a fixed Value and
                // table name, so that row must exist and its Code must parse as an int, or this
                // line throws.
                var subCatId = int.Parse((await _generalServices.FirstOrDefaultAsync(w => w.Value == "زایمان با عمل جراحی" && w.TableName == "MasterServiceSubCategory")).Code);

                var subCats = await _masterServiceSubCategoryServices.GetListAsync(w => w.IsActive && w.MasterServiceCategoryId == subCatId);
                ViewBag.MasterServiceSubCategories = new SelectList(subCats, "Id", "Name");

                // لیست باکس پزشک تاییدکننده جواب آزمایش
                var doctors = await _doctors_RequestsServices.GetDoctors_Requests(Enum_Doctor_Request.doctorLab, Enum_Doctor_Request.doctorRadiology, Enum_Doctor_Request.doctorPrescriptionRequestPermissions);

                // Doctors are kept only when their personnel document name matches one of the
                // fixed titles; the list uses Id as value and Title as text.
                ViewBag.DoctorsList = new SelectList(doctors.Where(a => a.PersonnelDocument.Name == "پزشک" || a.PersonnelDocument.Name == "رادیوگرافر" || a.PersonnelDocument.Name == "پزشک"), "Id", "Title");
                var deriveryCondition = await _generalServices.FirstOrDefaultAsync(w => w.TableName == "DeriveryCondition");
                var cats = await _master_Service_CategoryServices.GetListAsync(w => w.IsActive && w.ServiceCategoryCodingId == deriveryCondition.Id);
                // The delivery conditions go to the view as a plain list rather than a SelectList,
                // and the cast requires GetListAsync to return a List.
                ViewBag.deriveryCondition = ((List<Master_Service_Category>)cats);

                var masterCancerScreening = await _iGeneralServices.FirstOrDefaultAsync(q => q.TableName == "MasterCancerScreening");

                var cancerScreens = await _master_Service_CategoryServices.GetListAsync(c => c.ServiceCategoryCodingId == masterCancerScreening.Id);
                // The query matches every category under the screening coding; inactive ones are
                // removed here in memory.
                cancerScreens = cancerScreens.Where(f => f.IsActive).ToList();
                ViewBag.cancerScreens = new SelectList(cancerScreens, "Code", "Name");
                var normalCondition = await _iGeneralServices.FirstOrDefaultAsync(w => w.TableName == "NormalCondition");
                var normals = await _master_Service_CategoryServices.GetListAsync(w => w.IsActive && w.ServiceCategoryCodingId == normalCondition.Id);
                ViewBag.NormalCondition = (List<Master_Service_Category>)normals;

                #region لیست باکس  استان شهرستان شناسنامه


                // Provinces are the DivisionCode rows with ValueType 0, sorted by Description,
                // using Code as the option value.
                ViewBag.Province = new SelectList(_iGeneralServices
                    .FilterBy(w => w.TableName == TableNameGeneral.DivisionCode.ToString() && w.ValueType == 0)
                    .OrderBy(w => w.Description), "Code", "Description");
                #endregion

                #region لیست باکس  اتباع خارجی

                // Rows with Code "1" are dropped from the foreign-national list.
                ViewBag.OutboundTourists = new SelectList(_iGeneralServices.FilterBy(w => w.TableName == ComboBoxes.OutboundTourist.ToString()).Where(w => w.Code != "1").OrderBy(w => w.Description), "Id", "Description");
                #endregion

                var oilClaims = await _OilClaimServices.FilterByAsync(w => !w.Deleted);
                ViewBag.OilClaim = new SelectList(oilClaims, "Id", "Name");
                // Returning here means none of the new-admission defaults below are built for an
                // edit.
                return View(mapData);
            }
            var checkLocationCase = await _HisAdmissionService.GetDoctorLocationCase(locationId);
            // The pre-visit check runs only for a doctor visit at a location whose case is One;
            // reaching this line means id is 0 or less.
            if (doctorVisit && checkLocationCase?.LocationCase == LocationCase.One)
            {

                #region صدور نسخه قبل از ویزیت

                var check = await _HisAdmissionService.CheckRegisterBeforeVisit(id, locationId, AppUserId);

                // A failed check sends the user back to Index instead of showing the form.
                if (!check)
                    return RedirectToAction("Index");

                #endregion
            }
            #region محاسبه  تاریخ شروع هر خدمت

            // Counts the admissions created today at this location; CreationDate.Value assumes
            // every matching row has a creation date.
            var lastServicesStart = await _HisAdmissionService.GetListAsync(
                a => a.LocationId == locationId
                     && a.CreationDate.Value.Date == DateTime.Now.Date, null, null, null,
                null, a => a.ServiceStartAt);
            ViewBag.ServicesCount = lastServicesStart.Count();
            #endregion

            // The location must have been found and must have a TemplateConditionId, since the
            // nullable id is cast to long.
            var templateCondition = await _generalRepository.FirstOrDefaultById((long)modelLocation.TemplateConditionId);



            //کد ملی گروهی
            var codeMelliGrouhis = await _personServices.GetListAsync(p => p.IsGroupped != true && p.NationalId.Length > 9 && !p.NationalId.StartsWith("4771"));
            ViewBag.Groups = new SelectList(codeMelliGrouhis, "NationalId", "FullName");


            // لیست باکس استان شهرستان شناسنامه
            ViewBag.Province = new SelectList(_iGeneralServices.FilterBy(w => w.TableName == ComboBoxes.DivisionCode.ToString() && w.ValueType == 0).OrderBy(w => w.Description), "Code", "Description");


            // FollowUpNo defaults to "1" when this location has any non-deleted admission created
            // in the last 90 days, else "0".
            var oldFollowUpNo = await _context.Admissions.FirstOrDefaultAsync(f => f.LocationId == locationId && f.CreationDate >= DateTime.Now.AddDays(-90) && !f.Deleted);

            var lastAdmission = await _admissionRepository.GetLastAdmission(locationId, AppUserPostId);
            // The latest admission for this location and the user's post supplies the suggested
            // date, falling back to now, and the running number.
            var admission1 = lastAdmission.FirstOrDefault();

            // CasualtyBookNumber and BookNo keep only the last two digits of the four-digit year,
            // as Substring(2) drops the first two characters.
            var model = new AdmissionQuanoriaViewModel
            {
                FollowUpNo = oldFollowUpNo == null ? "0" : "1",
                InsurenceType = 10,
                InsuranceId = 83,
                Bime = 78,
                Time = DateTime.Now.ToPersianTime(),
                DocumentDate = DateTime.Now.ToFaZeroDate(),
                BirthLocationCodeT = 1,
                Nationality = 1,
                CasualtyBookNumber = DateTime.Now.Year.ToString().Substring(2),
                BookNo = DateTime.Now.Year.ToString().Substring(2),
                SerialNo = 1,
                SuggestDateLong = (admission1?.DateAdd ?? DateTime.Now).ToFaZeroDate(),
                Runing_Num = lastAdmission.FirstOrDefault()?.Runing_Num,
                AdmissionTypeT = 10,
                InsureNoT = "0",
                ResultTypeT = 0,
                ManagersPermissionDate = DateTime.Now.ToFaZeroDate(),
                ManagersPermissionTime = DateTime.Now.ToPersianTime(),
                MigrationT = 0,
                DoctorPostId = 37,
                InitialServices = 0
            };
            // The same defaults object is both the view model and ViewBag.DefaultVal.
            ViewBag.DefaultVal = model;

            var masterCancerScreening1 = await _iGeneralServices.FirstOrDefaultAsync(q => q.TableName == "MasterCancerScreening");

            var cancerScreens1 = await _master_Service_CategoryServices.GetListAsync(c => c.ServiceCategoryCodingId == masterCancerScreening1.Id);
            cancerScreens1 = cancerScreens1.Where(f => f.IsActive).ToList();
            // Same screening list as the edit path: the query ignores IsActive, and the filter
            // above keeps active categories only.
            ViewBag.cancerScreens = new SelectList(cancerScreens1, "Code", "Name");
            var normalCondition1 = await _iGeneralServices.FirstOrDefaultAsync(w => w.TableName == "NormalCondition");
            var normals1 = await _master_Service_CategoryServices.GetListAsync(w => w.IsActive && w.ServiceCategoryCodingId == normalCondition1.Id);
            ViewBag.NormalCondition = (List<Master_Service_Category>)normals1;
            return View(model);
        }

        /// <summary>
        /// Model.Id picks the branch: 0 creates a new admission, any other value updates the stored
        /// one.
        /// </summary>
        [Authorize(Policy = "RequireLocationId")]
        public async Task<IActionResult> Create_New(AdmissionQuanoriaViewModel model, bool orderClinic,
            bool orderConsultation, bool orderEmergency, bool orderRadio, bool orderLab,
            [FromForm] string selectedHospitals, [FromForm] string selectedProduct)
        {
            #region بررسی مشکل ثبت بیمار

            var check = await _HisAdmissionService.CheckAdmissionAction(model.Tin, null);
            // A non-empty string from the Tin check is an error message and is returned before any
            // transaction is opened.
            if (!string.IsNullOrEmpty(check))
            {
                return BadRequest(new { Success = false, Value = check });
            }
            #endregion
            // The transaction starts outside the try so the catch block can roll it back.
            var transaction = await _admissionRepository.BeginTransactionAsync();

            try
            {
                // Blank hospital input becomes null, while blank product input becomes an empty
                // array; malformed JSON throws into the catch.
                var selectedHospitalsModel = string.IsNullOrWhiteSpace(selectedHospitals)
                    ? null
                    : JsonConvert.DeserializeObject<HospitalsViewModel[]>(selectedHospitals);

                var selectedProductModel = string.IsNullOrWhiteSpace(selectedProduct)
                    ? new Product[] { }
                    : JsonConvert.DeserializeObject<Product[]>(selectedProduct);

                if (model.Id == 0)
                {
                    // The location comes from the current request, with _admissionLocationId
                    // passed as the fallback argument.
                    var currentLocationId = AppLocationCaseService.GetCurrentLocationId(HttpContext, _admissionLocationId);
                    var currentUserPostUId = AppLocationCaseService.GetCurrentUserPostUId(HttpContext, PostUId);

                    var conCase = await _HisAdmissionService.GetDoctorLocationCase(currentLocationId);
                    // A location without a TemplateConditionCode is rejected before any mapping or
                    // saving.
                    if (string.IsNullOrEmpty(conCase?.TemplateConditionCode))
                    {
                        return BadRequest(new { Success = false, Value = "این درمانگاه به درستی تنظیم نشده" });
                    }
                    var admission = _mapper.Map<Admission>(model);
                    // UpdateDate copies the mapped CreationDate, so a new row starts with both
                    // stamps equal.
                    admission.UpdateDate = admission.CreationDate;
                    // The running number is set to 0 before saving; the response reports the value
                    // on the saved result.
                    admission.Runing_Num = 0;
                    admission.ServiceStartAt = DateTime.Now;
                    admission.UserObjectionStatus = false;
                    admission.TemplateConditionCode = conCase?.TemplateConditionCode;
                    AdmissionTransfer transfer = null;
                    // A transfer record is built only when a transfer date was submitted; its
                    // FollowUpDate stays null when no follow-up date was given.
                    if (model.TransferDateShamsi != null)
                    {
                        // AdmissionId is model.Id, which is 0 in this branch, until it is replaced
                        // with the saved id after AdmissionAdd.
                        transfer = new AdmissionTransfer
                        {
                            AdmissionId = model.Id,
                            TransferDate = ((DateTime)model.TransferDateShamsi).FullDateWithSubmit(),
                            TransferType = model.TransferType,
                            PresenceStatus = model.PresenceStatus,
                            DischargeType = model.DischargeType,
                            DischargeReason = model.DischargeReason,
                            SafeRotation = model.SafeRotation,
                            Diagnosis = model.Diagnosis,
                            DiagnosisWord = model.DiagnosisWord,
                            Description = model.Description,
                            HiddenDescription = model.HiddenDescription,
                            CloseDate = model.CloseDateShamsi.ToMiladi(),
                            CloseTime = model.CloseTime,
                            MigrationStatus = model.MigrationStatus,
                            HospitalCode = model.HospitalCodeMigration,
                            HospitalId = (int?)model.HospitalMigrationId,
                            Insured = model.Insured,
                            InsureNo = model.InsureNo,
                            ServiceNo = model.ServiceNo,
                            ResultType = model.ResultType,
                            InsuranceFault = model.InsuranceFault,
                            State = model.State,
                            FollowUpDate = ((DateTime?)model.FollowUpDateShamsi)?.FullDateWithSubmit(),
                            FollowUpTime = model.FollowUpTime,
                            RefuseDate = model.RefuseDateShamsi.ToMiladi(),
                            ReasonRefusal = model.ReasonRefusal,
                            RefusalTime = model.RefusalTime,
                            RefusalDescription = model.RefusalDescription
                        };
                    }

                    #region worklist

                    var patBirthDate = model.TextDateMiladi;
                    // A birth date shorter than 10 characters must split into three
                    // slash-separated parts; a one-digit month or day is zero-padded, so a
                    // YYYY/M/D value of length 8 becomes YYYY/MM/DD.
                    if (patBirthDate.Length < 10)
                    {
                        var pd = patBirthDate.Split("/");
                        patBirthDate = $"{pd[0]}/{pd[1].PadLeft(2, '0')}/{pd[2].PadLeft(2, '0')}";
                    }

                    // Because this branch runs only when model.Id is 0, AccessionNumber and
                    // ReqProc are both the text "0".
                    var workList = new ViewModels.HIS.HisAdmin.WorklistDto()
                    {
                        AccessionNumber = model.Id.ToString(),
                        AdmissionTypeId = "OP",
                        ScheduledStationAET = "LABVIRTUAL",
                        PatName = (model.FirstName + " " + model.Surname).Trim(),
                        PatSex = model.Sex.ToString(),
                        CompletedDate = admission.StartAt.ToString(),
                        PatBirthDate = patBirthDate,
                        PatId = model.NationalityCodeMeli,
                        ReqProc = model.Id.ToString()
                    };

                    #endregion

                    // ثبت نسخه در مدیریت تجویز
                    admission.IsReferralToEmergency = model.IsReferralToEmergency;
                    // The admission, selected hospitals, products, order flags and worklist all go
                    // to AdmissionAdd, and a null result counts as failure.
                    var res = await _admissionRepository.AdmissionAdd(admission, selectedHospitalsModel, selectedProductModel, orderClinic, orderConsultation, orderEmergency, orderRadio, orderLab, workList);
                    if (res == null)
                    {
                        await _admissionRepository.RollbackTransaction(transaction);
                        return BadRequest("خطا در ثبت سرویس");
                    }

                    if (transfer != null)
                    {
                        // The transfer is linked only after AdmissionAdd returns the new id, then
                        // saved in the same transaction.
                        transfer.AdmissionId = res.Id;
                        _context.AdmissionTransfers.Add(transfer);
                        await _context.SaveChangesAsync();
                    }

                    // اضافه کردن  بیمه تامین اجتماعی
                    if (model.InsurenceType == 13)
                    {
                        // An insurance row is skipped when one with the same number, current
                        // location, insurer and BookNo (compared against BimeKhadamat) already
                        // exists.
                        var isLatestnsurence = await _admissionInsuranceServices.FirstOrDefaultAsync(a => a.InsurenceNumber == model.InsurenceNo && a.LocationId == AppLocationId && a.InsuranceId == model.InsuranceId &&
                        a.BimeKhadamat == model.BookNo);

                        if (isLatestnsurence == null)
                        {
                            // A missing Percent is stored as 0; Relationship is fixed at 1.
                            var addInsurance = new AdmissionInsuranceViewModel
                            {
                                AdmissionTypeId = res.AdmissionTypeId,
                                AdvocateAssessment = null,
                                AdvocateCondition = 0,
                                AdvocateCode = null,
                                InsuranceId = model.InsuranceId,
                                AdvocateName = null,
                                AssessDate = null,
                                ExpirationDate = model.ExpierDateShamsi,
                                InsurenceNumber = model.InsurenceNo,
                                IssueDate = model.IssueDateShamsi,
                                Relationship = 1,
                                Percent = model.Percent == null ? 0 : (int)model.Percent,
                            };

                            var resultAddInsurance = await _admissionInsuranceServices.CreateAsync(addInsurance);

                            // A null result from CreateAsync counts as failure and rolls back the
                            // admission saved above.
                            if (resultAddInsurance == null)
                            {
                                await _admissionRepository.RollbackTransaction(transaction);
                                return BadRequest(new { Success = false, Value = "خطا در ثبت بیمه تامین اجتماعی" });

                            }
                        }
                    }

                    var consumer = model.NationalityCodeMeli;


                    // The consumer lookup runs before commit, and the response carries the first
                    // matching row's MobileNos, or null when no row matches.
                    var checkConsumer = await _context.ConsumerServicesViews.Where(c => c.NationalId == consumer).ToListAsync();
                    await transaction.CommitAsync();

                    return Ok(new
                    {
                        res.Id,
                        res.FollowUpNo,
                        res.Runing_Num,
                        MobileNumber = checkConsumer.FirstOrDefault()?.MobileNos
                    });
                }
                else
                {
                    var dbAdmission = await _admissionRepository.FirstOrDefaultById(model.Id);
                    // An unknown id rolls back and returns BadRequest without changing anything.
                    if (dbAdmission == null)
                    {
                        await _admissionRepository.RollbackTransaction(transaction);
                        return BadRequest(new { Success = false, Value = "پذیرش چنین بیمار وجود ندارد" });
                    }
                    var oldRuningNum = dbAdmission.Runing_Num;
                    // AutoMapper copies the form values onto the loaded entity, and Runing_Num is
                    // restored afterwards so an edit never changes it.
                    dbAdmission = _mapper.Map(model, dbAdmission);
                    dbAdmission.Runing_Num = oldRuningNum;
                    dbAdmission.UpdateDate = DateTime.Now;

                    #region worklist

                    var patBirthDate = model.TextDateMiladi;
                    if (patBirthDate.Length < 10)
                    {
                        var pd = patBirthDate.Split("/");
                        patBirthDate = $"{pd[0]}/{pd[1].PadLeft(2, '0')}/{pd[2].PadLeft(2, '0')}";
                    }
                    var workList = new ViewModels.HIS.HisAdmin.WorklistDto()
                    {
                        AccessionNumber = model.Id.ToString(),
                        AdmissionTypeId = "OP",
                        ScheduledStationAET = "LABVIRTUAL",
                        PatName = (model.FirstName + " " + model.Surname).Trim(),
                        PatSex = model.Sex.ToString(),
                        CompletedDate = dbAdmission.CompleteDate.ToString(),
                        PatBirthDate = patBirthDate,
                        PatId = model.NationalityCodeMeli
                    };

                    #endregion

                    // The update and its commit share the transaction opened above.
                    _admissionRepository.Update(dbAdmission);
                    await transaction.CommitAsync();
                    return Ok(new { dbAdmission.FollowUpNo, dbAdmission.Runing_Num, });
                }
            }
            catch (Exception e)
            {

                // Any exception rolls back, is logged under the action name and is rethrown with
                // its original stack.
                await transaction.RollbackAsync();
                _logger.LogError(e, "Create_New");
                throw;
            }
        }
        #endregion
    }
}

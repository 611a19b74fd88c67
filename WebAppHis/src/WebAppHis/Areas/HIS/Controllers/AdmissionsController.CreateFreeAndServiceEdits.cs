using System.ComponentModel;
using System.Globalization;
using Common.Attributes;
using Common.Utilities;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using Services.Contracts;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionsController : BaseHisController
{
    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateFreeAdmission(AdmissionWithPatientViewModel vm, int locationid)
    {
        if (vm.LocationId != locationid) ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");

        var plid = GetParentLocationIdFromSession();

        var patient = new Patient();
        vm.InsurerID = vm.InsurerID2 = 1;
        if (!string.IsNullOrEmpty(vm.NationalCode))
        {
            patient = await _context.Patients.Where(w => w.NationalCode == vm.NationalCode).FirstOrDefaultAsync();
            if (patient == null) //بیمار قبلا نداشته بنابراین ثبت نام می شود
            {
                ModelState.Remove("PatientID");
                ModelState.Remove("MasterServiceId");
                ModelState.Remove("Qty");
                ModelState.Remove("NationalCode");
                if (string.IsNullOrEmpty(vm.FatherName))
                {
                    vm.FatherName = "---";
                    ModelState.Remove("FatherName");
                }
            }
            else
            {
                if (patient.Id != vm.patientID) //در صورتی که ارسال نشود مدل با 0 تکمیل می شود و در خصوص کد ملی نیز چک می شود
                {
                    ModelState.AddModelError("", "شناسه بیمار و کد ملی هم خوانی ندارد. بیمار شناسایی نشد");
                    vm.PatientId = 0;
                }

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
                ModelState.Remove("NationalCode");
            }
        }
        ModelState.Remove("PersianVisitDate");
        ModelState.Remove("ReasonID");
        ModelState.Remove("PersianInsurerValidityDate");
        if (ModelState.IsValid)
            try
            {
                var admit = new Admission
                {
                    AdmissionType = vm.AdmissionType,
                    UnknownPatientName = vm.UnknownPatientName,
                    DateIn = DateTime.Now,
                    InsurerID = 1,
                    InsurerID2 = 1,
                    DoctorID = vm.DoctorId,
                    VisitDate = DateTime.Now,
                    LocationID = vm.LocationId,
                    AdmissionReasonID = vm.ReasonID ?? 1,
                    ProviderID = vm.ProviderId,
                    ProviderID2 = vm.ProviderId2,
                    DischargeType = DischargeType.Bedriden,
                    Description = vm.AdmissionDescription,
                    InitialBiography = vm.InitialBiography,
                    PrescriptionCode = vm.PersonCode
                };

                const int insurer1 = 1;
                const int insurer2 = 1;
                if (patient != null)
                {
                    admit.PatientID = patient.Id;
                    if (vm.NationalCode != "0000000000")
                    {
                        if (_security.CanCurrentUserAccess("HIS", "Patients", "Edit"))
                        {
                            patient.FirstName = vm.FirstName;
                            patient.LastName = vm.LastName;
                        }

                        patient.BirthDate = vm.PersianBirthDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                        patient.PhoneNumber = vm.PhoneNumber;
                        patient.Gender = vm.Gender;
                        patient.FamillyRelationId = vm.FamilyRelationId == 0 ? 1 : vm.FamilyRelationId;
                        patient.LastInsurerId = insurer1;
                        patient.LastInsurer2Id = insurer2;
                        _context.Patients.Update(patient);
                    }
                }
                else
                {
                    admit.Patients = await _patients.CreatePatientEntity(vm, plid, false);
                }

                if (vm.EnableSaveRelatedAdmissionInfo) admit.AdmissionInformations = InsertAdmissionInformations(vm);

                if (vm.DisableDoctor) admit.DoctorID = 1;


                admit.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();

                await _context.AddAsync(admit);
                await _context.SaveChangesAsync();
                TempData["notification"] = OperationSuccess;
                return PartialView("_CreateFree", vm);
            }
            catch (Exception ex)
            {
                TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                var data = ex.Data;
                var msg = ex.Message;
                var reseult = ex.HResult;
                ModelState.AddModelError("", ex.Message);
            }
        else
        {
            var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);
            var insurer = await GetInsurersAsync();
            ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", vm.InsurerID);
            ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", vm.InsurerID2);
            
            if (location?.IsDisableDoctor != true)
            {
                ViewData["DoctorID"] = new SelectList(await GetDoctors(vm.LocationId), "Id", "FullName", vm.DoctorId);
            }

            var providers = await GetProviders(vm.LocationId);
            ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName", vm.ProviderId);
            ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName", vm.ProviderId2);
            ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == vm.LocationId).ToListAsync(), "Id", "ReasonName");
            ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName");
            ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName", vm.FamilyRelationId);

            vm.EnableSaveRelatedAdmissionInfo = location?.EnableSaveRelatedAdmissionInfo ?? false;
            vm.DisableDoctor = location?.IsDisableDoctor ?? false;
            vm.EnableSecondProvider = location?.EnableSecondProvider ?? false;
            vm.ParentLocationId = GetParentLocationIdFromSession();
            vm.LocationReceptionType = location?.LocationReceptionType ?? LocationReceptionType.Clinic;
            vm.ShowDescription = location?.NotNeedRecordNo ?? false;
        }

        return PartialView("_CreateFree", vm);
    }

#if LEGACY_MODEL
    [HttpGet]
    public async Task<IActionResult> RenderService(int admissionid, int locationid, int insurerid, int insurerid2, int days)
    {
        if (admissionid == 0)
            return NotFound();

        if (!_security.CanCurrentUserAccess("HIS", "Admissions", ControllerContext.RouteData.Values["action"]!.ToString()!))
            return RedirectToAction("AccessDenied", "Home", new { area = "Portal" });

        var dateEndHospitalization = new DateTime();
        var debutTime = "23:59";
        if (days != 1)
        {
            var admission = await _context.Admissions.Where(a => a.ID == admissionid)
                .OrderByDescending(a => a.DischargeDate)
                .FirstOrDefaultAsync();
            if (admission == null)
                return RedirectToAction("AccessDenied", "Home", new { area = "Portal" });

            admissionid = admission.ID;

            if (admission.DischargeDate != null)
            {
                dateEndHospitalization = admission.DischargeDate.Value;
                debutTime = "00:01";
                days -= 1;
            }
        }

        var locationName = await _context.Locations.Where(w => w.Id == locationid).FirstOrDefaultAsync();
        //لیست خدمات مشمول بیمه و الباقی بیمه
        var currentServiceList = await _context.CurrentServiceLists.SingleOrDefaultAsync(s =>
            s.LocationId == locationid && s.Insurer1Id == insurerid && s.Insurer2Id == insurerid2);
        if (currentServiceList == null) return NotFound();

        var servicelist = await _context.ServiceLists.SingleOrDefaultAsync(s => s.Id == currentServiceList.ServiceListId);
        if (servicelist == null)
            return NotFound();

        var viewmodel = new ServiceEventViewmodel();

        var dateNow = DateTime.Now;
        var dateVisit = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, dateNow.Hour, dateNow.Minute, 0);
        if (dateEndHospitalization != null && dateEndHospitalization != new DateTime())
            dateVisit = new DateTime(dateEndHospitalization.Year, dateEndHospitalization.Month,
                dateEndHospitalization.Day, Convert.ToInt32(debutTime.Split(":")[0]),
                Convert.ToInt32(debutTime.Split(":")[1]), 0);

        viewmodel.AdmissionId = admissionid;
        viewmodel.LocationId = locationid;
        viewmodel.ServiceListId = currentServiceList.ServiceListId;
        viewmodel.ServiceVisitDate = dateVisit.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm");
        viewmodel.PrintInsurer1Name = servicelist.PrintInsurer1Name!;
        viewmodel.PrintInsurer2Name = servicelist.PrintInsurer2Name!;
        viewmodel.Insurer1Credit = servicelist.MaxCredit;
        viewmodel.Insurer2Credit = servicelist.MaxCredit2;
        viewmodel.Insurer1KiSystem = servicelist.Insurer1KiSystem;
        viewmodel.Insurer2KiSystem = servicelist.Insurer2KiSystem;
        viewmodel.Insurer1IsHaveTaminKala = servicelist.Insurer1IsHaveTaminKala;
        viewmodel.Insurer2IsHaveTaminKala = servicelist.Insurer2IsHaveTaminKala;
        //اعمال محدودیت خدمات در صورت تطابق با جداول خدمات مجاز - به این قسمت جهت تست دست نزنید با مسئول سیستم مشورت کنید

        viewmodel.AllowServices = (await GetAllowService(locationid, servicelist.Id)).ToList();

        if (days != 0 && days != null)
            viewmodel.DayToShowServiceList = days;
        await GetViewBags(admissionid);
        await GetTemplates();
        return PartialView("_RoutineService", viewmodel);
    }
#endif

#if LEGACY_MODEL
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CommitService(ServiceEventViewmodel viewmodel)
    {
        if (viewmodel.SelectedItem[0] == 0)
        {
            ModelState.AddModelError("", "خدمتی برای ثبت انتخاب نشده است.");
            TempData["notification"] = "خدماتی ثبت نشدند";
            await GetViewBags(viewmodel.AdmissionId);
            return PartialView("_RoutineService", viewmodel);
        }

        var admission = await _context.Admissions.Include(i => i.ServiceEvents).SingleOrDefaultAsync(f => f.ID == viewmodel.AdmissionId);
        if (admission == null)
        {
            ModelState.AddModelError("", "پذیرش یافت نشد");
            TempData["notification"] = "خدماتی ثبت نشدند";
            await GetViewBags(viewmodel.AdmissionId);
            return PartialView("_RoutineService", viewmodel);
        }

        if (admission.AccountStatusType == AccountStatusType.Complete)
        {
            ModelState.AddModelError("", "پذیرش قفل شده است");
            TempData["notification"] = "خدماتی ثبت نشدند";
            await GetViewBags(viewmodel.AdmissionId);
            return PartialView("_RoutineService", viewmodel);
        }

        decimal maxCredit1 = admission.MaxCreditInsurer1 ?? 0;
        decimal maxCredit2 = admission.MaxCreditInsurer2 ?? 0;

        //تمام خدمات حسابداری لغوشده را فقط برای اعمال سقف اعتباری لحاظ می کند تعداد و مبالغ بر اساس درخواست جدید از سمت حسابداری
        var allAmount = admission.ServiceEvents.Where(f => f.IsActive && f.IsAccountingCanceled == false)
            .Select(x => new
            {
                x.Insurer1ShareAmount,
                x.Insurer2ShareAmount
            }).ToList();
        if (allAmount.Any())
        {
            maxCredit1 -= allAmount.Sum(c => c.Insurer1ShareAmount) ?? 0;
            maxCredit2 -= allAmount.Sum(c => c.Insurer2ShareAmount) ?? 0;

            if (maxCredit1 == null || maxCredit1 < 0) maxCredit1 = 0;
            if (maxCredit2 == null || maxCredit2 < 0) maxCredit2 = 0;
        }


        var serviceList = await _context.CurrentServiceLists.Include(i => i.Insurer1).Include(i => i.Insurer2)
            .SingleOrDefaultAsync(
                f => f.LocationId == viewmodel.LocationId && f.Insurer1Id == admission.InsurerID && f.Insurer2Id == admission.InsurerID2);
        if (serviceList == null)
        {
            TempData["notification"] = "خدماتی ثبت نشدند";
            ModelState.AddModelError("", "لیست خدمات پایه دریافت نشد");

            await GetViewBags(viewmodel.AdmissionId);
            return PartialView("_RoutineService", viewmodel);
        }

        var JanbazOffice_ID = 0;
        if (serviceList.Insurer1.JanbazOfficeID != null)
            JanbazOffice_ID = (int)serviceList.Insurer1.JanbazOfficeID;

        for (var i = 0; i < viewmodel.SelectedItem.Count; i++)
        {
            if (viewmodel.SelectedItem[i] == 0)
                continue;
            var MasterService = await _context.MasterServiceCodes.Where(w => w.Id == viewmodel.MasterServiceId[i]).FirstOrDefaultAsync();
            if (MasterService == null)
                continue;
            var Service_ID = viewmodel.SelectedItem[i];
            var Quantity = 1;
            if (MasterService.ServiceMode != 0)
                Quantity = (int)viewmodel.ServiceCount[i];

            var Fee = MasterService.Fee;
            var Fee2 = MasterService.Fee;

            var amount = Fee * Quantity;
            var amount2 = Fee2 * Quantity;

            decimal sumAmount = amount;
            decimal sumAmount2 = amount2; //برای این که مبلغ در دسترس بیمه اعمال نمی شود

            int percentPayment;
            if (viewmodel.PercentPayment[i] != null) percentPayment = (int)viewmodel.PercentPayment[i];
            else percentPayment = 0;

            int percentPayment2;
            if (viewmodel.PercentPayment2[i] != null) percentPayment2 = (int)viewmodel.PercentPayment2[i];
            else percentPayment2 = 0;

            decimal sum_Insurer1TotalAmount = 0; //سهم قابل پرداخت بیمه در ای تم سل
            decimal Insurer1ShareAmount = 0; //سهم واقعی بیمه پس از محاسبات
            decimal patientAmount = 0; //مبلغی که به مریض تعلق می گیردشامل خارج از بیمه و سهم بیمار می شود
            decimal Insurer2ShareAmount = 0; //سهم دوم بیمه محاسبه شده
            decimal sum_Insurer2TotalAmount = 0; //سهم قابل پرداخت بیمه دوم در ای تم سل
            decimal payAmount = 0; //این مبلغ که به صورت مستقیم از پذیرنده پرداخت می شود

            if (viewmodel.SelectedItem[i] != null)
            {
                //مرحله اول محاسبات
                if (sumAmount < maxCredit1)
                {
                    sum_Insurer1TotalAmount = sumAmount;
                }
                else
                {
                    sum_Insurer1TotalAmount = Convert.ToDecimal(maxCredit1);
                }

                Insurer1ShareAmount = sum_Insurer1TotalAmount * percentPayment / 100;

                if (maxCredit1 != 0 && Insurer1ShareAmount >= maxCredit1)
                    Insurer1ShareAmount = Convert.ToDecimal(maxCredit1);

                patientAmount = sumAmount - Insurer1ShareAmount;

                //محاسبات مربوط به بیمه دوم
                if (sumAmount2 < maxCredit2)
                {
                    sum_Insurer2TotalAmount = sumAmount2;
                }
                else
                {
                    sum_Insurer2TotalAmount = Convert.ToDecimal(maxCredit2);
                }

                Insurer2ShareAmount = Math.Round(sum_Insurer2TotalAmount * percentPayment2 / 100);
                Insurer2ShareAmount =
                    Math.Round(Insurer2ShareAmount);
                //مبلغ sumAmount قبلا با احتساب تعداد محاسبه شده است 
                //پس نیازی به ضرب مجدد مقدار قابل پوشش در تعداد نیست

                var naKhaleshBimeh2 = sumAmount - Insurer1ShareAmount < 0 ? 0 : sumAmount - Insurer1ShareAmount;
                Insurer2ShareAmount =
                    Insurer2ShareAmount >= naKhaleshBimeh2 ? naKhaleshBimeh2 : Insurer2ShareAmount;
                if (maxCredit2 != 0 && Insurer2ShareAmount >= maxCredit2)
                    Insurer2ShareAmount = Convert.ToDecimal(maxCredit2);

                payAmount =
                    sumAmount - (Insurer1ShareAmount + Insurer2ShareAmount) < 0
                        ? 0
                        : sumAmount - (Insurer1ShareAmount + Insurer2ShareAmount);
            }

            var serviceEvent = new ServiceEvent
            {
                PersianServiceDate = viewmodel.ServiceVisitDate,
                AdmissionId = viewmodel.AdmissionId,
                CurrentServiceListId = serviceList.Id,
                PayAmount = payAmount,
                PatientAmount = patientAmount,
                Amount = Fee,
                Insurer1Amount = Fee,
                Insurer1ShareAmount = Insurer1ShareAmount,
                Insurer1TotalAmount = sum_Insurer1TotalAmount,
                Insurer1Percent = percentPayment,
                Qty = Quantity,
                TotalAmount = sumAmount,
                JanbazOfficeID = JanbazOffice_ID,
                MasterServiceId = MasterService.Id,
                Insurer2Amount = MasterService.Fee,
                Insurer2ShareAmount = Insurer2ShareAmount,
                Insurer2TotalAmount = sum_Insurer2TotalAmount,
                Insurer2Percent = percentPayment2
            };
            await _context.AddAsync(serviceEvent);
        }

        try
        {
            await _context.SaveChangesAsync();
            await SetInsurerBasket(true, 0, viewmodel.AdmissionId);
            TempData["notification"] = OperationSuccess;
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", "در هنگام ثبت خدمات مشکلی پیش آمد." + e.Message);
        }

        await GetViewBags(viewmodel.AdmissionId);
        return PartialView("_RoutineService", viewmodel);
    }
#endif

    [HttpGet]
    [DisplayName("ثبت خدمات روتین / الگو")]
    [Authorize(Policy = "DynamicPermission")]
    public bool RoutineService(int admissionId, int locationId)
    {
        return true;
    }

    [HttpGet]
    [DisplayName("تغییر اطلاعات گذشته بیمار")]
    [Authorize(Policy = "DynamicPermission")]
    public bool CanChangeDataBeforeToday(DateTime date, AdmissionType admissionType, DischargeType dischargeType)
    {
        if (admissionType == AdmissionType.Inpatient && dischargeType == DischargeType.Bedriden)
            return true; //بستری ترخیص نشده

        var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

        DateTime endTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 23, 59, 59).AddMinutes(120);
        if (date.Date == DateTime.Today)
            return true;
        if (_security.CanCurrentUserAccess(areaName, controllerName, nameof(CanChangeDataBeforeToday)))
            return true;

        return false;
    }

    [HttpGet]
    [DisplayName("تغییر اطلاعات گذشته بیمار / تغییر بیمه بیمار بدون کد ملی")]
    public bool CanChangeNoIns(DateTime date, AdmissionType admissionType, DischargeType dischargeType)
    {
        if (admissionType == AdmissionType.Inpatient && dischargeType == DischargeType.Bedriden)
            return true; //بستری ترخیص نشده

        var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

        DateTime endTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 23, 59, 59).AddMinutes(120);
        if (date.Date == DateTime.Today)
            return true;
        if (_security.CanCurrentUserAccess(areaName, controllerName, actionName))
            return true;

        return false;
    }

    //حذف خدمت 
    [HttpGet]
    [AjaxOnly]
    [DisplayName("حذف خدمت")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> DisableServiceByServiceEventId(long serviceevnetid, long admissionid, int? dayToShowServiceList)
    {
        if (serviceevnetid == 0 || admissionid == 0)
            return NotFound();

        await ChangeServiceEventStatusBySeviceEventId(serviceevnetid, false);
        return ViewComponent("ServiceEventList", new { admissionId = admissionid, dayToShowServiceList });
    }

    [HttpGet]
    [AjaxOnly]
    [DisplayName("برگرداندن خدمت حذف شده")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> EnableServiceByServiceEventId(long serviceevnetid, long admissionid, int? dayToShowServiceList)
    {
        if (serviceevnetid == 0 || admissionid == 0)
            return NotFound();

        await ChangeServiceEventStatusBySeviceEventId(serviceevnetid, true);
        return ViewComponent("ServiceEventList", new { admissionId = admissionid, dayToShowServiceList });
    }

    private async Task<bool> ChangeServiceEventStatusBySeviceEventId(long serviceevnetid, bool status)
    {
        var model = await _context.ServiceEvents.Include(i => i.Admission).FirstOrDefaultAsync(f => f.Id == serviceevnetid);
        if (model == null)
            return false;
        if (model.Admission.AccountStatusType == AccountStatusType.Complete)
        {
            return false;
        }

        model.IsActive = status; //در صورت حذف خدمت حذف می شود در صورتی که حسابداری خدمت را رد کرده باشد امکان اضاقه کردن خدمت وجود دارد

        if (CanChangeDataBeforeToday(model.Admission.InsertDate, model.Admission.AdmissionType, model.Admission.DischargeType))
        {
            await _context.UpdateAsync(model);
            return true;
        }

        ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
        TempData["notification"] = "تغییرات ذخیره نشدند";
        return false;
    }

    //تغییر تعداد خدمت - حذف خدمات با تعداد کاهش یافته
    [HttpGet]
    [AjaxOnly]
    [DisplayName("کاهش یا افزایش تعداد خدمت")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> ChangeServiceQty(long serviceevnetid, long admissionid, int qty, int? dayToShowServiceList)
    {
        if (serviceevnetid == 0 || admissionid == 0)
            return NotFound();

        await ChangeServiceEventQty(serviceevnetid, qty, admissionid);
        return ViewComponent("ServiceEventList", new { admissionId = admissionid, dayToShowServiceList });
    }

    private async Task<bool> ChangeServiceEventQty(long serviceEventId, int qty, long admissionId)
    {
        var model = await _context.ServiceEvents.Include(i => i.Admission).Where(f => f.IsActive && f.AdmissionId == admissionId).ToListAsync();
        if (!model.Any())
            return false;

        var service = model.FirstOrDefault(w => w.Id == serviceEventId);
        if (service == null)
            return false;
        if (service.Admission.AccountStatusType == AccountStatusType.Complete)
        {
            return false;
        }

        //Maximum Credit
        decimal? maxCredit1 = service.Admission.MaxCreditInsurer1;
        decimal? maxCredit2 = service.Admission.MaxCreditInsurer2;
        var serviceAmount = model.Where(w => w.Id != serviceEventId && w.IsActive)
            .Select(s => new
            {
                s.Insurer1ShareAmount,
                s.Insurer2ShareAmount
            })
            .ToList();
        if (serviceAmount.Any())
        {
            maxCredit1 = maxCredit1 > 0 ? maxCredit1 - serviceAmount.Sum(c => c.Insurer1ShareAmount) : maxCredit1;
            maxCredit1 = maxCredit1 < 0 ? 0 : maxCredit1;
            maxCredit2 = maxCredit2 > 0 ? maxCredit2 - serviceAmount.Sum(c => c.Insurer2ShareAmount) : maxCredit2;
            maxCredit2 = maxCredit2 < 0 ? 0 : maxCredit2;
        }

        decimal newQty = service.Qty + qty;
        if (newQty <= 0 || service.Qty <= 0)
            return false;

        service.Qty = newQty;
        var totalAmount = service.Amount * newQty;
        service.TotalAmount = totalAmount;


        //محاسبه مجدد مبالغ به علت تغییر تعداد
        //بیمه پایه
        var insurer1TotalAmount = (service.Insurer1Amount ?? 0) * newQty;
        var insurer1ShareAmount = (service.Insurer1Amount ?? 0) * newQty * service.Insurer1Percent / 100;
        var temp_insurer1ShareAmount = insurer1ShareAmount;
        insurer1ShareAmount = insurer1ShareAmount >= maxCredit1 ? Convert.ToDecimal(maxCredit1) : insurer1ShareAmount;
        decimal patientAmount = insurer1TotalAmount - insurer1ShareAmount;

        //بیمه تکمیلی
        var insurer2Percent = service.Insurer2Percent ?? 0;
        var insurer2TotalAmount = (service.Insurer2Amount ?? 0) * newQty;
        // as the pricing does: with a tariff of insurer 2, its percent of what insurer 1's uncapped share leaves
        var insurer2Base = service.InsurerHistoryDetailId2 != null ? totalAmount - temp_insurer1ShareAmount : insurer2TotalAmount;
        decimal insurer2ShareAmount = Math.Round(insurer2Base * insurer2Percent / 100 < 0 ? 0 : insurer2Base * insurer2Percent / 100, MidpointRounding.AwayFromZero);
        var naKhaleshBimeh2 = totalAmount - insurer1ShareAmount < 0 ? 0 : totalAmount - insurer1ShareAmount;
        insurer2ShareAmount = insurer2ShareAmount >= naKhaleshBimeh2 ? naKhaleshBimeh2 : insurer2ShareAmount;
        insurer2ShareAmount = insurer2ShareAmount >= maxCredit2 ? Convert.ToDecimal(maxCredit2) : insurer2ShareAmount;
        decimal payAmount = totalAmount - (insurer1ShareAmount + insurer2ShareAmount) < 0 ? 0 : totalAmount - (insurer1ShareAmount + insurer2ShareAmount);

        service.Insurer1TotalAmount = insurer1TotalAmount;
        service.Insurer1ShareAmount = insurer1ShareAmount;
        service.PatientAmount = patientAmount;
        service.Insurer2ShareAmount = insurer2ShareAmount;
        service.Insurer2TotalAmount = insurer2TotalAmount;
        service.PayAmount = payAmount;

        if (CanChangeDataBeforeToday(service.Admission.InsertDate, service.Admission.AdmissionType, service.Admission.DischargeType))
        {
            await _context.UpdateAsync(service);
            return true;
        }

        ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
        TempData["notification"] = "تغییرات ذخیره نشدند";
        return false;
    }

    [HttpGet]
    [AjaxOnly]
    [DisplayName("تبدیل سرویس به غیر بیمه")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> ChangeServiceToNotInsurerCovered(long serviceevnetid, long admissionid, int? dayToShowServiceList, bool isNotCoveredByInsurer = true)
    {
        if (serviceevnetid == 0 || admissionid == 0)
            return NotFound();

        await ChangeServiceToNotInsurerCovered(serviceevnetid, isNotCoveredByInsurer);
        return ViewComponent("ServiceEventList", new { admissionId = admissionid, dayToShowServiceList });
    }
}

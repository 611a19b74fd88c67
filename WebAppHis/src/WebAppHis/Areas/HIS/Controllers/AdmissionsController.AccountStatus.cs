using Common.Attributes;
using Common.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {
        [HttpGet]
        public async Task<IActionResult> UpdateInsurerAndServiceEventPrice(long id)
        {
            ViewModels.HIS.ServiceEventUpdatePriceViewmodel vm = new();
            if (id == 0)
            {
                ModelState.AddModelError("", "فقط یک بیمار را انتخاب نمایید");
                return View("_UpdateInsurerAndServiceEventPrice", vm);
            }
            List<ViewModels.HIS.HisAdmin.InsurerInfo> insurer = await GetInsurersAsync();
            ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == Entities.HIS.InsurerType.Primary || w.InsurerType == Entities.HIS.InsurerType.Both), nameof(ViewModels.HIS.HisAdmin.InsurerInfo.Id), nameof(ViewModels.HIS.HisAdmin.InsurerInfo.InsurerName), 1);
            ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == Entities.HIS.InsurerType.Secondary || w.InsurerType == Entities.HIS.InsurerType.Both), nameof(ViewModels.HIS.HisAdmin.InsurerInfo.Id), nameof(ViewModels.HIS.HisAdmin.InsurerInfo.InsurerName));
            var model = await _context.Admissions.Include(i => i.Patients).Include(i => i.Insurers).Where(w => w.Id == id).SingleOrDefaultAsync();
            if (model == null)
            {
                ModelState.AddModelError("", "خطا در خواندن داده های بیمار");
                return View("_UpdateInsurerAndServiceEventPrice", vm);
            }
            if (model.AccountStatusType == Entities.HIS.AccountStatusType.Complete)
            {
                ModelState.AddModelError("", "این مراجعه تکمیل شده است . امکان تغییر بیمه وجود ندارد");
                return View("_UpdateInsurerAndServiceEventPrice", vm);
            }
            if (!model.Insurer1ClaimNumber.IsNullOrEmpty() && model.Insurers.InsuranceWebServiceType == Entities.HIS.InsuranceWebServiceType.Ihio)
            {
                ModelState.AddModelError("", "هشدار : تعرفه این سرویس از 'سرویس سلامت' دریافت شده است . ویرایش این خدمت باعث تداخل از اسناد مالی خواهد شد");
            }
            if (model.Patients.NationalCode == "0000000000" && !CanChangeDataBeforeToday(model.InsertDate, model.AdmissionType, model.DischargeType))
            {
                ModelState.AddModelError("", "بیمار آزاد قابل ویرایش نیست");
                return View("_UpdateInsurerAndServiceEventPrice", vm);
            }
            vm = new()
            {
                AdmissionId = model.Id,
                PatientId = model.PatientID,
                FullName = $"{model.Patients.LastName} {model.Patients.FirstName}",
                NationalCode = model.Patients.NationalCode,
                InsurerId1 = model.InsurerID ?? 0,
                Insurer1Percent = model.Insurer1Percent ?? 0,
                InsurerId2 = model.InsurerID2 ?? 0,
                Insurer2Percent = model.Insurer2Percent ?? 0,
                MaxCreditInsurer1 = model.MaxCreditInsurer1,
                MaxCreditInsurer2 = model.MaxCreditInsurer2,
                Insurer1ClaimNumber = model.Insurer1ClaimNumber,
                Insurer2ClaimNumber = model.Insurer2ClaimNumber,
            };
            return View("_UpdateInsurerAndServiceEventPrice", vm);
        }

#if LEGACY_MODEL
        [AjaxOnly, HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> UpdateInsurerAndServiceEventPrice_old(ViewModels.HIS.ServiceEventUpdatePriceViewmodel vm)
        {
            if (vm.AdmissionId == 0)
                ModelState.AddModelError("", "فقط یک بیمار را انتخاب نمایید");
            if (vm.Insurer1Percent == 0 && vm.InsurerId2 > 0)
            {
                ModelState.AddModelError("", "بیمه مکمل وجود ندارد");
                return View("_UpdateInsurerAndServiceEventPrice", vm);
            }
            if (ModelState.IsValid)
            {
                var admission = await _context.Admissions.Include(i => i.Patients)
                    .Include(i => i.Insurers).FirstOrDefaultAsync(w => w.Id == vm.AdmissionId);
                if (admission!.Insurers.InsuranceWebServiceType == Entities.HIS.InsuranceWebServiceType.Ihio)
                {
                    ModelState.AddModelError("", "تعرفه این بیمه از سرویس سلامت دریافت شده است. ویرایش تعرفه امکان پذیر نیست");
                    return View("_UpdateInsurerAndServiceEventPrice", vm);
                }
                if (admission.Insurers.InsuranceWebServiceType != Entities.HIS.InsuranceWebServiceType.HisInsurer)
                {
                    ModelState.AddModelError("", "هشدار : این بیمه از سرویس سلامت دریافت نشده است");
                }
                if (admission.Patients.NationalCode == "0000000000" && !CanChangeDataBeforeToday(admission.InsertDate, admission.AdmissionType, admission.DischargeType))
                {
                    ModelState.AddModelError("", "بیمار آزاد قابل ویرایش نیست");
                    return View("_UpdateInsurerAndServiceEventPrice", vm);
                }
                if (admission.AccountStatusType == Entities.HIS.AccountStatusType.Complete)
                {
                    ModelState.AddModelError("", "این مراجعه تکمیل شده است . امکان تغییر بیمه وجود ندارد");
                    return View("_UpdateInsurerAndServiceEventPrice", vm);
                }
                admission.InsurerID = vm.InsurerId1;
                admission.Insurer1Percent = vm.Insurer1Percent;
                admission.InsurerID2 = vm.InsurerId2;
                admission.Insurer2Percent = vm.Insurer2Percent;
                admission.MaxCreditInsurer1 = vm.MaxCreditInsurer1;
                admission.MaxCreditInsurer2 = vm.MaxCreditInsurer2;
                admission.Insurer1ClaimNumber = vm.Insurer1ClaimNumber;
                admission.Insurer2ClaimNumber = vm.Insurer2ClaimNumber;
                admission.IsVip = vm.IsVip;
                admission.IsPriorityReception = vm.IsPriorityReception;
                _context.Update(admission);
                var serviceEvents = await _context.ServiceEvents
                    .FilterAmounts([HisFiltersDto.FilterTypes.AdmissionId]).Where(w => w.AmountType != Entities.HIS.AmountType.none)
                    .Where(w => w.AdmissionID == vm.AdmissionId && (w.IsFinalAmount == false || w.IsFinalAmount == null))
                    .ToListAsync();
                foreach (var serviceEvent in serviceEvents)
                {
                    if ((serviceEvent.ChildId0 > 0 || serviceEvent.ChildId1 > 0 || serviceEvent.ChildId2 > 0 || serviceEvent.ChildId3 > 0) && serviceEvent.Amount4 == 0)
                    {
                        _context.Update(serviceEvent);
                        continue;//این خدمت دسته بندی است و ابتدا آخرین بچه پیدا شود
                    }
                    Entities.HIS.ReceptionForPatient? rfp = new();
                    if (serviceEvent.Amount5 != 0)
                    {
                        rfp = await _context.ReceptionForPatient.Include(i => i.Insurers).FilterReceptionForPatient(serviceEvent.AmountType)
                        .Where(w => w.AdmissionID == vm.AdmissionId)
                        .Where(w => w.LocationId == serviceEvent.LocationId && w.ServiceID == serviceEvent.ServiceID)
                        .FirstOrDefaultAsync();
                    }
                    else
                    {
                        if (serviceEvent.SectionType == Entities.HIS.SectionTypeEnum.Laboratory)
                            rfp = await _context.ReceptionForPatient.Where(w => w.AdmissionID == vm.AdmissionId).Include(i => i.Insurers).FilterReceptionForPatient(serviceEvent.AmountType)
                                .Where(w => w.LocationId == serviceEvent.LocationId && w.ServiceID == serviceEvent.ServiceID).FirstOrDefaultAsync();
                        else if (serviceEvent.SectionType == Entities.HIS.SectionTypeEnum.Radiology)
                            rfp = await _context.ReceptionForPatient.Where(w => w.AdmissionID == vm.AdmissionId).Include(i => i.Insurers).FilterReceptionForPatient(serviceEvent.AmountType)
                                .Where(w => w.LocationId == serviceEvent.LocationId && w.ServiceID == serviceEvent.ServiceID).FirstOrDefaultAsync();
                    }
                    if (rfp == null)
                    {
                        //در این دو بخش قبلا آیدی وارد نمی شده و باعث می شده که پذیرش به روز نشود
                        if (serviceEvent.SectionType == Entities.HIS.SectionTypeEnum.Laboratory)
                            rfp = await _context.ReceptionForPatient.Where(w => w.AdmissionID == vm.AdmissionId).FilterReceptionForPatient(serviceEvent.AmountType).FirstOrDefaultAsync(w =>
                                w.LocationId == serviceEvent.LocationId && w.ServiceID == serviceEvent.ServiceID);
                        else if (serviceEvent.SectionType == Entities.HIS.SectionTypeEnum.Radiology)
                            rfp = await _context.ReceptionForPatient.Where(w => w.AdmissionID == vm.AdmissionId).FilterReceptionForPatient(serviceEvent.AmountType).FirstOrDefaultAsync(w =>
                                w.LocationId == serviceEvent.LocationId && w.ServiceID == serviceEvent.ServiceID);
                        else if (serviceEvent.SectionType == Entities.HIS.SectionTypeEnum.General)
                            rfp = await _context.ReceptionForPatient.Where(w => w.AdmissionID == vm.AdmissionId).FilterReceptionForPatient(serviceEvent.AmountType).FirstOrDefaultAsync(w =>
                                w.LocationId == serviceEvent.LocationId && w.ServiceID == serviceEvent.ServiceID);
                    }
                    if (serviceEvent.IsFinalAmount == null || serviceEvent.IsFinalAmount == false)
                    {
                        var existFinalized = serviceEvents
                            .Where(w => w.AmountType == serviceEvent.AmountType && w.Id != serviceEvent.Id && w.IsFinalAmount == true && w.PatientID == serviceEvent.PatientID
                            && (w.ParentId == 0 || w.ParentId == null) && w.PaymentID == 0)
                            .Any(w => w.ServiceID == serviceEvent.ServiceID && w.Amount == serviceEvent.Amount);
                        if (existFinalized)//این صورتحساب مورد تایید بیمار قرار گرفته است و قابل تغییر نیست
                        {
                            ModelState.AddModelError("", $" این خدمت قبلا در صورتحساب {serviceEvent.AmountType.GetEnumDisplayName()} تایید شده است و غیر قابل تغییر می باشد " +
                                $" (خدمت : {serviceEvent.ServiceEventName} - مبلغ : {serviceEvent.Amount:#,0})");
                        }
                        else
                        {
                            serviceEvent.PatientShare = 0;
                            serviceEvent.InsurerShare1 = 0;
                            serviceEvent.InsurerShare2 = 0;
                            serviceEvent.InsurerID = vm.InsurerId1;
                            serviceEvent.InsurerID2 = vm.InsurerId2;
                            serviceEvent.Insurer1Rate = vm.Insurer1Percent;
                            serviceEvent.Insurer2Rate = vm.Insurer2Percent;
                            serviceEvent.AmountType = Entities.HIS.AmountType.before_discount;

                            if (rfp != null)
                            {
                                rfp.InsurerId = vm.InsurerId1;
                                rfp.InsurerId2 = vm.InsurerId2;
                                rfp.Insurer1Percent = vm.Insurer1Percent;
                                rfp.Insurer2Percent = vm.Insurer2Percent;
                                rfp.InsurerShare1 = 0;
                                rfp.InsurerShare2 = 0;
                                rfp.PatientShare = 0;
                                rfp.Insurer1ClaimNumber = vm.Insurer1ClaimNumber;
                                rfp.Insurer2ClaimNumber = vm.Insurer2ClaimNumber;
                                _context.Update(rfp);
                            }
                            if (serviceEvent.ParentId != 0 && serviceEvent.ParentId != null)
                            {
                                var pa = _context.ServiceEvents.Where(w => w.Id == serviceEvent.ParentId).FirstOrDefault();
                                if (pa != null)
                                {

                                    pa.PatientShare = 0;
                                    pa.InsurerShare1 = 0;
                                    pa.InsurerShare2 = 0;

                                    pa.InsurerID = vm.InsurerId1;
                                    pa.InsurerID2 = vm.InsurerId2;

                                    pa.Insurer1Rate = vm.Insurer1Percent;
                                    pa.Insurer2Rate = vm.Insurer2Percent;


                                    _context.Update(pa);
                                }

                            }
                            _context.Update(serviceEvent);
                        }
                    }
                    else //در این حالت سند مالی وجود ندارد
                    {
                        serviceEvent.AmountType = Entities.HIS.AmountType.before_discount;
                        serviceEvent.PatientShare = 0;
                        serviceEvent.InsurerShare1 = 0;
                        serviceEvent.InsurerShare2 = 0;
                        serviceEvent.InsurerID = vm.InsurerId1;
                        serviceEvent.InsurerID2 = vm.InsurerId2;
                        serviceEvent.Insurer1Rate = vm.Insurer1Percent;
                        serviceEvent.Insurer2Rate = vm.Insurer2Percent;
                        rfp.InsurerId = vm.InsurerId1;
                        rfp.InsurerId2 = vm.InsurerId2;
                        rfp.Insurer1Percent = vm.Insurer1Percent;
                        rfp.Insurer2Percent = vm.Insurer2Percent;
                        rfp.InsurerShare1 = 0;
                        rfp.InsurerShare2 = 0;
                        rfp.PatientShare = 0;
                        rfp.Insurer1ClaimNumber = vm.Insurer1ClaimNumber;
                        rfp.Insurer2ClaimNumber = vm.Insurer2ClaimNumber;
                        _context.Update(rfp);
                        _context.Update(serviceEvent);
                    }
                }
                if (_context.SaveChanges() < 1)
                    ModelState.AddModelError("", "تغییرات ذخیره نشدند");
                else
                {
                    await _context.CALCULATE_SERVICE_AMOUNT_ADMISSION(vm.AdmissionId);
                    TempData["notification"] = "با موفقیت ذخیره شد";
                }
            }
            return View("_UpdateInsurerAndServiceEventPrice", vm);
        }
#endif

#if LEGACY_MODEL
        [AjaxOnly, HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> UpdateInsurerAndServiceEventPrice_old1(ViewModels.HIS.ServiceEventUpdatePriceViewmodel viewmodel)
        {
            if (viewmodel.AdmissionId == 0)
                ModelState.AddModelError("", "فقط یک بیمار را انتخاب نمایید");
            if (ModelState.IsValid)
            {
                var admission = await _context.Admissions.Include(i => i.Patients)
                    .Include(i => i.Insurers).FirstOrDefaultAsync(w => w.Id == viewmodel.AdmissionId);
                if (admission!.Insurers.InsuranceWebServiceType == Entities.HIS.InsuranceWebServiceType.Ihio)
                {
                    ModelState.AddModelError("", "تعرفه این بیمه از سرویس سلامت دریافت شده است. ویرایش تعرفه امکان پذیر نیست");
                    return View("_UpdateInsurerAndServiceEventPrice", viewmodel);
                }
                if (admission.Insurers.InsuranceWebServiceType != Entities.HIS.InsuranceWebServiceType.HisInsurer)
                {
                    ModelState.AddModelError("", "هشدار : این بیمه از سرویس سلامت دریافت نشده است");
                }
                if (admission.Patients.NationalCode == "0000000000" && !CanChangeDataBeforeToday(admission.InsertDate, admission.AdmissionType, admission.DischargeType))
                {
                    ModelState.AddModelError("", "بیمار آزاد قابل ویرایش نیست");
                    return View("_UpdateInsurerAndServiceEventPrice", viewmodel);
                }
                if (admission.AccountStatusType == Entities.HIS.AccountStatusType.Complete)
                {
                    ModelState.AddModelError("", "این مراجعه تکمیل شده است . امکان تغییر بیمه وجود ندارد");
                    return View("_UpdateInsurerAndServiceEventPrice", viewmodel);
                }
                admission.InsurerID = viewmodel.InsurerId1;
                admission.Insurer1Percent = viewmodel.Insurer1Percent;
                admission.InsurerID2 = viewmodel.InsurerId2;
                admission.Insurer2Percent = viewmodel.Insurer2Percent;
                admission.MaxCreditInsurer1 = viewmodel.MaxCreditInsurer1;
                admission.MaxCreditInsurer2 = viewmodel.MaxCreditInsurer2;
                admission.Insurer1ClaimNumber = viewmodel.Insurer1ClaimNumber;
                admission.Insurer2ClaimNumber = viewmodel.Insurer2ClaimNumber;
                admission.IsVip = viewmodel.IsVip;
                admission.IsPriorityReception = viewmodel.IsPriorityReception;
                _context.Update(admission);
                var serviceEvents = await _context.ServiceEvents
                    .FilterAmounts([HisFiltersDto.FilterTypes.AdmissionId])
                    .Where(w =>
                        w.AmountType != Entities.HIS.AmountType.none
                        && w.AdmissionID == viewmodel.AdmissionId
                        && (w.IsFinalAmount == false || w.IsFinalAmount == null)
                        && w.ChildId0 == 0
                        && w.ChildId1 == 0
                        && w.ChildId2 == 0
                        && w.ChildId3 == 0
                        && w.AdmissionPatientID == w.Admissions.AdmissionPatientID
                    ).ToListAsync();
                foreach (var serviceEvent in serviceEvents)
                {
                    Entities.HIS.ReceptionForPatient? rfp = new();
                    if (serviceEvent.Amount5 != 0)
                    {
                        rfp = await _context.ReceptionForPatient.Include(i => i.Insurers).FilterReceptionForPatient(serviceEvent.AmountType)
                        .Where(w => w.AdmissionID == viewmodel.AdmissionId)
                        .Where(w => w.LocationId == serviceEvent.LocationId && w.ServiceID == serviceEvent.ServiceID)
                        .FirstOrDefaultAsync();
                    }
                    else
                    {
                        if (serviceEvent.SectionType == Entities.HIS.SectionTypeEnum.Laboratory)
                            rfp = await _context.ReceptionForPatient.Where(w => w.AdmissionID == viewmodel.AdmissionId).Include(i => i.Insurers).FilterReceptionForPatient(serviceEvent.AmountType)
                                .Where(w => w.LocationId == serviceEvent.LocationId && w.ServiceID == serviceEvent.ServiceID).FirstOrDefaultAsync();
                        else if (serviceEvent.SectionType == Entities.HIS.SectionTypeEnum.Radiology)
                            rfp = await _context.ReceptionForPatient.Where(w => w.AdmissionID == viewmodel.AdmissionId).Include(i => i.Insurers).FilterReceptionForPatient(serviceEvent.AmountType)
                                .Where(w => w.LocationId == serviceEvent.LocationId && w.ServiceID == serviceEvent.ServiceID).FirstOrDefaultAsync();
                    }
                    if (rfp == null)//در این دو بخش قبلا آیدی وارد نمی شده و باعث می شده که پذیرش به روز نشود
                    {

                        if (serviceEvent.SectionType == Entities.HIS.SectionTypeEnum.Laboratory)
                            rfp = await _context.ReceptionForPatient.Where(w => w.AdmissionID == viewmodel.AdmissionId).FilterReceptionForPatient(serviceEvent.AmountType).FirstOrDefaultAsync(w =>
                                w.LocationId == serviceEvent.LocationId && w.ServiceID == serviceEvent.ServiceID);
                        else if (serviceEvent.SectionType == Entities.HIS.SectionTypeEnum.Radiology)
                            rfp = await _context.ReceptionForPatient.Where(w => w.AdmissionID == viewmodel.AdmissionId).FilterReceptionForPatient(serviceEvent.AmountType).FirstOrDefaultAsync(w =>
                                w.LocationId == serviceEvent.LocationId && w.ServiceID == serviceEvent.ServiceID);
                        else if (serviceEvent.SectionType == Entities.HIS.SectionTypeEnum.General)
                            rfp = await _context.ReceptionForPatient.Where(w => w.AdmissionID == viewmodel.AdmissionId).FilterReceptionForPatient(serviceEvent.AmountType).FirstOrDefaultAsync(w =>
                                w.LocationId == serviceEvent.LocationId && w.ServiceID == serviceEvent.ServiceID);
                    }

                    if (serviceEvent.IsFinalAmount == null || serviceEvent.IsFinalAmount == false)
                    {
                        var existFinalized = serviceEvents
                            .Where(w => w.AmountType == serviceEvent.AmountType && w.Id != serviceEvent.Id && w.IsFinalAmount == true && w.PatientID == serviceEvent.PatientID
                            && (w.ParentId == 0 || w.ParentId == null))
                            .Any(w => w.ServiceID == serviceEvent.ServiceID && w.Amount == serviceEvent.Amount);
                        if (existFinalized)//این صورتحساب مورد تایید بیمار قرار گرفته است و قابل تغییر نیست
                        {
                            ModelState.AddModelError("", $" این خدمت قبلا در صورتحساب {serviceEvent.AmountType.GetEnumDisplayName()} تایید شده است و غیر قابل تغییر می باشد " +
                                $" (خدمت : {serviceEvent.ServiceEventName} - مبلغ : {serviceEvent.Amount:#,0})");
                        }
                        else
                        {

                            serviceEvent.PatientShare = 0;
                            serviceEvent.InsurerShare1 = 0;
                            serviceEvent.InsurerShare2 = 0;
                            serviceEvent.InsurerID = viewmodel.InsurerId1;
                            serviceEvent.InsurerID2 = viewmodel.InsurerId2;
                            serviceEvent.Insurer1Rate = viewmodel.Insurer1Percent;
                            serviceEvent.Insurer2Rate = viewmodel.Insurer2Percent;
                            serviceEvent.AmountType = Entities.HIS.AmountType.before_discount;

                            if (rfp != null)
                            {
                                rfp.InsurerId = viewmodel.InsurerId1;
                                rfp.InsurerId2 = viewmodel.InsurerId2;
                                rfp.Insurer1Percent = viewmodel.Insurer1Percent;
                                rfp.Insurer2Percent = viewmodel.Insurer2Percent;
                                rfp.InsurerShare1 = 0;
                                rfp.InsurerShare2 = 0;
                                rfp.PatientShare = 0;
                                rfp.Insurer1ClaimNumber = viewmodel.Insurer1ClaimNumber;
                                rfp.Insurer2ClaimNumber = viewmodel.Insurer2ClaimNumber;
                                _context.Update(rfp);
                            }
                            if (serviceEvent.ParentId != null && serviceEvent.ParentId != 0)
                            {
                                var pa = _context.ServiceEvents.Where(w => w.Id == serviceEvent.ParentId).FirstOrDefault();
                                if (pa != null)
                                {

                                    pa.PatientShare = 0;
                                    pa.InsurerShare1 = 0;
                                    pa.InsurerShare2 = 0;

                                    pa.InsurerID = viewmodel.InsurerId1;
                                    pa.InsurerID2 = viewmodel.InsurerId2;

                                    pa.Insurer1Rate = viewmodel.Insurer1Percent;
                                    pa.Insurer2Rate = viewmodel.Insurer2Percent;


                                    _context.Update(pa);
                                }

                            }
                            _context.Update(serviceEvent);
                        }
                    }
                    else //در این حالت سند مالی وجود ندارد
                    {
                        serviceEvent.AmountType = Entities.HIS.AmountType.before_discount;
                        serviceEvent.PatientShare = 0;
                        serviceEvent.InsurerShare1 = 0;
                        serviceEvent.InsurerShare2 = 0;
                        serviceEvent.InsurerID = viewmodel.InsurerId1;
                        serviceEvent.InsurerID2 = viewmodel.InsurerId2;
                        serviceEvent.Insurer1Rate = viewmodel.Insurer1Percent;
                        serviceEvent.Insurer2Rate = viewmodel.Insurer2Percent;

                        rfp.InsurerId = viewmodel.InsurerId1;
                        rfp.InsurerId2 = viewmodel.InsurerId2;
                        rfp.Insurer1Percent = viewmodel.Insurer1Percent;
                        rfp.Insurer2Percent = viewmodel.Insurer2Percent;

                        rfp.InsurerShare1 = 0;
                        rfp.InsurerShare2 = 0;
                        rfp.PatientShare = 0;
                        rfp.Insurer1ClaimNumber = viewmodel.Insurer1ClaimNumber;
                        rfp.Insurer2ClaimNumber = viewmodel.Insurer2ClaimNumber;
                        _context.Update(rfp);
                        _context.Update(serviceEvent);
                    }
                }
                if (_context.SaveChanges() < 1)
                    ModelState.AddModelError("", "تغییرات ذخیره نشدند");
                else
                {
                    await _context.CALCULATE_SERVICE_AMOUNT_ADMISSION(viewmodel.AdmissionId);
                    TempData["notification"] = "با موفقیت ذخیره شد";
                }
            }
            return View("_UpdateInsurerAndServiceEventPrice", viewmodel);
        }
#endif

        [HttpGet]
        [DisplayName("باز کردن حساب بیمار")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> OpenPatientAccountStatus(long id)
        {
            ViewModels.HIS.AdmissionDisableViewmodel vm = new();
            if (id == 0)
            {
                ModelState.AddModelError("", "فقط یک بیمار را انتخاب نمایید");
                return View("_OpenPatientAccountStatus", vm);
            }
            var model = await _context.Admissions.Include(i => i.Patients).FirstOrDefaultAsync(w => w.Id == id);
            if (model == null)
            {
                ModelState.AddModelError("", "فقط یک بیمار را انتخاب نمایید");
                return View("_OpenPatientAccountStatus", vm);
            }
            if (model.IsActive == false)
            {
                ModelState.AddModelError("", "مراجعه بیمار لغو شده است. ابتدا وضعیت حساب را اصلاح فرمایید");
                return View("_OpenPatientAccountStatus", vm);
            }
            if (model.AccountStatusType == Entities.HIS.AccountStatusType.Open)
            {
                ModelState.AddModelError("", "حساب بیمار باز است");
                return View("_OpenPatientAccountStatus", vm);
            }
            vm.FullName = $"{model.Patients.LastName} - {model.Patients.FirstName}";
            vm.NationalCode = model.Patients.NationalCode;
            vm.AdmissionId = model.Id;
            vm.InsuranceSectionComment = model.InsuranceSectionComment;
            vm.PersianDateIn = model.DateIn.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm");
            vm.PersianVisitDate = model.VisitDate.ConvertMiladiToShamsi();
            vm.IsActive = model.IsActive;
            vm.AccountStatusType = model.AccountStatusType;
            vm.InsuranceSectionMonthEnum = model.InsuranceSectionMonthEnum;
            return View("_OpenPatientAccountStatus", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public async Task<IActionResult> OpenPatientAccountStatus(ViewModels.HIS.AdmissionDisableViewmodel viewmodel)
        {
            if (viewmodel.AdmissionId == 0) ModelState.AddModelError("", "فقط یک بیمار انتخاب نمایید / اطلاعات مراجعه خوانده نشد");
            if (viewmodel.NationalCode == "") ModelState.AddModelError("", "فقط یک بیمار انتخاب نمایید / اطلاعات مراجعه خوانده نشد");
            if (ModelState.IsValid)
            {
                var model = await _context.Admissions.FindAsync(viewmodel.AdmissionId);
                if (model == null)
                {
                    ModelState.AddModelError("", "اطلاعات مراجعه معتبر نیست");
                    TempData["notification"] = "تغییرات ذخیره نشدند";
                    return View("_OpenPatientAccountStatus", viewmodel);
                }
                if (!CanChangeDataBeforeToday(model.InsertDate, model.AdmissionType, model.DischargeType))
                {
                    ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
                    TempData["notification"] = "تغییرات ذخیره نشدند";
                    return View("_OpenPatientAccountStatus", viewmodel);
                }
                if (model?.IsActive == false)
                {
                    ModelState.AddModelError("", "مراجعه بیمار لغو شده است. ابتدا وضعیت حساب را اصلاح فرمایید");
                    return View("_OpenPatientAccountStatus", viewmodel);
                }
                model.AccountStatusType = Entities.HIS.AccountStatusType.Open;
                model.InsuranceSectionComment = viewmodel.InsuranceSectionComment;
                await _context.UpdateAsync(model);
            }
            return View("_OpenPatientAccountStatus", viewmodel);
        }

        [HttpGet]
        [DisplayName("بستن حساب بیمار")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> ClosePatientAccountStatus(long id)
        {
            ViewModels.HIS.AdmissionDisableViewmodel vm = new();
            if (id == 0)
            {
                ModelState.AddModelError("", "فقط یک بیمار را انتخاب نمایید");
                return View("_ClosePatientAccountStatus", vm);
            }
            var model = await _context.Admissions.Include(i => i.Patients).FirstOrDefaultAsync(w => w.Id == id);
            if (model == null)
            {
                ModelState.AddModelError("", "فقط یک بیمار را انتخاب نمایید");
                return View("_ClosePatientAccountStatus", vm);
            }
            if (model.IsActive == false)
            {
                ModelState.AddModelError("", "مراجعه بیمار لغو شده است. ابتدا وضعیت حساب را اصلاح فرمایید");
                return View("_ClosePatientAccountStatus", vm);

            }

            if (model.AccountStatusType == Entities.HIS.AccountStatusType.Complete)
            {
                ModelState.AddModelError("", "حساب بیمار قبلا بسته شده است");
                return View("_ClosePatientAccountStatus", vm);
            }
            DateCoordinatorForReport.PersianMonthEnum thisMonth = DateTimeExtensions.GetPersianThisMonthEnum();

            vm.FullName = $"{model.Patients.LastName} - {model.Patients.FirstName}";
            vm.NationalCode = model.Patients.NationalCode;
            vm.AdmissionId = model.Id;
            vm.InsuranceSectionComment = model.InsuranceSectionComment;
            vm.PersianDateIn = model.DateIn.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm");
            vm.PersianVisitDate = model.VisitDate.ConvertMiladiToShamsi();
            vm.IsActive = model.IsActive;
            vm.AccountStatusType = model.AccountStatusType;
            vm.InsuranceSectionMonthEnum = model.InsuranceSectionMonthEnum == DateCoordinatorForReport.PersianMonthEnum.NullOrEmpty ? thisMonth : model.InsuranceSectionMonthEnum;
            return View("_ClosePatientAccountStatus", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public async Task<IActionResult> ClosePatientAccountStatus(ViewModels.HIS.AdmissionDisableViewmodel viewmodel)
        {
            if (viewmodel.AdmissionId == 0 || viewmodel.NationalCode == "") ModelState.AddModelError("", "فقط یک بیمار انتخاب نمایید / اطلاعات مراجعه خوانده نشد");
            if (ModelState.IsValid)
            {
                var model = await _context.Admissions.FindAsync(viewmodel.AdmissionId);
                if (model == null)
                {
                    ModelState.AddModelError("", "داده های مراجعه صحیح نیست");
                    return View("_ClosePatientAccountStatus", viewmodel);
                }
                if (!CanChangeDataBeforeToday(model.InsertDate, model.AdmissionType, model.DischargeType))
                {
                    ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
                    TempData["notification"] = "تغییرات ذخیره نشدند";
                    return View("_ClosePatientAccountStatus", viewmodel);
                }
                if (model?.IsActive == false)
                {
                    ModelState.AddModelError("", "مراجعه بیمار لغو شده است. ابتدا وضعیت حساب را اصلاح فرمایید");
                    return View("_ClosePatientAccountStatus", viewmodel);
                }
                model.AccountStatusType = Entities.HIS.AccountStatusType.Complete;
                model.InsuranceSectionComment = viewmodel.InsuranceSectionComment;
                model.InsuranceSectionMonthEnum = viewmodel.InsuranceSectionMonthEnum;
                await _context.UpdateAsync(model);
            }
            return View("_ClosePatientAccountStatus", viewmodel);
        }

        public async Task<bool> HasDayInsuraceCredit(long admissionId)
        {
            var admission = await _context.Admissions.Include(i => i.Patients).FirstOrDefaultAsync(w => w.Id == admissionId);
            if (admission == null)
                return false;
            var webServiceValue = await _context.Locations!.FirstOrDefaultAsync(w => w.Id == admission.LocationID);
            if (webServiceValue == null)
                return false;
            return false;
        }
        public async Task<int> GetTurnNo(int locationId, int doctorId)
        {
            var lastTurnNo = await _context.Admissions.Where(w => w.LocationID == locationId).Include(i => i.Locations)
                .Where(w => w.DoctorID == doctorId).Where(w => w.InsertDate.Date == DateTime.Today).OrderByDescending(o => o.InsertDate).FirstOrDefaultAsync();
            return (lastTurnNo?.TurnNo ?? 0) + 1;
        }

        [HttpGet]
        [DisplayName("تایید تکمیل مراجعه بیمار")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> ChangeCompleteAdmission(long id)
        {
            if (id == 0)
                return Json("Failed");
            var model = await _context.Admissions.FindAsync(id);
            if (model == null)
                return Json("Failed");
            if ((model.IsComplete ?? false) == true)
            {
                ModelState.AddModelError("", "این مراجعه قبلا تایید شده است ");
                return Json("Ok");
            }
            model.IsComplete = true;
            model.AccountStatusType = Entities.HIS.AccountStatusType.Complete;
            model.DateOut = DateTime.Now;
            await _context.UpdateAsync(model);
            return Json("Ok");
        }

        [HttpGet]
        [DisplayName("لغو مراجعه بیمار")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> DisableAdmission(long id)
        {
            ViewModels.HIS.AdmissionDisableViewmodel vm = new();
            if (id == 0)
            {
                ModelState.AddModelError("", "فقط یک بیمار را انتخاب نمایید");
                return View("_Disable", vm);
            }
            var model = await _context.Admissions.Include(i => i.Patients).FirstOrDefaultAsync(w => w.Id == id);
            if (model == null)
                return NotFound();
            if (model.AccountStatusType != Entities.HIS.AccountStatusType.Open)
            {
                ModelState.AddModelError("", "حساب بیمار بسته شده است. امکان لغو وجود ندارد");
                return View("_Disable", vm);
            }
            vm.IsActive = model.IsActive;
            vm.FullName = $"{model.Patients.LastName} - {model.Patients.FirstName}";
            vm.NationalCode = model.Patients.NationalCode;
            vm.AdmissionId = model.Id;
            vm.Description = model.Description;
            vm.PersianDateIn = model.DateIn.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm");
            ViewBag.CancelReasonID = new SelectList(await _context.AdmissionCancelReason.ToListAsync(), "Id", "CancelReaseonName", model.CancelReasonID ?? 1);
            return View("_Disable", vm);
        }
    }
}

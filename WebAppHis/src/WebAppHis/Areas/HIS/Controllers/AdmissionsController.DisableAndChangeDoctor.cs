/*
 * Admission maintenance actions: cancelling an admission, changing its doctor or providers,
 * looking up a patient by national code, fetching an insurance inquiry image and recording service
 * deductions. GET actions load the admission and build a partial form. POST actions reload the
 * admission by id and check three things in a fixed order: that it exists,
 * CanChangeDataBeforeToday for its insert date, admission type and discharge type, and that it
 * isn't complete. Only then do they write through _context. Every POST path, whether it saved or
 * failed, ends by re-rendering the same partial view so the AJAX caller gets the form back with
 * its errors.
 */
using AutoMapper;
using Common;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Microsoft.VisualBasic;
using Service;
using Service.HealthCareServices;
using Services.Contracts;
using System.ComponentModel;
using System.Data.Common;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionsController : BaseHisController
{
    [HttpPost]
    [ValidateAntiForgeryToken]
    [AjaxOnly]
    public async Task<IActionResult> DisableAdmission(AdmissionDisableViewmodel vm)
    {
        // A zero admission id or an empty national code only adds a model-level error, so
        // ModelState becomes invalid and the whole block is skipped. The form is then returned
        // with that message.
        if (vm.AdmissionId == 0 || string.IsNullOrEmpty(vm.NationalCode))
            ModelState.AddModelError("", "فقط یک بیمار انتخاب نمایید / اطلاعات مراجعه خوانده نشد");

        if (ModelState.IsValid)
        {
            // Service events and billing rows are loaded with the admission because the balance
            // check below sums them in memory.
            var admission = await _context.Admissions
                .Include(i => i.ServiceEvents)
                .Include(i => i.BillingAccounts)
                .FirstOrDefaultAsync(w =>
                    w.Id == vm.AdmissionId);

            if (admission == null)
            {
                ModelState.AddModelError("", "اطلاعات حساب بیمار خوانده نشد");
                return View("_Disable", vm);
            }

            // The past-data permission check runs before the account status check, so a user
            // without that permission sees the permission message even when the account is closed.
            if (!CanChangeDataBeforeToday(admission.InsertDate, admission.AdmissionType, admission.DischargeType))
            {
                ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
                return View("_Disable", vm);
            }

            if (admission.AccountStatusType != AccountStatusType.Open)
            {
                ModelState.AddModelError("", "حساب بیمار باز نیست. امکان لغو وجود ندارد");
                return View("_Disable", vm);
            }

            // Income, refund and discount rows are summed separately; rows of any other operation
            // type are ignored.
            var patientDebt = admission.BillingAccounts.Where(w => w.CashOperationType == CashOperationType.Income)
                .Sum(c => c.Amount);
            var refuntAmount = admission.BillingAccounts.Where(w => w.CashOperationType == CashOperationType.Refund)
                .Sum(c => c.Amount);
            var discountAmount = admission.BillingAccounts.Where(w => w.CashOperationType == CashOperationType.Discount)
                .Sum(c => c.Amount);
            var payAmount = admission.ServiceEvents.Where(w => w.IsActive).Sum(c => c.PayAmount);
            var mandeh = payAmount - patientDebt - discountAmount - refuntAmount;

            // The block applies only when income was recorded and the admission is active, and it
            // is lifted by any nonzero refund. For example, income 500 with refund 0 is rejected,
            // while income 500 with refund 100 goes through. An inactive admission with income
            // also goes through.
            if (patientDebt != 0 && admission.IsActive)
            {
                if (refuntAmount == 0)
                {
                    // The cancel reason list is rebuilt only on this rejection path, with the
                    // posted reason preselected.
                    ViewBag.CancelReasonID = new SelectList(await _context.AdmissionCancelReason.ToListAsync(),
                        "Id", "CancelReaseonName", vm.CancelReasonID);
                    ModelState.AddModelError("",
                        "بیمار دارای حساب مالی فعال است، یا بازپرداخت ثبت نشده است. امکان حذف بیمار وجود ندارد.");
                    return View("_Disable", vm);
                }
            }

            // The active flag is flipped rather than set to false, so the same action also
            // reactivates a cancelled admission, storing the posted description and reason each
            // time.
            admission.IsActive = !admission.IsActive;
            admission.Description = vm.Description;
            admission.CancelReasonID = vm.CancelReasonID;
            var result = await _context.UpdateAsync(admission);

            // A false result returns the form with the concurrent-edit message before any service
            // event is touched.
            if (!result)
            {
                ModelState.AddModelError("", $"اطلاعات توسط کاربر دیگری در حال ویرایش است. اطلاعات را بازخوانی نمایید.");
                return View("_Disable", vm);
            }
            
            // Runs only after the admission update succeeded. Every service event of the
            // admission, active or not, is marked inactive and stamped with the current action
            // name from route data.
            var services = await _context.ServiceEvents.Where(w => w.AdmissionId == vm.AdmissionId).ToListAsync();
            if (services.Any())
            {
                services.ForEach(w => w.IsActive = false);
                services.ForEach(w => w.ActionName = this.ControllerContext.RouteData.Values["action"]?.ToString());
                _context.UpdateRange(services);
                await _context.SaveChangesAsync();
            }

            TempData["notification"] = EditSuccess;
        }
        return View("_Disable", vm);
    }

    /// <summary>
    /// Loads the admission with its patient and doctor for the doctor-change form. A zero id adds
    /// an error but still runs the query.
    /// </summary>
    [HttpGet]
    [DisplayName("تغییر پزشک در جدول مراجعین پذیرش")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> ChangeDoctor(long id, long admissionId)
    {
        if (id == 0)
            ModelState.AddModelError("", "لطفا بیمار را انتخاب نمایید");

        var model = await _context.Admissions.Include(i => i.Patients)
            .Include(i => i.Doctors)
            .FirstOrDefaultAsync(f => f.Id == id);

        if (model == null)
        {
            ModelState.AddModelError("", "اطلاعات بیمار معتبر نیست");
            return PartialView("_ChangeDoctor", new ChangeAdmissionDoctorProviderViewmodel());
        }

        // A completed admission returns an empty form rather than the patient's data.
        if (model.IsComplete == true)
        {
            ModelState.AddModelError("", "این مراجعه تایید شده است امکان ویرایش وجود ندارد");
            TempData["notification"] = "تغییرات ذخیره نشدند";
            return PartialView("_ChangeDoctor", new ChangeAdmissionDoctorProviderViewmodel());
        }

        var vm = new ChangeAdmissionDoctorProviderViewmodel
        {
            Id = id,
            PatientId = model.PatientID,
            FullName = $"{model.Patients.FirstName} - {model.Patients.LastName}",
            NationalCode = model.Patients.NationalCode,
            DoctorID = model.DoctorID,
            EducationLevelId = (int)model.Doctors.EducationLevel,
            UnknownPatientName = model.UnknownPatientName,
            LocationId = model.LocationID,
            CanChageDoctorFields = CanChangeDoctorFields()
        };


        // The doctor list is limited to the location's doctors who share the current doctor's
        // education level, so the replacement keeps that level.
        ViewData["DoctorID"] = new SelectList(await GetDoctorsByEducationLevel(model.LocationID, model.Doctors.EducationLevel), "Id", "FullName", model?.DoctorID ?? 1);

        return PartialView("_ChangeDoctor", vm);
    }

    /// <summary>
    /// Asks the security service whether the current user may access an action named
    /// CanChangeDoctorFields in the HIS area of this controller. ChangeDoctor stores the answer on
    /// its form.
    /// </summary>
    [HttpGet]
    [DisplayName("تغییر تخصص پزشک پس از پذیرش سرپایی")]
    [Authorize(Policy = "DynamicPermission")]
    public bool CanChangeDoctorFields()
    {
        return _security.CanCurrentUserAccess("HIS", ControllerContext.ActionDescriptor.ControllerName,
            "CanChangeDoctorFields");
    }

    /// <summary>
    /// Saves a new doctor for an admission after the existence, past-data and completion checks.
    /// </summary>
    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> ChangeDoctor(ChangeAdmissionDoctorProviderViewmodel vm,
        CancellationToken cancellationToken)
    {
        if (ModelState.IsValid)
        {
            var model = await _context.Admissions.FindAsync(vm.Id);

            if (model == null)
            {
                ModelState.AddModelError("", "اطلاعات بیمار معتبر نیست");
                return PartialView("_ChangeDoctor", vm);
            }
            if (!CanChangeDataBeforeToday(model.InsertDate, model.AdmissionType, model.DischargeType))
            {
                ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
                TempData["notification"] = "تغییرات ذخیره نشدند";
                return PartialView("_ChangeDoctor", vm);
            }
            if (model?.IsComplete == true)
            {
                ModelState.AddModelError("", "این مراجعه تایید شده است امکان ویرایش وجود ندارد");
                TempData["notification"] = "تغییرات ذخیره نشدند";
                return PartialView("_ChangeDoctor", vm);
            }

            // A DoctorID of 0 leaves the current doctor unchanged.
            if (vm.DoctorID != 0)
            {
                model.DoctorID = vm.DoctorID;
                await _context.UpdateAsync(model);
            }
        }
        // The list is rebuilt from the posted location and education level, because the posted
        // form carries both.
        ViewData["DoctorID"] = new SelectList(await GetDoctorsByEducationLevel(vm.LocationId, (DoctorsEducationLevels)vm.EducationLevelId,cancellationToken), "Id", "FullName",
            vm.DoctorID);
        return PartialView("_ChangeDoctor", vm);
    }


    /// <summary>
    /// Builds the provider-change form from the admission and its patient.
    /// </summary>
    [HttpGet]
    [DisplayName("تغییر کارشناسان در جدول مراجعین پذیرش")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> ChangeProviders(long id)
    {
        var model = await _context.Admissions.Include(i => i.Patients)
            .FirstOrDefaultAsync(f => f.Id == id);

        // A missing admission only adds an error. The form is still built, with zero ids and the
        // provider list for location 0.
        if (model == null)
            ModelState.AddModelError("", "اطلاعات بیمار معتبر نیست");
        if (model?.IsComplete == true)
        {
            ModelState.AddModelError("", "این مراجعه تایید شده است امکان ویرایش وجود ندارد");
            TempData["notification"] = "تغییرات ذخیره نشدند";
            return PartialView("_ChangeProviders", new ChangeAdmissionDoctorProviderViewmodel());
        }

        var vm = new ChangeAdmissionDoctorProviderViewmodel
        {
            Id = id,
            PatientId = model?.PatientID ?? 0,
            FullName = $"{model?.Patients.FirstName} - {model?.Patients.LastName}",
            NationalCode = model?.Patients.NationalCode,
            ProviderID = model?.ProviderID,
            ProviderID2 = model?.ProviderID2,
            UnknownPatientName = model?.UnknownPatientName,
            LocationId = model?.LocationID ?? 0,
        };
        // One provider query feeds both drop-downs, each preselecting the admission's current
        // value.
        var providers = await GetProviders(vm.LocationId);


        ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName", model?.ProviderID);
        ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName", model?.ProviderID2);

        return PartialView("_ChangeProviders", vm);
    }


    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> ChangeProviders(ChangeAdmissionDoctorProviderViewmodel vm)
    {
        if (ModelState.IsValid)
        {
            var model = await _context.Admissions.FindAsync(vm.Id);

            if (model == null)
            {
                ModelState.AddModelError("", "اطلاعات بیمار معتبر نیست");
                return PartialView("_ChangeProviders", vm);
            }
            
            if (!CanChangeDataBeforeToday(model.InsertDate, model.AdmissionType, model.DischargeType))
            {
                ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
                TempData["notification"] = "تغییرات ذخیره نشدند";
                return PartialView("_ChangeProviders", vm);
            }
            if (model?.IsComplete == true)
            {
                ModelState.AddModelError("", "این مراجعه تایید شده است امکان ویرایش وجود ندارد");
                TempData["notification"] = "تغییرات ذخیره نشدند";
                return PartialView("_ChangeProviders", vm);
            }

            // Both providers are overwritten with the posted values, so an empty second provider
            // clears it.
            model.ProviderID = vm.ProviderID;
            model.ProviderID2 = vm.ProviderID2;
            await _context.UpdateAsync(model);
        }

        var providers = await GetProviders(vm.LocationId);
        ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName", vm.ProviderID);
        ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName", vm.ProviderID2);
        return PartialView("_ChangeProviders", vm);
    }








    /// <summary>
    /// Returns patient data as a JSON string. The national code is cleaned and sent to the
    /// health-care web service with the session's parent location id. When the service returns
    /// data, IsIndebt is set if CheckIndebtedPatient reports a positive amount. A null result, or
    /// an exception from either call, falls back to GetPatientInfoLocal with the
    /// insurance-not-received message.
    /// </summary>
    public async Task<string> InquiryPerson(string nationalCode, int locationId, string isForeigners, int insurerId, string personCode = "", int educationLevel = 0)
    {
        nationalCode = nationalCode.CleanString();
        var plId = GetParentLocationIdFromSession();
        try
        {
            var info = await _healthCare.GetPatientInfoFromWebService(nationalCode, plId, locationId, insurerId, personCode, educationLevel);
            var indebted = await CheckIndebtedPatient(nationalCode, 0);
            if (info != null)
            {
                info.IsIndebt = indebted > 0;
                
                return JsonSerializer.Serialize(info);
            }
            return await GetPatientInfoLocal(nationalCode, locationId, "اطلاعات بیمه دریافت نشد");

        }
        catch (Exception)
        {
            var getLocalData = await GetPatientInfoLocal(nationalCode, locationId, "اطلاعات بیمه دریافت نشد");
            return getLocalData;
        }
    }
    /// <summary>
    /// Same lookup and fallback as InquiryPerson, but without the debt check, so IsIndebt keeps
    /// whatever the service set.
    /// </summary>
    public async Task<string> InquiryPersonByPersonCode(string nationalCode, int locationId, string isForeigners, int insurerId, string personCode = "", int educationLevel = 0)
    {
        nationalCode = nationalCode.CleanString();
        
        var plid = GetParentLocationIdFromSession();

        try
        {
            var info = await _healthCare.GetPatientInfoFromWebService(nationalCode, plid, locationId, insurerId, personCode, educationLevel);
            if (info != null)
                return JsonSerializer.Serialize(info);

            return await GetPatientInfoLocal(nationalCode, locationId, "اطلاعات بیمه دریافت نشد");
        }
        catch (Exception)
        {
            var getLocalData = await GetPatientInfoLocal(nationalCode, locationId, "اطلاعات بیمه دریافت نشد");
            return getLocalData;
        }
    }

    /// <summary>
    /// Returns the Image string of the insurance inquiry result as it was received.
    /// </summary>
    public async Task<string> GetImage(string id)
    {
        var web = await _healthCare.RasaGetInsurancePersonInquiry(id);
        var img = web.Image;

        return img;
    }

    /// <summary>
    /// Base64-decodes the inquiry image and reads the bytes as UTF-8 text, passing that string as
    /// the ShowPatientImage model. Convert.FromBase64String throws FormatException on input that
    /// isn't valid Base64.
    /// </summary>
    public async Task<IActionResult> ConvertRasaWebServiceImageTest(string id)
    {
        var web = await _healthCare.RasaGetInsurancePersonInquiry(id);
        var img = web.Image;
        byte[] imgBase64String = Convert.FromBase64String(img);
        var encode = Encoding.UTF8.GetString(imgBase64String);
        return View("ShowPatientImage", encode);

    }






    #region DeductionServices


    /// <summary>
    /// Applies two deduction amounts to one service event and always answers with the refreshed
    /// ServiceEventList component for the admission.
    /// </summary>
    [HttpGet]
    [AjaxOnly]
    [DisplayName("ثبت کسورات سرویس")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> AddOrUpdateDeductionService(long serviceevnetid, long admissionid, decimal amount1, decimal amount2, int? dayToShowServiceList)
    {
        // A zero service event or admission id skips the update and only re-renders the list.
        if (serviceevnetid == 0 || admissionid == 0)
            return ViewComponent("ServiceEventList", new { admissionid, dayToShowServiceList });


        // The helper's bool result is discarded, so a missing or inactive service event produces
        // the same list as a successful save.
        await AddOrUpdateDeductionService(serviceevnetid, amount1, amount2);

        return ViewComponent("ServiceEventList", new { admissionid, dayToShowServiceList });
    }

    /// <summary>
    /// Writes the deductions only when ModelState is valid and an active service event with that id
    /// exists; otherwise it returns false.
    /// </summary>
    private async Task<bool> AddOrUpdateDeductionService(long serviceevnetid, decimal amount1, decimal amount2)
    {
        if (ModelState.IsValid)
        {
            var model = await _context.ServiceEvents
                .FirstOrDefaultAsync(w => w.IsActive
                                          && w.Id == serviceevnetid);
            if (model == null)
                return false;

            // Zero is stored as null, so amounts 0 and 250 save DeductionsAmount1 as null and
            // DeductionsAmount2 as 250.
            model.DeductionsAmount1 = amount1 == 0 ? null : amount1;
            model.DeductionsAmount2 = amount2 == 0 ? null : amount2;
            await _context.UpdateAsync(model);
            return true;
        }
        return false;
    }

    #endregion
}

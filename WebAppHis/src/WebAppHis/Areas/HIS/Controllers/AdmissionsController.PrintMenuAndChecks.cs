/*
 * Adds to the admissions controller the permission checks for editing past or completed
 * admissions, an action that marks a service event as not covered by insurance, lookups that
 * return JSON for the reception form, report printing, and the extra admission information form.
 * For printing, PrintMenu lists the reports for a location and usage type, PrintPage stores the
 * chosen report in TempData and renders the print view, and the Stimulsoft viewer on that page
 * calls back into ViewerEvent. The methods share the database context, the security service,
 * ModelState and TempData.
 */
using Common;
using Common.Utilities;
using Data;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service;
using Service.Contracts;
using Stimulsoft.Report.Mvc;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using ViewModels.HIS;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionsController : BaseHisController
{
    [HttpGet]
    [DisplayName("تغییر تاریخ نسخه به روز قبل")]
    [Authorize(Policy = "DynamicPermission")]
    public bool CanChangeDataVisitdDateBeforeToday(DateTime date)
    {
        // Only the date part is compared, so any time today returns true with no permission check,
        // while any other day, past or future, needs the permission.
        if (date.Date != DateTime.Today)
        {
            // The permission is looked up by area "HIS", the current controller name and this
            // fixed key, separately from the policy that guards the endpoint itself.
            if (_security.CanCurrentUserAccess("HIS", ControllerContext.ActionDescriptor.ControllerName, "CanChangeDataVisitdDateBeforeToday"))
            {
                return true;
            }
            return false;
        }

        return true;
    }

    [HttpGet]
    [DisplayName("تغییر مراجعات تکمیل شده بیمار")]
    [Authorize(Policy = "DynamicPermission")]
    public bool CanChangeCompleteAdmission()
    {
        // No admission is inspected here; the result is the current user's permission alone, so
        // callers pair it with their own state checks.
        if (_security.CanCurrentUserAccess("HIS", ControllerContext.ActionDescriptor.ControllerName, "CanChangeCompleteAdmission"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false when the event is missing, both insurers are 1, or a permission check fails,
    /// and true only after the update is saved.
    /// </summary>
    private async Task<bool> ChangeServiceToNotInsurerCovered(long serviceEventId, bool isNotCoveredByInsurer)
    {
        var model = await _context.ServiceEvents
            .Include(i => i.Admission)
            .FirstOrDefaultAsync(f => f.Id == serviceEventId);

        if (model is null)
            return false;

        // Both insurer IDs must be 1 to stop here; if only one is 1, the change goes ahead.
        if (model.Admission.InsurerID == 1 && model.Admission.InsurerID2 == 1) //برای رایگانها 
            return false;

        // The service event's own insert date is checked first, and the completed-admission
        // permission must also pass; the error goes into ModelState for the caller to show.
        if (!CanChangeDataBeforeToday(model.InsertDate, model.Admission.AdmissionType, model.Admission.DischargeType) || !CanChangeCompleteAdmission())
        {
            ModelState.AddModelError("", "شما دسترسی به 'تغییر داده های گذشته بیمار / یا مراجعات تایید شده' را ندارید");
            return false;
        }

        // The flags are set to true or null, never to false.
        model.IsNotCoverdByInsurer1 = isNotCoveredByInsurer ? true : null;
        model.IsNotCoverdByInsurer2 = isNotCoveredByInsurer ? true : null;
        // Every insurer share and the patient amount are zeroed for both values of the flag, and
        // the whole total moves to PayAmount, e.g. a TotalAmount of 500000 gives PayAmount 500000
        // and 0 everywhere else.
        model.Insurer1Percent = 0;
        model.Insurer2Percent = 0;
        model.Insurer1TotalAmount = 0;
        model.Insurer1Amount = 0;
        model.Insurer1ShareAmount = 0;
        model.PatientAmount = 0;
        model.Insurer2ShareAmount = 0;
        model.Insurer2TotalAmount = 0;
        model.Insurer2Amount = 0;
        model.PayAmount = model.TotalAmount;

        // This second check uses the admission's insert date rather than the event's, and runs
        // before saving, so a refusal here means this method writes nothing.
        if (!CanChangeDataBeforeToday(model.Admission.InsertDate, model.Admission.AdmissionType, model.Admission.DischargeType))
        {
            ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
            // TempData carries the notice to the next request, such as the page shown after a
            // redirect.
            TempData["notification"] = "تغییرات ذخیره نشدند";
            return false;
        }

        await _context.UpdateAsync(model);

        return true;
    }

    private async Task<List<AutomaticServiceOnReceptionViewmodel>> GetAutomaticServiceList(int locationId)
    {
        // Only details whose automatic service runs on reception and belongs to this location are
        // read; with none, the list is empty.
        var model = await _context.AutomaticServiceDetail
            .Include(i => i.AutomaticService)
            .Include(i => i.MasterService)
            .Where(w => w.AutomaticService.AutomaticServicePeriod == AutomaticServicePeriod.OnReception)
            .Where(w => w.AutomaticService.LocationId == locationId)
            .Select(s => new AutomaticServiceOnReceptionViewmodel
            {
                Qty = s.Qty,
                MasterServiceId = s.MasterServiceId,
                MasterServiceName = s.MasterService.ServiceName,
            })
            .ToListAsync();
        return model;
    }

    public async Task<string> GetAdmissionReasons(int locationid)
    {
        var model = await _context.AdmissionReasons
            .Where(w => w.LocationID == locationid)
            .Select(s => new AdmissionReasonViewmodel
            {
                Id = s.Id,
                ReasonName = s.ReasonName
            })
            .ToListAsync();

        // The client gets a JSON array string, which is empty when the location has no reasons.
        return JsonSerializer.Serialize(model);
    }

    public async Task<string> GetPatientInfoLocalWithHistory(string nationalCode, int locationId = 0)
    {
        var plid = GetParentLocationIdFromSession();

        // The national code is cleaned before the match and only the first matching patient is
        // used; FullName joins the names with " - ".
        var model = await _context.Patients
            .Where(w => w.NationalCode == nationalCode.CleanString())
            .Select(s => new PatientInfoWithServiceHistory
            {
                PatientId = s.Id,
                FullName = s.FirstName + " - " + s.LastName,
                FirstName = s.FirstName,
                LastName = s.LastName,
                PersianBirthDate = s.BirthDate.ConvertMiladiToShamsi(),
                Age = s.BirthDate.GetAge(),
            })
            .FirstOrDefaultAsync();

        if (model != null)
        {
            // The service history count is fetched only when a patient was found.
            model.ServicesPerformedCount = await GetServicesPerformedData(model.PatientId, (int)locationId, true);
        }

        // A missing patient is sent as a serialized string instead of an object, so callers must
        // check its shape before reading fields.
        return model == null ? JsonSerializer.Serialize("") : JsonSerializer.Serialize(model);
    }

    public async Task<JsonResult> GetPatientInfos(string nationalcode, int locationid)
    {
        var model = await GetPatientInfoLocal(nationalcode, locationid);

        return Json(model);
    }

    public IActionResult PrintPage(ReceptionReportSelectViewModel viewmodel)
    {
        // With no usage type, OutpAdmission is assumed, the same default PrintMenu uses. The values
        // travel in TempData so the print view can read them on its next request.
        var VM = new { AdmissionID = viewmodel.AdmissionID, LocationId = viewmodel.LocationId, ReportId = viewmodel.ReportId, ReportUsageType = viewmodel.ReportUsageType ?? ReportUsageType.OutpAdmission };
        TempData["outpReport"] = JsonSerializer.Serialize(VM);
        return View("PrintPage");

    }

    public async Task<IActionResult> ViewerEvent()
    {
        // Answers the Stimulsoft viewer's own requests from the print page, such as paging and
        // export.
        return await StiNetCoreViewer.ViewerEventResultAsync(this);
    }

    [HttpGet]
    [DisplayName("چاپ اطلاعات پذیرش")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> PrintMenu(int locationId, long admissionId, ReportUsageType? reportUsageType)
    {
        // Both IDs are required; the partial view is then rendered with no model, so it shows only
        // the error.
        if (locationId == 0 || admissionId == 0)
        {
            ModelState.AddModelError(string.Empty, "اطلاعات مراجعه خوانده نشد. مجددا بررسی نمایید");
            return PartialView("_PrintMenu");
        }

        // The same OutpAdmission default as PrintPage, so the menu and the printout agree on the
        // usage type.
        var usageType = reportUsageType ?? ReportUsageType.OutpAdmission;

        // The list is only read to build a dropdown, so the entities are not tracked.
        var reportList = await _context.Reports
            .AsNoTracking()
            .Where(w => w.LocationId == locationId)
            .Where(w => w.UsageType == usageType)
            .ToListAsync();

        if (!reportList.Any())
        {
            ModelState.AddModelError(string.Empty, "گزارشی برای این قسمت تعریف نشده است");
            return PartialView("_PrintMenu");
        }

        // The view reads this list under the key "Reposts", so both spellings must match.
        ViewBag.Reposts = new SelectList(reportList, "Id", "DisplayName");

        // LocationId is set after construction so that it posts back to PrintPage along with the
        // chosen report.
        var vm = new ReceptionReportSelectViewModel(admissionId, 0, usageType) { LocationId = locationId };

        return PartialView("_PrintMenu", vm);
    }

    [HttpGet]
    [DisplayName("درج و ویرایش اطلاعات اضافه پذیرش")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> RenderAdmissinInfo(long admissionid, string fullname)
    {
        // An admission ID of 0 gets a 404 response.
        if (admissionid == 0)
            return NotFound();

        var vm = new AdmissionInfoViewModel()
        {
            AdmissionId = admissionid,
        };

        // At most one information row is loaded, together with its admission, patient, location
        // and office for the fields copied below.
        var model = await _context.AdmissionInformations.Where(w => w.AdmissionId == admissionid)
            .Include(i => i.Admissions).ThenInclude(i => i.Patients)
            .Include(i => i.JanbazOffice)
            .Include(i => i.Admissions.Locations).FirstOrDefaultAsync();

        if (model != null)
        {
            vm.AdmissionInfoId = model.Id;
            // A location without a reception type falls back to X, as in the new-record branch.
            vm.LocationReceptionType = model.Admissions.Locations.LocationReceptionType ?? LocationReceptionType.X;
            vm.PersianInfoEndDate = model.InfoEndDate.ConvertMiladiToShamsi();
            vm.PersianInfoStartDate = model.InfoStartDate.ConvertMiladiToShamsi();
            vm.PersianLetterDate = model.LetterDate.ConvertMiladiToShamsi();
            vm.PersianNextVisitDate = model.NextVisitDate.ConvertMiladiToShamsi();
            vm.HasNeedNextVisit = model.HasNeedNextVisit ?? false;
            vm.LetterNo = model.LetterNo;
            vm.LetterSigner = model.LetterSigner;
            vm.SignerTitle = model.SignerTitle;
            vm.PersianCompleteDate = model.CompleteDate.ConvertMiladiToShamsi();
            vm.AdmissionInfoDescription = model.Description;
            vm.BonyadCertNo = model.BonyadCertNo;
            vm.JanbazOfficeID = model.JanbazOfficeId;
            // With no linked office, the name is empty rather than null.
            vm.JanbazOfficeName = model.JanbazOffice != null ? model.JanbazOffice.JanbazOfficeName : "";
            vm.Recepiant = model.Recepiant;
            vm.SessionQty = model.SessionQty;
            vm.Title = model.Title;
            vm.PlaceOfServices = model.PlaceOfServices;
            vm.IsComplete = model.IsComplete ?? false;
            // Phone, disability and address fields come from the patient record, not from the
            // information row, so they show the patient's current data.
            vm.HomeTel = model.Admissions.Patients.HomeTel;
            vm.StartKM = model.StartKM ?? 0;
            vm.EndKM = model.EndKM ?? 0;
            vm.StartPoint = model.StartPoint;
            vm.EndPoint = model.EndPoint;
            vm.InfoStartTime = model.InfoStartTime;
            vm.InfoEndTime = model.InfoEndTime;
            vm.MissionQty = model.MissionQty ?? 0;
            vm.CarId = model.CarId;
            vm.JanbazPercent = model.Admissions.Patients.JanbazPercent;
            vm.JanbazCode = model.Admissions.Patients.JanbazCode;
            vm.ProvinceId = model.Admissions.Patients.ProvinceId;
            vm.CityId = model.Admissions.Patients.CityId;

            ViewBag.JanbazOffice = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName", model.JanbazOfficeId);
            ViewData["CarId"] = new SelectList(await GetCarInfo(), "Id", "Name", model.CarId);
        }
        else
        {

            // With no information row yet, the form opens empty with ID 0; a missing admission
            // only adds an error, and the view still renders with type X.
            var admission = await _context.Admissions.Include(i => i.Locations).Where(w => w.Id == admissionid).FirstOrDefaultAsync();
            if (admission == null)
                ModelState.AddModelError("", "اطلاعات مراجعه معتبر نیست");
            vm.AdmissionInfoId = 0;
            vm.LocationReceptionType = admission?.Locations.LocationReceptionType ?? LocationReceptionType.X;
            // Both branches build the office and car lists, preselecting either the saved values
            // or the empty defaults of the view model.
            ViewBag.JanbazOffice = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName", vm.JanbazOfficeID);
            ViewData["CarId"] = new SelectList(await GetCarInfo(), "Id", "Name", vm.CarId);
        }

        return PartialView("_RenderAdmissionInfo", vm);
    }
}

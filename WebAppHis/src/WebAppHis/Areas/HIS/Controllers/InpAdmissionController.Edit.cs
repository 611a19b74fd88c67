#nullable enable
using System.ComponentModel;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class InpAdmissionController : BaseHisController
{
    [HttpGet]
    [DisplayName("ترخیص و پذیرش مجدد همزمان")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> DischargeAndReAdmitAdmission()
    {
        var location = await GetHasAccessLocationsByReceptionType(LocationReceptionType.Ward);
        if (location == null || !location.Any()) return RedirectToAction("Index", "WorkTable", new
        {
            type = "UserPanel",
            error = "بخش پذیرش تعریف نشده و یا دسترسی شما خوانده نشده است"
        });

        int firstLocationId = location.OrderBy(o => o.LocationName).FirstOrDefault()?.Id ?? 0;

        ViewBag.LocationId = new SelectList(location, "Id", "LocationName", firstLocationId);


        return PartialView("_DischargeAndReAdmitAdmission");
    }
#if REPEATED_MEMBER
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> DischargeAndReAdmitAdmission(DischargeAndReAdmitViewmodel vm, CancellationToken cancellationToken)
    {
        return Ok();

    }
#endif

    [HttpGet]
    [DisplayName("ویرایش مراجعه")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Edit(long id, int locationid)
    {
        int plid = GetParentLocationIdFromSession();
        var model = await _context.Admissions
            .Where(w => w.Id == id).AsNoTracking()
            .Include(i => i.Doctors).Include(i => i.Patients).ThenInclude(i => i.PatientRecords).Include(i => i.AdmissionInformations)
            .FirstOrDefaultAsync();



        if (model == null) return NotFound();
        int LocID = 0;
        var location = _context.Locations.Find(locationid);
        if (location is not null)
        {
            if (location.IsSepratedDocuments == true)
                LocID = locationid;
            else
                LocID = location.ParentLocationID ?? 1;// Document is at level location
        }
        var vm = new AdmissionInpatientEditViewmodel
        {
            AdmissionDescription = model.Description,
            UnknownPatientName = model.UnknownPatientName,
            PersianDateIn = model.DateIn.ConvertMiladiToShamsi(),
            PatientId = model.PatientID,
            DoctorId = model.DoctorID,
            AdmittingDoctorId = (int)(model.AdmittingDoctorId == null ? model.DoctorID : model.AdmittingDoctorId),
            ReferringDoctorId = (int)(model.ReferringDoctorId == null ? model.DoctorID : model.ReferringDoctorId),
            InsurerId = model.InsurerID ?? 1,
            InsuranceNo = model.InsuranceNo,
            InsuranceSerialNo1 = model.InsuranceSerialNo,
            Insurer1Percent = model.Insurer1Percent ?? 0,
            InsurerId2 = model.InsurerID2 ?? 1,
            InsuranceNo2 = model.InsuranceNo2,
            InsuranceSerialNo2 = model.InsuranceSerialNo2,
            Insurer2Percent = model.Insurer2Percent ?? 0,
            LocationId = model.LocationID,
            ReasonId = model.AdmissionReasonID ?? 1,
            AdmissionID = model.Id,
            FullName = model.Patients.FirstName + " - " + model.Patients.LastName,
            NationalCode = model.Patients.NationalCode,
            RecordNo = model.Patients.PatientRecords != null ? model.Patients.PatientRecords.Where(w => w.LocationID == LocID).Select(s => s.RecordNo).FirstOrDefault() : "",
            PersianInsurerValidityDate = model.ValidityDate.ConvertMiladiToShamsi(),
            ParentLocationId = GetParentLocationIdFromSession(),
            PatientAccompanyName = model.PatientAccompanyName,
            PatientAccompanyPhoneNumber=model.PatientAccompanyPhoneNumber,
            InitialBiography=model.InitialBiography
        };

        var insurer = await GetInsurersAsync();
        ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", model.InsurerID);
        ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", model.InsurerID2);

        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.OrderBy(o => o.ReasonName).ToListAsync(), "Id", "ReasonName", model.AdmissionReasonID ?? 1);

        var doctors = await GetDoctors(locationid);
        ViewData["DoctorID"] = new SelectList(doctors, "Id", "FullName", vm.DoctorId);
        ViewData["AdmittingDoctorId"] = new SelectList(doctors, "Id", "FullName", vm.AdmittingDoctorId);
        ViewData["ReferringDoctorId"] = new SelectList(doctors, "Id", "FullName", vm.ReferringDoctorId);
        return View("_Edit", vm);
    }
    [HttpPost]
    [ValidateAntiForgeryToken]
    [AjaxOnly]
    public async Task<IActionResult> Edit(AdmissionInpatientEditViewmodel vm, int locationid, int id)
    {
        if (id != vm.AdmissionID) ModelState.AddModelError("", "خطا در خواندن داده های بیمار");
        if (locationid != vm.LocationId) ModelState.AddModelError("", "خطا در خواندن اطلاعات پذیرش بیمار. مجددا ویرایش انجام دهید.");
        int plid = GetParentLocationIdFromSession();
        ModelState.Remove("NationalCode");
        ModelState.Remove("PatientID");
        ModelState.Remove("FullName");
        ModelState.Remove("PersianInsurerValidityDate");
        if (ModelState.IsValid)
        {
            var insurers = await _context.InsurersLocations
                     .Where(w => w.LocationId == plid).Where(w => w.InsurerId == vm.InsurerId || w.InsurerId == vm.InsurerId2)
                     .Include(i => i.Insurers)
                     .ToListAsync();
            if (insurers == null)
                ModelState.AddModelError("", "خطا در خواندن اطلاعات پذیرش بیمار. مجددا ویرایش انجام دهید.");

            var model = await _context.Admissions.FindAsync(vm.AdmissionID);
            if (model == null)
            {
                ModelState.AddModelError("", "اطلاعات مراجعه معتبر نیست");
                return View("_Edit", vm);
            }
            if (!CanChangeDataBeforeToday(model.InsertDate,model.AdmissionType,model.DischargeType))
            {
                ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
                TempData["notification"] = "تغییرات ذخیره نشدند";
                return View("_Edit", vm);
            }
            if (model.IsComplete == true)
            {
                if (!CanChangeCompleteAdmission())
                {
                    ModelState.AddModelError("", "شما دسترسی به تغییر مراجعات تایید شده را ندارید");
                    TempData["notification"] = "تغییرات ذخیره نشدند";
                    return View("_Edit", vm);
                }
            }

            model.UnknownPatientName = vm.UnknownPatientName;
            model.Insurer2Percent = vm.Insurer2Percent;
            model.InsuranceNo = vm.InsuranceNo;
            model.InsuranceSerialNo = vm.InsuranceSerialNo1;
            model.InsuranceNo2 = vm.InsuranceNo2;
            model.InsuranceSerialNo2 = vm.InsuranceSerialNo2;
            model.DoctorID = vm.DoctorId;
            model.AdmittingDoctorId = vm.AdmittingDoctorId;
            model.ReferringDoctorId = vm.ReferringDoctorId;
            model.AdmissionReasonID = vm.ReasonId;
            model.Description = vm.AdmissionDescription;
            model.PatientAccompanyName = vm.PatientAccompanyName;
            model.PatientAccompanyPhoneNumber=vm.PatientAccompanyPhoneNumber;
            model.InitialBiography=vm.InitialBiography;
            await _context.UpdateAsync(model);
            TempData["notification"] = EditSuccess;
            return View("_Edit", vm);
        }
        var insurer = await GetInsurersAsync(); ;
        ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", vm.InsurerId);
        ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", vm.InsurerId2);
        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == vm.LocationId).ToListAsync(), "Id", "ReasonName", vm.ReasonId);


        ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName");
        var doctors = await GetDoctors(locationid);
        ViewData["DoctorID"] = new SelectList(doctors, "Id", "FullName", vm.DoctorId);
        ViewData["AdmittingDoctorId"] = new SelectList(doctors, "Id", "FullName", vm.AdmittingDoctorId);
        ViewData["ReferringDoctorId"] = new SelectList(doctors, "Id", "FullName", vm.ReferringDoctorId);
        return View("_Edit", vm);
    }
    [HttpGet]
    [DisplayName("تغییر اطلاعات گذشته بیمار")]
    [Authorize(Policy = "DynamicPermission")]
    public bool CanChangeDataBeforeToday(DateTime date,AdmissionType admissionType,DischargeType dischargeType)
    {
        if(admissionType==AdmissionType.Inpatient && dischargeType==DischargeType.Bedriden)
            return true;
        else
        {
            if (date.Date != DateTime.Today)
            {
                if (_security.CanCurrentUserAccess("HIS", ControllerContext.ActionDescriptor.ControllerName, "CanChangeDataBeforeToday"))
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return true;
        }
    }
    [HttpGet]
    [DisplayName("تغییر تاریخ نسخه / مراجعه به روز قبل")]
    [Authorize(Policy = "DynamicPermission")]
    public bool CanChangeDataVisitdDateBeforeToday(DateTime date)
    {
        if (date.Date != DateTime.Today)
        {
            if (_security.CanCurrentUserAccess("HIS", ControllerContext.ActionDescriptor.ControllerName, "CanChangeDataVisitdDateBeforeToday"))
            {
                return true;
            }
            else
                return false;
        }
        else
            return true;
    }
    [HttpGet]
    [DisplayName("تغییر مراجعات تکمیل شده بیمار")]
    [Authorize(Policy = "DynamicPermission")]
    public bool CanChangeCompleteAdmission()
    {
        {
            if (_security.CanCurrentUserAccess("HIS", ControllerContext.ActionDescriptor.ControllerName, "CanChangeCompleteAdmission"))
            {
                return true;
            }
            else
                return false;
        }
    }
#if REPEATED_MEMBER
    public async Task<IActionResult> GetAdmissionServices(long admissionId)
    {
        return Ok();
    }
#endif

    public async Task<string> GetRoomsJson(int id)
    {
        var roomEntities = await _context.Rooms.Where(w => w.WardID == id).ToListAsync();
        var rooms = roomEntities.Select(s => new { RoomName = "اتاق - " + s.RoomName, s.Id }).ToList();

        return rooms.JsonUtf8();
    }
    public async Task<string> GetBedsJson(int id)
    {
        var bedsEntities = await _context.Beds.Where(w => w.RoomId == id).ToListAsync();
        var beds = bedsEntities.Select(s => new { BedName = "تخت - " + s.BedName, s.Id }).ToList();

        return beds.JsonUtf8();
    }

}

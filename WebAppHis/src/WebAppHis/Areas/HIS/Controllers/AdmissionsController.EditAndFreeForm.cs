/*
 * Serves the edit form of an existing admission and its save, plus the empty form for a free
 * admission. The GET Edit reads the admission without tracking, maps it into AdmissionViewModel
 * and fills the insurer, reason, doctor and provider lists. The POST reads the admission again
 * with tracking and runs status and permission checks. It then copies the editable fields back,
 * including the patient's last insurance numbers, and saves. CreateFreeAdmission only prepares its
 * form: it checks the location, loads the lists and derives the admission type from the location's
 * reception type.
 */
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using Common;
using Common.Attributes;
using Entities.LocationsEntities;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;
using WebAppHis.Areas.HIS.Controllers;
using Entities.Person;
using Common.Utilities;
using Entities.BaseEntities;
using System.Web;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionsController : BaseHisController
{
    [HttpGet]
    [System.ComponentModel.DisplayName("ویرایش مراجعه")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Edit(long id, int locationid,CancellationToken cancellationToken)
    {
        int plid = GetParentLocationIdFromSession();

        // The record is only read here, so it is loaded without tracking, together with the
        // doctor, the patient with its records, and the admission information.
        Admission? model = await _context.Admissions.AsNoTracking()
            .Where(w => w.Id == id)
            .Include(i => i.Doctors)
            .Include(i => i.Patients)
            .ThenInclude(i => i.PatientRecords)
            .Include(i => i.AdmissionInformations)
            .FirstOrDefaultAsync(cancellationToken);
        if (model == null)
            return NotFound();

        // A completed account blocks editing, and an empty AdmissionListViewModel is returned with
        // only the error.
        if (model.AccountStatusType == AccountStatusType.Complete)
        {
            this.ModelState.AddModelError("", "حساب بیمار بسته شده است! امکان ویرایش وجود ندارد");
            return View("_Edit", new AdmissionListViewModel());
        }

        // The record number is read for the location itself when it keeps separate documents, and
        // otherwise for its parent, or 1 when there is no parent. For example, location 12 with
        // IsSepratedDocuments false and ParentLocationID 3 reads the record for location 3. An
        // unknown location leaves locID at 0.
        int locID = 0;
        Locations? location = _context.Locations.Find(locationid);
        if (location != null)
        {
            if (location.IsSepratedDocuments == true)
                locID = locationid;
            else
                locID = location.ParentLocationID ?? 1;
        }

        // Missing values get defaults: InsurerID and ReasonID become 1, PageNo and both percents
        // become 0, and the location flags become false when the location is not found.
        AdmissionViewModel vm = new AdmissionViewModel()
        {
            Description = model.Description,
            UnknownPatientName = model.UnknownPatientName,
            DateIn = model.DateIn,
            PersianDateIn = model.DateIn.ConvertMiladiToShamsi(),
            PatientId = model.PatientID,
            DoctorId = model.DoctorID,
            InsurerID = model.InsurerID ?? 1,
            InsuranceNo = model.InsuranceNo,
            InsuranceSerialNo = model.InsuranceSerialNo,
            PageNo = model.PageNo ?? 0,
            Insurer1Percent = model.Insurer1Percent ?? 0,
            InsurerID2 = model.InsurerID2,
            InsuranceNo2 = model.InsuranceNo2,
            InsuranceSerialNo2 = model.InsuranceSerialNo2,
            Insurer2Percent = model.Insurer2Percent ?? 0,
            PersianVisitDate = model.VisitDate.ConvertMiladiToShamsi(),
            VisitDate = model.VisitDate,
            LocationId = model.LocationID,
            ReasonID = model.AdmissionReasonID ?? 1,
            AdmissionID = model.Id,
            FullName = model.Patients.FirstName + " - " + model.Patients.LastName,
            NationalCode = model.Patients.NationalCode,
            RecordNo = model.Patients.PatientRecords != null ? model.Patients.PatientRecords.Where(w => w.LocationID == locID).Select(s => s.RecordNo).FirstOrDefault() : "",
            EnableSaveRelatedAdmissionInfo = location?.EnableSaveRelatedAdmissionInfo ?? false,
            DisableDoctor = location?.IsDisableDoctor ?? false,
            EnableSecondProvider = location?.EnableSecondProvider ?? false,
            ParentLocationID = GetParentLocationIdFromSession(),
            LocationReceptionType = location?.LocationReceptionType ?? LocationReceptionType.X,
            IsComplete = model.IsComplete ?? false,
            PersonCode = model.PrescriptionCode,
            PatientAccompanyName = model.PatientAccompanyName,
            PatientAccompanyPhoneNumber = model.PatientAccompanyPhoneNumber,
            InitialBiography = model.InitialBiography,
            MaxCreditInsurer1 = model.MaxCreditInsurer1,
            MaxCreditInsurer2 = model.MaxCreditInsurer2,
            JanbazFamilyVisitType = model.VisitFamilyType ?? 0,
            ProviderID = model.ProviderID,
            ProviderID2 = model.ProviderID2,
            PersianInsurerValidityDate = model.ValidityDate.ConvertMiladiToShamsi()
        };

        var insurer = await GetInsurersAsync();
        // The first list holds Primary and Both insurers and the second Secondary and Both, so a
        // Both insurer appears in each.
        ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", model.InsurerID);
        ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", model.InsurerID2);

        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == vm.LocationId).ToListAsync(cancellationToken), "Id", "ReasonName", model.AdmissionReasonID ?? 1);
        // No doctor list is built when the location disables doctor choice. Users allowed to
        // change doctor fields see all of the location's doctors; others see only doctors of the
        // admission doctor's education level.
        if (location?.IsDisableDoctor != true)
        {
            List<DoctorInfo> doctorList = new List<DoctorInfo>();
            if (CanChangeDoctorFields())
                doctorList = await GetDoctors(locationid, cancellationToken);
            else
                doctorList = await GetDoctorsByEducationLevel(locationid, model.Doctors.EducationLevel, cancellationToken);
            ViewData["DoctorID"] = new SelectList(doctorList, "Id", "FullName", model.DoctorID);
        }

        var providers = await GetProviders(vm.LocationId);
        ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName", model.ProviderID);
        ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName", model.ProviderID2);
        vm.DisableDoctor = location?.IsDisableDoctor ?? false;
        return View("_Edit", vm);
    }

    [HttpPost]
    [AjaxOnlyAttribute]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> Edit(AdmissionViewModel vm, int locationid,int id, CancellationToken cancellationToken)
    {
        // The route id and location must match the posted ones, and a mismatch only invalidates
        // the model.
        if (id != vm.AdmissionID)
            ModelState.AddModelError("", "خطا در خواندن داده های بیمار");
        if (locationid != vm.LocationId)
            ModelState.AddModelError("", "خطا در خواندن اطلاعات پذیرش بیمار. مجددا ویرایش انجام دهید.");

        if (!vm.DisableDoctor)
            ModelState.Remove("DoctorID");

        int plid = GetParentLocationIdFromSession();

        // A visit date in the wrong format adds an error before anything is loaded.
        if (!CheckPersianDate.IsValidFormat((vm.PersianVisitDate)))
            this.ModelState.AddModelError("", "تاریخ ویزیت صحیح نیست");

        // Patient identity fields are not edited by this form, so their validation is skipped.
        this.ModelState.Remove("NationalCode");
        this.ModelState.Remove("PatientID");
        this.ModelState.Remove("FullName");

        if (this.ModelState.IsValid)
        {
            List<InsurerInfo>? insurers = await GetInsurerInfo(plid, vm.InsurerID, vm.InsurerID2, cancellationToken);
            if (insurers == null)
                ModelState.AddModelError("", "خطا در خواندن اطلاعات پذیرش بیمار. مجددا ویرایش انجام دهید.");

            Admission? model = await _context.Admissions.Include(i => i.Patients).FirstOrDefaultAsync(f => f.Id == vm.AdmissionID, cancellationToken);
            if (model == null)
            {
                ModelState.AddModelError("", "اطلاعات مراجعه معتبر نیست");
                return View("_Edit", vm);
            }

            if (model.AccountStatusType == AccountStatusType.Complete)
            {
                this.ModelState.AddModelError("", "حساب بیمار بسته شده است! امکان ویرایش وجود ندارد");
                TempData["notification"] = "تغییرات ذخیره نشدند";
                return View("_Edit", vm);
            }


            // The checks run in this order: closed account, past-data permission, then confirmed
            // admission, which is editable only with CanChangeCompleteAdmission.
            if (!CanChangeDataBeforeToday(model.InsertDate, model.AdmissionType, model.DischargeType))
            {
                this.ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
                TempData["notification"] = "تغییرات ذخیره نشدند";
                return View("_Edit", vm);
            }
            if (model.IsComplete == true)
            {
                if (!CanChangeCompleteAdmission())
                {
                    this.ModelState.AddModelError("", "شما دسترسی به تغییر مراجعات تایید شده را ندارید");
                    TempData["notification"] = "تغییرات ذخیره نشدند";
                    return View("_Edit", vm);
                }
            }

            // The visit date changes only when CanChangeDataVisitdDateBeforeToday allows it for
            // the insert date. A null date string becomes today.
            if (CanChangeDataVisitdDateBeforeToday(model.InsertDate))
                model.VisitDate = vm.PersianVisitDate?.ConvertShamsiToMiladi() ?? DateTime.Today;


            model.UnknownPatientName = vm.UnknownPatientName;
            model.InsuranceNo = vm.InsuranceNo;
            model.InsuranceSerialNo = vm.InsuranceSerialNo;
            model.PageNo = vm.PageNo;
            model.InsuranceNo2 = vm.InsuranceNo2;
            model.InsuranceSerialNo2 = vm.InsuranceSerialNo2;
            model.ProviderID = vm.ProviderID;
            model.ProviderID2 = vm.ProviderID2;
            // With doctor choice disabled the doctor is stored as 1; otherwise the posted DoctorId
            // is stored.
            model.DoctorID = vm.DisableDoctor ? 1 : vm.DoctorId;
            model.AdmissionReasonID = vm.ReasonID;
            model.Description = vm.Description;
            model.VisitFamilyType = vm.JanbazFamilyVisitType;
            model.PatientAccompanyName = vm.PatientAccompanyName;
            model.PatientAccompanyPhoneNumber = vm.PatientAccompanyPhoneNumber;
            model.InitialBiography = vm.InitialBiography;
            // The patient's last insurance numbers are overwritten too. The patient was loaded
            // with tracking, so it is saved in the same update.
            model.Patients.LastInsuranceNo1 = vm.InsuranceNo;
            model.Patients.LastInsuranceNo2 = vm.InsuranceNo2;
            model.PrescriptionCode = vm.PersonCode;
            await _context.UpdateAsync(model, cancellationToken);
            // The success path returns before the list-building code below, which therefore runs
            // only for invalid input.
            TempData["notification"] = EditSuccess;
            return View("_Edit", vm);

        }
        var insurer = await GetInsurersAsync();
        ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", vm.InsurerID);
        ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", vm.InsurerID2);

        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == vm.LocationId).ToListAsync(cancellationToken), "Id", "ReasonName", vm.ReasonID);
        ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName");
        // Unlike the GET, this list uses GetDoctors with no education-level filter.
        ViewData["DoctorID"] = new SelectList(await GetDoctors(locationid), "Id", "FullName", vm.DoctorId);

        var providers = await GetProviders(vm.LocationId);
        ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName", vm.ProviderID);
        ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName", vm.ProviderID2);
        return View("_Edit", vm);
    }

    [HttpGet]
    [System.ComponentModel.DisplayName("پذیرش آزاد")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> CreateFreeAdmission(int locationid)
    {

        // A zero or unknown location redirects back to the admission page before anything else is
        // prepared.
        if (locationid == 0)
            return RedirectToAction("OutPatientAdmission", new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

        var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);
        if (location == null)
            return RedirectToAction("OutPatientAdmission", new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

        // Only the insurer with id 1 is offered. If it does not exist, an error is added but the
        // form is still rendered.
        var insurer = await _context.Insurers.Where(w => w.Id == 1).ToListAsync();
        if (!insurer.Any())
        {
            this.ModelState.AddModelError("", "برای ورود خدمات نیاز به تعریف 'بیمه و تعرفه' دارید");
        }
        ViewData["InsurerID"] = new SelectList(insurer, "Id", "InsurerName", 1);
        // The pattern `is not true` also matches null, so doctors are loaded unless
        // IsDisableDoctor is explicitly true, and the call passes an education level of 0.
        if (location.IsDisableDoctor is not true)
            ViewData["DoctorID"] = new SelectList(await GetDoctorsByEducationLevel(locationid, 0), "Id", "FullName");
        var providers = await GetProviders(locationid);
        ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName");
        ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName");

        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == locationid).ToListAsync(), "Id", "ReasonName", 1);
        ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName");

        // The admission type is Emergency for a GeneralDesk location and Clinic for every other
        // reception type, including a missing one.
        AdmissionWithPatientViewModel vm = new AdmissionWithPatientViewModel
        {
            LocationId = locationid,
            EnableSaveRelatedAdmissionInfo = location.EnableSaveRelatedAdmissionInfo ?? false,
            DisableDoctor = location.IsDisableDoctor ?? false,
            EnableSecondProvider = location.EnableSecondProvider ?? false,
            ParentLocationId = GetParentLocationIdFromSession(),
            LocationReceptionType = location.LocationReceptionType ?? LocationReceptionType.X,
            AdmissionType = location.LocationReceptionType switch
            {
                LocationReceptionType.GeneralDesk => AdmissionType.Emergency,
                LocationReceptionType.ServicesReception => AdmissionType.Clinic,
                _ => AdmissionType.Clinic
            }
        };
        return PartialView("_CreateFree", vm);
    }

}

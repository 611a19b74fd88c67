/*
 * Handles the posted admission form. It checks that the posted location matches the form, loads
 * the patient by national code, and copies the latest insurance numbers onto the patient. It then
 * builds an Admission whose insurer percentages come from insurer records looked up for the
 * session's parent location, and saves the patient and the admission in one SaveChangesAsync. When
 * validation fails, it refills the dropdowns and the location-driven flags before showing the form
 * again. Every path returns the _Create partial with the posted view model.
 */
using Common.Utilities;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionsController : BaseHisController
{
    #region Create

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> Create(AdmissionViewModel vm, int locationid,
        CancellationToken cancellationToken)
    {
        // A mismatch between the posted locationid and the view model's LocationId makes
        // ModelState invalid, so control goes to the redisplay branch below.
        if (vm.LocationId != locationid)
            ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");
        if (ModelState.IsValid)
        {
            // If several patients share a national code, the first match is used.
            var patient =
                await _context.Patients.FirstOrDefaultAsync(w => w.NationalCode == vm.NationalCode, cancellationToken);
            if (patient is null)
            {
                ModelState.AddModelError("", "خطا در خواندن اطلاعات بیمار! کد ملی و مشخصات بیمار را بررسی نمایید.");
                // This early return shows the partial without refilling the ViewData dropdowns.
                return PartialView("_Create", vm);
            }

            patient.LastInsuranceNo1 = vm.InsuranceNo;
            patient.LastInsuranceNo2 = vm.InsuranceNo2;
            // Update only marks the patient as modified. The change is written by the
            // SaveChangesAsync further down, so it is lost if that save throws.
            _context.Update(patient);
            if (vm.InsurerID == vm.InsurerID2) vm.InsurerID2 = 1; //بدون بیمه در خارج از مرکز
            var parentLocationId = GetParentLocationIdFromSession();
            var allInsurers = await GetInsurerInfo(parentLocationId, vm.InsurerID, vm.InsurerID2, cancellationToken);
            if (!allInsurers.Any())
                ModelState.AddModelError("", "خطا در خواندن اطلاعات پذیرش بیمار. مجددا ویرایش انجام دهید.");
            try
            {
                // When InsurerID is 1, the primary insurance number, serial and page are set to
                // null. Otherwise, empty strings and a page of 0 become null. A visit date that
                // does not convert falls back to today, and a missing reason becomes 1.
                var model = new Admission
                {
                    AdmissionType = vm.AdmissionType,
                    DateIn = DateTime.Now,
                    PatientID = patient.Id,
                    InsurerID = vm.InsurerID,
                    InsuranceNo = vm.InsurerID == 1 ? null : vm.InsuranceNo.HasValue() ? vm.InsuranceNo : null,
                    InsuranceSerialNo =
                        vm.InsurerID == 1 ? null : vm.InsuranceSerialNo.HasValue() ? vm.InsuranceSerialNo : null,
                    PageNo = vm.InsurerID == 1 ? null : vm.PageNo == 0 ? null : vm.PageNo,
                    ValidityDate = vm.PersianInsurerValidityDate.ConvertShamsiToMiladi(),
                    InsurerID2 = vm.InsurerID2,
                    InsuranceNo2 = vm.InsuranceNo2,
                    InsuranceSerialNo2 = vm.InsuranceSerialNo2,
                    DoctorID = vm.DoctorId,
                    VisitDate = vm.PersianVisitDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                    LocationID = vm.LocationId,
                    AdmissionReasonID = vm.ReasonID ?? 1,
                    ProviderID = vm.ProviderID,
                    ProviderID2 = vm.ProviderID2,
                    DischargeType = DischargeType.Bedriden,
                    VisitFamilyType = vm.JanbazFamilyVisitType ??
                                      (vm.JanbazFamilyVisitType == VisitFamilyType.None ? null : vm.JanbazFamilyVisitType)
                };

                // Each insurer is matched by Id within the fetched list. If no record matches, the
                // result is null and the percentage logic below treats it as absent.
                var primaryInsurer = allInsurers.FirstOrDefault(w => w.Id == vm.InsurerID);
                var secondaryInsurer = allInsurers.FirstOrDefault(w => w.Id == vm.InsurerID2);
                var isTamin = primaryInsurer?.InsurerType == InsurerType.Both || primaryInsurer?.InsurerType == InsurerType.Secondary;
                
                // A user value of 0 means use the insurer's outpatient percentage. For example, 0
                // with an OutPatientPercentage of 70 gives 70, while 30 stays 30. Insurers that
                // are neither multi-value nor of type Both or Secondary get null.
                if (primaryInsurer?.MultiValue ?? false)
                    model.Insurer1Percent = vm.Insurer1Percent == 0 ? primaryInsurer.OutPatientPercentage : vm.Insurer1Percent;
                else if (isTamin) //تامین/درمان تکمیلی
                    model.Insurer1Percent = vm.Insurer1Percent == 0 ? primaryInsurer.OutPatientPercentage : vm.Insurer1Percent;
                else
                    model.Insurer1Percent = null;

                // A non-multi-value secondary insurer always uses its stored outpatient
                // percentage, ignoring the posted value. If the insurer is not found, the
                // percentage is null.
                if (secondaryInsurer?.MultiValue ?? false)
                    model.Insurer2Percent = vm.Insurer2Percent != 0 ? vm.Insurer2Percent : secondaryInsurer.OutPatientPercentage;
                else
                    model.Insurer2Percent = secondaryInsurer?.OutPatientPercentage;

                // The flag was set from the location when the form was last rendered in the
                // redisplay branch.
                if (vm.EnableSaveRelatedAdmissionInfo)
                {
                    model.AdmissionInformations = InsertAdmissionInformations(vm);
                }

                // Disabling the doctor overrides whatever doctor was posted.
                if (vm.DisableDoctor)
                {
                    model.DoctorID = 1;
                }

                // The action name is taken from route data, so it is "Create" for this action.
                model.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
                await _context.AddAsync(model, cancellationToken);
                await _context.SaveChangesAsync(cancellationToken);
                this.TempData["notification"] = "عملیات با موفقیت انجام شد.";
            }
            catch (Exception)
            {
                // Any exception from building or saving is swallowed. Only this notification
                // reports it, and the form is returned unchanged.
                this.TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
            }

            return PartialView("_Create", vm);
        }

        // The location may be null. The fallbacks below then give false flags and the Clinic
        // reception type.
        var trueLocation =
            await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);
        var insurers = await GetInsurersAsync();
        // The primary list offers Primary and Both insurers, and the secondary list offers
        // Secondary and Both, so a Both insurer appears in each.
        ViewData["InsurerID"] = new SelectList(insurers.Where(w => w.InsurerType == InsurerType.Primary
                                                                   || w.InsurerType == InsurerType.Both), "Id",
            "InsurerName", vm.InsurerID);
        ViewData["InsurerID2"] = new SelectList(insurers.Where(w =>
            w.InsurerType == InsurerType.Secondary
            || w.InsurerType == InsurerType.Both), "Id", "InsurerName", vm.InsurerID2);
        // Admission reasons are limited to the view model's location.
        ViewData["ReasonID"] = new SelectList(
            await _context.AdmissionReasons.Where(w => w.LocationID == vm.LocationId)
                .ToListAsync(cancellationToken),
            "Id", "ReasonName", vm.ReasonID);

        // The doctor list is left out only when the location explicitly disables doctors. A
        // missing location still gets the list.
        if (trueLocation?.IsDisableDoctor != true)
            ViewData["DoctorID"] = new SelectList(await GetDoctors(vm.LocationId),
                "Id", "FullName", vm.DoctorId);
        // One provider query feeds both provider dropdowns.
        var providers = await GetProviders(vm.LocationId);
        ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName", vm.ProviderID);
        ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName", vm.ProviderID2);
        vm.EnableSaveRelatedAdmissionInfo = trueLocation?.EnableSaveRelatedAdmissionInfo ?? false;
        vm.DisableDoctor = trueLocation?.IsDisableDoctor ?? false;
        vm.EnableSecondProvider = trueLocation?.EnableSecondProvider ?? false;
        vm.ParentLocationID = GetParentLocationIdFromSession();
        vm.LocationReceptionType = trueLocation?.LocationReceptionType ?? LocationReceptionType.Clinic;
        return PartialView("_Create", vm);
    }

    #endregion
}

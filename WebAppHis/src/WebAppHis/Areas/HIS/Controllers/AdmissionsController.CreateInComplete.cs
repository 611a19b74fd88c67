/*
 * Handles a posted admission form, validates it, then either saves a new Admission or redisplays
 * the form. The patient is looked up by national code. A matching patient has its stored details
 * refreshed from the form; otherwise a new patient entity is built and attached to the admission.
 * Before saving, the code works out the turn number, the fields for both insurers and each
 * insurer's percentage from the parent location's insurer settings. One SaveChangesAsync on
 * _context then writes the admission, any new or updated patient and the optional related
 * admission information together. An invalid model instead rebuilds every ViewData select list and
 * the location-driven flags on vm before the same partial view is returned.
 */
using System.Diagnostics.Contracts;
using System.Reflection.Emit;
using Common;
using Common.Utilities;
using Coravel.Invocable;
using Coravel.Scheduling.Schedule.Interfaces;
using Entities.BaseEntities;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.Configuration;
using Service;
using ViewModels.HIS;
using System.ComponentModel;
using Microsoft.AspNetCore.Components.Routing;
using Entities.LocationsEntities;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Mvc.Rendering;

// ReSharper disable RedundantIfElseBlock
// ReSharper disable RedundantStringInterpolation

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {


        /// <summary>
        /// Every path returns the _CreateInComplete partial view with vm, so the caller always gets
        /// the form back, carrying either a TempData notification or ModelState errors.
        /// </summary>
        public async Task<IActionResult> CreateInComplete(AdmissionWithPatientViewModel vm, int locationid , CancellationToken cancellationToken)
        {
            // A mismatch between the route locationid and the posted LocationId adds a model-level
            // error, so nothing is saved and the form is rebuilt.
            if (vm.LocationId != locationid)
                ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");


            // The parent location id from session scopes the insurer-location query and is passed
            // on when a new patient entity is created.
            var plId = GetParentLocationIdFromSession();

            Patient? patient = null;


            #region validation


            // Equal insurer ids collapse the second one to 1, so the same insurer is not recorded
            // twice; for example 7 and 7 become 7 and 1.
            if (vm.InsurerID == vm.InsurerID2)
                vm.InsurerID2 = 1;

            // A doctor is required unless the form says doctors are disabled, in which case
            // DoctorID is forced to 1 before saving.
            if (!vm.DisableDoctor && vm.DoctorId==0)
            {
                ModelState.AddModelError("", "خطا در خواندن داده های پزشک");
            }

            #region patient info remove validation

            // With a blank national code no lookup happens and patient stays null, so the save
            // path builds a new patient entity from the form.
            if (!string.IsNullOrEmpty(vm.NationalCode))
            {
                patient = await _context.Patients.Where(w => w.NationalCode == vm.NationalCode)
                                            .FirstOrDefaultAsync();

                if (patient == null)
                {
                    // No stored patient matches, so errors on these keys are dropped and the new
                    // patient is built from the typed-in details.
                    ModelState.Remove("PatientID");
                    ModelState.Remove("MasterServiceId");
                    ModelState.Remove("Qty");
                }
                else
                {
                    // A stored patient whose Id differs from the posted patient id blocks the save
                    // with a model error and zeroes vm.PatientId.
                    if (patient.Id != vm.patientID)
                    {
                        ModelState.AddModelError("", "شناسه بیمار و کد ملی هم خوانی ندارد. بیمار شناسایی نشد");
                        vm.PatientId = 0;
                    }

                    // For a known patient, errors on the demographic fields are dropped; the save
                    // path still copies these form values onto the stored patient.
                    ModelState.Remove("FirstName");
                    ModelState.Remove("LastName");
                    ModelState.Remove("FatherName");
                    ModelState.Remove("PersianBirthDate");
                    ModelState.Remove("PhoneNumber");
                    ModelState.Remove("Gender");
                    ModelState.Remove("EducationLevel");
                    ModelState.Remove("PersonJob");
                    ModelState.Remove("Address");

                    ModelState.Remove("MasterServiceId");
                    ModelState.Remove("Qty");


                }

            }

            #endregion


            #region admission info validation

            // These three keys are removed on every request: VisitDate is set to now and
            // AdmissionReasonID falls back to 1 when ReasonID is null.
            ModelState.Remove("PersianVisitDate");
            ModelState.Remove("ReasonID");
            ModelState.Remove("PersianInsurerValidityDate");

            #endregion

            #endregion


            if (ModelState.IsValid)
            {
                try
                {
                    #region insurance type query

                    // Loads the parent location's rows for either chosen insurer, including
                    // Insurers, whose type and OutPatientPercentage drive the percentage logic
                    // below.
                    var insurersLocation = await _context.InsurersLocations
                        .Where(w => w.LocationId == plId 
                                    && (w.InsurerId == vm.InsurerID
                                        || w.InsurerId == vm.InsurerID2))
                        .Include(i => i.Insurers)
                        .ToListAsync();


                    if (!insurersLocation.Any())
                        ModelState.AddModelError("", "خطا در خواندن اطلاعات پذیرش بیمار. مجددا ویرایش انجام دهید.");

                    #endregion


                    #region turn no


                    // A turn number of null or 0 is generated by GetTurnNo for this location and
                    // doctor; any other value, such as 5, is kept as entered.
                    int? turnNo = vm.TurnNo == null // نوبت دستی + اورژانسی
                                  || vm.TurnNo == 0 ?
                                  await GetTurnNo(vm.LocationId, vm.DoctorId) : vm.TurnNo;

                    #endregion


                    #region save


                    // For each insurer, id 0 becomes 1 and the special national code forces 1. An
                    // insurer id of 1 nulls that insurer's number and serial fields, and a page
                    // number of 0 becomes null. DischargeType always starts as Bedriden.
                    Admission admission = new()
                    {
                        AdmissionType = vm.AdmissionType,
                        UnknownPatientName = vm.UnknownPatientName,
                        DateIn = DateTime.Now,

                        InsurerID = (vm.NationalCode == "0000000000" ? 1 : (vm.InsurerID == 0 ? 1 : vm.InsurerID)),
                        InsuranceNo = (vm.InsurerID == 1 ? null : (vm.InsuranceNo.HasValue(true)
                                ? vm.InsuranceNo
                                : null)),
                        InsuranceSerialNo = (vm.InsurerID == 1 ? null : (vm.InsuranceSerialNo1.HasValue(true) ? vm.InsuranceSerialNo1 : null)),
                        PageNo = (vm.InsurerID == 1 ? null : (vm.PageNo == 0 ? null : vm.PageNo)),
                        ValidityDate = vm.PersianInsurerValidityDate.ConvertShamsiToMiladi(),

                        InsurerID2 = (vm.NationalCode == "0000000000" ? 1 : (vm.InsurerID2 == 0 ? 1 : vm.InsurerID2)),
                        InsuranceNo2 = (vm.InsurerID2 == 1 ? null : (vm.InsuranceNo2.HasValue(true)
                                ? vm.InsuranceNo2
                                : null)),
                        InsuranceSerialNo2 = (vm.InsurerID2 == 1 ? null : (vm.InsuranceSerialNo2.HasValue(true)
                            ? vm.InsuranceSerialNo2
                            : null)),


                        DoctorID = vm.DoctorId,

                        VisitDate = DateTime.Now,
                        LocationID = vm.LocationId,
                        AdmissionReasonID = vm.ReasonID ?? 1,
                        ProviderID = vm.ProviderId,
                        ProviderID2 = vm.ProviderId2,
                        DischargeType = DischargeType.Bedriden,
                        VisitFamilyType = vm.JanbazFamilyVisitType != null
                                          || vm.JanbazFamilyVisitType == VisitFamilyType.None
                                            ? vm.JanbazFamilyVisitType
                                            : null,

                        Description = vm.AdmissionDescription,
                        TurnNo = turnNo,
                        InitialBiography = vm.InitialBiography,
                        MaxCreditInsurer1 = vm.MaxCreditInsurer1,
                        MaxCreditInsurer2 = vm.MaxCreditInsurer2,
                        
                        PrescriptionCode = vm.PersonCode

                    };


                    #region admission gift percent


                    // The null-conditional lookups yield null when an insurer has no row for this
                    // location, and that leaves the percentages below null.
                    var mySelectedInsurer = insurersLocation?.FirstOrDefault(w => w.InsurerId == vm.InsurerID);
                    var myInsurer2 = insurersLocation?.FirstOrDefault(w => w.InsurerId == vm.InsurerID2);

                    // Insurer 1 is treated as janbaz when its type is Secondary or Both.
                    bool isJanbaz = (mySelectedInsurer?.Insurers.InsurerType == InsurerType.Secondary ||
                                     mySelectedInsurer?.Insurers.InsurerType == InsurerType.Both);


                    // For a MultiValue or janbaz insurer, an entered percent of 0 falls back to
                    // the insurer's OutPatientPercentage; for example 0 with a stored 70 gives 70,
                    // while 85 is kept.
                    if (mySelectedInsurer?.MultiValue == true)
                    {
                        admission.Insurer1Percent = vm.Insurer1Percent == 0
                            ? mySelectedInsurer?.Insurers?.OutPatientPercentage
                            : vm.Insurer1Percent;
                    }

                    else if (isJanbaz)
                    {
                        admission.Insurer1Percent = vm.Insurer1Percent == 0
                            ? mySelectedInsurer?.Insurers?.OutPatientPercentage
                            : vm.Insurer1Percent;
                    }
                    else
                    {
                        // Any other first insurer stores no percent at all.
                        admission.Insurer1Percent = null;
                    }


                    // The second insurer follows the same zero-fallback rule only when MultiValue
                    // is set.
                    if (myInsurer2?.MultiValue == true)
                    {
                        admission.Insurer2Percent = vm.Insurer2Percent == 0
                            ? myInsurer2?.Insurers?.OutPatientPercentage
                            : vm.Insurer2Percent;
                    }
                    else
                    {
                        // Otherwise the form value is ignored and the insurer's
                        // OutPatientPercentage is used, or null when no location row exists.
                        admission.Insurer2Percent = myInsurer2?.Insurers?.OutPatientPercentage;
                    }

                    #endregion


                    #region patient info

                    // A known patient is linked by id. Its details are overwritten only when the
                    // national code is not the special value.
                    if (patient != null)
                    {
                        admission.PatientID = patient.Id;

                        if (vm.NationalCode != "0000000000")
                        {
                            // Names change only for users who hold the Patients Edit permission;
                            // the remaining fields are overwritten for everyone.
                            if (_security.CanCurrentUserAccess("HIS", "Patients", "Edit"))
                            {
                                patient.FirstName = vm.FirstName;
                                patient.LastName = vm.LastName;
                            }
                            patient.FatherName = vm.FatherName;
                            patient.IsIsargar = vm.IsIsargar;
                            // An unparseable or empty Shamsi birth date falls back to today rather
                            // than null.
                            patient.BirthDate = vm.PersianBirthDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                            patient.PhoneNumber = vm.PhoneNumber;
                            patient.Gender = vm.Gender;
                            // A family relation id of 0 is stored as 1.
                            patient.FamillyRelationId = vm.FamilyRelationId ==0 ? 1 : vm.FamilyRelationId;
                            patient.JanbazPercent = vm.JanbazPercent;
                            patient.LastInsurerId = vm.InsurerID;
                            patient.LastInsurer2Id = vm.InsurerID2;
                            patient.PersonCode = vm.PersonCode;
                            patient.LastInsuranceNo1 = vm.InsuranceNo;
                            patient.LastInsuranceNo2 = vm.InsuranceNo2;

                            // Records the current action name from route data on the patient, and
                            // the admission gets the same below.
                            patient.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
                            // Marks the patient modified so the single SaveChangesAsync below
                            // persists it alongside the admission.
                            _context.Patients.Update(patient);

                        }
                    }
                    else
                    {
                        // The new patient is attached through the navigation property, so both
                        // rows are inserted by the same save and PatientID is filled by EF.
                        admission.Patients = await _patients.CreatePatientEntity(vm, plId, false);
                    }

                    #endregion


                    if (vm.EnableSaveRelatedAdmissionInfo)
                    {
                        // Related admission information is built only when the location enables
                        // it, as reflected in the posted flag.
                        admission.AdmissionInformations = InsertAdmissionInformations(vm);
                    }

                    if (vm.DisableDoctor)
                    {
                        // This override runs after the initializer, so a disabled-doctor location
                        // always saves DoctorID 1 whatever the form sent.
                        admission.DoctorID = 1;
                    }

                    admission.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();

                    // AddAsync only tracks the admission; SaveChangesAsync commits it with the
                    // patient changes, and any failure there lands in the catch.
                    await _context.AddAsync(admission);
                    await _context.SaveChangesAsync();


                    #endregion


                    TempData["notification"] = "عملیات با موفقیت انجام شد.";

                    // On success the form is returned as posted, not cleared, with the success
                    // notification in TempData.
                    return PartialView("_CreateInComplete", vm);
                }
                catch (Exception e)
                {
                    TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                    // ذخیره سازی در لاگ
                    var data = e.Data;
                    var masag = e.Message;
                    var hresumt = e.HResult;

                    // The exception message is surfaced as a model-level error, so the user sees
                    // the raw save failure text.
                    ModelState.AddModelError("", e.Message);

                    // Only the message, HResult and DoctorId are logged, not the stack trace.
                    _logger.LogError($"CreateInComplete : Message : {e.Message} , HResult : {e.HResult} , DoctorId : {vm.DoctorId}");
                }

                // After a failed save the view lists are not rebuilt, because this return comes
                // before the for-view region.
                return PartialView("_CreateInComplete", vm);
            }

            #region for view

            // Reached only with invalid model state. A missing location makes every flag below
            // false and sets the reception type to X.
            var myLocation = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);

            var allInsurers = await GetInsurersAsync();

            // The first insurer list offers Primary or Both types and the second offers Secondary
            // or Both, each with the posted id preselected.
            ViewData["InsurerID"] = new SelectList(allInsurers.Where(w => w.InsurerType==InsurerType.Primary || w.InsurerType == InsurerType.Both)
                                                              .ToList(), "Id", "InsurerName", vm.InsurerID);

            ViewData["InsurerID2"] = new SelectList(allInsurers.Where(w => w.InsurerType==InsurerType.Secondary || w.InsurerType == InsurerType.Both)
                                                               .ToList(), "Id", "InsurerName", vm.InsurerID2);



            // The doctor list is built only when the location does not disable doctors. It is
            // filtered by the posted education level, cast to DoctorsEducationLevels.
            if (myLocation?.IsDisableDoctor != true)
            {                    

                ViewData["DoctorID"] = new SelectList(
                    await(GetDoctorsByEducationLevel(vm.LocationId , 
                            (DoctorsEducationLevels)vm.EducationLevelId , cancellationToken)), "Id", "FullName", vm.DoctorId);

            }


            // The same provider list feeds both provider dropdowns, each preselecting its own
            // posted id.
            var providers = await GetProviders(vm.LocationId);

            ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName", vm.ProviderId);
            ViewData["ProviderID2"] = new SelectList(providers.ToList(), "PersonId", "FullName", vm.ProviderId2);

            // Reasons are limited to the posted location and nothing is preselected.
            ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == (int?)vm.LocationId).ToListAsync(cancellationToken), "Id", "ReasonName");

            ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName");

            ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName", vm.FamilyRelationId);

            // These flags are reloaded from the location rather than trusted from the post, so a
            // redisplayed form matches the location's current settings.
            vm.EnableSaveRelatedAdmissionInfo = myLocation?.EnableSaveRelatedAdmissionInfo == true;
            vm.DisableDoctor = myLocation?.IsDisableDoctor == true;
            vm.EnableSecondProvider = myLocation?.EnableSecondProvider == true;
            vm.ParentLocationId = GetParentLocationIdFromSession();
            vm.LocationReceptionType = myLocation?.LocationReceptionType ?? LocationReceptionType.X;
            vm.ShowDescription = myLocation?.NotNeedRecordNo == true;
            ViewData["CarId"] = new SelectList(await(GetCarInfo()), "Id", "Name", vm.CarId);

            #endregion

            // Returns the form with its ModelState errors and the freshly built lists.
            return PartialView("_CreateInComplete", vm);
        }

    }
}

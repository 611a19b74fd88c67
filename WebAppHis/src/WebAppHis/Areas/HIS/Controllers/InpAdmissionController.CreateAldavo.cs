/*
 * Admits an inpatient from an AJAX form post and then redraws the same `_CreateAldavo` partial
 * view. It first validates the request. The posted location must match, any patient found by
 * national code must match the posted id, and that patient must not already be bedridden. It also
 * removes model-state keys that do not apply to the case. Next it loads the center's insurer rows
 * and builds an `Admission`, deriving the insurer ids and percents. It updates the existing
 * patient or creates a new one, and checks that the ward, room and bed belong to the center and
 * that the bed is empty. It blocks the bed, links a new `AdmissionWardDetail` to the admission and
 * persists everything with one `SaveChangesAsync`. On invalid input or an exception it rebuilds
 * every dropdown before returning the view.
 */
using Data;
using Common.Attributes;
using Common.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Service.HisRepository.Interfaces;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;
using ViewModels.Location;
using Entities.HIS;
using Entities.LocationsEntities;
using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Authorization;
using Services.Contracts;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class InpAdmissionController : BaseHisController
    {
        #region Special For Aldavo
        /// <summary>
        /// Anti-forgery and AJAX-only checks run before the body, and `locationId` arrives as a
        /// separate form value alongside the view model.
        /// </summary>
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateInpatientAdmissionAldavo(AdmissionInpatientViewmodel viewmodel,
            int locationId)
        {

            // A mismatch between the view model's location and the separate `locationId` only adds
            // an error, so `ModelState.IsValid` below becomes false and nothing is saved.
            if (viewmodel.LocationId != locationId)
                ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");

            // The parent location id from session scopes the insurer rows, the inpatient locations
            // and new patient creation.
            int plid = GetParentLocationIdFromSession();
           
            // Starts as a new instance, so it stays non-null unless the national-code lookup below
            // finds no match.
            Patient? patient = new Patient();
            // Equal insurer ids collapse the second one to 1. For example, `InsurerId` 3 and
            // `InsurerId2` 3 leave the second as 1.
            if (viewmodel.InsurerId == viewmodel.InsurerId2)
                viewmodel.InsurerId2 = 1;

         
            if (!string.IsNullOrEmpty(viewmodel.NationalCode))
            {
                //START CHECK PATIENT
                patient = await _context.Patients
                    .Where(w => w.NationalCode == viewmodel.NationalCode)
                    .FirstOrDefaultAsync();
                // No patient has this national code, so the keys tied to an existing patient's id
                // are dropped from validation.
                if (patient == null)
                {
                    ModelState.Remove("PatientID");
                    ModelState.Remove("MasterServiceId");
                    ModelState.Remove("Qty");
                }
                else
                {
                    // A found patient whose id differs from the posted `PatientId` is rejected,
                    // and `PatientId` is zeroed before the bedridden check runs.
                    if (patient.Id != viewmodel.PatientId)
                    {
                        ModelState.AddModelError("",
                            "شناسه بیمار و کد ملی هم خوانی ندارد. بیمار شناسایی نشد");
                        viewmodel.PatientId = 0;
                    }
                    // The check uses the posted `PatientId`, which here is either the found
                    // patient's id or 0 after a mismatch.
                    var isBedrideNow = await PatientIsBedridNow(viewmodel.PatientId);

                    if (isBedrideNow)
                    {
                        ModelState.AddModelError("",
                            "بیمار در بخش بستری است. امکان پذیرش مجدد وجود ندارد");
                    }

                    //good patient but admit
                    ModelState.Remove("FirstName");
                    // For a known patient these demographic fields are not required to validate,
                    // although their posted values are still copied onto the patient further down.
                    ModelState.Remove("LastName");
                    ModelState.Remove("FatherName");
                    ModelState.Remove("PhoneNumber");
                    ModelState.Remove("Gender");
                    ModelState.Remove("EducationLevel");
                    ModelState.Remove("PersonJob");
                    ModelState.Remove("PersianDischargeDate");
                }
                //END CHECK PATIENT
                    
            }

            // These keys are removed on every path. A missing reason later falls back to id 1 when
            // the admission is built.
            ModelState.Remove("ReasonID");
            ModelState.Remove("PersianInsurerValidityDate");
            ModelState.Remove("PersianDischargeDate");
            ModelState.Remove("PersianAdmitDate");
          

            IActionResult result;
            // The whole save path runs only when no error was added above; otherwise control drops
            // straight to rebuilding the dropdowns.
            if (ModelState.IsValid)
            {
                try
                {
                    // `Include` loads each row's `Insurers` navigation, because `InsurerType` and
                    // `OutPatientPercentage` are read from it below.
                    var insurers = await _context.InsurersLocations.Where(w => w.LocationId == plid)
                        .Where(w=> w.InsurerId == viewmodel.InsurerId || w.InsurerId == viewmodel.InsurerId2)
                        .Include(i=>i.Insurers).ToListAsync();

                    // `ModelState.IsValid` has already been checked at this point, so this error
                    // does not stop processing; the per-insurer check below is what returns early.
                    if (!insurers.Any())
                        ModelState.AddModelError("", "خطا در خواندن اطلاعات پذیرش بیمار. اطلاعات بیمه مرکز خوانده نشده است.");

                    // For insurer ids, 0 becomes 1, and any id becomes 1 when the national code
                    // equals the literal. For example, `InsurerId` 5 stays 5. Numbers and serials
                    // are kept only when the insurer is not 1 and the value is non-empty, and
                    // `PageNo` 0 becomes null.
                    var admit = new Admission
                    {
                        AdmissionType = AdmissionType.Inpatient,
                        UnknownPatientName = viewmodel.UnknownPatientName,
                        DateIn = DateTime.Now,
                        //Insurer-1
                        InsurerID = viewmodel.NationalCode== "0000000000"? 1 :  viewmodel.InsurerId == 0 ? 1 : viewmodel.InsurerId,
                        InsuranceNo = viewmodel.InsurerId != 1
                            ? viewmodel.InsuranceNo.HasValue(true)
                                ? viewmodel.InsuranceNo
                                : null
                            : null,
                        InsuranceSerialNo = viewmodel.InsurerId != 1
                            ? viewmodel.InsuranceSerialNo1.HasValue(true)
                                ? viewmodel.InsuranceSerialNo1
                                : null
                            : null,
                        PageNo = viewmodel.InsurerId == 1 ? null : viewmodel.PageNo == 0 ? null : viewmodel.PageNo,
                        ValidityDate = viewmodel.PersianInsurerValidityDate.ConvertShamsiToMiladi(),
                        //Insurer-2
                        InsurerID2 = viewmodel.NationalCode== "0000000000" ? 1 :  viewmodel.InsurerId2 == 0 ? 1 : viewmodel.InsurerId2,
                        InsuranceNo2 = viewmodel.InsurerId2 == 1
                            ? null
                            : viewmodel.InsuranceNo2.HasValue(true)
                                ? viewmodel.InsuranceNo2
                                : null,
                        InsuranceSerialNo2 = viewmodel.InsurerId2 == 1
                            ? null
                            : viewmodel.InsuranceSerialNo2.HasValue(true)
                                ? viewmodel.InsuranceSerialNo2
                                : null,

                        //Doctor
                        DoctorID = viewmodel.DoctorId,
                        AdmittingDoctorId = viewmodel.AdmittingDoctorId,
                        ReferringDoctorId = viewmodel.ReferringDoctorId,
                        VisitDate = DateTime.Now,
                        LocationID = viewmodel.WardId,
                        AdmissionReasonID = viewmodel.ReasonId ?? 1,
                        DischargeType = DischargeType.Bedriden,
                        Description = viewmodel.AdmissionDescription,
                        PatientAccompanyName = viewmodel.PatientAccompanyName,
                        PatientAccompanyPhoneNumber = viewmodel.PatientAccompanyPhoneNumber,
                        InitialBiography = viewmodel.InitialBiography,

                    };
                    var insurer1 = insurers?.FirstOrDefault(f => f.InsurerId == viewmodel.InsurerId);
                    var insurer2 = insurers?.FirstOrDefault(f => f.InsurerId == viewmodel.InsurerId2);
                    // Only insurer ids other than 0 and 1 must match a loaded row. For example,
                    // `InsurerId` 7 with no row for this center returns the form without saving.
                    if ((viewmodel.InsurerId != 0 && viewmodel.InsurerId != 1 && insurer1 == null) ||
                        (viewmodel.InsurerId2 != 0 && viewmodel.InsurerId2 != 1 && insurer2 == null))
                    {
                        TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                        ModelState.AddModelError("", "خطا در خواندن اطلاعات پذیرش بیمار. اطلاعات بیمه مرکز خوانده نشده است.");
                        return PartialView("_CreateAldavo", viewmodel);
                    }
                    //insurer-1
                    bool IsCompleteInsurerType1 = insurer1?.Insurers.InsurerType == InsurerType.Secondary ||
                                                  insurer1?.Insurers.InsurerType == InsurerType.Both;
                    // A multi-value insurer takes the posted percent unless it is 0, in which case
                    // it falls back to the insurer's outpatient percentage. A single-value insurer
                    // does the same only when its type is Secondary or Both, and otherwise gets
                    // null.
                    if (insurer1?.MultiValue ?? false)
                    {
                        admit.Insurer1Percent = viewmodel.Insurer1Percent != 0
                            ? viewmodel.Insurer1Percent
                            : insurer1?.Insurers?.OutPatientPercentage;
                    }
                    else
                    {
                        if (IsCompleteInsurerType1)
                            admit.Insurer1Percent = viewmodel.Insurer1Percent != 0
                                ? viewmodel.Insurer1Percent
                                : insurer1?.Insurers?.OutPatientPercentage;
                        else
                            admit.Insurer1Percent = null;
                    }

                    //insurer-2
                    if (insurer2?.MultiValue ?? false)
                    {
                        // For the second insurer, a posted percent is used only when multi-value;
                        // otherwise it always takes the outpatient percentage, and a null
                        // `insurer2` gives null.
                        admit.Insurer2Percent = viewmodel.Insurer2Percent != 0
                            ? viewmodel.Insurer2Percent
                            : insurer2?.Insurers?.OutPatientPercentage;
                    }
                    else
                        admit.Insurer2Percent = insurer2?.Insurers?.OutPatientPercentage;
                    //******************** Check if PATIENT EXISTS *************************

                    if (patient != null)
                    {
                        // The existing patient is linked by id, so it is not inserted again.
                        admit.PatientID = patient.Id;
                        //******************** UPDATE PATIENT INFORMATION *************************
                        if (viewmodel.NationalCode != "0000000000")
                        {
                            // First and last name change only for users with Edit access on HIS
                            // Patients; the other fields below are overwritten regardless.
                            if (_security.CanCurrentUserAccess("HIS", "Patients", "Edit"))
                            {
                                patient.FirstName = viewmodel.FirstName;
                                patient.LastName = viewmodel.LastName;
                            }

                            patient.FatherName = viewmodel.FatherName;
                            // Stores true or null, never false.
                            patient.IsIsargar = viewmodel.IsIsargar == true ? true : null;
                            patient.Address = viewmodel.Address;
                            patient.PersonJob = viewmodel.PersonJob;
                            // A birth date that fails to convert falls back to today's date.
                            patient.BirthDate = viewmodel.PersianBirthDate.ConvertShamsiToMiladi() ?? DateTime.Today;

                            patient.MaritalStatus = viewmodel.MaritalStatus;
                            patient.PhoneNumber = viewmodel.PhoneNumber;
                            patient.EducationLevel = viewmodel.EducationLevel;
                            patient.Gender = viewmodel.Gender;
                            // A family relation of 0 is saved as 1.
                            patient.FamillyRelationId = viewmodel.FamilyRelationId == 0 ? 1 : viewmodel.FamilyRelationId;
                            patient.JanbazPercent = viewmodel.JanbazPercent;
                            // The last-insurer fields take the posted values, not the normalized
                            // ones on the admission. For example, a posted `InsurerId` of 0 is
                            // saved here as 0, while the admission gets 1.
                            patient.LastInsurerId = viewmodel.InsurerId;
                            patient.LastInsuranceNo1 = viewmodel.InsuranceNo;
                            patient.LastInsuranceNo2 = viewmodel.InsuranceNo2;
                            patient.LastInsurer2Id = viewmodel.InsurerId2;
                            patient.LastJanbazOfficeId = viewmodel.JanbazOfficeID;
                            //new fields
                            patient.PersonCode = viewmodel.PersonCode;
                            patient.Cult = viewmodel.Cult;
                            patient.AlzheimerType = viewmodel.AlzheimerType;
                            patient.DependenceToHelp = viewmodel.DependenceToHelp;
                            patient.WorkPlace = viewmodel.WorkPlace;
                            patient.BirthPlace = viewmodel.BirthPlace;
                            patient.SHIssue = viewmodel.SHIssue;
                            // Unlike the fields above, these phone numbers are replaced only by
                            // non-empty input.
                            if (!string.IsNullOrEmpty(viewmodel.TelNo1))
                                patient.TelNo1 = viewmodel.TelNo1;
                            if (!string.IsNullOrEmpty(viewmodel.HomeTel))
                                patient.HomeTel = viewmodel.HomeTel;
                            _context.Patients.Update(patient);
                        }
                    }
                    else
                    {
                        // A new patient entity is attached through the navigation, so it is saved
                        // together with the admission.
                        admit.Patients = await _patients.CreateInPatientEntity(viewmodel, plid, addPatientToDatabase: true);
                    }

                    if (viewmodel.EnableSaveRelatedAdmissionInfo)
                    {
                        // Related admission information is attached only when the form flag
                        // enables it.
                        admit.AdmissionInformations = InsertAdmissionInformations(viewmodel);
                    }


                    ////******************** CHANGE BED STATUS TO BUSY *************************
                    var centerLocations = await _locations.GetAllInPatientLocationsAsync(plid);
                    // Each of the ward, room and bed ids must be among this center's inpatient
                    // locations. If any is not, the method returns without saving and without
                    // rebuilding the dropdowns.
                    if (!centerLocations.Any(a => a.LocationID == viewmodel.WardId) ||
                        !centerLocations.Any(a => a.LocationID == viewmodel.RoomId) ||
                        !centerLocations.Any(a => a.LocationID == viewmodel.BedId))
                    {
                        TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                        ModelState.AddModelError("", "پذیرش انجام نشد. خطا هنگام ذخیره سازی");
                        return PartialView("_CreateAldavo", viewmodel);
                    }
                    // One query fetches both the bed and the room, and the empty check fails only
                    // when neither exists.
                    var bed_ward = await _context.Locations.Where(w=>w.Id==viewmodel.BedId || w.Id==viewmodel.RoomId).ToListAsync();
                    if (!bed_ward.Any())
                    {
                        TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                        ModelState.AddModelError("", "پذیرش انجام نشد. خطا هنگام ذخیره سازی");
                        return PartialView("_CreateAldavo", viewmodel);
                    }

                    // The room row supplies the display name stored on the ward detail.
                    var roomName = bed_ward.FirstOrDefault(f=>f.Id==viewmodel.RoomId);
                    if (roomName == null)
                    {
                        TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                        ModelState.AddModelError("", "پذیرش انجام نشد. خطا هنگام ذخیره سازی");
                        return PartialView("_CreateAldavo", viewmodel);
                    }


                    var bed = bed_ward.Where(w=>w.Id==viewmodel.BedId).SingleOrDefault();
                    // A null bed status counts as Empty, so only an unknown bed or one with a
                    // non-Empty status is refused.
                    if (bed == null || (bed.BedStatusType ?? BedStatusType.Empty) != BedStatusType.Empty)
                    {
                        TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                        ModelState.AddModelError("", "پذیرش انجام نشد. خطا هنگام ذخیره سازی");
                        return PartialView("_CreateAldavo", viewmodel);
                    }

                    // Only beds in Empty status are offered in the bed list below, so a reserved
                    // bed drops out of the choices.
                    bed.BedStatusType = BedStatusType.Block;
                    // The bed update is only tracked here and is written by the single save below.
                    _context.Update(bed);

                    //******************** INSERT NEW WARD DETAIL FOR INPATIENT ADMIT  *************************
                    var ward = new AdmissionWardDetail
                    {
                        Admission = admit,
                        BedId = viewmodel.BedId,
                        StartDate = DateTime.Now,
                        RoomName = roomName.LocationDisplayName
                    };
                    // Adding the ward detail also adds the linked admission and any new patient
                    // reachable from it, because EF Core adds untracked entities through
                    // navigations.
                    await _context.AddAsync(ward);
                    // One save commits the patient update, bed status, admission and ward detail
                    // together.
                    await _context.SaveChangesAsync();

                    // The success path returns the partial before the dropdown lists are rebuilt.
                    TempData["notification"] = OperationSuccess;
                    return PartialView("_CreateAldavo", viewmodel);
                }
                catch (Exception ex)
                {
                    // The exception text becomes a model error, and control falls through to
                    // rebuild the form.
                    TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                    ModelState.AddModelError("", ex.Message);
                }
            }
            //******************** FETCH ALL LOCATIONS *************************
            var locations = await _locations.GetAllInPatientLocationsAsync(plid);
            // Wards must be of type Ward with `InPatientAdmit` true, and a null flag counts as
            // false.
            var wards = locations
                .Where(w => w.LocationReceptionType == LocationReceptionType.Ward
                            && w.InPatientAdmit.GetValueOrDefault())
                .OrderBy(o => o.LocationName)
                .ToList();
            if (!wards.Any())
            {
                ModelState.AddModelError("", "بخش بستری تعریف نشده است");
            }
            // Rooms and beds are kept only when their parent id is one of these ward ids, and a
            // null parent reads as 0.
            List<int> wardIds = wards.Select(s => s.LocationID).ToList();
            var rooms = locations
                .Where(w => wardIds.Contains(w.ParentLocationID.GetValueOrDefault())
                            && w.LocationReceptionType.GetValueOrDefault() == LocationReceptionType.Room)
                .OrderBy(o => o.LocationName)
                .ToList();
            // Only Empty beds are offered, so the bed blocked by a successful admission no longer
            // appears.
            var beds = locations
                .Where(w => wardIds.Contains(w.ParentLocationID.GetValueOrDefault())
                            && w.BedStatusType == BedStatusType.Empty
                            && w.LocationReceptionType.GetValueOrDefault() == LocationReceptionType.Bed)
                .OrderBy(o => o.LocationName)
                .ToList();

            // Each list preselects the value posted in the view model.
            ViewData["WardId"] = new SelectList(wards, "LocationID",
                "LocationName", viewmodel.WardId);
            ViewData["RoomId"] = new SelectList(rooms, "LocationID",
                    "LocationName", viewmodel.RoomId);
            ViewData["BedId"] = new SelectList(beds, "LocationID",
                    "LocationName", viewmodel.BedId);
            
            var insurer = await GetInsurersAsync();
            // The first insurer list shows Primary or Both types and preselects id 1. The second
            // shows Secondary or Both with no preselection.
            ViewData["InsurerID"] = new SelectList(insurer.Where(w=>w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id",
                       "InsurerName",1);
           ViewData["InsurerID2"] = new SelectList(insurer.Where(w=>w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id",
                       "InsurerName");

            // Doctors and admission reasons are filtered by the posted `locationId`, whereas the
            // locations above use the session parent id.
            ViewData["DoctorID"] = new SelectList(await GetDoctors(locationId), "Id",
                "FullName");
            ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName");
            ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id",
                "RelationName");
            ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == locationId).ToListAsync(),
                "Id", "ReasonName");

            // This return serves both invalid input and the exception path.
            result = PartialView("_CreateAldavo", viewmodel);


            return result;
        }
        #endregion

    }
}

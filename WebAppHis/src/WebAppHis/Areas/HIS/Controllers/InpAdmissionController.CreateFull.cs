/*
 * Admits a patient to an inpatient ward from an AJAX form post. It checks the posted view model
 * and finds the patient by national code or creates one. It then builds an Admission with its
 * insurer shares, marks the chosen bed in use, and writes the admission through a ward-detail row
 * in a single SaveChangesAsync call. When the model state is invalid or the save throws, it fills
 * ViewData with wards, rooms, empty beds, insurers, doctors and other lists, then redisplays the
 * form. Every path answers with the _CreateFull partial view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Utilities;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class InpAdmissionController : BaseHisController
    {
        /// <summary>
        /// The form posts locationId separately from the view model, and the two must agree before
        /// anything is saved.
        /// </summary>
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateInpatientAdmissionFull(AdmissionInpatientViewmodel viewmodel, int locationId)
        {
            // A model error here makes ModelState.IsValid false, so the save is skipped and only
            // the redisplay lists are built.
            if (viewmodel.LocationId != locationId)
                ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");
            // The parent location id from session scopes the insurer lookup, new-patient creation
            // and the ward, room and bed lists.
            var plid = GetParentLocationIdFromSession();

            // When NationalCode is empty this stays a non-null new Patient, so the later patient
            // != null branch is taken instead of CreateInPatientEntity.
            Patient patient = new Patient();
            // If both insurers are the same, the second becomes 1. For example, InsurerId 5 and
            // InsurerId2 5 give InsurerId2 = 1.
            if (viewmodel.InsurerId == viewmodel.InsurerId2)
                viewmodel.InsurerId2 = 1;
            if (!string.IsNullOrEmpty(viewmodel.NationalCode))
            {
                // A null result means no stored patient has this national code, so a new one will
                // be created.
                patient = await _context.Patients.Where(w => w.NationalCode == viewmodel.NationalCode).FirstOrDefaultAsync();
                if (patient == null)
                {
                    // For a new patient, errors on these existing-patient fields are dropped so
                    // they do not block the save.
                    ModelState.Remove("PatientID");
                    ModelState.Remove("MasterServiceId");
                    ModelState.Remove("Qty");
                }
                else
                {
                    // The stored patient must match the posted PatientId. On mismatch the error
                    // blocks the save and PatientId is reset to 0.
                    if (patient.Id != viewmodel.PatientId)
                    {
                        ModelState.AddModelError("", "شناسه بیمار و کد ملی هم خوانی ندارد. بیمار شناسایی نشد");
                        viewmodel.PatientId = 0;
                    }
                    // A patient who is currently bedridden, as reported by PatientIsBedridNow,
                    // cannot be admitted again.
                    var isBedrideNow = await PatientIsBedridNow(viewmodel.PatientId);
                    if (isBedrideNow)
                    {
                        ModelState.AddModelError("", "بیمار در بخش بستری است. امکان پذیرش مجدد وجود ندارد");
                    }
                    // For an existing patient, demographic fields are not required to pass
                    // validation.
                    ModelState.Remove("FirstName");
                    ModelState.Remove("LastName");
                    ModelState.Remove("FatherName");
                    ModelState.Remove("PhoneNumber");
                    ModelState.Remove("Gender");
                    ModelState.Remove("EducationLevel");
                    ModelState.Remove("PersonJob");
                    ModelState.Remove("PersianDischargeDate");
                }
            }
            // These keys are dropped on every path. The Persian date strings are converted later
            // with ConvertShamsiToMiladi.
            ModelState.Remove("ReasonID");
            ModelState.Remove("PersianInsurerValidityDate");
            ModelState.Remove("PersianDischargeDate");
            ModelState.Remove("PersianAdmitDate");
            if (ModelState.IsValid)
            {
                try
                {

                    // Loads this center's insurer-location rows for either chosen insurer, with
                    // the Insurers entity included. An empty list returns the view at once,
                    // without filling the select lists.
                    var insurers = await _context.InsurersLocations.Where(w => w.LocationId == plid).Where(w => w.InsurerId == viewmodel.InsurerId || w.InsurerId == viewmodel.InsurerId2).Include(i => i.Insurers).ToListAsync();
                    if (!insurers.Any())
                    {
                        TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                        ModelState.AddModelError("", "خطا در خواندن اطلاعات پذیرش بیمار. اطلاعات بیمه مرکز خوانده نشده است.");
                        return PartialView("_CreateFull", viewmodel);
                    }
                    // InsurerID becomes 1 when NationalCode is the ten-zero literal or InsurerId
                    // is 0; otherwise the posted id is used. Insurance number, serial and page
                    // number are null when InsurerId is 1 or the value is empty or 0. A null
                    // ReasonId becomes 1.
                    Admission admit = new Admission
                    {
                        AdmissionType = AdmissionType.Inpatient,
                        UnknownPatientName = viewmodel.UnknownPatientName,
                        DateIn = DateTime.Now,
                        InsurerID = viewmodel.NationalCode == "0000000000" ? 1 : viewmodel.InsurerId == 0 ? 1 : viewmodel.InsurerId,
                        InsuranceNo = viewmodel.InsurerId == 1 ? null : viewmodel.InsuranceNo.HasValue(true) ? viewmodel.InsuranceNo : null,
                        InsuranceSerialNo = viewmodel.InsurerId == 1 ? null : viewmodel.InsuranceSerialNo1.HasValue(true) ? viewmodel.InsuranceSerialNo1 : null,
                        PageNo = viewmodel.InsurerId == 1 ? null : viewmodel.PageNo == 0 ? null : viewmodel.PageNo,
                        ValidityDate = viewmodel.PersianInsurerValidityDate.ConvertShamsiToMiladi(),
                        InsurerID2 = viewmodel.NationalCode == "0000000000" ? 1 : viewmodel.InsurerId2 == 0 ? 1 : viewmodel.InsurerId2,
                        InsuranceNo2 = viewmodel.InsurerId2 == 1 ? null : viewmodel.InsuranceNo2.HasValue(true) ? viewmodel.InsuranceNo2 : null,
                        InsuranceSerialNo2 = viewmodel.InsurerId2 == 1 ? null : viewmodel.InsuranceSerialNo2.HasValue(true) ? viewmodel.InsuranceSerialNo2 : null,
                        DoctorID = viewmodel.DoctorId,
                        AdmittingDoctorId = viewmodel.AdmittingDoctorId,
                        ReferringDoctorId = viewmodel.ReferringDoctorId,
                        VisitDate = DateTime.Now,
                        LocationID = viewmodel.WardId,
                        AdmissionReasonID = viewmodel.ReasonId ?? 1,
                        DischargeType = DischargeType.Bedriden,
                        Description = viewmodel.AdmissionDescription,
                        InitialBiography = viewmodel.InitialBiography,
                        MaxCreditInsurer1 = viewmodel.MaxCreditInsurer1,
                        MaxCreditInsurer2 = viewmodel.MaxCreditInsurer2,

                    };
                    // Either lookup is null when that insurer has no row for this center.
                    var insurer1 = insurers?.FirstOrDefault(f => f.InsurerId == viewmodel.InsurerId);
                    var insurer2 = insurers?.FirstOrDefault(f => f.InsurerId == viewmodel.InsurerId2);

                    // Insurer 1 gets a percent only if its row is MultiValue or its type is
                    // Secondary or Both. It uses the posted percent unless that is 0, else
                    // OutPatientPercentage. For example, posted 0 with OutPatientPercentage 70
                    // gives 70. Otherwise the percent is null.
                    var IsCompleteInsurerType1 = insurer1?.Insurers.InsurerType == InsurerType.Secondary || insurer1?.Insurers.InsurerType == InsurerType.Both;
                    if (insurer1?.MultiValue == true)
                        admit.Insurer1Percent = viewmodel.Insurer1Percent != 0 ? viewmodel.Insurer1Percent : insurer1?.Insurers?.OutPatientPercentage;
                    else if (IsCompleteInsurerType1)
                        admit.Insurer1Percent = viewmodel.Insurer1Percent != 0 ? viewmodel.Insurer1Percent : insurer1?.Insurers?.OutPatientPercentage;
                    else
                        admit.Insurer1Percent = null;

                    // Insurer 2 takes OutPatientPercentage unless it is MultiValue with a non-zero
                    // posted percent. When insurer2 was not found, the result is null.
                    var IsCompleteInsurerType2 = insurer2?.Insurers.InsurerType == InsurerType.Secondary || insurer2?.Insurers.InsurerType == InsurerType.Both;
                    if (insurer2?.MultiValue == true)
                        admit.Insurer2Percent = viewmodel.Insurer2Percent != 0 ? viewmodel.Insurer2Percent : insurer2?.Insurers?.OutPatientPercentage;
                    else
                        admit.Insurer2Percent = insurer2?.Insurers?.OutPatientPercentage;


                    // An existing patient is linked by id. Their stored details are overwritten
                    // unless the national code is the ten-zero literal.
                    if (patient != null)
                    {
                        admit.PatientID = patient.Id;
                        if (viewmodel.NationalCode != "0000000000")
                        {
                            // Names change only for users with Edit access on HIS Patients; the
                            // other fields are always copied.
                            if (_security.CanCurrentUserAccess("HIS", "Patients", "Edit"))
                            {
                                patient.FirstName = viewmodel.FirstName;
                                patient.LastName = viewmodel.LastName;
                            }
                            patient.FatherName = viewmodel.FatherName;
                            // A false flag is stored as null, not false.
                            patient.IsIsargar = viewmodel.IsIsargar ? true : null;
                            patient.Address = viewmodel.Address;
                            patient.PersonJob = viewmodel.PersonJob;
                            // An empty or unconvertible birth date falls back to today.
                            patient.BirthDate = viewmodel.PersianBirthDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                            patient.MaritalStatus = viewmodel.MaritalStatus;
                            patient.PhoneNumber = viewmodel.PhoneNumber;
                            patient.EducationLevel = viewmodel.EducationLevel;
                            patient.Gender = viewmodel.Gender;
                            // A relation id of 0 is stored as 1.
                            patient.FamillyRelationId = viewmodel.FamilyRelationId == 0 ? 1 : viewmodel.FamilyRelationId;
                            patient.JanbazPercent = viewmodel.JanbazPercent;
                            patient.LastInsurerId = viewmodel.InsurerId;
                            patient.LastInsurer2Id = viewmodel.InsurerId2;
                            patient.LastJanbazOfficeId = viewmodel.JanbazOfficeID;
                            patient.PersonCode = viewmodel.PersonCode;
                            _context.Patients.Update(patient);
                        }
                    }
                    else
                    {
                        // The new patient is attached through the navigation property, so it is
                        // inserted by the same SaveChangesAsync as the admission.
                        admit.Patients = await _patients.CreateInPatientEntity(viewmodel, plid, true);
                    }
                    if (viewmodel.EnableSaveRelatedAdmissionInfo)
                    {
                        // Extra admission information is attached only when the posted flag is
                        // set.
                        admit.AdmissionInformations = InsertAdmissionInformations(viewmodel);
                    }


                    // One query fetches both the bed and the room by id.
                    var bed_ward = await _context.Locations.Where(w => w.Id == viewmodel.BedId || w.Id == viewmodel.RoomId).ToListAsync();
                    if (!bed_ward.Any())
                    {
                        TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                        ModelState.AddModelError("", "پذیرش انجام نشد. خطا هنگام ذخیره سازی");
                        return PartialView("_CreateFull", viewmodel);
                    }
                    // The room must be among the results; its display name is copied into the ward
                    // detail.
                    var roomName = bed_ward.FirstOrDefault(f => f.Id == viewmodel.RoomId);

                    if (roomName == null)
                    {
                        TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                        ModelState.AddModelError("", "پذیرش انجام نشد. خطا هنگام ذخیره سازی");
                        return PartialView("_CreateFull", viewmodel);
                    }
                    // Single throws if BedId is not in the results, which lands in the catch
                    // block.
                    var bed = bed_ward.Where(w => w.Id == viewmodel.BedId).Single();
                    // A null BedStatusType counts as Empty. Any other status rejects the
                    // admission.
                    if (bed == null || (bed.BedStatusType ?? BedStatusType.Empty) != BedStatusType.Empty)
                    {
                        TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                        ModelState.AddModelError("", "پذیرش انجام نشد. خطا هنگام ذخیره سازی");
                        return PartialView("_CreateFull", viewmodel);
                    }
                    // The bed is marked in use before saving, so the status change commits
                    // together with the admission.
                    bed.BedStatusType = BedStatusType.InUse;
                    _context.Update(bed);

                    // The ward detail references admit, so adding it adds the whole admission
                    // graph.
                    var ward = new AdmissionWardDetail
                    {
                        Admission = admit,
                        BedId = viewmodel.BedId,
                        StartDate = DateTime.Now,
                        RoomName = roomName.LocationDisplayName

                    };
                    await _context.AddAsync(ward);

                    // Patient, admission, bed and ward detail are all written by this single call.
                    await _context.SaveChangesAsync();
                    TempData["notification"] = OperationSuccess;
                    // On success the posted view model is returned without rebuilding the select
                    // lists.
                    return PartialView("_CreateFull", viewmodel);
                }
                catch (Exception ex)
                {

                    // The exception message becomes a model error, and control falls through to
                    // rebuild the lists.
                    TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                    var data = ex.Data;
                    var msg = ex.Message;
                    var reseult = ex.HResult;
                    ModelState.AddModelError("", ex.Message);
                }
            }
            #region fillviewdata
            // Only wards flagged InPatientAdmit are offered, sorted by name. An empty set adds an
            // error but still builds the view.
            var locations = await _locations.GetAllInPatientLocationsAsync(plid);
            var wards = locations.Where(w => w.LocationReceptionType == LocationReceptionType.Ward)
                .Where(w => w.InPatientAdmit ?? false)
                .OrderBy(o => o.LocationName).ToList();

            if (!wards.Any())
            {
                ModelState.AddModelError("", "بخش بستری تعریف نشده است");
            }

            var wardIds = wards.Select(s => s.LocationID).ToList();

            // A null ParentLocationID is treated as 0, so it matches no ward id.
            var rooms = locations.Where(w => wardIds.Contains(w.ParentLocationID ?? 0))
                 .Where(w => w.LocationReceptionType == LocationReceptionType.Room)
                 .OrderBy(o => o.LocationName).ToList();

            var roomIds = rooms.Select(s => s.LocationID).ToList();
            // Only beds whose parent is one of the listed wards and whose status is Empty are
            // offered.
            var beds = locations.Where(w => wardIds.Contains(w.ParentLocationID ?? 0))
                .Where(w => w.BedStatusType == BedStatusType.Empty)
                .Where(w => w.LocationReceptionType == LocationReceptionType.Bed)
                .OrderBy(o => o.LocationName).ToList();

            // Each list preselects the value that was posted.
            ViewData["WardId"] = new SelectList(wards, "LocationID", "LocationName", viewmodel.WardId);
            ViewData["RoomId"] = new SelectList(rooms, "LocationID", "LocationName", viewmodel.RoomId);
            ViewData["BedId"] = new SelectList(beds, "LocationID", "LocationName", viewmodel.BedId);


            var insurer = await GetInsurersAsync();
            // The primary list offers Primary or Both insurers and preselects id 1. The secondary
            // list offers Secondary or Both with nothing preselected.
            ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", 1);
            ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName");
            ViewData["DoctorID"] = new SelectList(await GetDoctors(locationId), "Id", "FullName");
            ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName");
            ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName");
            // Admission reasons are filtered by the posted locationId, not the session parent
            // location.
            ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == locationId).ToListAsync(), "Id", "ReasonName");
            var vm = new AdmissionInpatientViewmodel();
            vm.LocationId = locationId;
            vm.EnableSaveRelatedAdmissionInfo = wards.FirstOrDefault()?.EnableSaveRelatedAdmissionInfo ?? false;
            vm.ParentLocationId = plid;
            vm.locationReceptionType = LocationReceptionType.Ward;
            #endregion
            // The posted view model is returned so the form shows the user's input alongside the
            // model errors.
            return PartialView("_CreateFull", viewmodel);
        }
    }

}

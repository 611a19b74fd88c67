/*
 * Admits a known patient to an inpatient bed and later discharges them, plus a JSON feed of bed
 * locations. CreateInpQuanoria checks that the patient exists and has no open inpatient admission.
 * On any failure, or with no national code, it rebuilds the ward, room, bed, doctor and reason
 * lists and returns the form. On success it ensures a PatientRecords row, creates an Admission
 * with its first AdmissionWardDetail, marks the bed InUse and commits all of it in one
 * SaveChangesAsync. Discharge (GET) checks the admission and fills the form; Discharge (POST)
 * closes the latest ward detail, frees its bed and sets DateOut and DischargeType. An admission
 * whose DischargeType is Bedriden counts as open, for both the admission check and discharge.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Utilities;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class InpAdmissionController : BaseHisController
    {
        #region Back Office Request

        [HttpPost, AjaxOnly, ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateInpQuanoria(AdmissionInpatientViewmodel vm,int locationId)
        {

            // A mismatch only marks ModelState invalid, which later routes the request back to the
            // form.
            if (vm.LocationId != locationId)
                ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");

            int plid = GetParentLocationIdFromSession();
            var patient = new Patient();
            // Both insurers are forced to 1, so in the Admission below InsurerID and InsurerID2
            // are 1 and InsuranceNo, InsuranceSerialNo, PageNo, InsuranceNo2 and
            // InsuranceSerialNo2 all end up null.
            vm.InsurerId = vm.InsurerId2 = 1;

            // These fields are not validated here, so only the remaining fields and the checks
            // below decide ModelState.IsValid.
            ModelState.Remove("FirstName");
            ModelState.Remove("LastName");
            ModelState.Remove("FatherName");
            ModelState.Remove("PhoneNumber");
            ModelState.Remove("Gender");
            ModelState.Remove("EducationLevel");
            ModelState.Remove("PersonJob");
            ModelState.Remove("PersianDischargeDate");
            ModelState.Remove("ReasonID");
            ModelState.Remove("PersianInsurerValidityDate");
            ModelState.Remove("PersianDischargeDate");
            ModelState.Remove("PersianAdmitDate");
            ModelState.Remove("PersianBirthDate");

            // With no national code these checks are skipped, but the condition below still
            // returns the form.
            if (!string.IsNullOrEmpty(vm.NationalCode))
            {
                patient = await _context.Patients.FirstOrDefaultAsync(w => w.NationalCode == vm.NationalCode);
                if (patient == null)
                {
                    ModelState.AddModelError("", "بیمار شناخته نشد. در سامانه معتبر نبوده است");
                }

                // The open-admission check runs on the posted PatientId.
                var isBedrideNow = await PatientIsBedridNow((long)vm.PatientId);
                if (isBedrideNow)
                {
                    ModelState.AddModelError("", "بیمار در بخش بستری است. امکان پذیرش مجدد وجود ندارد");
                }


            }


            if (!ModelState.IsValid || string.IsNullOrEmpty(vm.NationalCode))
            {
                // Wards are inpatient locations of the session's parent location whose
                // InPatientAdmit is true; a null flag counts as false.
                var locations = await _locations.GetAllInPatientLocationsAsync(plid);
                var wards = locations
                  .Where(w => w.LocationReceptionType == LocationReceptionType.Ward &&
                              w.InPatientAdmit.GetValueOrDefault())
                  .OrderBy(o => o.LocationName).ToList();

                if (!wards.Any())
                {
                    ModelState.AddModelError("", "بخش بستری تعریف نشده است");
                }


                // Rooms and beds are kept only when their direct parent is one of these wards; a
                // null parent becomes 0 and matches none. Beds must have status Empty exactly, so
                // a null status is left out here.
                var wardIds = wards.Select(s => s.LocationID).ToList();
                var rooms = locations
                   .Where(w => wardIds.Contains(w.ParentLocationID.GetValueOrDefault()) &&
                               w.LocationReceptionType.GetValueOrDefault() == LocationReceptionType.Room)
                   .OrderBy(o => o.LocationName).ToList();

                var beds = locations
                  .Where(w => wardIds.Contains(w.ParentLocationID.GetValueOrDefault()) &&
                              w.BedStatusType == BedStatusType.Empty &&
                              w.LocationReceptionType.GetValueOrDefault() == LocationReceptionType.Bed)
                  .OrderBy(o => o.LocationName).ToList();

                // The posted ward, room and bed stay selected when the form is shown again.
                ViewData["WardId"] = new SelectList(wards, "LocationID", "LocationName", vm.WardId);
                ViewData["RoomId"] = new SelectList(rooms, "LocationID", "LocationName", vm.RoomId);
                ViewData["BedId"] = new SelectList(beds, "LocationID", "LocationName", vm.BedId);

                ViewData["DoctorID"] = new SelectList(await GetDoctors(locationId, default)
                    , "Id", "FullName");

                ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w =>
                    w.LocationID == locationId).ToListAsync(), "Id", "ReasonName");

                return View("_CreateQuanoria", vm);

            }


            try
            {
                Locations location = await _context.Locations.FindAsync(vm.LocationId);
                if (location == null)
                {
                    ModelState.AddModelError("", "خدا در خواندن داده های مرکز");
                    return View("_CreateQuanoria", vm);
                }

                // Picks where record numbers are kept: the location itself when
                // IsSepratedDocuments is true, otherwise its parent, or 1 when it has no parent.
                // Location 12 with parent 3 and the flag false files under 3.
                var locId = location.IsSepratedDocuments.GetValueOrDefault() ? location.Id :
                        location.ParentLocationID.GetValueOrDefault(1);

                // An existing record for this national code in that scope is reused; otherwise a
                // new one with a generated record number is added and saved with the admission.
                var recordNo = await _context.PatientRecords.Where(w => w.NationalCode == vm.NationalCode && w.LocationID == locId).FirstOrDefaultAsync();

                if (recordNo == null)
                {
                    PatientRecords patientRecord = new()
                    {
                        RecordNo = await _iPatientsRepository.GenerateNewPatientRecord(vm.LocationId, plid),
                        IsActive = true,
                        LocationID = locId,
                        NationalCode = vm.NationalCode,
                        PatientID = vm.PatientId,
                    };
                    await _context.AddRangeAsync(patientRecord);
                }


                // DischargeType Bedriden marks this admission as open, which PatientIsBedridNow
                // looks for. LocationID is the chosen ward, and a missing reason becomes 1.
                var admit = new Entities.HIS.Admission
                {
                    PatientID = vm.PatientId,
                    AdmissionType = AdmissionType.Inpatient,
                    UnknownPatientName = vm.UnknownPatientName,
                    DateIn = DateTime.Now,
                    InsurerID = vm.NationalCode == "0000000000" ? 1 : vm.InsurerId == 0 ? 1 : vm.InsurerId,
                    InsuranceNo = vm.InsurerId == 1 ? null : vm.InsuranceNo.HasValue() ? vm.InsuranceNo : null,
                    InsuranceSerialNo = vm.InsurerId == 1 ? null : (vm.InsuranceSerialNo1.HasValue() ? vm.InsuranceSerialNo1 : null),
                    PageNo = vm.InsurerId == 1 ? null : (vm.PageNo == 0 ? null : vm.PageNo),

                    ValidityDate = vm.PersianInsurerValidityDate.ConvertShamsiToMiladi(),
                    InsurerID2 = vm.NationalCode == "0000000000" ? 1 : vm.InsurerId2 == 0 ? 1 : vm.InsurerId2,
                    InsuranceNo2 = vm.InsurerId2 == 1 ? null : (vm.InsuranceNo2.HasValue() ? vm.InsuranceNo2 : null),
                    InsuranceSerialNo2 = vm.InsurerId2 == 1 ? null : (vm.InsuranceNo2.HasValue() ? vm.InsuranceNo2 : null),
                    DoctorID = vm.DoctorId,
                    AdmittingDoctorId = vm.AdmittingDoctorId,
                    ReferringDoctorId = vm.ReferringDoctorId,
                    VisitDate = DateTime.Now,
                    LocationID = vm.WardId,
                    AdmissionReasonID = vm.ReasonId.GetValueOrDefault(1),
                    DischargeType = DischargeType.Bedriden,
                    Description = vm.AdmissionDescription,
                    PatientAccompanyName = vm.PatientAccompanyName,
                    PatientAccompanyPhoneNumber = vm.PatientAccompanyPhoneNumber,
                    InitialBiography = vm.InitialBiography
                };




                // The bed and the room are fetched in one query and told apart by Id below.
                var bed_ward = await _context.Locations.Where(w => w.Id == vm.BedId || w.Id == vm.RoomId).ToListAsync();

                if (!bed_ward.Any())
                {
                    TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                    ModelState.AddModelError("", "پذیرش انجام نشد. خطا هنگام ذخیره سازی");
                    return PartialView("_CreateQuanoria", vm);
                }

                var roomName = bed_ward.FirstOrDefault(f => f.Id == vm.RoomId);

                if (roomName == null)
                {
                    TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                    ModelState.AddModelError("", "پذیرش انجام نشد. خطا هنگام ذخیره سازی");
                    return PartialView("_CreateQuanoria", vm);
                }


                // A null BedStatusType counts as Empty here, so such a bed may be taken; any other
                // status refuses the admission.
                var bed = bed_ward.Where(w => w.Id == vm.BedId).SingleOrDefault();
                if (bed == null || (bed.BedStatusType ?? BedStatusType.Empty) != BedStatusType.Empty)
                {
                    TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                    ModelState.AddModelError("", "پذیرش انجام نشد. خطا هنگام ذخیره سازی");
                    return PartialView("_CreateQuanoria", vm);
                }

                bed.BedStatusType = BedStatusType.InUse;
                _context.Update(bed);


                // The new Admission is reachable through this detail's navigation, so adding the
                // detail also adds the Admission.
                var ward = new AdmissionWardDetail
                {
                    Admission = admit,
                    BedId = vm.BedId,
                    StartDate = DateTime.Now,
                    RoomName = roomName.LocationDisplayName
                };
                await _context.AdmissionWardDetail.AddAsync(ward);

                // One save commits the patient record, admission, ward detail and bed status
                // together.
                await _context.SaveChangesAsync();

                TempData["notification"] = OperationSuccess;

                return PartialView("_CreateQuanoria", vm);
            }
            catch (Exception ex)
            {
                TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";

                ModelState.AddModelError("", ex.Message);
            }

            return PartialView("_CreateQuanoria", vm);
        }


        /// <summary>
        /// True when the patient has any admission still marked Bedriden, in any location.
        /// </summary>
        async Task<bool> PatientIsBedridNow(long patientId)
        {
            var model = await _context.Admissions.
                Where(w => w.PatientID == patientId && w.DischargeType == DischargeType.Bedriden).AnyAsync();
            return model;
        }

        async Task<bool> PatientIsBedridNow(long patientId, int parentLocationId)
        {
            var model = await _context.Admissions.
                Where(w => w.PatientID == patientId && w.DischargeType == DischargeType.Bedriden).AnyAsync();
            return model;
        }

        #endregion

        #region Discharge

        /// <summary>
        /// Each failed check returns the partial with a view model that holds only the id; the
        /// checks run in order: no id, not found, inactive, not inpatient.
        /// </summary>
        [HttpGet,DisplayName("ترخیص بستری"), Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Discharge(long id)
        {
            if (id == 0)
            {
                ModelState.AddModelError("", "لطفا بیمار را انتخاب نمایید");

                return PartialView("_Discharge", new AdmissionDischargeViewmodel(id));
            }

            // Patients is included because the form shows the patient's name and national code.
            Entities.HIS.Admission model = await _context.Admissions.Include(i => i.Patients).Where(w => w.Id == id).
                 SingleOrDefaultAsync();

            if (model == null)
            {
                ModelState.AddModelError("", "شناسایی یبمار انجام نشد");

                return PartialView("_Discharge", new AdmissionDischargeViewmodel(id));

            }

            if (!model.IsActive)
            {
                ModelState.AddModelError("", "مراجعه بیمار لغو شده است");
                return PartialView("_Discharge", new AdmissionDischargeViewmodel(id));

            }

            if (model.AdmissionType != AdmissionType.Inpatient)
            {
                ModelState.AddModelError("",
                    "بیمار بستری یا تحت نظر اورژانس نیست. ترخیص قابل انجام نیست");

                return PartialView("_Discharge", new AdmissionDischargeViewmodel(id));

            }

            var vm = new AdmissionDischargeViewmodel
            {
                Id = id,
                PatientID = model.PatientID,
                FullName = model.Patients.FirstName + " - " + model.Patients.LastName,
                NationalCode = model.Patients.NationalCode,
                UnknownPatientName = model.UnknownPatientName,
                LocationId = model.LocationID,
                DischargeType = model.DischargeType
            };

            return PartialView("_Discharge", vm);

        }


        [HttpPost, ValidateAntiForgeryToken,AjaxOnly]
        public async Task<IActionResult> Discharge(AdmissionDischargeViewmodel vm)        
        {
            if (vm.Id == 0)
                ModelState.AddModelError("", "لطفا بیمار را انتخاب نمایید");

            // Bedriden is the open state, so it cannot serve as the chosen discharge type.
            if (vm.DischargeType == DischargeType.Bedriden)
                ModelState.AddModelError("", "نوع ترخیص بیمار را مشخص فرمایید");

            if (!ModelState.IsValid)
                return PartialView("_Discharge", vm);


            var admission = await _context.Admissions.FindAsync(vm.Id);
            if (admission == null)
            {
                ModelState.AddModelError("", "اطلاعات بیمار معتبر نیست");
                return PartialView("_Discharge", vm);
            }


            // VisitDate is cut to midnight, so a discharge whose converted date is on or before
            // that midnight is refused: a visit at 14:00 with a discharge at 00:00 that day fails,
            // and the next day's midnight passes.
            if (admission.VisitDate.Date >= vm.DischargeDate.ConvertShamsiToMiladi())
            {
                ModelState.AddModelError("", "تاریخ ترخیص کمتر یا برابر با تاریخ پذیرش  انتخاب شده است . امکان ادامه کار وجود ندارد");
                return PartialView("_Discharge", vm);
            }

            // The newest ward detail by InsertDate is taken as the current bed stay; a stay that
            // already has an EndDate means the patient was discharged.
            var lastBedEndDate = await _context.AdmissionWardDetail.Where
                (w => w.AdmissionId == vm.Id).OrderByDescending(o => o.InsertDate).FirstOrDefaultAsync();

            if (lastBedEndDate == null)
            {
                ModelState.AddModelError("", "داده های بخش بستری صحیح نیست، امکان ترخیص وجود ندارد");
                return PartialView("_Discharge", vm);
            }

            if (lastBedEndDate.EndDate != null)
            {
                ModelState.AddModelError("",
                    "بیمار قبلا ترخیص شده یا داده های صحیح خوانده نشده است، امکان ترخیص وجود ندارد");
                return PartialView("_Discharge", vm);
            }

            // The stay ends at the current time, while DateOut below takes the posted discharge
            // date.
            lastBedEndDate.EndDate = DateTime.Now;
            _context.Update(lastBedEndDate);


            var lastBedId = await _context.Locations.FirstOrDefaultAsync(w => w.Id == lastBedEndDate.BedId);

            if (lastBedId == null)
            {
                ModelState.AddModelError("", "تخت بیمار آزاد نیست، امکان ترخیص وجود ندارد");
                return PartialView("_Discharge", vm);
            }

            // The bed of the last stay is made Empty so it shows up as free for new admissions.
            lastBedId.BedStatusType = BedStatusType.Empty;
            _context.Update(lastBedId);

            admission.DateOut = !string.IsNullOrEmpty(vm.DischargeDate) ? vm.DischargeDate.ConvertShamsiToMiladi() : DateTime.Now;

            admission.DischargeType = vm.DischargeType;
            _context.Update(admission);

            // One save commits the closed stay, the freed bed and the discharged admission
            // together.
            await _context.SaveChangesAsync();
            return PartialView("_Discharge", vm);

        }


        #endregion

        /// <summary>
        /// Returns null when the session's parent location has no inpatient locations, otherwise
        /// all of them as UTF-8 JSON.
        /// </summary>
        public async Task<string> GetBedsStatus()
        {
            int plid = GetParentLocationIdFromSession();
            var model = await _locations.GetAllInPatientLocationsAsync(plid);
            if (!model.Any())
            {
                return null;
            }

            return model.JsonUtf8();

        }
    }
}

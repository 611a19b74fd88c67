/*
 * Handles the post of the admission-with-patient form: it finds the patient by national code,
 * records one Admission, and either updates that patient or has _patients build a new one.
 * ModelState is the gate. The location check and the national-code match can add errors, and field
 * errors that do not apply to a found or a new patient are removed, before IsValid is read. On
 * success the admission is built from the view model, with insurer percentages taken from the
 * session parent location's insurer settings, and saved with one SaveChangesAsync. On failure the
 * select lists and location-driven flags are rebuilt so that the same _CreateWithPatient partial
 * can be shown again.
 */
using AutoMapper;
using Common.Utilities;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using ViewModels.HIS;
namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {
        public async Task<IActionResult> CreateWithPatient(AdmissionWithPatientViewModel vm, int locationid)
        {
            // The route locationid must match the posted LocationId; a mismatch makes ModelState
            // invalid, so the method only refills the form.
            if (vm.LocationId != locationid)
                ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");

            // The parent location from the session scopes the insurer lookup and is handed to
            // CreatePatientEntity when a new patient is made.
            var plid = GetParentLocationIdFromSession();
            Patient patientEntity = new Patient();
            if (!string.IsNullOrEmpty(vm.NationalCode))
            {
                patientEntity = await _context.Patients.Where(w => w.NationalCode == vm.NationalCode).FirstOrDefaultAsync();
                if (patientEntity == null)
                {
                    // No stored patient has this national code, so a new one will be created;
                    // errors on PatientID, MasterServiceId and Qty are dropped so they cannot
                    // block that.
                    ModelState.Remove("PatientID");
                    ModelState.Remove("MasterServiceId");
                    ModelState.Remove("Qty");
                }
                else
                {
                    // A stored patient was found, but it must be the same one the form posted;
                    // otherwise an error is added and PatientId is reset to 0.
                    if (patientEntity.Id != vm.patientID)
                    {
                        ModelState.AddModelError("", "شناسه بیمار و کد ملی هم خوانی ندارد. بیمار شناسایی نشد");
                        vm.PatientId = 0;
                    }
                    // The demographic fields are not required for a patient who already exists, so
                    // their validation errors are removed.
                    ModelState.Remove("FirstName");
                    ModelState.Remove("LastName");
                    ModelState.Remove("Gender");
                    ModelState.Remove("EducationLevel");
                    ModelState.Remove("PersonJob");
                    ModelState.Remove("Address");
                    ModelState.Remove("MasterServiceId");
                    ModelState.Remove("Qty");
                }
            }
            if (ModelState.IsValid)
            {
                // Two equal insurer ids collapse the second to 1, the same value the admission
                // uses in place of a zero insurer id.
                if (vm.InsurerID == vm.InsurerID2)
                    vm.InsurerID2 = 1;
                try
                {
                    // Loads the insurer settings of the parent location for both chosen insurers,
                    // with Insurers included so the percentage fallback below can read
                    // OutPatientPercentage.
                    var insurersLocations = await _context.InsurersLocations.Where(w => w.LocationId == plid).Where(w => w.InsurerId == vm.InsurerID || w.InsurerId == vm.InsurerID2).Include(i => i.Insurers).ToListAsync();
                    if (!insurersLocations.Any())
                        ModelState.AddModelError("", "خطا در خواندن اطلاعات پذیرش بیمار. مجددا ویرایش انجام دهید.");

                    // A posted turn number is kept; null or 0 (GetValueOrDefault gives 0 for null)
                    // gets a new one from GetTurnNo for this location and doctor. The doctor used
                    // is the posted one, before any DisableDoctor override below.
                    int? turnNo = vm.TurnNo.GetValueOrDefault() != 0 ? vm.TurnNo : await GetTurnNo(vm.LocationId, vm.DoctorId);

                    // For either insurer, the national code "0000000000" or an id of 0 stores
                    // insurer 1. Insurance numbers, serial numbers and the page number are kept
                    // only when the posted insurer id is not 1. VisitDate falls back to today when
                    // the converted date is null, and a null ReasonID becomes 1.
                    var admissionEntity = new Admission
                    {
                        AdmissionType = vm.AdmissionType,
                        UnknownPatientName = vm.UnknownPatientName,
                        DateIn = DateTime.Now,
                        InsurerID = vm.NationalCode == "0000000000" ? 1 : vm.InsurerID == 0 ? 1 : vm.InsurerID,
                        InsuranceNo = vm.InsurerID != 1 ? vm.InsuranceNo.HasValue(true) ? vm.InsuranceNo : null : null,
                        InsuranceSerialNo = vm.InsurerID != 1 ? vm.InsuranceSerialNo1.HasValue(true) ? vm.InsuranceSerialNo1 : null : null,
                        PageNo = vm.InsurerID == 1 ? null : vm.PageNo == 0 ? null : vm.PageNo,
                        ValidityDate = vm.PersianInsurerValidityDate.ConvertShamsiToMiladi(),

                        InsurerID2 = vm.NationalCode == "0000000000" ? 1 : vm.InsurerID2 == 0 ? 1 : vm.InsurerID2,
                        InsuranceNo2 = vm.InsurerID2 != 1 ? vm.InsuranceNo2.HasValue(true) ? vm.InsuranceNo2 : null : null,
                        InsuranceSerialNo2 = vm.InsurerID2 != 1 ? vm.InsuranceSerialNo2.HasValue(true) ? vm.InsuranceSerialNo2 : null : null,

                        DoctorID = vm.DoctorId,
                        VisitDate = vm.PersianVisitDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                        LocationID = vm.LocationId,
                        AdmissionReasonID = vm.ReasonID ?? 1,
                        ProviderID = vm.ProviderId,
                        ProviderID2 = vm.ProviderId2,
                        DischargeType = DischargeType.Bedriden,
                        VisitFamilyType = vm.JanbazFamilyVisitType ?? (vm.JanbazFamilyVisitType == VisitFamilyType.None ? null : vm.JanbazFamilyVisitType),
                        Description = vm.AdmissionDescription,
                        TurnNo = turnNo,
                        InitialBiography = vm.InitialBiography,
                        MaxCreditInsurer1 = vm.MaxCreditInsurer1,
                        MaxCreditInsurer2 = vm.MaxCreditInsurer2,
                        PrescriptionCode = vm.PersonCode,
                    };

                    var insurer1 = insurersLocations.FirstOrDefault(f => f.Insurers.Id == vm.InsurerID);
                    var insurer2 = insurersLocations.FirstOrDefault(f => f.Insurers.Id == vm.InsurerID2);
                    // With MultiValue set, the posted percent is used unless it is 0, in which
                    // case the insurer's OutPatientPercentage is used. Without MultiValue the
                    // insurer default is always used, and with no matching row the value is null.
                    // Example: MultiValue true with Insurer1Percent 0 gives the
                    // OutPatientPercentage.
                    admissionEntity.Insurer1Percent = insurer1?.MultiValue == true ? vm.Insurer1Percent == 0 ? insurer1.Insurers?.OutPatientPercentage : vm.Insurer1Percent : insurer1?.Insurers?.OutPatientPercentage;
                    admissionEntity.Insurer2Percent = insurer2?.MultiValue == true ? vm.Insurer2Percent == 0 ? insurer2.Insurers?.OutPatientPercentage : vm.Insurer2Percent : insurer2?.Insurers?.OutPatientPercentage;

                    // When no national code is posted, this is still the unsaved instance from
                    // above with Id 0, so it goes down the create-patient branch.
                    if (patientEntity != null && patientEntity.Id != 0)
                    {
                        // A found patient is linked by id. Otherwise the else branch attaches a
                        // new Patient through the navigation property, so it is inserted together
                        // with the admission.
                        admissionEntity.PatientID = patientEntity.Id;
                        // A patient posted with the national code "0000000000" is only linked;
                        // none of the stored fields are overwritten.
                        if (vm.NationalCode != "0000000000")
                        {
                            // First and last name change only for users with the HIS/Patients/Edit
                            // permission; the other fields below are updated for every user.
                            if (_security.CanCurrentUserAccess("HIS", "Patients", "Edit"))
                            {
                                patientEntity.FirstName = vm.FirstName;
                                patientEntity.LastName = vm.LastName;
                            }
                            patientEntity.FatherName = vm.FatherName;
                            patientEntity.IsIsargar = vm.IsIsargar;
                            patientEntity.Address = vm.Address;
                            patientEntity.PersonJob = vm.PersonJob;
                            patientEntity.BirthDate = vm.PersianBirthDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                            patientEntity.MaritalStatus = vm.MaritalStatus;
                            patientEntity.PhoneNumber = vm.PhoneNumber;
                            patientEntity.EducationLevel = vm.EducationLevel;
                            patientEntity.Gender = vm.Gender;
                            // A FamilyRelationId of 0 is stored as 1 in both relation fields.
                            patientEntity.FamillyRelationId = vm.FamilyRelationId == 0 ? 1 : vm.FamilyRelationId;
                            patientEntity.RelationId = vm.FamilyRelationId == 0 ? 1 : vm.FamilyRelationId;
                            patientEntity.LastInsurerId = vm.InsurerID;
                            patientEntity.LastInsurer2Id = vm.InsurerID2;
                            // The Janbaz fields and HomeTel overwrite stored values only when
                            // non-zero or non-empty. Fields without such a check, such as
                            // PhoneNumber, are replaced even when posted empty.
                            if (vm.JanbazOfficeID != null && vm.JanbazOfficeID != 0)
                                patientEntity.LastJanbazOfficeId = vm.JanbazOfficeID;
                            if (vm.JanbazPercent != null && vm.JanbazPercent != 0)
                                patientEntity.JanbazPercent = vm.JanbazPercent;
                            if (!string.IsNullOrEmpty(vm.JanbazCode))
                                patientEntity.JanbazCode = vm.JanbazCode;
                            if (!string.IsNullOrEmpty(vm.HomeTel))
                                patientEntity.HomeTel = vm.HomeTel;
                            patientEntity.PersonCode = vm.PersonCode;
                            patientEntity.LastInsuranceNo1 = vm.InsuranceNo;
                            patientEntity.LastInsuranceNo2 = vm.InsuranceNo2;
                            // This only marks the patient as modified; it is written by the same
                            // SaveChangesAsync as the admission.
                            _context.Patients.Update(patientEntity);
                        }
                    }
                    else
                        admissionEntity.Patients = await _patients.CreatePatientEntity(vm, plid, true);

                    // The flag comes back from the form; the invalid branch below sets it from the
                    // location's EnableSaveRelatedAdmissionInfo.
                    if (vm.EnableSaveRelatedAdmissionInfo)
                    {
                        admissionEntity.AdmissionInformations = InsertAdmissionInformations(vm);
                    }

                    if (vm.DisableDoctor)
                    {
                        // With the doctor disabled, the chosen doctor is replaced by 1 after the
                        // turn number was already taken for the posted doctor.
                        admissionEntity.DoctorID = 1;
                    }

                    admissionEntity.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
                    // AddAsync adds the admission and any new patient it references, and one
                    // SaveChangesAsync writes them together with the patient update.
                    await _context.AddAsync(admissionEntity);
                    await _context.SaveChangesAsync();

                    TempData["notification"] = "عملیات با موفقیت انجام شد.";
                    return PartialView("_CreateWithPatient", vm);
                }
                catch (Exception exp)
                {
                    // A failed save puts the exception message into ModelState and falls through
                    // to the final return.
                    TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                    ModelState.AddModelError("", exp.Message);
                }
            }
            else
            {
                // The location is read by the route id. A null location acts as one with every
                // flag off and the reception type X.
                var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);
                var insurers = await GetInsurersAsync();
                // Insurers typed Both appear in both the primary and the secondary list.
                ViewData["InsurerID"] = new SelectList(insurers.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", vm.InsurerID);
                ViewData["InsurerID2"] = new SelectList(insurers.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", vm.InsurerID2);
                // The doctor list is filled only when the location does not disable doctors.
                if (location?.IsDisableDoctor != true)
                    ViewData["DoctorID"] = new SelectList(await GetDoctors(vm.LocationId), "Id", "FullName", vm.DoctorId);
                // One provider query feeds both provider lists.
                var providers = await GetProviders(vm.LocationId);
                ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName", vm.ProviderId);
                ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName", vm.ProviderId2);
                ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == vm.LocationId).ToListAsync(), "Id", "ReasonName");
                ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName");
                ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName", vm.FamilyRelationId);
                ViewBag.ProvinceId = new SelectList(await _context.Province.OrderBy(o => o.ProvinceName).ToListAsync(), "Id", "ProvinceName", vm.ProvinceId ?? 0);
                // Cities are filtered by the posted province; a null ProvinceId or CityId selects
                // 0.
                ViewBag.CityId = new SelectList(await _context.City.Where(w => w.ProvinceId == vm.ProvinceId).OrderBy(o => o.CityName).ToListAsync(), "Id", "CityName", vm.CityId ?? 0);

                // These flags are carried back in the view model and read again on the next post,
                // as EnableSaveRelatedAdmissionInfo and DisableDoctor are above.
                vm.EnableSaveRelatedAdmissionInfo = location?.EnableSaveRelatedAdmissionInfo == true;
                vm.DisableDoctor = location?.IsDisableDoctor == true;
                vm.EnableSecondProvider = location?.EnableSecondProvider == true;
                vm.ParentLocationId = GetParentLocationIdFromSession();
                vm.LocationReceptionType = location?.LocationReceptionType ?? LocationReceptionType.X;
                vm.ShowDescription = location?.NotNeedRecordNo == true;

                var qty = location?.LocationReceptionType ?? LocationReceptionType.X;
                // Every case sets the type to Clinic. Only a reception type other than X or Clinic
                // also fills the CarId list.
                switch (qty)
                {
                    case LocationReceptionType.X:
                        vm.AdmissionType = AdmissionType.Clinic;
                        break;
                    case LocationReceptionType.Clinic:
                        vm.AdmissionType = AdmissionType.Clinic;
                        break;
                    default:
                        vm.AdmissionType = AdmissionType.Clinic;
                        ViewData["CarId"] = new SelectList(await GetCarInfo(), "Id", "Name");
                        break;
                }
            }
            // Reached by the invalid path and by the catch.
            return PartialView("_CreateWithPatient", vm);
        }
    }
}

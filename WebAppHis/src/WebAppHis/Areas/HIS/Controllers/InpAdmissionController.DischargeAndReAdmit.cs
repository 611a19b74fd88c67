/*
 * Discharges each open, active, bedridden inpatient admission of one ward that still has an open
 * ward detail, and readmits it at once into a new admission on the same bed. It reads the ward's
 * admissions, pairs each with its open ward detail, and builds a copy of the admission with a new
 * bed record. It then closes the old admission and its stay and saves all changes in one
 * SaveChangesAsync call. When model validation fails, it instead rebuilds the list of wards the
 * user may access and returns the form.
 */
using AspNetCoreGeneratedDocument;
using Common.Utilities;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service;
using System.ComponentModel;
using System.Transactions;
using ViewModels;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class InpAdmissionController : BaseHisController
    {
        /// <summary>
        /// The action name ties this method to the form posted for DischargeAndReAdmitAdmission,
        /// the name of the GET action that shows that form.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken, ActionName("DischargeAndReAdmitAdmission")]
        public async Task<IActionResult> DischargeAndReAdmission(DischargeAndReAdmitViewmodel vm, CancellationToken cancellationToken)
        {
            // A LocationId of 0 means no ward was chosen, so the form comes back with an error
            // before any data is read.
            if (vm.LocationId == 0)
            {
                ModelState.AddModelError("", "بخش را انتخاب نمایید");
                return PartialView("_DischargeAndReAdmitAdmission", vm);
            }

            if (ModelState.IsValid)
            {
                var currentAdmissions = await _context.Admissions.Where(w => w.LocationID == vm.LocationId && w.AccountStatusType == AccountStatusType.Open
   && w.AdmissionType == AdmissionType.Inpatient
   && w.DischargeType == DischargeType.Bedriden
  && w.IsActive == true).ToListAsync(cancellationToken);

                var admissionIds = currentAdmissions.Select(s => s.Id).ToList();
                // Only ward details with no EndDate count as the current bed, and admissions
                // without one are skipped in the loop below.
                var admissionWardDetails = await _context.AdmissionWardDetail.Where(w => admissionIds.Contains(w.AdmissionId) && w.EndDate == null).ToListAsync(cancellationToken);

                // If no admission or no open ward detail is found, nothing is changed and the form
                // shows an error.
                if (!currentAdmissions.Any() || !admissionWardDetails.Any())
                {
                    ModelState.AddModelError("", "داده های مناسب جهت ادامه کار موجود نیست");
                    return PartialView("_DischargeAndReAdmitAdmission", vm);
                }

                var inpAdmissions = new List<AdmissionWardDetail>();
                foreach (var item in currentAdmissions)
                {
                    if (!admissionWardDetails.Any(w => w.AdmissionId == item.Id))
                        continue;
                    // The new admission copies patient, doctors, insurance and location from the
                    // old one. It starts open and bedridden, dated at the new admission date, or
                    // at today when the converted date is null.
                    var admission = new Admission
                    {
                        PatientID = item.PatientID,
                        AdmissionStatus = AdmissionStatus.Send,
                        AccountStatusType = AccountStatusType.Open,
                        AdmissionReasonID = item.AdmissionReasonID,
                        AdmissionType = AdmissionType.Inpatient,
                        AdmittingDoctorId = item.AdmittingDoctorId,
                        ReferringDoctorId = item.ReferringDoctorId,
                        DoctorID = item.DoctorID,
                        ArrivalModeId = item.ArrivalModeId,
                        DateIn = vm.PersianNewAdmissionDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                        VisitDate = vm.PersianNewAdmissionDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                        Description = item.Description,
                        DischargeType = DischargeType.Bedriden,
                        InitialBiography = item.InitialBiography,
                        InsuranceNo = item.InsuranceNo,
                        InsuranceNo2 = item.InsuranceNo2,
                        InsuranceSerialNo = item.InsuranceSerialNo,
                        InsuranceSerialNo2 = item.InsuranceSerialNo2,
                        Insurer1Percent = item.Insurer1Percent,
                        Insurer2Percent = item.Insurer2Percent,
                        InsurerID = item.InsurerID,
                        InsurerID2 = item.InsurerID2,
                        PageNo = item.PageNo,
                        ValidityDate = item.ValidityDate,
                        IntroducerPatientId = item.IntroducerPatientId,
                        LocationID = item.LocationID,
                        PatientAccompanyName = item.PatientAccompanyName,
                        PatientAccompanyPhoneNumber = item.PatientAccompanyPhoneNumber,
                        ProviderID = item.ProviderID,
                        ProviderID2 = item.ProviderID2,
                        UnknownPatientName = item.UnknownPatientName,
                        VisitFamilyType = item.VisitFamilyType,
                    };
                    // The new stay keeps the bed and room of the old admission's first open ward
                    // detail. Because its Admission is set, the new admission is inserted together
                    // with this record.
                    var wardBed = new AdmissionWardDetail
                    {
                        Admission = admission,
                        BedId = admissionWardDetails.Where(w => w.AdmissionId == item.Id).FirstOrDefault().BedId,
                        StartDate = vm.PersianNewAdmissionDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                        RoomName = admissionWardDetails.Where(w => w.AdmissionId == item.Id).FirstOrDefault().RoomName
                    };
                    inpAdmissions.Add(wardBed);

                    // The old admission becomes follow-up, with DateOut at 23:59 of the discharge
                    // date. A converted date of midnight, plus 23 hours and 59 minutes, gives
                    // 23:59 of that same day.
                    item.DischargeType = DischargeType.FollowUP;
                    item.DateOut = (vm.PersianDischargeDate.ConvertShamsiToMiladi() ?? DateTime.Today).AddHours(23).AddMinutes(59);
                    //آخرین اتاق این بیمار را ترخیص و ریادمیت می نماییم 
                    var adwd = item.AdmissionWardDetails.OrderByDescending(o => o.InsertDate).FirstOrDefault();
                    // The old admission's most recently inserted ward detail ends at that same
                    // moment.
                    adwd.EndDate = (vm.PersianDischargeDate.ConvertShamsiToMiladi() ?? DateTime.Today).AddHours(23).AddMinutes(59); ;
                }
                // The updated old admissions and the added new ones are written in one
                // SaveChangesAsync call, so nothing reaches the database before the loop has
                // finished.
                _context.UpdateRange(currentAdmissions);
                await _context.AddRangeAsync(inpAdmissions);
                await _context.SaveChangesAsync();
                return PartialView("_DischargeAndReAdmitAdmission", vm);
            }

            // This is reached only when model validation fails. The ward list is rebuilt, and a
            // user with no ward access is sent to the work table.
            var hasAccessLocations = await GetHasAccessLocationsByReceptionType(LocationReceptionType.Ward);
            if (hasAccessLocations == null || !hasAccessLocations.Any())
            {
                return RedirectToAction("Index", "WorkTable", new { area = "UserPanel", validationErrors = "بخش پذیرش تعریف نشده و یا دسترسی شما خوانده نشده است" });
            }
            // The ward that comes first by name is preselected, or 0 when there is none.
            var locationId = hasAccessLocations.OrderBy(o => o.LocationName).FirstOrDefault()?.Id ?? 0;
            ViewBag.LocationId = new SelectList(hasAccessLocations, "Id", "LocationName", locationId);
            return PartialView("_DischargeAndReAdmitAdmission");
        }
    }
}

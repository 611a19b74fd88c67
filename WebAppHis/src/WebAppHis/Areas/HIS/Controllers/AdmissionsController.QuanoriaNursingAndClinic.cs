/*
 * Handles the Quanoria clinic and nursing admission screens and their AJAX service lists. Each
 * create action first checks the posted location against the form value and a Locations row. It
 * then either adds a ServiceEvent to an existing admission or builds a new Admission, plus a
 * Patient when none matches the national code, attached to a zero-priced ServiceEvent so that one
 * SaveChangesAsync inserts them together. The AJAX actions add drug or service events or change
 * quantities, then return the visit's refreshed list from GetServicesPerformedListTodayVisit, with
 * a drug flag choosing which partial is returned. When the doctor on an existing admission
 * changes, a new turn number is taken from GetTurnNo before the doctor id is overwritten.
 */
using System.ComponentModel;
using Common.Attributes;
using Common.Utilities;
using Entities.HIS;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;
namespace WebAppHis.Areas.HIS.Controllers;
public partial class AdmissionsController : BaseHisController
{
    #region پذیرش متاب هلال تغذیه
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateMatabQuanoriaNursing(AdmissionQuanoriaNursingViewModel vm, int locationid, long AdmissionId_V)
    {
        // A mismatch does not return here. The error only makes ModelState invalid, so the save
        // below is skipped and the form is shown again.
        if (vm.LocationId != locationid)
        {
            ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");
        }

        if (locationid == 0)
        {
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });
        }

        var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);
        if (location == null)
        {
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });
        }

        // ReasonId is taken out of validation, so a missing reason never blocks the nursing
        // admission; vm.ReasonId is still written to AdmissionReasonID as posted.
        ModelState.Remove("ReasonId");

        // A zero PatientId is allowed because the patient is found or created from the national
        // code further down.
        if (vm.PatientId == 0)
        {
            ModelState.Remove("PatientId");
        }

        if (ModelState.IsValid)
        {
            try
            {
                // A positive AdmissionId_V means the admission already exists, so this post only
                // adds one more service event to it.
                if (vm.AdmissionId_V > 0)
                {
                    var model = await _context.Admissions
                        .Include(i => i.Patients)
                        .FirstOrDefaultAsync(f => f.Id == vm.AdmissionId_V);
                    if (model == null)
                    {
                        return NotFound();
                    }

                    // Name, birth date and national code are copied back from the stored patient,
                    // so the returned view shows saved data rather than what was posted.
                    vm.LastName = model.Patients.LastName;
                    vm.FirstName = model.Patients.FirstName;
                    vm.FullName = model.Patients.FirstName + " - " + model.Patients.LastName;
                    vm.PersianBirthDate = model.Patients.BirthDate.ConvertMiladiToShamsi("yyyy/MM/dd");
                    vm.NationalCode = model.Patients.NationalCode;
                    var se = new ServiceEvent
                    {
                        MasterServiceId = vm.MasterServiceId,
                        TotalAmount = 0,
                        Amount = 0,
                        AdmissionId = model.Id,
                        Qty = vm.Qty,
                    };
                    // This event is linked only by AdmissionId and uses the posted Qty, unlike the
                    // new-admission event, which always has Qty 1.
                    await _context.AddAsync(se);
                    await _context.SaveChangesAsync();

                    vm.ServicesPerformed = await GetServicesPerformedListTodayVisit(model.PatientID, vm.AdmissionId_V, false);
                    vm.AdmissionId = model.Id;
                    vm.AdmissionId_V = model.Id;
                }
                else
                {
                    // A new nursing admission always gets the fixed value 1 for both insurers and
                    // the doctor, and the provider is the signed-in user.
                    var admit = new Admission
                    {
                        AdmissionType = AdmissionType.Clinic,
                        DateIn = DateTime.Now,
                        InsurerID = 1,
                        InsurerID2 = 1,
                        DoctorID = 1,
                        VisitDate = DateTime.Now,
                        LocationID = vm.LocationId,
                        AdmissionReasonID = vm.ReasonId,
                        ProviderID = User?.Identity?.GetUserId(),
                        DischargeType = DischargeType.Bedriden,
                        InitialBiography = vm.InitialBiography,
                        PatientID = vm.PatientId
                    };


                    // The patient is looked up without tracking because only its Id is used. If no
                    // patient matches, a new Patient entity is attached through the navigation
                    // property and is inserted together with the admission.
                    if (vm.PatientId == 0)
                    {
                        var pt = await _context.Patients.AsNoTracking().FirstOrDefaultAsync(w => w.NationalCode == vm.NationalCode);
                        if (pt is null)
                        {
                            admit.Patients = _patients.CreatePatientEntity(vm.NationalCode, vm.FirstName, vm.LastName, vm.PhoneNumber, vm.Gender, vm.PersianBirthDate);

                        }
                        else
                        {
                            admit.PatientID = pt.Id;
                        }
                    }

                    // When the national code equals this literal, the name is also kept as
                    // UnknownPatientName, last name first, joined by " ... ".
                    if (vm.NationalCode == "0000000000")
                        admit.UnknownPatientName = vm.LastName + " ... " + vm.FirstName;

                    // The event refers to the admission through its navigation property rather
                    // than by id. Adding it tracks the whole object graph, so the save below
                    // inserts the patient, the admission and the event in one call.
                    var serviceEvent = new ServiceEvent
                    {
                        MasterServiceId = vm.MasterServiceId,
                        TotalAmount = 0,
                        Amount = 0,
                        Admission = admit,
                        Qty = 1,
                    };
                    await _context.AddAsync(serviceEvent);
                    var result = await _context.SaveChangesAsync();

                    // AdmissionId holds the generated key only after SaveChangesAsync, which is
                    // why these assignments come after the save.
                    vm.Id = serviceEvent.AdmissionId;
                    vm.AdmissionId = serviceEvent.AdmissionId;
                    vm.AdmissionId_V = serviceEvent.AdmissionId;
                    // PatientID is read back from the saved admission, so it covers both a newly
                    // created patient and one found by national code.
                    vm.PatientId = serviceEvent.Admission.PatientID;
                    vm.FullName = vm.FirstName + " - " + vm.LastName;
                    // The Shamsi birth date is converted to a Gregorian date before the age is
                    // computed. With no birth date, Age is an empty string.
                    vm.Age = vm.PersianBirthDate.HasValue() ? vm.PersianBirthDate.ConvertShamsiToMiladi().GetAge() : "";
                    vm.ServicesPerformed = await GetServicesPerformedListTodayVisit(vm.PatientId, vm.AdmissionId, false);
                }

                // The success notification is set only when nothing threw, whichever branch ran.
                TempData["notification"] = OperationSuccess;
            }
            catch (Exception ex)
            {
                // On any exception, nothing is returned early. The message goes to ModelState and
                // the log, and the same partial is shown again with the posted values.
                TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                ex.Data?.ToString();
                var msg = ex.Message;
                var reseult = ex.HResult;
                ModelState.AddModelError("", ex.Message);
                _logger.LogError(ex.Message + " " + ex.Data?.ToString());

            }
        }


        // These lists are rebuilt on every path, success or failure, because the same partial
        // needs them. Consumer services are loaded for doctor 1, any location, non-drug items, 12
        // records, category 15.
        ViewData["MasterServiceId"] = new SelectList(await GetMasterServicesNoDrug(15), "MasterServiceId", "Name", 1);
        vm.ConsumerServicesView = await GetConsumerService(1, null, false, 12, 15);
        return PartialView("CreateMatabQuanoriaNursingCommit", vm);
    }
    /// <summary>
    /// The id here is a location id. It gets the same two redirects as the other entry points, and
    /// the reason list preselects value 1.
    /// </summary>
    public async Task<IActionResult> CreateQuanoriaClinicModal(int id)
    {
        if (id == 0)
        {
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });
        }

        var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == id);
        if (location == null)
        {
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });
        }

        ViewData["DoctorID"] = new SelectList(await GetDoctors(id, CancellationToken.None), "Id", "FullName");

        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.IsActive)
                .OrderBy(o => o.ReasonName).ToListAsync(),
            "Id",
            "ReasonName",
            1);

        return PartialView("_CreateQuanoriaClinicModal",
             new AdmissionQuanoriaViewModel(id,null,false));

    }

    /// <summary>
    /// The full-page version of the clinic form. Besides the select lists, it adds up to six active
    /// admission reasons ranked by admission count.
    /// </summary>
    [HttpGet]
    [DisplayName("پذیرش درمانگاه هلال")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> CreateQuanoriaClinic(int id)
    {
        if (id == 0)
        {
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });
        }

        var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == id);
        if (location == null)
        {
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });
        }

        ViewData["DoctorID"] = new SelectList(await GetDoctors(id, CancellationToken.None), "Id", "FullName");

        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.IsActive)
                .OrderBy(o => o.ReasonName).ToListAsync(),
            "Id",
            "ReasonName");

        var vm = new AdmissionQuanoriaViewModel(id,null,false);

        vm.ConsumerAdmissionReason = await GetConsumerAdmissionReason(6, null);
        // The gender defaults to the location's configured gender, or to Male when none is set.
        vm.Gender = location.DefaultGenderType.GetValueOrDefault(GenderType.Male);
        return PartialView("CreateQuanoriaClinic", vm);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateQuanoriaClinicCommit(AdmissionQuanoriaViewModel vm, int locationId, string ButtonValue)
    {
        if (vm.LocationId != locationId)
        {
            ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");
        }

        if (locationId == 0)
        {
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });
        }

        var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationId);
        if (location == null)
        {
            return RedirectToAction(nameof(OutPatientAdmission), new { message = "لطفا مکان مراجعه را انتخاب نمایید" });
        }

        #region حذف آیتم های اضافی
        // Only PatientId is exempted here, so, unlike the nursing form, the reason must pass
        // validation.
        if (vm.PatientId == 0)
        {
            ModelState.Remove("PatientId");
        } 
        #endregion

        if (ModelState.IsValid)
        {
            try
            {
                // For an existing admission, only the doctor and possibly the turn number change.
                // Patient and reason are left as stored.
                if (vm.AdmissionId > 0)
                {
                    var model = await _context.Admissions.FindAsync(vm.AdmissionId);
                    if (model is null)
                    {
                        return NotFound();
                    }

                    // The comparison must come before the assignment below; otherwise the doctors
                    // would always match and no new turn number would ever be issued.
                    if (model.DoctorID != vm.DoctorId)
                    {
                        model.TurnNo = await GetTurnNo(vm.LocationId, vm.DoctorId);
                    }

                    model.DoctorID = vm.DoctorId;
                    await _context.UpdateAsync(model);

                }
                else
                {
                    // The turn number is computed for this location and doctor pair when the
                    // admission is created.
                    var admit = new Admission
                    {
                        AdmissionType = AdmissionType.Clinic,
                        UnknownPatientName = vm.UnknownPatientName,
                        DateIn = DateTime.Now,
                        InsurerID = 1,
                        InsurerID2 = 1,
                        DoctorID = vm.DoctorId,
                        VisitDate = DateTime.Now,
                        LocationID = vm.LocationId,
                        AdmissionReasonID = vm.ReasonId,
                        DischargeType = DischargeType.Bedriden,
                        PatientID = vm.PatientId,
                        TurnNo = await GetTurnNo(vm.LocationId, vm.DoctorId),
                    };

                    if (vm.PatientId == 0)
                    {
                        var pt = await _context.Patients.AsNoTracking().FirstOrDefaultAsync(w => w.NationalCode == vm.NationalCode);
                        if (pt is null)
                        {
                            // A null posted gender is stored as UnkNown, not as the location
                            // default.
                            admit.Patients = _patients.CreatePatientEntity(vm.NationalCode, vm.FirstName, vm.LastName, vm.PhoneNumber, vm.Gender.GetValueOrDefault(GenderType.UnkNown), vm.PersianBirthDate);
                        }
                        else
                        {
                            admit.PatientID = pt.Id;
                        }
                    }

                    // The clinic flow joins the names with " - ", while the nursing flow uses "
                    // ... ".
                    if (vm.NationalCode == "0000000000")
                        admit.UnknownPatientName = vm.LastName + " - " + vm.FirstName;


                    // The initial clinic event always uses master service 1 at zero amounts,
                    // regardless of the form.
                    var serviceEvent = new ServiceEvent
                    {
                        MasterServiceId = 1,
                        TotalAmount = 0,
                        Amount = 0,
                        Admission = admit,
                        Qty = 1,
                    };
                    await _context.AddAsync(serviceEvent);
                    var result = await _context.SaveChangesAsync();

                    vm.AdmissionId = serviceEvent.AdmissionId;
                    vm.PatientId = serviceEvent.Admission.PatientID;
                    vm.FullName = vm.FirstName + " - " + vm.LastName;
                    vm.Age = vm.PersianBirthDate.HasValue() ? vm.PersianBirthDate.ConvertShamsiToMiladi().GetAge() : "";

                    // Only the new-admission branch sets the success notification; a doctor change
                    // on an existing admission sets none.
                    TempData["notification"] = OperationSuccess;
                }

                // Success returns the full CreateQuanoriaClinicCommit view, with the current
                // doctor selected.
                ViewData["DoctorID"] = new SelectList(await GetDoctors(vm.LocationId, CancellationToken.None), "Id", "FullName", vm.DoctorId);
                return View("CreateQuanoriaClinicCommit", vm);

            }
            catch (Exception ex)
            {
                TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                ex.Data?.ToString();
                var msg = ex.Message;
                var reseult = ex.HResult;
                ModelState.AddModelError("", ex.Message);
                _logger.LogError(ex.Message + " " + ex.Data?.ToString());

            }
        }

        // This is reached on invalid input or after an exception. The creation partial is shown
        // again with its lists and the ranked reasons.
        ViewData["DoctorID"] = new SelectList(await GetDoctors(vm.LocationId, CancellationToken.None), "Id", "FullName", vm.DoctorId);

        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.IsActive)
                .OrderBy(o => o.ReasonName).ToListAsync(),
            "Id",
            "ReasonName");
        vm.ConsumerAdmissionReason = await GetConsumerAdmissionReason(6, null);
        return PartialView("CreateQuanoriaClinic", vm);
    }

    /// <summary>
    /// The admission is loaded before ModelState is checked, so an unknown id gives 404 even when
    /// the input is invalid. Both other outcomes return the same partial with the posted model.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> EditQuanoriaReception(ViewModels.HIS.EditQuanoriaReceptionViewmodel vm)
    {
        var model = await _context.Admissions.FindAsync(vm.AdmissionId);
        if (model is null)
        {
            return NotFound();
        }

        if (!ModelState.IsValid)
        {
            return PartialView("_EditQuanoriaReception", vm);
        }

        // The doctor ids are compared before being overwritten, so a new turn number is issued
        // only when the doctor actually changes.
        if (model.DoctorID != vm.DoctorId)
        {
            model.TurnNo = await GetTurnNo(vm.LocationId, vm.DoctorId);
        }

        model.DoctorID = vm.DoctorId;
        model.AdmissionReasonID = vm.ReasonId;

        await _context.UpdateAsync(model);

        return PartialView("_EditQuanoriaReception", vm);
    }

    /// <summary>
    /// All three checks run, so several errors can build up together. Any error returns the
    /// unchanged drug list without inserting anything.
    /// </summary>
    [HttpPost]
    [AjaxOnly]
    public async Task<IActionResult> CommitAjaxDrugsQuanoria(long admissionId, int patientId, long drugId, decimal drugQty,
        int locationId, int drugDosage, string drugOrder)
    {
        if (admissionId == 0 || patientId == 0)
        {
            ModelState.AddModelError("", "پذیرش انجام نشده است، امکان ثبت دارو وجود ندارد");

        }

        if (drugQty == 0)
        {
            ModelState.AddModelError("", "تعداد دارو به درستی وارد نشده است");
        }

        if (drugId == 0)
        {
            ModelState.AddModelError("", "لطفا دارو را انتخاب فرمایید");
        }

        if (!ModelState.IsValid)
        {
            var drugList = await GetServicesPerformedListTodayVisit(patientId, admissionId, true);

            return PartialView("_ServicesPerformedQuanoriaDrug", drugList);
        }

        var serviceEvent = new ServiceEvent()
        {
            AdmissionId = admissionId,
            MasterServiceId = drugId,
            Qty = drugQty,
            Amount = 0,
            TotalAmount = 0,
            PayAmount = 0,
            DrugOrder = drugOrder,
            DrugDosageTypeId = drugDosage == 0 ? 1 : drugDosage
        };
        await _context.AddAsync(serviceEvent);

        await _context.SaveChangesAsync();

        var model = await GetServicesPerformedListTodayVisit(patientId, admissionId, true);

        return PartialView("_ServicesPerformedQuanoriaDrug", model);
    }
    /// <summary>
    /// Works like the drug action but inserts a plain service without order or dosage, and returns
    /// the non-drug list.
    /// </summary>
    [HttpPost]
    [AjaxOnly]
    public async Task<IActionResult> CommitAjaxServiceQuanoria(long admissionId, int patientId, long masterServiceId,
        decimal qty, int locationId)
    {
        if (admissionId == 0 || patientId == 0)
        {
            ModelState.AddModelError("", "پذیرش انجام نشده است، امکان ادامه فرآیند وجود ندارد");
        }

        if (qty == 0)
        {
            ModelState.AddModelError("", "تعداد خدمت به درستی وارد نشده است");
        }

        if (masterServiceId == 0)
        {
            ModelState.AddModelError("", "لطفا خدمت را انتخاب فرمایید");
        }

        if (!ModelState.IsValid)
        {
            var serviceList = await GetServicesPerformedListTodayVisit(patientId, admissionId, false);

            return PartialView("_ServicesPerformedQuanoria", serviceList);
        }

        var serviceEvent = new ServiceEvent()
        {
            AdmissionId = admissionId,
            MasterServiceId = masterServiceId,
            Qty = qty,
            Amount = 0,
            TotalAmount = 0,
            PayAmount = 0
        };
        await _context.AddAsync(serviceEvent);

        await _context.SaveChangesAsync();

        var model = await GetServicesPerformedListTodayVisit(patientId, admissionId, false);

        return PartialView("_ServicesPerformedQuanoria", model);

    }
    #endregion

    #region متدهای خصوصی

    /// <summary>
    /// Builds an admission without adding it to the context. Each _V field wins when it is
    /// non-zero. For example, DoctorId_V 0 with DoctorId 5 gives 5, and DoctorId_V 7 gives 7. Vital
    /// signs are copied as posted.
    /// </summary>
    private Admission CreateMatabQuanoriaAdmissionEntity(AdmissionQuanoriaViewModel vm)
    {
        return new Admission
        {
            AdmissionType = AdmissionType.Clinic,
            UnknownPatientName = vm.UnknownPatientName,
            DateIn = DateTime.Now,
            InsurerID = 1,
            InsurerID2 = 1,
            DoctorID = vm.DoctorId_V == 0 ? vm.DoctorId : vm.DoctorId_V,
            VisitDate = DateTime.Now,
            LocationID = vm.LocationId,
            AdmissionReasonID = vm.ReasonId_V == 0 ? vm.ReasonId : vm.ReasonId_V,
            ProviderID = vm.ProviderId,
            DischargeType = DischargeType.Bedriden,
            InitialBiography = vm.InitialBiography,
            PatientID = vm.PatientId_V == 0 ? vm.PatientId : vm.PatientId_V,
            Sys = vm.Sys,
            Dis = vm.Dis,
            PulseRate = vm.PulseRate,
            BS = vm.BS,
            Fever = vm.Fever,
        };
    }

    /// <summary>
    /// A zero admission or event id returns 404. After the quantity change, drug 1 returns the drug
    /// partial and any other value returns the service partial.
    /// </summary>
    [AjaxOnly]
    public async Task<IActionResult> ChangeServiceQtyQuanoria(long id, long seId, int qty, int ptId, int drug)
    {
        if (id == 0 || seId == 0) return NotFound();

        await ChangeServiceEventQty(seId, qty, id);

        if (drug == 1)
        {
            var model = await GetServicesPerformedListTodayVisit(ptId, id, true);

            return PartialView("_ServicesPerformedQuanoriaDrug", model);

        }

        var serviceList = await GetServicesPerformedListTodayVisit(ptId, id, false);

        return PartialView("_ServicesPerformedQuanoria", serviceList);
    }
    #endregion
}

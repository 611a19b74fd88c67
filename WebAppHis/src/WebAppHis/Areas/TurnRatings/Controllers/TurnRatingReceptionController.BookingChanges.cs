/*
 * Saves a booking form posted from the turn-rating reception page. A patient found by national
 * code replaces the form's personal fields, so their validation is dropped. A valid post with a
 * nonzero RateId edits an existing reception through UpdateTurnRatingReception. A valid post
 * without one inserts a new reception with status Requested, linked to the found patient or to a
 * new patient built from the form. An invalid post rebuilds the insurer, provider and reason lists
 * and re-renders the partial with the posted values.
 */
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.HIS.HisAdmin;
using ViewModels.TurnRating;
using WebAppHis.Areas.VELTEVEX.Controllers;
using Entities.HIS;
using Common.Utilities;

namespace WebAppHis.Areas.TurnRatings.Controllers;

public partial class TurnRatingReceptionController : BaseVELTEVEXController
{
    [HttpPost]
    public async Task<IActionResult> SaveNobatChanges(TurnRatingReceptionViewmodel viewmodel, int ReceptionLocationId)
    {
        // Check if ReceptionLocationId is valid
        if (viewmodel.ReceptionLocationId != ReceptionLocationId)
            ModelState.AddModelError("", @"خطا در خواندن داده ها. مجدد پذیرش نمایید.");

        // The session's parent location scopes both the edit check and the new row.
        var ParentLocationId = GetParentLocationIdFromSession();

        Patient? givernPatient = null;
        // With no national code, no lookup runs and every posted patient field stays under
        // validation.
        if (!string.IsNullOrEmpty(viewmodel.NationalCode))
        {
            givernPatient = await _Context.Patients.Where(w => w.NationalCode == viewmodel.NationalCode)
                .FirstOrDefaultAsync();

            // اگر بیمار موجود باشد، سایر فیلدها را از مدل نادیده می‌گیریم
            if (givernPatient == null)
            {
                // No stored patient exists, so a new one will be created and PatientID has nothing
                // to hold yet.
                ModelState.Remove("PatientID");
            }
            else
            {
                // The stored patient's record is used instead, so blank personal fields must not
                // block the save.
                ModelState.Remove("FirstName");
                ModelState.Remove("LastName");
                ModelState.Remove("FatherName");
                ModelState.Remove("PersianBirthDate");
                ModelState.Remove("PhoneNumber");
                ModelState.Remove("Gender");
                ModelState.Remove("EducationLevel");
                ModelState.Remove("PersonJob");
                ModelState.Remove("Address");

            }
        }

        // A location mismatch recorded above also makes this false, which sends the request to the
        // list-rebuilding branch.
        if (ModelState.IsValid)
        {

            if (viewmodel.RateId != 0)
            {
                TurnRatingReception existingReception = await _Context.TurnRatingReception.FindAsync(viewmodel.RateId);
                // A reception belonging to another parent location is reported as not found
                // instead of being edited.
                if (existingReception is null || existingReception.ParentLocationId != ParentLocationId)
                    return NotFound();

                // Only a reception still in Requested status may change; for any other status the
                // form is returned with an error.
                if (existingReception.TurnRateStatus != TurnRateStatus.Requested)
                {
                    ModelState.AddModelError("", @"نوبت ثبت شده تنها در وضعیت درخواست شده امکان ویرایش دارد.");
                    return View("_RenderTrun", viewmodel);

                }

                existingReception.InsurerId = viewmodel.InsurerId;
                existingReception.ProviderId = viewmodel.ProviderID;
                // With no Persian turn date, the turn is set to the current time; ReasonId falls
                // back to 1 and LocationId to the parent location.
                existingReception.TurnDate = viewmodel.PersianTurnDate?.ConvertShamsiToMiladi() ?? DateTime.Now;
                existingReception.ReasonId = viewmodel.ReasonID ?? 1;
                existingReception.LocationId = viewmodel?.ReceptionLocationId ?? ParentLocationId;

                await UpdateTurnRatingReception(existingReception);

            }
            else
            {
                try
                {

                    // Every new reception starts as Requested, which is the only status the edit
                    // branch above accepts.
                    var newTurnReceptionEntity =
                        new TurnRatingReception
                        {
                            InsurerId = viewmodel.InsurerId,
                            TurnDate = viewmodel.PersianTurnDate?.ConvertShamsiToMiladi() ?? DateTime.Now,
                            LocationId = viewmodel?.ReceptionLocationId ?? ParentLocationId,
                            ParentLocationId = ParentLocationId,
                            ReasonId = viewmodel?.ReasonID ?? 1,
                            ProviderId = viewmodel?.ProviderID,
                            SicknessTypeId = viewmodel?.SicknessTypeId,
                            TurnRateStatus = TurnRateStatus.Requested
                        };

                    // Phone number and gender on the stored patient are overwritten when the form
                    // differs. This uses its own SaveChangesAsync, before the reception is added.
                    if (givernPatient != null)
                    {
                        // اختصاص شماره مدارک بیمار پیدا شده به داده جدید پذیرش بیمار
                        newTurnReceptionEntity.PatientId = givernPatient.Id;

                        // If viewmodel.PhoneNumber and Gender are different from the patient entity
                        if (viewmodel?.PhoneNumber != givernPatient.PhoneNumber ||
                            viewmodel.Gender != givernPatient.Gender)
                        {
                            try
                            {
                                // Update the patient entity with the latest phone number and gender
                                givernPatient.PhoneNumber = viewmodel?.PhoneNumber;
                                // A null posted gender is stored as UnkNown.
                                givernPatient.Gender = viewmodel?.Gender ?? GenderType.UnkNown;
                                _Context.Patients.Update(givernPatient);
                                await _Context.SaveChangesAsync(); // ذخیره سازی اطلاعات ویرایش شده بیمار
                            }
                            catch (DbUpdateConcurrencyException ex)
                            {

                                var msg = ex.Message;
                                var data = ex.Data;


                                // Single() requires exactly one failed entry.
                                var entry = ex.Entries.Single();
                                var databaseValues = await entry.GetDatabaseValuesAsync();
                                // A null result means the patient row was deleted; otherwise
                                // another user changed it.
                                if (databaseValues == null)
                                {
                                    var validatorMessages = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                                    ModelState.AddModelError(string.Empty, validatorMessages);
                                    TempData["notification"] = validatorMessages;
                                }
                                else
                                {
                                    var validatorMessages = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                                    ModelState.AddModelError(string.Empty, validatorMessages);
                                    // Dropping the posted RowVersion lets a re-rendered form use
                                    // the model's value.
                                    ModelState.Remove("RowVersion");
                                }
                            }
                        }

                    }
                    else
                    {
                        // The new patient is inserted together with the reception by the single
                        // SaveChangesAsync below.
                        newTurnReceptionEntity.Patients = _patients.CreatePatientEntity(viewmodel);
                    }


                    await _Context.TurnRatingReception.AddAsync(newTurnReceptionEntity);
                    await _Context.SaveChangesAsync();
                    TempData["notification"] = "عملیات با موفقیت انجام شد.";

                }
                catch (Exception ex)
                {
                    // Any failure while creating is shown as a notification plus the exception's
                    // message in ModelState.
                    TempData["notification"] = "ذخیره سازی انجام نشد. خطا هنگام ذخیره سازی";
                    var msg = ex.Data;
                    var msgMassage = ex.Message;
                    var ms = ex.HResult;
                    ModelState.AddModelError("", ex.Message);

                }
            }

            // After a valid post the partial is rendered without rebuilding the drop-down lists.
            return PartialView("_RenderTrun", viewmodel);
        }

        // Only insurers of type Primary or Both are offered, with the posted insurer selected.
        ViewData["InsurerID"] = new SelectList(
            (await GetInsurersAsync()).Where(w => w.InsurerType == InsurerType.Primary
                                                  || w.InsurerType == InsurerType.Both), "Id", "InsurerName",
            viewmodel.InsurerId);
        // Providers are the users linked to the reception location, shown as "Last First" and
        // sorted by that text.
        ViewData["ProviderID"] = new SelectList(await _Context.LocationsProviderUsers
            .Where(w => w.LocationId == viewmodel.ReceptionLocationId)
            .Select(s => new PersonFullName
            {
                PersonId = s.UserID,
                FullName = s.User.LastName + " " + s.User.FirstName
            })
            .OrderBy(o => o.FullName)
            .ToListAsync(), "PersonId", "FullName", viewmodel.ProviderID);
        ViewData["ReasonID"] = new SelectList(await _Context.AdmissionReasons.Where(w => w.LocationID == viewmodel.ReceptionLocationId)
            .OrderBy(o => o.ReasonName)
            .ToListAsync(), "Id", "ReasonName", viewmodel.ReasonID);

        // The parent location is re-read from the session instead of trusting the posted value.
        viewmodel.ParentLocationID = GetParentLocationIdFromSession();

        return PartialView("_RenderTrun", viewmodel);
    }

}

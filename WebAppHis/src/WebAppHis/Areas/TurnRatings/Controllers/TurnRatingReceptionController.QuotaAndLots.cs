/*
 * Runs the quota and lot steps of a turn-rating reception: creating a quota request together with
 * a new reception, attaching lots to a quota or to a reception, adjusting, approving, disabling
 * and re-enabling single lot events, and moving a reception between the Requested, Completed and
 * Rejected statuses. Each lot-event action loads the event with its reception and changes it only
 * while that reception allows it, then saves through UpdateServiceEvent and re-renders the
 * TurnRatingLotsList view component for rateid. Each status action loads the reception by id,
 * checks the status it expects, saves through UpdateTurnRatingReception and redirects to Index.
 * All reads and writes go through the shared _Context, and each request saves its own changes.
 */
using Service.HisRepository.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Data;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using Common.Attributes;
using ViewModels.TurnRating;
using WebAppHis.Areas.VELTEVEX.Controllers;
using Entities.BaseEntities;

namespace WebAppHis.Areas.TurnRatings.Controllers
{
    public partial class TurnRatingReceptionController : BaseVELTEVEXController
    {
        #region سهمیه بندی


        [HttpPost]
        [AjaxOnly]
     
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateQouta(TurnRatingQoutaViewmodel viewmodel, int ReceptionLocationId)
        {
            // The posted ReceptionLocationId is compared with the one passed beside the form. A
            // mismatch adds a model-wide error, so IsValid fails below and nothing is saved.
            if (viewmodel.ReceptionLocationId != ReceptionLocationId)
                ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");
            var plid = GetParentLocationIdFromSession();

            Patient patient = new Patient();

            // When a national code is given, the patient lookup decides what is validated. An
            // unknown code drops the PatientID requirement. A known code drops the demographic
            // fields.
            if (!string.IsNullOrEmpty(viewmodel.NationalCode))
            {

                patient = await _Context.Patients.Where(w => w.NationalCode == viewmodel.NationalCode)
                                                   .FirstOrDefaultAsync();
                if (patient == null)
                {
                    // No matching patient here leaves patient null, so the existing-patient branch
                    // further down is skipped.
                    ModelState.Remove("PatientID");

                }
                else
                {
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

            // ReasonID is never required for a quota request.
            ModelState.Remove("ReasonID");
            if (ModelState.IsValid)
            {
                // Only RateId 0 creates records. Any other value falls through to the partial view
                // with nothing saved.
                if (viewmodel.RateId == 0)
                {
                    try
                    {
                        // The quota is linked to the reception further down through its navigation
                        // property. A single SaveChanges then inserts both, and EF fills in the
                        // reception key on the quota.
                        var quota = new TurnRatingQuota()
                        {

                            PatientId = viewmodel.PatientID,
                            QuotaName = viewmodel.QuotaName
                        };
                        var turn = new TurnRatingReception()
                        {
                            TurnDate = DateTime.Now,
                            LocationId = viewmodel.ReceptionLocationId,
                            ParentLocationId = plid,
                            ProviderId = viewmodel.ProviderID,
                            TurnRateStatus = TurnRateStatus.Requested,
                            TurnRatingType = TurnRatingType.Qouta
                        };
                        if (patient != null)
                        {
                            turn.PatientId = patient.Id;
                            // For an existing patient, the posted phone number and gender replace
                            // the stored ones when either differs. This update is saved on its
                            // own, before the quota is added.
                            if (viewmodel.PhoneNumber != patient.PhoneNumber || viewmodel.Gender != patient.Gender)
                            {
                                try
                                {
                                    patient.PhoneNumber = viewmodel.PhoneNumber;
                                    patient.Gender = viewmodel.Gender;
                                    _Context.Patients.Update(patient);
                                    await _Context.SaveChangesAsync();
                                }
                                catch (DbUpdateConcurrencyException ex)
                                {
                                    var msg = ex.Message;
                                    var data = ex.Data;
                                    // Single expects exactly one failed entry, the patient. A null
                                    // result from GetDatabaseValuesAsync means the row no longer
                                    // exists; otherwise it was changed since it was loaded.
                                    var entry = ex.Entries.Single();
                                    var datavalue = await entry.GetDatabaseValuesAsync();
                                    if (datavalue == null)
                                    {
                                        var message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                                        ModelState.AddModelError(string.Empty, message);
                                        TempData["notification"] = message;

                                    }
                                    else
                                    {
                                        var message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                                        ModelState.AddModelError(string.Empty, message);
                                        ModelState.Remove("RowVersion");
                                    }
                                }
                            }

                        }
                        quota.TurnRatingReception = turn;

                        // AddAsync on the context adds the quota and the reception attached to it
                        // as new rows.
                        await _Context.AddAsync(quota);
                        await _Context.SaveChangesAsync();
                        TempData["notification"] = OperationSuccess;

                    }
                    catch (Exception ex)
                    {
                        TempData["notification"] = "ذخیره سازی انجام نشد. خطا هنگام ذخیره سازی";
                        var data = ex.Data;
                        var msg = ex.Message;
                        var reseult = ex.HResult;
                        ModelState.AddModelError("", ex.Message);
                    }
                }
            }
            else
            {

                // The provider list is rebuilt only when validation fails; after a valid post the
                // partial is rendered without it.
                ViewData["ProviderID"] = new SelectList(await _provider.GetProviders(ReceptionLocationId), "PersonId", "FullName", viewmodel.ProviderID);
                viewmodel.ParentLocationID = GetParentLocationIdFromSession();
            }


            return PartialView("_CreateQouta", viewmodel);
        }
        
        
        /// <summary>
        /// Builds the quota-lot form for reception id. Its quota list holds every quota of the
        /// reception's patient, not only quotas tied to this reception.
        /// </summary>
        public async Task<IActionResult> RenderLotsQuota(int id, int patientid)
        {
            if (id == 0)
                return NotFound();

            // Patients is included so the name below can be built, because the navigation is not
            // loaded by default.
            var model = await _Context.TurnRatingReception.Include(i => i.Patients).ThenInclude(q => q.TurnRatingQuota).Where(f => f.Id == id).FirstOrDefaultAsync();
            if (model == null)
                return NotFound();

            // The name reads last name first, for example LastName "A" and FirstName "B" give "A
            // B".
            var vm = new TurnRatingQuotaLotsEventviewmodel()
            {
                FullName = model.Patients.LastName + " " + model.Patients.FirstName,
                TurnId = id,
                TurnRateStatus = model.TurnRateStatus,

                TurnRatingQuotas = await _Context.TurnRatingQuotas
                    .Where(w => w.PatientId == model.PatientId)
                    .ToListAsync()
            };
           

            ViewData["LotsId"] = new SelectList(await _Context.TurnRatingRKLots.ToListAsync(), "Id", "LotName");
            return View("_RenderLotsQuota", vm);
        }


        /// <summary>
        /// Records one lot and quantity against the posted QuotaId, then re-renders the same view
        /// used by RenderLotsQuota.
        /// </summary>
        [AjaxOnly]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CommitLotsQouta(TurnRatingQuotaLotsEventviewmodel vm)
        {
            if (vm.TurnId == 0)
                return NotFound();

            // NationalCode is not part of this form, so it is dropped from validation.
            ModelState.Remove("NationalCode");
            if (ModelState.IsValid)
            {
                var lot = new TurnRatingRkQuotaDetail()
                {
                    Qty = vm.Qty,
                    LotId = vm.LotId,
                    QuotaId = vm.QuotaId
                };
                await _Context.AddAsync(lot);
                await _Context.SaveChangesAsync();


            }

            // ViewBag and ViewData share one dictionary, so this fills the same LotsId key that
            // RenderLotsQuota sets.
            ViewBag.LotsId = new SelectList(await _Context.TurnRatingRKLots.ToListAsync(), "Id", "LotName");
            return View("_RenderLotsQuota", vm);

        }

        #endregion

        #region مدیریت کالای تایید نشده

        /// <summary>
        /// Builds the empty lot form for reception id, carrying its status so the view can reflect
        /// whether lots may still be changed.
        /// </summary>
        public async Task<IActionResult> RenderLots(int id)
        {
            if (id == 0)
                return NotFound();

            var model = await _Context.TurnRatingReception.Where(f => f.Id == id).FirstOrDefaultAsync();
            if (model == null)
                return NotFound();

            var vm = new TurnRatingLotsEventviewmodel()
            {
                TurnId = id,
                TurnRateStatus = model.TurnRateStatus


            };
            


            ViewData["LotId"] = new SelectList(await _Context.TurnRatingRKLots.ToListAsync(), "Id", "LotName");
            return View("_RenderLot", vm);
        }

        /// <summary>
        /// Records one lot event with its quantity on reception TurnId. Unlike CommitLotsQouta,
        /// NationalCode stays in validation here.
        /// </summary>
        [AjaxOnly]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CommitLot(TurnRatingLotsEventviewmodel vm)
        {

            if (vm.TurnId == 0)
                return NotFound();

           
            if (ModelState.IsValid)
            {
                var lot = new TurnRatingRKLotEvent()
                {
                    Qty = vm.Qty,
                    LotId = vm.LotId,
                    TurnId = vm.TurnId
                };
                await _Context.AddAsync(lot);
                await _Context.SaveChangesAsync();

             
            }
            // The LotId key matches the one RenderLots sets, so the dropdown is present on every
            // render of _RenderLot.
            ViewBag.LotId = new SelectList(await _Context.TurnRatingRKLots.ToListAsync(), "Id", "LotName");
            return View("_RenderLot", vm);
        }
        /// <summary>
        /// Changes a lot event's quantity by one: qty "-1" decrements it and any other value of up
        /// to two characters increments it.
        /// </summary>
        [HttpGet]
        [DisplayName("کاهش یا افزایش تعداد کالا")]
        [Authorize(policy: "DynamicPermission")]
        public async Task<IActionResult> ChangeServiceQty(long id, long rateid,string qty)
        {
            // A qty longer than two characters gets 404.
            if (id == 0 || qty.Length>2)
                return NotFound();

            var model = await _Context.TurnRatingRKLotEvents
               .Include(r => r.TurnRatingReception)
               .FirstOrDefaultAsync(f => f.Id == id);

            if (model == null)
                return RedirectToAction(nameof(Index));


            // Quantities may change only while the reception is still Requested. Otherwise the
            // list is redrawn unchanged.
            if (model.TurnRatingReception.TurnRateStatus != TurnRateStatus.Requested)
                return ViewComponent("TurnRatingLotsList", rateid);

            // For example, Qty 3 with qty "-1" becomes 2; Qty 3 with "1" becomes 4.
            model.Qty = qty == "-1" ? model.Qty - 1 : model.Qty + 1;
            // A result of zero or less is not saved, so a quantity of 1 cannot be decreased
            // further here. The change stays only on the tracked entity and is dropped with the
            // request.
            if (model.Qty <= 0)
                return ViewComponent("TurnRatingLotsList", rateid);

            await UpdateServiceEvent(model);

            return ViewComponent("TurnRatingLotsList", rateid);

        }


        /// <summary>
        /// Marks a lot event as prepared while its reception is Requested. UndoPrepareLot below
        /// reverses it under the same rule.
        /// </summary>
        [HttpGet]
        [DisplayName("تایید خرید کالا")]
        [Authorize(policy: "DynamicPermission")]
        public async Task<IActionResult> ApprovedPrepareLot(long id, long rateid)
        {
            if (id == 0)
                return NotFound();

            var model = await _Context.TurnRatingRKLotEvents
                .Include(r=> r.TurnRatingReception)
                .Where(w => w.Id == id)
                .FirstOrDefaultAsync();

            if (model == null)
                return RedirectToAction(nameof(Index));

            // Once the reception has left Requested, approval is blocked and the list is redrawn
            // as it stands.
            if (model.TurnRatingReception.TurnRateStatus != TurnRateStatus.Requested)
                return ViewComponent("TurnRatingLotsList", rateid);

            model.IsPrepared = true;
            await UpdateServiceEvent(model);

            return ViewComponent("TurnRatingLotsList", rateid);

        }

        [HttpGet]
        [DisplayName("برگشت تایید خرید کالا")]
        [Authorize(policy: "DynamicPermission")]
        public async Task<IActionResult> UndoPrepareLot(long id, long rateid)
        {
            if (id == 0)
                return NotFound();

            var model = await _Context.TurnRatingRKLotEvents
                .Include(r => r.TurnRatingReception)
                .Where(w => w.Id == id)
                .FirstOrDefaultAsync();

            if (model == null)
                return RedirectToAction(nameof(Index));

            if (model.TurnRatingReception.TurnRateStatus != TurnRateStatus.Requested)
                return ViewComponent("TurnRatingLotsList", rateid);

            model.IsPrepared = false;
            await UpdateServiceEvent(model);

            return ViewComponent("TurnRatingLotsList", rateid);

        }

        /// <summary>
        /// Disables a lot event rather than deleting its row. Both the event id and the reception
        /// id must be nonzero.
        /// </summary>
        [HttpGet]
        [DisplayName("حذف کالا")]
        [Authorize(policy: "DynamicPermission")]
        public async Task<IActionResult> DisableServiceByServiceEventId(long id, long rateid)
        {
            if (id == 0 || rateid == 0)
                return NotFound();

            var model = await _Context.TurnRatingRKLotEvents
                .Include(r => r.TurnRatingReception)
                .FirstOrDefaultAsync(f => f.Id == id);
         

            if (model == null)
                return RedirectToAction(nameof(Index));

            if (model.TurnRatingReception.TurnRateStatus != TurnRateStatus.Requested)
                return ViewComponent("TurnRatingLotsList", rateid);

            model.IsActive = false;
            await UpdateServiceEvent(model);

            return ViewComponent("TurnRatingLotsList", rateid);

        }

        [HttpGet]
        [DisplayName("برگرداندن کالای حذف شده")]
        [Authorize(policy: "DynamicPermission")]
        public async Task<IActionResult> EnableServiceByServiceEventId(long id, long rateid)
        {
            if (id == 0 || rateid ==0 )
                return NotFound();

            var model = await _Context.TurnRatingRKLotEvents
                .Include(r => r.TurnRatingReception)
                .FirstOrDefaultAsync(f => f.Id == id);

            if (model == null)
                return RedirectToAction(nameof(Index));

            // Re-enabling is blocked only for Rejected receptions, so a disabled event can come
            // back while the reception is Requested or Completed.
            if (model.TurnRatingReception.TurnRateStatus == TurnRateStatus.Rejected)
                return ViewComponent("TurnRatingLotsList", rateid);


            model.IsActive = true;
            await UpdateServiceEvent(model);

            return ViewComponent("TurnRatingLotsList", rateid);

        }

        #endregion

        #region تایید پذیرش پیش فاکتور خرید



        /// <summary>
        /// Moves a Requested reception to Completed. Any other status returns the lot list for that
        /// reception unchanged.
        /// </summary>
        [HttpGet]
        [DisplayName("تایید تکمیل خرید")]
        [Authorize(policy: "DynamicPermission")]
        public async Task<IActionResult> ConfirmRequestCompletion(long id)
        {
            if (id == 0)
                return NotFound();

            var model = await _Context.TurnRatingReception
                
                .FirstOrDefaultAsync(w => w.Id == id);

            if (model == null)
                return RedirectToAction(nameof(Index));

            if (model.TurnRateStatus != TurnRateStatus.Requested)
                return ViewComponent("TurnRatingLotsList", id);

            model.TurnRateStatus = TurnRateStatus.Completed;
            // The save goes through UpdateTurnRatingReception before the redirect.
            await UpdateTurnRatingReception(model);

           
            // Index receives this fixed id value on every status change in this region.
            return RedirectToAction(nameof(Index), new { id = 102030 });

        }

        /// <summary>
        /// Moves a Completed reception back to Requested, which allows its lot events to be edited
        /// again.
        /// </summary>
        [HttpGet]
        [DisplayName("لغو تایید تکمیل خرید")]
        [Authorize(policy: "DynamicPermission")]
        public async Task<IActionResult> UnConfirmRequestCompletion(long id)
        {
            if (id == 0)
                return NotFound();

            var model = await _Context.TurnRatingReception
               .FirstOrDefaultAsync(w => w.Id == id);

            if (model == null)
                return RedirectToAction(nameof(Index));

            if (model.TurnRateStatus != TurnRateStatus.Completed)
                return ViewComponent("TurnRatingLotsList", id);

            model.TurnRateStatus = TurnRateStatus.Requested;
            await UpdateTurnRatingReception(model);

            return RedirectToAction(nameof(Index), new { id = 102030 });

        }

        /// <summary>
        /// Moves a Requested reception to Rejected. After that, lot events can be neither changed
        /// nor re-enabled.
        /// </summary>
        [HttpGet]
        [DisplayName("لغو درخواست")]
        [Authorize(policy: "DynamicPermission")]
        public async Task<IActionResult> RejectRequest(long id)
        {
            if (id == 0)
                return NotFound();

            var model = await _Context.TurnRatingReception

                .FirstOrDefaultAsync(w => w.Id == id);

            if (model == null)
                return RedirectToAction(nameof(Index));

            if (model.TurnRateStatus != TurnRateStatus.Requested)
                return ViewComponent("TurnRatingLotsList", id);

            model.TurnRateStatus = TurnRateStatus.Rejected;
            await UpdateTurnRatingReception(model);


            return RedirectToAction(nameof(Index), new { id = 102030 });

        }

        /// <summary>
        /// Returns a Rejected reception to Requested. Any other status leaves it unchanged.
        /// </summary>
        [HttpGet]
        [DisplayName("بازگرداندن درخواست لغو شده")]
        [Authorize(policy: "DynamicPermission")]
        public async Task<IActionResult> UndoRejectedRequest(long id)
        {
            if (id == 0)
                return NotFound();

            var model = await _Context.TurnRatingReception
               .FirstOrDefaultAsync(w => w.Id == id);

            if (model == null)
                return RedirectToAction(nameof(Index));

            if (model.TurnRateStatus != TurnRateStatus.Rejected)
                return ViewComponent("TurnRatingLotsList", id);

            model.TurnRateStatus = TurnRateStatus.Requested;
            await UpdateTurnRatingReception(model);

            return RedirectToAction(nameof(Index), new { id = 102030 });

        }

        #endregion


        /// <summary>
        /// Saves a modified lot event. It returns true on success and false when a concurrency
        /// conflict is caught, adding a model error in that case. Callers in this file redraw the
        /// list whatever the result.
        /// </summary>
        private async Task<bool> UpdateServiceEvent(TurnRatingRKLotEvent model)
        {
            try
            {
                // Update marks every property of the event as modified, so the whole row is
                // written, not only the changed field.
                _Context.Update(model);
                await _Context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException ex)
            {
                var msg = ex.Message;
                var data = ex.Data;
                // Only the lot event is saved here, so the exception carries that single entry.
                var entry = ex.Entries.Single();
                var datavalue = await entry.GetDatabaseValuesAsync();
                // Null database values mean the row was deleted since it was loaded. That message
                // also goes to TempData so it outlives the request.
                if (datavalue == null)
                {
                    var message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                    ModelState.AddModelError(string.Empty, message);
                    TempData["notification"] = message;
                    return false;

                }
                else
                {
                    var message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                    ModelState.AddModelError(string.Empty, message);
                    model.RowVersion = model.RowVersion;
                    // RowVersion is cleared from ModelState, so a form rendered afterwards binds
                    // the model's value rather than the posted one.
                    ModelState.Remove("RowVersion");
                    return false;

                }

            }

            // Reached only when SaveChangesAsync completes without a concurrency exception. Other
            // exceptions are not caught here and go to the caller.
            return true;
        }



    }
}

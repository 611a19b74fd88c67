/*
 * Recomputes the prices and insurer shares of an admission's service events after the user picks
 * new primary and secondary insurers, then saves the new insurer settings on the admission. If the
 * admission has no covered service events, only the admission's insurer fields are stored.
 * Otherwise each event is priced from tariff rows fetched for the chosen insurers. The primary
 * share is taken first, the secondary share comes from what is left, and the patient pays the
 * rest. A running total of shares per insurer enforces each insurer's maximum credit across the
 * events, so the order of the events decides which ones reach the cap.
 */
using Entities.HIS;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionsController : BaseHisController
{
    #region changeInsurer

    /// <summary>
    /// Form post of the change-insurer dialog. Every path ends by re-rendering the same partial
    /// view with the posted model. Errors are added to ModelState and nothing is saved.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> UpdateInsurerAndServiceEventPrice(ServiceEventUpdatePriceViewmodel vm)
    {
        // Picking the same insurer for both slots is rejected, except insurer id 1, which may fill
        // both slots and then means no insurer coverage (see the both-id-1 branch below).
        if(vm.InsurerId1 == vm.InsurerId2 && vm.InsurerId1 != 1)
            ModelState.AddModelError("", "بیمه پایه و بیمه تکمیلی یکسان انتخاب شده اند");
        if (ModelState.IsValid)
        {
            // These working values are declared outside the loop and are overwritten for each
            // active service event; only the last event's values remain after the loop.
            decimal newItemAmount = 0;
            decimal newTotalAmount = 0;
            decimal patientAmount = 0;
            decimal insurer1Amount = 0;
            decimal insurer1TotalAmount = 0;
            decimal insurer1ShareAmount = 0;
            decimal insurer2Amount = 0;
            decimal insurer2TotalAmount = 0;
            decimal insurer2ShareAmount = 0;

            // Insurer-location rows of the session's parent location for either chosen insurer,
            // with the insurer entity loaded. They supply the MultiValue flag, the insurer type
            // and the default outpatient percentage.
            var ports = await  _context.InsurersLocations
            .Include(i => i.Insurers).Where(w => w.LocationId == GetParentLocationIdFromSession() &&
                (w.InsurerId == vm.InsurerId1 || w.InsurerId == vm.InsurerId2)).ToListAsync();

            // Either of these can be null when the chosen insurer has no row for this location, so
            // later reads mostly go through null-conditional access.
            var insurerId1 = ports?.FirstOrDefault(f => f.InsurerId == vm.InsurerId1);
            var insurerId2 = ports?.FirstOrDefault(f => f.InsurerId == vm.InsurerId2);


            // Loads the admission's service events, leaving out only those whose
            // IsNotCoverdByInsurer1 is true; null counts as covered. The admission, its insurers
            // and its patient are loaded with them, and all events share that one admission.
            var serviceEventsItem = await _context.ServiceEvents
                .Include(i => i.MasterService)
                .Include(i => i.Admission).ThenInclude(i => i.Insurers)
                .Include(i => i.Admission.Patients)
                .Where(w => w.IsNotCoverdByInsurer1 != true).Where(w => w.AdmissionId == vm.AdmissionId).ToListAsync();


            // With no covered events there is nothing to reprice, so only the admission header is
            // changed. A missing admission is skipped silently and the view is returned.
            if (!serviceEventsItem.Any())
            {
                var admission = await _context.Admissions.FindAsync(vm.AdmissionId);
                if (admission != null)
                {
                    // A completed account blocks the insurer change and returns an error instead
                    // of saving.
                    if (admission.AccountStatusType == AccountStatusType.Complete)
                    {
                        ModelState.AddModelError("", "این مراجعه تکمیل شده است . امکان تغییر بیمه وجود ندارد");
                        return View("_UpdateInsurerAndServiceEventPrice", vm);
                    }
                    admission.InsurerID = vm.InsurerId1;
                    admission.InsurerID2 = vm.InsurerId2;
                    admission.Insurer1Percent = vm.Insurer1Percent;
                    admission.MaxCreditInsurer1 = vm.MaxCreditInsurer1;
                    admission.Insurer2Percent = vm.Insurer2Percent;
                    admission.MaxCreditInsurer2 = vm.MaxCreditInsurer2 ;
                    // Persists the admission through the context's UpdateAsync helper. No event
                    // rows are touched on this path.
                    await _context.UpdateAsync(admission);
                }
                return View("_UpdateInsurerAndServiceEventPrice", vm);
            }
            else
            {
                // Checks whether the user may change this past data, judged from the admission's
                // insert date, admission type and discharge type. If refused, an error and a
                // TempData notification are set and nothing is saved.
                if (!CanChangeDataBeforeToday(serviceEventsItem.FirstOrDefault().Admission.InsertDate,
                    serviceEventsItem.FirstOrDefault().Admission.AdmissionType,
                    serviceEventsItem.FirstOrDefault().Admission.DischargeType))
                {
                    ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
                    TempData["notification"] = "تغییرات ذخیره نشدند";
                    return View("_UpdateInsurerAndServiceEventPrice", vm);
                }
                // Prices are fetched once for the distinct master services and then looked up in
                // memory for each event by service id and insurer id.
                var masterServiceIds = serviceEventsItem.Select(s => s.MasterServiceId).Distinct().ToList();
                var masterServicePrices = await GetMasterServicePrice(masterServiceIds, vm.InsurerId1, vm.InsurerId2);
                // Aborts when no tariff was returned or no row has a positive TotalAmount, because
                // every amount below derives from these rows.
                if (masterServicePrices == null || !masterServicePrices.Any(w => w.TotalAmount > 0))
                {
                    ModelState.AddModelError("", "تعرفه ای وارد نشده است و یا اطلاعات محاسباتی خوانده نشده است. بازخوانی نمایید.");
                    return View("_UpdateInsurerAndServiceEventPrice", vm);
                }

                // Kept outside the loop so the percents left by the last priced event are written
                // to the admission after the loop.
                int insurer1Percent = 0;
                int insurer2Percent = 0;

                // Remaining credit per insurer, starting at the posted maximum. Null means no cap.
                // A posted 0 skips the recompute below, yet the cap check still applies, so that
                // insurer's shares become 0.
                decimal? insurer1MaxCredit = vm.MaxCreditInsurer1;
                decimal? insurer2MaxCredit = vm.MaxCreditInsurer2;

                // Running totals of the shares granted so far. The remaining credit for each next
                // event is the posted maximum minus these sums.
                decimal sumInsurer1TotalAmount = 0;
                decimal sumInsurer2TotalAmount = 0;
                bool hasPriceDiffrence = true;
                decimal diffInsurer1totalAmount;
                decimal diffInsurer2totalAmount;

                foreach (var item in serviceEventsItem)
                {

                    // History detail ids of the tariff rows used for this event, reset for each
                    // event.
                    int? insurerHistoryDetail1 = default;
                    int? insurerHistoryDetail2 = default;
                    int? insurerHistoryDetail1Default = default;
                    // An inactive event is zeroed: amounts go to 0, insurer amounts to null, and
                    // the insurer 1 percent to 0. It is still saved with the rest, and it adds
                    // nothing to the credit sums.
                    if (!item.IsActive)
                    {
                        item.Amount = 0;
                        item.TotalAmount = 0;
                        item.PayAmount = 0;
                        item.PatientAmount = 0;
                        item.Insurer1Amount = null;
                        item.Insurer1TotalAmount = null;
                        item.Insurer1ShareAmount = null;
                        item.Insurer1Percent = 0;
                        item.Insurer2Amount = null;
                        item.Insurer2TotalAmount = null;
                        item.Insurer2ShareAmount = null;
                        item.Insurer2Percent = null;
                        item.InsurerHistoryDetailId1 = insurerHistoryDetail1;
                        item.InsurerHistoryDetailId2 = null;
                    }
                    else
                    {
                        // Recomputes the remaining credit only while some is left. Example:
                        // maximum 5000 with 3000 already granted gives 2000. Once a cap has set it
                        // to 0, it stays 0 and every later share hits the cap check and becomes 0.
                        if (insurer1MaxCredit > 0)
                        {
                            diffInsurer1totalAmount = (vm.MaxCreditInsurer1 - sumInsurer1TotalAmount).Value;
                            if (diffInsurer1totalAmount > 0)
                            {
                                insurer1MaxCredit = (vm.MaxCreditInsurer1 - sumInsurer1TotalAmount);
                            }

                            if (diffInsurer1totalAmount < 0)
                            {
                                insurer1MaxCredit = (vm.MaxCreditInsurer1 ?? 0) - sumInsurer1TotalAmount;
                            }
                            diffInsurer1totalAmount = default;
                        }

                        // Same remaining-credit recompute for the secondary insurer.
                        if (insurer2MaxCredit > 0)
                        {
                            diffInsurer2totalAmount = ((decimal)vm.MaxCreditInsurer2 - sumInsurer2TotalAmount);

                            if (diffInsurer2totalAmount > 0)
                            {
                                insurer2MaxCredit = (vm.MaxCreditInsurer2 - sumInsurer2TotalAmount);
                            }

                            if (diffInsurer2totalAmount < 0)
                            {
                                insurer2MaxCredit = (vm.MaxCreditInsurer2 ?? 0) - sumInsurer2TotalAmount;
                            }

                            diffInsurer2totalAmount = default;
                        }

                        var itemQty = item.Qty;
                        // An Even family visit halves every price (divisor 2); all other visits
                        // use divisor 1. The chosen value is written back to the event's
                        // VisitFamilyType.
                        var visitType = item.Admission.VisitFamilyType == VisitFamilyType.Even ? 2 : 1;
                        item.VisitFamilyType = (VisitFamilyType)visitType;

                        // The price list has one row per insurer (the free id 1 and the two of the form),
                        // so each look-up below takes its own insurer's row.
                        var masterServicePrice = masterServicePrices.FirstOrDefault(f =>
                            f.MasterServiceId == item.MasterServiceId && f.InsurerId == 1)?.TotalAmount ?? 0;

                        // When the insurer id 1 row has no price, the look-up is retried with rows
                        // ordered by ApplyDate newest first, and that row's history detail id is
                        // also recorded.
                        if (masterServicePrice == 0)
                        {
                            masterServicePrice = masterServicePrices
                                .OrderByDescending(o => o.ApplyDate)
                                .FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == 1)?.TotalAmount ?? 0;


                            insurerHistoryDetail1Default = masterServicePrices
                                .OrderByDescending(o => o.ApplyDate)
                                .FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == 1)
                                ?.InsurerHistoryDetailId;
                        }

                        decimal insurer1TotalAmount_ = 0;
                        decimal insurer2TotalAmount_ = 0;

                        // When insurer 1 changed, its tariff and history detail id come from the
                        // price rows, falling back to the newest-ApplyDate row when the first
                        // match has no price. Otherwise the event's stored insurer 1 total is
                        // reused as the tariff.
                        if (vm.IsChangedInsurer1)
                        {
                            insurer1TotalAmount_ = masterServicePrices
                                .FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)?.TotalAmount ?? 0;

                            insurerHistoryDetail1 = masterServicePrices.FirstOrDefault(f =>
                                    f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)
                                ?.InsurerHistoryDetailId;

                            if (insurer1TotalAmount_ == 0)
                            {
                                insurer1TotalAmount_ = masterServicePrices
                                    .OrderByDescending(o => o.ApplyDate)
                                    .FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)?.TotalAmount ?? 0;

                                insurerHistoryDetail1 = masterServicePrices
                                    .OrderByDescending(o => o.ApplyDate)
                                    .FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)
                                    ?.InsurerHistoryDetailId;


                            }
                        }
                        else
                        {
                            insurer1TotalAmount_ = item.Insurer1TotalAmount ?? 0;
                        }


                        // The secondary tariff and history id are read only when insurer 1 is not
                        // id 1; otherwise both are 0, and a history id of 0 is later stored as
                        // null.
                        insurer2TotalAmount_ = vm.InsurerId1 != 1 ? masterServicePrices
                            .FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId2)?.TotalAmount ?? 0 : 0;

                        insurerHistoryDetail2 = vm.InsurerId1 != 1 ? masterServicePrices
                            .FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId2)?.InsurerHistoryDetailId : 0;

                        // Fallback to the newest-ApplyDate secondary row, gated here on insurer 2
                        // not being id 1.
                        if (insurer2TotalAmount_ == 0)
                        {
                            insurer2TotalAmount_ = vm.InsurerId2 != 1 ? masterServicePrices
                                .OrderByDescending(o => o.ApplyDate)
                                .FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId2)?.TotalAmount ?? 0 : 0;

                            insurerHistoryDetail2 = vm.InsurerId2 != 1 ? masterServicePrices
                                .OrderByDescending(o => o.ApplyDate)
                                .FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId2)?.InsurerHistoryDetailId : 0;
                        }

                        // HasDiffrence flags of the two insurers' rows, false when no row exists.
                        // Together they choose which tariff sets the event's unit price below.
                        var hasDiffrence =  masterServicePrices?.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)?.HasDiffrence ?? false;
                        var hasDiffrence1 = masterServicePrices?.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId2)?.HasDiffrence ?? false;


                        // With no insurer on either slot, the patient pays the full id 1 price.
                        // Example: price 1001, Even visit, qty 3 gives 1001 / 2 = 500.5, rounded
                        // away from zero to 501, for a total of 1503. All insurer fields are
                        // cleared.
                        if (vm.InsurerId1 == 1 && vm.InsurerId2 == 1)
                        {
                            newItemAmount =
                                Math.Round(masterServicePrice / visitType,
                                    MidpointRounding.AwayFromZero);
                            newTotalAmount = newItemAmount * itemQty;


                            item.Amount = newItemAmount;
                            item.TotalAmount = newTotalAmount;
                            item.PayAmount = newTotalAmount;
                            item.PatientAmount = newTotalAmount;
                            item.Insurer1Amount = null;
                            item.Insurer1TotalAmount = null;
                            item.Insurer1ShareAmount = null;
                            item.Insurer1Percent = 0;
                            item.Insurer2Amount = null;
                            item.Insurer2TotalAmount = null;
                            item.Insurer2ShareAmount = null;
                            item.Insurer2Percent = null;
                            item.InsurerHistoryDetailId1 = insurerHistoryDetail1;
                            item.InsurerHistoryDetailId2 = null;
                        }
                        else
                        {
                            // Both flags set: the unit price is the id 1 price and insurer 2 gets
                            // its own tariff. Only insurer 1 flagged: the unit price and insurer 2
                            // amount are insurer 2's tariff. Otherwise the unit price is insurer
                            // 1's tariff and insurer 2 gets nothing at this step.
                            if (hasDiffrence && hasDiffrence1)
                            {
                                newItemAmount = masterServicePrice;
                                insurer2Amount = insurer2TotalAmount_;
                            }
                            else if (hasDiffrence && !hasDiffrence1)
                            {
                                newItemAmount = insurer2TotalAmount_;
                                insurer2Amount = insurer2TotalAmount_;
                            }
                            else
                            {
                                newItemAmount = insurer1TotalAmount_;
                                insurer2Amount = 0;
                            }


                            // The unit price is divided by the visit divisor and rounded away from
                            // zero before multiplying by the quantity, so rounding happens once
                            // per unit and not on the total.
                            newItemAmount = Math.Round(newItemAmount / visitType, MidpointRounding.AwayFromZero);

                            newTotalAmount = newItemAmount * itemQty;


                            // A starred service whose insurance box id is 3, 4 or 5 gets no
                            // insurer 1 amount, so its insurer 1 total and share come out 0.
                            // Without a row the box id defaults to 1, which never qualifies.
                            var canUseSpecialDiscount = new[] { 3, 4, 5 };
                            var hasStar = masterServicePrices?.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)?.HasStar ?? false;
                            var insuranceBoxId = masterServicePrices?.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)?.InsuranceBoxId ?? 1;

                            if (hasStar && canUseSpecialDiscount.Contains(insuranceBoxId))
                                insurer1Amount = 0;
                            else
                                insurer1Amount = Math.Round(insurer1TotalAmount_ / visitType, MidpointRounding.AwayFromZero);



                            // Percent for insurer 1. On a MultiValue location the posted percent
                            // wins unless it is 0, then the insurer's outpatient default applies.
                            // Otherwise id 1 gets 0. A service-specific differing percent comes
                            // next, then the posted percent for Both or Secondary insurers. The
                            // price row's outpatient percent is the last fallback.
                            if (insurerId1?.MultiValue ?? false)
                                insurer1Percent = vm.Insurer1Percent == 0
                                    ? insurerId1?.Insurers?.OutPatientPercentage ?? 0
                                    : vm.Insurer1Percent;
                            else
                            {
                                if (vm.InsurerId1 == 1)
                                    insurer1Percent = 0;
                                else
                                {

                                    if (masterServicePrices?.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)?.IsDiffrentInsurerPercent ?? false)
                                        insurer1Percent = masterServicePrices?.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)?.DiffrentInsurerPercent ?? 0;
                                    else if (insurerId1.Insurers.InsurerType == InsurerType.Both || insurerId1.Insurers.InsurerType == InsurerType.Secondary)
                                        insurer1Percent = vm.Insurer1Percent;
                                    else
                                        insurer1Percent = masterServicePrices?.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)?.OutPatientPercentage ?? 0;
                                }

                            }


                            // If insurer 1 did not change, its stored total, share and percent are
                            // kept as they are. They still feed the cap, the insurer 2 remainder
                            // and the patient amount.
                            if (!vm.IsChangedInsurer1)
                            {
                                insurer1TotalAmount = item.Insurer1TotalAmount ?? 0;
                                insurer1ShareAmount = item.Insurer1ShareAmount ?? 0;
                                insurer1Percent = item.Insurer1Percent;
                            }
                            else
                            {
                                // Example: unit amount 501, qty 3 gives a total of 1503. At 70
                                // percent the share is 1052.1, rounded to 1052.
                                insurer1TotalAmount = vm.InsurerId1 == 1 ? 0 : Math.Round(insurer1Amount * itemQty, MidpointRounding.AwayFromZero);
                                insurer1ShareAmount = vm.InsurerId1 == 1 ? 0 : Math.Round((insurer1TotalAmount * insurer1Percent) / 100, MidpointRounding.AwayFromZero);
                            }

                            // The uncapped share is saved before capping. Insurer 2's base below
                            // is figured from it, not from the capped value.
                            var oldInsurer1ShareAmount = insurer1ShareAmount;
                            // A share at or above the remaining credit is cut to that credit, and
                            // the credit drops to 0. Example: share 1052 with 1000 left gives a
                            // share of 1000 and no credit afterwards.
                            if (insurer1MaxCredit != null && insurer1ShareAmount >= insurer1MaxCredit)
                            {
                                insurer1ShareAmount = (decimal)insurer1MaxCredit;
                                insurer1MaxCredit = 0;
                            }

                            insurer2Amount = Math.Round(insurer2Amount / visitType, MidpointRounding.AwayFromZero);
                            insurer2TotalAmount = Math.Round(insurer2Amount * itemQty, MidpointRounding.AwayFromZero);

                            // Computed but only the percent logic below decides insurer 2's share.
                            var isInsurer2SupportType = insurerId2?.Insurers?.InsurerType == InsurerType.Secondary || insurerId2?.Insurers?.InsurerType == InsurerType.Both;

                            // Insurer 2 percent order: id 1 gets 0, then a service-specific
                            // differing percent, then the MultiValue rule (posted percent unless
                            // 0), then the insurer's outpatient default.
                            if (vm.InsurerId2 == 1)
                                insurer2Percent = 0;
                            else
                            {
                                if (masterServicePrices?.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId2)?.IsDiffrentInsurerPercent ?? false)
                                    insurer2Percent = masterServicePrices?.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId2)?.DiffrentInsurerPercent ?? 0;
                                else if (insurerId2?.MultiValue ?? false)
                                    insurer2Percent = vm.Insurer2Percent == 0
                                        ? insurerId2?.Insurers?.OutPatientPercentage ?? 0
                                        : vm.Insurer2Percent;
                                else
                                    insurer2Percent = insurerId2?.Insurers?.OutPatientPercentage ?? 0;
                            }

                            // With an insurer 2 tariff, the percent applies to what insurer 1
                            // leaves. Example: total 1503 minus share 1052 leaves 451, and 50
                            // percent of that is 225.5, rounded to 226. Otherwise the percent
                            // applies to insurer 2's own total. Negative results become 0.
                            if (insurer2TotalAmount_ > 0)
                                insurer2ShareAmount = Math.Round((newTotalAmount - oldInsurer1ShareAmount) * insurer2Percent / 100 < 0 ? 0 : (newTotalAmount - oldInsurer1ShareAmount) * insurer2Percent / 100, MidpointRounding.AwayFromZero);
                            else
                                insurer2ShareAmount = Math.Round(insurer2TotalAmount * insurer2Percent / 100 < 0 ? 0 : insurer2TotalAmount * insurer2Percent / 100, MidpointRounding.AwayFromZero);


                            // Insurer 2 can never take more than the remainder after insurer 1's
                            // uncapped share; a negative remainder caps it at 0.
                            var insurer2ShareMaxValue = newTotalAmount - oldInsurer1ShareAmount < 0 ? 0 : newTotalAmount - oldInsurer1ShareAmount;
                            insurer2ShareAmount = insurer2ShareAmount >= insurer2ShareMaxValue ? insurer2ShareMaxValue : insurer2ShareAmount;

                            if (insurer2MaxCredit != null && insurer2ShareAmount >= insurer2MaxCredit)
                            {
                                insurer2ShareAmount = (decimal)insurer2MaxCredit;
                                insurer2MaxCredit = 0;
                            }

                            // The patient pays the total less both final shares, floored at 0.
                            // Example: 1503 minus (1052 + 226) gives 225. This value is stored as
                            // PayAmount.
                            patientAmount = Math.Round((newTotalAmount - (insurer1ShareAmount + insurer2ShareAmount)) < 0 ? 0 : newTotalAmount - (insurer1ShareAmount + insurer2ShareAmount), MidpointRounding.AwayFromZero);
                            sumInsurer1TotalAmount += insurer1ShareAmount;
                            sumInsurer2TotalAmount += insurer2ShareAmount;
                            item.TotalAmount = newTotalAmount;
                            item.Amount = newItemAmount;

                            // Insurer 1 columns are rewritten only when insurer 1 changed. Zero
                            // amounts are stored as null, not as 0.
                            if (vm.IsChangedInsurer1)
                            {
                                item.Insurer1Amount = insurer1Amount == 0 ? null : insurer1Amount;
                                item.Insurer1TotalAmount = insurer1TotalAmount == 0 ? null : insurer1TotalAmount;
                                item.Insurer1ShareAmount = insurer1ShareAmount == 0 ? null : insurer1ShareAmount;
                                item.Insurer1Percent = insurer1Percent;
                                item.InsurerHistoryDetailId1 = insurerHistoryDetail1;
                            }


                            // PatientAmount is set to the part of insurer 1's total left after
                            // insurer 1's share. PayAmount holds the remainder after both
                            // insurers.
                            item.PatientAmount = insurer1TotalAmount - insurer1ShareAmount;
                            item.Insurer2Amount = insurer2Amount == 0 ? null : insurer2Amount;
                            item.Insurer2TotalAmount = insurer2TotalAmount == 0 ? null : insurer2TotalAmount;
                            item.Insurer2ShareAmount = insurer2ShareAmount == 0 ? null : insurer2ShareAmount;
                            item.Insurer2Percent = insurer2Percent == 0 ? null : insurer2Percent;
                            item.InsurerHistoryDetailId2 = insurerHistoryDetail2 == 0 ? null : insurerHistoryDetail2;
                            item.PayAmount = patientAmount;


                            // Records the current route action name on the event.
                            item.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();

                            insurerHistoryDetail1 = default;
                            insurerHistoryDetail2 = default;
                            insurerHistoryDetail1Default = default;
                            canUseSpecialDiscount = null;
                        }
                    }
                }

                // Admission header update: insurer 1 fields only when insurer 1 changed, with the
                // percent left by the last priced event. Insurer 2 fields are always updated, and
                // a percent of 0 is stored as null.
                if (vm.IsChangedInsurer1)
                {
                    serviceEventsItem.FirstOrDefault().Admission.InsurerID = vm.InsurerId1;
                    serviceEventsItem.FirstOrDefault().Admission.Insurer1Percent = insurer1Percent;
                    serviceEventsItem.FirstOrDefault().Admission.MaxCreditInsurer1 = vm.MaxCreditInsurer1;

                }
                serviceEventsItem.FirstOrDefault().Admission.InsurerID2 = vm.InsurerId2;
                serviceEventsItem.FirstOrDefault().Admission.Insurer2Percent = insurer2Percent == 0 ? null : insurer2Percent;
                serviceEventsItem.FirstOrDefault().Admission.MaxCreditInsurer2 =vm.MaxCreditInsurer2 ;

                // When the patient's national code equals this fixed value, the patient record's
                // last insurer ids are updated too.
                if (serviceEventsItem.FirstOrDefault()?.Admission.Patients.NationalCode == "0000000000")
                {
                    var patientData = await _context.Patients.FindAsync(serviceEventsItem.FirstOrDefault()?.Admission.PatientID);
                    patientData.LastInsurerId = vm.InsurerId1;
                    patientData.LastInsurer2Id = vm.InsurerId2;
                    patientData.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
                    await _context.UpdateAsync(patientData);
                }

                if (serviceEventsItem != null)
                {
                    // UpdateRange marks the events and the entities reachable from them, including
                    // the admission changed above, as modified. A single SaveChangesAsync then
                    // writes them all.
                    _context.ServiceEvents.UpdateRange(serviceEventsItem);
                    await _context.SaveChangesAsync();
                }
            }
        }
        else
        {
            // On validation failure the insurer dropdowns are rebuilt for the redisplayed form:
            // slot 1 lists Primary or Both insurers, and slot 2 lists Secondary or Both, with the
            // posted ids selected.
            var insurers = await GetInsurersAsync();

            ViewData["InsurerID"] = new SelectList(insurers.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id",
                "InsurerName", vm.InsurerId1);

            ViewData["InsurerID2"] = new SelectList(insurers.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id",
                "InsurerName", vm.InsurerId2);
        }

        return View("_UpdateInsurerAndServiceEventPrice", vm);

    }


    #endregion
}

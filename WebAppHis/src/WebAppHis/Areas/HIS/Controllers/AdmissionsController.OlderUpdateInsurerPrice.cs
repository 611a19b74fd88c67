/*
 * Recomputes the prices and insurer shares of one admission's service events after its main or
 * supplementary insurer, percents or credit limits are changed. The method loads the parent
 * location's insurer settings for the two chosen insurers, the admission's covered service events
 * and the tariff rows for their master services, then walks the events in order. For each active
 * event it works out the unit amount, insurer 1's share capped by remaining credit, insurer 2's
 * share capped by the remaining payment and its own credit, and the patient's payment. The running
 * totals us and y carry used credit from one event to the next, so the loop order decides which
 * events get capped. After the loop the admission takes the new insurer settings and everything is
 * saved in one SaveChanges, while an admission with no covered events only has its insurer fields
 * set.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Entities.HIS;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|پذیرش درمانگاه")]
    public partial class AdmissionsController : BaseHisController
    {
        /// <summary>
        /// Every path ends in the _UpdateInsurerAndServiceEventPrice view, and a rejected request
        /// carries its reasons as model errors.
        /// </summary>
        public async Task<IActionResult> UpdateInsurerAndServiceEventPrice(ServiceEventUpdatePriceViewmodel vm)
        {
            // Equal insurers are rejected unless both are id 1, so id 1 may be chosen on both
            // sides.
            if (vm.InsurerId1 == vm.InsurerId2 && vm.InsurerId1 != 1)
                ModelState.AddModelError("", "بیمه پایه و بیمه تکمیلی یکسان انتخاب شده اند");
            if (ModelState.IsValid)
            {
                // These working values are declared once and overwritten for each event, so
                // nothing in them carries over between events except through us and y.
                decimal amount = 0;
                decimal payamount = 0;
                decimal payTotalAmount = 0;
                decimal isurer1TotalPrice = 0;
                decimal Insurer1ShareAmount = 0;
                decimal Insurer1Share = 0;
                decimal Insurer2Amount = 0;
                decimal Insurer2ShareAmount = 0;
                decimal Insurer2Share = 0;

                // MultiValue and OutPatientPercentage for each insurer come from these rows of the
                // parent location. An insurer with no row there leaves insurer or insurer2 null,
                // and its percent then comes from the later branches.
                var locations = await _context.InsurersLocations.Where(w => w.LocationId == GetParentLocationIdFromSession()).Include(i => i.Insurers).Where(w => w.InsurerId == vm.InsurerId1 || w.InsurerId == vm.InsurerId2).ToListAsync();
                var insurer = locations?.FirstOrDefault(f => f.InsurerId == vm.InsurerId1);
                var insurer2 = locations?.FirstOrDefault(f => f.InsurerId == vm.InsurerId2);
                // Events flagged IsNotCoverdByInsurer1 are not loaded, so their stored prices stay
                // as they are. The includes supply the admission, its insurer and its patient for
                // the checks below.
                var result = await _context.ServiceEvents
                    .Include(i => i.Admission)
                    .ThenInclude(i => i.Insurers)
                    .Include(i => i.MasterService)
                    .Include(i => i.Admission.Patients)
                    .Where(w => w.AdmissionId == vm.AdmissionId && !(w.IsNotCoverdByInsurer1 ?? false))
                    .ToListAsync();
                if (result.Any())
                {
                    // The first event's admission stands for all of them, since every loaded event
                    // has the same AdmissionId.
                    if (!CanChangeDataBeforeToday((DateTime)result.FirstOrDefault().Admission.InsertDate, result.FirstOrDefault().Admission.AdmissionType, result.FirstOrDefault().Admission.DischargeType))
                    {
                        ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
                        TempData["notification"] = "تغییرات ذخیره نشدند";
                        return View("_UpdateInsurerAndServiceEventPrice", vm);
                    }
                    // Tariffs are fetched once for the distinct master services, covering both
                    // chosen insurers.
                    var msids = result.Select(s => s.MasterServiceId).Distinct().ToList();

                    var Prices = await GetMasterServicePrice(msids, vm.InsurerId1, vm.InsurerId2);
                    // The request stops unless at least one returned price row has a positive
                    // InsurerHistoryDetailId.
                    if (Prices == null || !Prices.Any(w => w.InsurerHistoryDetailId > 0))
                    {
                        ModelState.AddModelError("", "تعرفه ای وارد نشده است و یا اطلاعات محاسباتی خوانده نشده است. بازخوانی نمایید.");
                        return View("_UpdateInsurerAndServiceEventPrice", vm);
                    }

                    int insurer1Percent = 0;
                    int insurer2Percent = 0;

                    // A null max credit means no cap, because the > 0 tests and the HasValue
                    // checks below both fail for null.
                    decimal? admission1RemainingShareAmount = vm.MaxCreditInsurer1;
                    decimal? admission2RemainingShareAmount = vm.MaxCreditInsurer2;
                    // us and y add up the insurer 1 and insurer 2 shares granted so far. Example:
                    // a max credit of 500,000 with us at 300,000 leaves 200,000 for the next
                    // event.
                    decimal us = 0;
                    decimal y = 0;
                    foreach (var item in result)
                    {
                        int? insurerHistoryDetailId1 = null, insurerHistoryDetailId2 = null, insurerHistoryDetailId = null;
                        // Inactive events are zeroed and lose every insurer field. They stay in
                        // the saved range but add nothing to us or y.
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
                            item.InsurerHistoryDetailId1 = insurerHistoryDetailId1;
                            item.InsurerHistoryDetailId2 = null;
                        }
                        else
                        {
                            // Once a remaining credit has been set to 0 this block is skipped, and
                            // the cap below then gives every later event a share of 0 from that
                            // insurer.
                            if (admission1RemainingShareAmount > 0)
                            {
                                var allInsurer1ShareAmount = vm.MaxCreditInsurer1 - us;
                                if (allInsurer1ShareAmount > 0)
                                    admission1RemainingShareAmount = vm.MaxCreditInsurer1 - us;
                                if (allInsurer1ShareAmount < 0)
                                    admission1RemainingShareAmount = (vm.MaxCreditInsurer1 ?? 0) - us;
                            }
                            if (admission2RemainingShareAmount > 0)
                            {
                                var allInsurer2ShareAmount = vm.MaxCreditInsurer2 - y;
                                if (allInsurer2ShareAmount > 0)
                                    admission2RemainingShareAmount = vm.MaxCreditInsurer2 - y;
                                if (allInsurer2ShareAmount < 0)
                                    admission2RemainingShareAmount = (vm.MaxCreditInsurer2 ?? 0) - y;
                            }

                            var qty = item.Qty;
                            // Single visits divide every price by 2 and other types by 1. Example:
                            // a tariff of 400,000 becomes 200,000 per unit for a single visit.
                            int visitFamilyType = item.Admission.VisitFamilyType == VisitFamilyType.Single ? 2 : 1;
                            item.VisitFamilyType = (VisitFamilyType)visitFamilyType;
                            // The first price row for the service is used. A zero total falls back
                            // to that service's row with the latest ApplyDate.
                            decimal masterserviceprice = Prices.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId)?.TotalAmount ?? 0;

                            if (masterserviceprice == 0)
                            {
                                masterserviceprice = Prices.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId)?.TotalAmount ?? 0;
                                insurerHistoryDetailId = Prices.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId)?.InsurerHistoryDetailId ?? null;
                            }
                            // Each insurer's price and its history detail id come from the first
                            // matching row, with the same latest-ApplyDate fallback when the total
                            // is zero.
                            decimal insurer1MPrice = Prices.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)?.TotalAmount ?? 0;
                            insurerHistoryDetailId1 = Prices.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)?.InsurerHistoryDetailId;
                            // When the main insurer is id 1, the supplementary price and its
                            // detail id are set to 0.
                            decimal insurer2MPrice = vm.InsurerId1 == 1 ? 0 : Prices.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId2)?.TotalAmount ?? 0;
                            insurerHistoryDetailId2 = vm.InsurerId1 == 1 ? 0 : Prices.FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId2)?.InsurerHistoryDetailId;
                            if (insurer1MPrice == 0)
                            {
                                insurer1MPrice = Prices.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)?.TotalAmount ?? 0;
                                insurerHistoryDetailId1 = Prices.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId1)?.InsurerHistoryDetailId;
                            }
                            // The fallback gives 0 when the supplementary insurer is id 1, so no
                            // supplementary price is used for it.
                            if (insurer2MPrice == 0)
                            {
                                insurer2MPrice = vm.InsurerId2 == 1 ? 0 : Prices.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId2)?.TotalAmount ?? 0;
                                insurerHistoryDetailId2 = vm.InsurerId2 == 1 ? 0 : Prices.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.MasterServiceId == item.MasterServiceId && f.InsurerId == vm.InsurerId2)?.InsurerHistoryDetailId;
                            }
                            // These HasDiffrence flags are read from each insurer's first price
                            // row, not from the row for this service. They choose which price
                            // becomes the event amount below.
                            bool outPatientPrice = Prices.FirstOrDefault(f => f.InsurerId == vm.InsurerId1)?.HasDiffrence ?? false;
                            bool outPatientPriceInsurer2 = Prices.FirstOrDefault(f => f.InsurerId == vm.InsurerId2)?.HasDiffrence ?? false;
                            // With id 1 on both sides the patient pays the rounded tariff times
                            // Qty, and all insurer fields are cleared.
                            if (vm.InsurerId1 == 1 && vm.InsurerId2 == 1)
                            {
                                amount = Math.Round(masterserviceprice / visitFamilyType, MidpointRounding.AwayFromZero);
                                payamount = amount * qty;

                                item.Amount = amount;
                                item.TotalAmount = payamount;
                                item.PayAmount = payamount;
                                item.PatientAmount = payamount;
                                item.Insurer1Amount = null;
                                item.Insurer1TotalAmount = null;
                                item.Insurer1ShareAmount = null;
                                item.Insurer1Percent = 0;
                                item.Insurer2Amount = null;
                                item.Insurer2TotalAmount = null;
                                item.Insurer2ShareAmount = null;
                                item.Insurer2Percent = null;
                                item.InsurerHistoryDetailId1 = insurerHistoryDetailId1;
                                item.InsurerHistoryDetailId2 = null;
                            }
                            else
                            {
                                // Both flags set uses the base tariff. Only insurer 1's flag uses
                                // the supplementary price. Otherwise insurer 1's price is used
                                // with no supplementary amount.
                                if (outPatientPrice && outPatientPriceInsurer2)
                                {
                                    amount = masterserviceprice;
                                    Insurer2Amount = insurer2MPrice;
                                }
                                else if (outPatientPrice && !outPatientPriceInsurer2)
                                {
                                    amount = insurer2MPrice;
                                    Insurer2Amount = insurer2MPrice;
                                }
                                else
                                {
                                    amount = insurer1MPrice;
                                    Insurer2Amount = 0;
                                }
                                // Rounding is away from zero. Example: 333,333 divided by 2 is
                                // 166,666.5, which is stored as 166,667.
                                amount = Math.Round(amount / visitFamilyType, MidpointRounding.AwayFromZero);
                                payamount = amount * qty;
                                int[] BoxIds = { 3, 4, 5 };

                                bool hasStar = Prices.FirstOrDefault(w => w.MasterServiceId == item.MasterServiceId)?.HasStar ?? false;
                                int insuranceBoxId = Prices.FirstOrDefault(f => f.InsurerId == vm.InsurerId1)?.InsuranceBoxId ?? 1;

                                // A starred service whose insurer 1 box id is 3, 4 or 5 gets an
                                // insurer 1 price of 0, so insurer 1's share is also 0.
                                if (hasStar && BoxIds.Contains(insuranceBoxId))
                                    isurer1TotalPrice = 0;
                                else
                                    isurer1TotalPrice = Math.Round(insurer1MPrice / visitFamilyType, MidpointRounding.AwayFromZero);

                                // The percent is chosen in this order. A multi-value location
                                // setting uses the posted percent, or the location's outpatient
                                // percentage when 0 is posted. Id 1 gives 0, then a per-service
                                // different percent is used, then the posted percent when the
                                // admission's insurer is Secondary or All, and last the price
                                // row's OutPatientPercentage.
                                if (insurer?.MultiValue ?? false)
                                    insurer1Percent = vm.Insurer1Percent == 0 ? insurer?.Insurers?.OutPatientPercentage ?? 0 : vm.Insurer1Percent;
                                else if (vm.InsurerId1 == 1)
                                    insurer1Percent = 0;
                                else if (Prices.FirstOrDefault(w => w.MasterServiceId == item.MasterServiceId)?.IsDiffrentInsurerPercent ?? false)
                                    insurer1Percent = Prices.FirstOrDefault(w => w.MasterServiceId == item.MasterServiceId)?.DiffrentInsurerPercent ?? 0;
                                else if (item.Admission.Insurers.InsurerType == InsurerType.Secondary || item.Admission.Insurers.InsurerType == InsurerType.All)
                                    insurer1Percent = vm.Insurer1Percent;
                                else
                                    insurer1Percent = Prices.FirstOrDefault(w => w.MasterServiceId == item.MasterServiceId)?.OutPatientPercentage ?? 0;

                                // Example: an insurer 1 price of 200,000 with Qty 2 and 70 percent
                                // gives a total of 400,000 and a share of 280,000.
                                Insurer1ShareAmount = vm.InsurerId1 == 1 ? 0 : Math.Round(isurer1TotalPrice * qty, MidpointRounding.AwayFromZero);
                                Insurer1Share = vm.InsurerId1 == 1 ? 0 : Math.Round(Insurer1ShareAmount * insurer1Percent / 100, MidpointRounding.AwayFromZero);
                                // The uncapped share is kept here, so the supplementary share and
                                // the remaining payment are worked out as if the credit cap did
                                // not apply.
                                decimal insurer1ShareBeforeLimit = Insurer1Share;

                                // A share at or above the remaining credit is cut to that credit,
                                // and the credit drops to 0. Example: a share of 280,000 with
                                // 200,000 left becomes 200,000.
                                if (admission1RemainingShareAmount.HasValue && Insurer1Share >= admission1RemainingShareAmount)
                                {
                                    {
                                        Insurer1Share = (decimal)admission1RemainingShareAmount;
                                        admission1RemainingShareAmount = 0;
                                    }
                                }

                                Insurer2Amount = Math.Round(Insurer2Amount / visitFamilyType, MidpointRounding.AwayFromZero);
                                Insurer2ShareAmount = Math.Round(Insurer2Amount * qty, MidpointRounding.AwayFromZero);
                                // Insurer 2's percent is chosen in this order: id 1 gives 0, then
                                // a per-service different percent, then the multi-value posted or
                                // outpatient percentage, and last the location's outpatient
                                // percentage.
                                if (vm.InsurerId2 == 1)
                                    insurer2Percent = 0;
                                else if (Prices.FirstOrDefault(w => w.MasterServiceId == item.MasterServiceId)?.IsDiffrentInsurerPercent ?? false)
                                    insurer2Percent = Prices.FirstOrDefault(w => w.MasterServiceId == item.MasterServiceId)?.DiffrentInsurerPercent ?? 0;
                                else if (insurer2?.MultiValue ?? false)
                                    insurer2Percent = vm.Insurer2Percent == 0 ? insurer2?.Insurers?.OutPatientPercentage ?? 0 : vm.Insurer2Percent;
                                else
                                    insurer2Percent = insurer2?.Insurers?.OutPatientPercentage ?? 0;

                                // When there is a supplementary price, the percent applies to what
                                // is left after insurer 1's uncapped share. Otherwise it applies
                                // to the supplementary price times Qty. A negative result becomes
                                // 0. Example: 400,000 minus 280,000 at 50 percent gives 60,000.
                                if (insurer2MPrice > 0)
                                    Insurer2Share = Math.Round((payamount - insurer1ShareBeforeLimit) * insurer2Percent / 100 < 0 ? 0 : (payamount - insurer1ShareBeforeLimit) * insurer2Percent / 100, MidpointRounding.AwayFromZero);
                                else
                                    Insurer2Share = Math.Round(Insurer2ShareAmount * insurer2Percent / 100 < 0 ? 0 : Insurer2ShareAmount * insurer2Percent / 100, MidpointRounding.AwayFromZero);

                                decimal RemainingPayment = payamount - insurer1ShareBeforeLimit < 0 ? 0 : payamount - insurer1ShareBeforeLimit;

                                // The supplementary share is first capped at what remains to be
                                // paid and then at its remaining credit, which it sets to 0 when
                                // reached.
                                if (Insurer2Share >= RemainingPayment)
                                    Insurer2Share = RemainingPayment;

                                if (admission2RemainingShareAmount.HasValue && Insurer2Share >= admission2RemainingShareAmount)
                                {
                                    Insurer2Share = (decimal)admission2RemainingShareAmount;
                                    admission2RemainingShareAmount = 0;
                                }

                                // The patient's payment is the total minus both capped shares,
                                // floored at 0. Example: 400,000 minus 200,000 and 60,000 leaves
                                // 140,000.
                                payTotalAmount = Math.Round(payamount - (Insurer1Share + Insurer2Share) < 0 ? 0 : payamount - (Insurer1Share + Insurer2Share), MidpointRounding.AwayFromZero);
                                us += Insurer1Share;
                                y += Insurer2Share;

                                item.TotalAmount = payamount;
                                item.Amount = amount;
                                // Zero amounts are stored as null. PatientAmount is insurer 1's
                                // tariff total minus insurer 1's granted share.
                                item.Insurer1Amount = isurer1TotalPrice != 0 ? isurer1TotalPrice : null;
                                item.Insurer1TotalAmount = Insurer1ShareAmount != 0 ? Insurer1ShareAmount : null;
                                item.Insurer1ShareAmount = Insurer1Share != 0 ? Insurer1Share : null;
                                item.Insurer1Percent = insurer1Percent;
                                item.PatientAmount = Insurer1ShareAmount - Insurer1Share;
                                item.Insurer2Amount = Insurer2Amount != 0 ? Insurer2Amount : null;
                                item.Insurer2TotalAmount = Insurer2ShareAmount != 0 ? Insurer2ShareAmount : null;
                                item.Insurer2ShareAmount = Insurer2Share != 0 ? Insurer2Share : null;
                                item.Insurer2Percent = insurer2Percent == 0 ? null : insurer2Percent;
                                item.InsurerHistoryDetailId1 = insurerHistoryDetailId1;
                                item.InsurerHistoryDetailId2 = insurerHistoryDetailId2 == 0 ? null : insurerHistoryDetailId2;
                                item.PayAmount = payTotalAmount;
                                item.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
                            }
                        }
                    }
                    // The admission takes the posted insurers and credits. Its percents are those
                    // of the last active event priced with a non-id-1 insurer, or 0 if no event
                    // reached that branch.
                    result.FirstOrDefault().Admission.InsurerID = vm.InsurerId1;
                    result.FirstOrDefault().Admission.Insurer1Percent = insurer1Percent;
                    result.FirstOrDefault().Admission.InsurerID2 = vm.InsurerId2;
                    result.FirstOrDefault().Admission.Insurer2Percent = insurer2Percent != 0 ? insurer2Percent : null;
                    result.FirstOrDefault().Admission.MaxCreditInsurer1 = vm.MaxCreditInsurer1;
                    result.FirstOrDefault().Admission.MaxCreditInsurer2 = vm.MaxCreditInsurer2;

                    // The last insurers are also written back to the patient when the patient's
                    // national code is the all-zero string.
                    if (result.FirstOrDefault()?.Admission.Patients.NationalCode == "0000000000")
                    {
                        var patient = await _context.Patients.FindAsync(result.FirstOrDefault()?.Admission.PatientID);
                        patient.LastInsurerId = vm.InsurerId1;
                        patient.LastInsurer2Id = vm.InsurerId2;
                        patient.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
                        await _context.UpdateAsync(patient);
                    }
                    if (result != null)
                    {
                        // All loaded events, inactive ones included, are saved together with the
                        // admission and patient changes in this one call.
                        _context.ServiceEvents.UpdateRange(result);
                        await _context.SaveChangesAsync();
                    }
                }
                else
                {
                    var admission = await _context.Admissions.FindAsync(vm.AdmissionId);
                    if (admission != null)
                    {
                        // A completed account keeps its insurers. Otherwise the posted insurers,
                        // percents and credits are copied to the admission with no price
                        // recomputation.
                        if (admission.AccountStatusType == AccountStatusType.Completed)
                        {
                            ModelState.AddModelError("", "این مراجعه تکمیل شده است . امکان تغییر بیمه وجود ندارد");
                            return View("_UpdateInsurerAndServiceEventPrice", vm);
                        }
                        admission.InsurerID = vm.InsurerId1;
                        admission.InsurerID2 = vm.InsurerId2;
                        admission.Insurer1Percent = vm.Insurer1Percent;
                        admission.MaxCreditInsurer1 = vm.MaxCreditInsurer1;
                        admission.Insurer2Percent = vm.Insurer2Percent;
                        admission.MaxCreditInsurer2 = vm.MaxCreditInsurer2;
                        await _context.UpdateAsync(admission);
                    }
                    return View("_UpdateInsurerAndServiceEventPrice", vm);
                }
            }
            else
            {
                // Only reached when validation failed. The main list offers Normal or All
                // insurers, and the supplementary list offers Secondary or All insurers.
                var insurers = await GetInsurersAsync();
                ViewData["InsurerID"] = new SelectList(insurers.Where(w => w.InsurerType == InsurerType.Normal || w.InsurerType == InsurerType.All), "Id", "InsurerName", vm.InsurerId1);
                ViewData["InsurerID2"] = new SelectList(insurers.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.All), "Id", "InsurerName", vm.InsurerId2);
            }

            return View("_UpdateInsurerAndServiceEventPrice", vm);
        }
    }
}

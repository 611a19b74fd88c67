/*
 * Builds unsaved ServiceEvent rows for a routine service request on an admission, pricing each
 * requested service from a price list fetched for the admission's first and second insurers.
 * vm.MasterServiceIds and vm.Qtys are parallel arrays read by the same index. If the price list
 * comes back null or empty, every service gets a zero-amount row. Otherwise each service's base
 * price, insurer tariffs, percentages and credit caps are resolved, and the total is split into an
 * insurer 1 share, an insurer 2 share and the patient's pay. The method also sets the controller
 * field _rasaServiceCode as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Entities.HIS;
using ViewModels.HIS;
using Common;
using ServiceEvent = Entities.HIS.ServiceEvent;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class BaseHisController : VELTEVEX.Controllers.BaseVELTEVEXController
{
    #region CreateServiceEventEntityList
    /// <summary>
    /// Returns one ServiceEvent per entry of vm.MasterServiceIds, in the same order, and does not
    /// save them.
    /// </summary>
    private async Task<List<ServiceEvent>> CreateServiceEventEntityList(RoutineServiceCreateViewmodel vm, AdmissionForServiceEventviewmodel admission)
    {
        var serviceEvent = new List<ServiceEvent>();
        decimal TempInsurer2Amount;
        var insurer1Percent = 0;
        var insurer2Percent = 0;
        var servieIds = vm.MasterServiceIds.ToList();
        // Divisor applied to every tariff below: an Even (زوج) visit halves the price, e.g. 150000
        // becomes 75000; any other visit type keeps the full price.
        var visitFamily = admission.VisitFamilyType == VisitFamilyType.Even ? 2 : 1;

        var priceList = await _serviceEvent.GetMasterServicePrice(servieIds, admission.InsurerId, admission.InsurerId2);

        if (priceList == null || !priceList.Any())
        {
            for (int index = 0; index < vm.MasterServiceIds.Length; index++)
            {
                // vm.Qtys must be at least as long as vm.MasterServiceIds, or this indexing
                // throws; the same holds in the priced loop below.
                long item = vm.MasterServiceIds[index];
                var se = new ServiceEvent
                {
                    AdmissionId = admission.AdmissionId,
                    Amount = 0,
                    TotalAmount = 0,
                    PatientAmount = 0,
                    PayAmount = 0,
                    MasterServiceId = item,
                    Qty = vm.Qtys[index]
                };
                serviceEvent.Add(se);
            }

            return serviceEvent;
        }

        // Taken only from the first price row for the whole request: its RasaServiceCode, else its
        // NationalCode, else null.
        _rasaServiceCode = priceList?.FirstOrDefault()?.RasaServiceCode ?? priceList?.FirstOrDefault()?.NationalCode;

        for (int index = 0; index < vm.MasterServiceIds.Length; index++)
        {
            long item = vm.MasterServiceIds[index];
            var qty = vm.Qtys[index];

            // Lookup pattern used for each tariff: the first row, in the order the price list
            // holds them, for this service and insurer id 1 whose ApplyDate is on or before the
            // visit date; no match yields 0 and a null history id.
            var azadPrice = priceList?.Where(w => w.MasterServiceId == item &&
                                 (w.InsurerId == 1 && w.ApplyDate <= admission.VisitDate))
                                 ?.FirstOrDefault()?.TotalAmount ?? 0;
            var insurerHistoryDetailId0 = priceList?.Where(w => w.MasterServiceId == item &&
                                            (w.InsurerId == 1 && w.ApplyDate <= admission.VisitDate))
                                            ?.FirstOrDefault()?.InsurerHistoryDetailId;
            // When no dated row fits, or the matching row's amount is 0, the row with the newest
            // ApplyDate is used even if it is dated after the visit.
            if (azadPrice == 0)
            {
                azadPrice = priceList?.Where(w => w.MasterServiceId == item &&
                                    (w.InsurerId == 1))?.OrderByDescending(o => o.ApplyDate)
                                    ?.FirstOrDefault()?.TotalAmount ?? 0;
                insurerHistoryDetailId0 = priceList?.Where(w => w.MasterServiceId == item &&
                                                    (w.InsurerId == 1))?.OrderByDescending(o => o.ApplyDate)
                                                    ?.FirstOrDefault()?.InsurerHistoryDetailId;
            }

            // Same two-step lookup for the admission's first insurer; its history detail id is
            // what gets stored as InsurerHistoryDetailId1 on priced rows.
            var ins1Price = priceList?.Where(w => w.MasterServiceId == item &&
                                  (w.InsurerId == admission.InsurerId && w.ApplyDate <= admission.VisitDate))
                                  ?.FirstOrDefault()?.TotalAmount ?? 0;
            var insurerHistoryDetailId1 = priceList?.Where(w => w.MasterServiceId == item &&
                                             (w.InsurerId == admission.InsurerId && w.ApplyDate <= admission.VisitDate))
                                             ?.FirstOrDefault()?.InsurerHistoryDetailId;
            if (ins1Price == 0)
            {
                ins1Price = priceList?.Where(w => w.MasterServiceId == item &&
                                      (w.InsurerId == admission.InsurerId))?.OrderByDescending(o => o.ApplyDate)
                                      ?.FirstOrDefault()?.TotalAmount ?? 0;
                insurerHistoryDetailId1 = priceList?.Where(w => w.MasterServiceId == item &&
                                                 (w.InsurerId == admission.InsurerId))?.OrderByDescending(o => o.ApplyDate)
                                                 ?.FirstOrDefault()?.InsurerHistoryDetailId;
            }
            // The insurer 2 tariff is looked up only when InsurerId2 is not 1; otherwise it stays
            // 0 and the history id stays null.
            var ins2Price = admission.InsurerId2 != 1 ? priceList?.Where(w => w.MasterServiceId == item &&
                                  (w.InsurerId == admission.InsurerId2 && w.ApplyDate <= admission.VisitDate))
                                  ?.FirstOrDefault()?.TotalAmount ?? 0 : 0;
            var insurerHistoryDetailId2 = admission.InsurerId2 != 1 ? priceList?.Where(w => w.MasterServiceId == item &&
                                             (w.InsurerId == admission.InsurerId2 && w.ApplyDate <= admission.VisitDate))
                                             ?.FirstOrDefault()?.InsurerHistoryDetailId : null;
            if (ins2Price == 0)
            {
                ins2Price = admission.InsurerId2 != 1 ? priceList?.Where(w => w.MasterServiceId == item &&
                                      (w.InsurerId == admission.InsurerId2))?.OrderByDescending(o => o.ApplyDate)
                                      ?.FirstOrDefault()?.TotalAmount ?? 0 : 0;
                insurerHistoryDetailId2 = admission.InsurerId2 != 1 ? priceList?.Where(w => w.MasterServiceId == item &&
                                                 (w.InsurerId == admission.InsurerId2))?.OrderByDescending(o => o.ApplyDate)
                                                 ?.FirstOrDefault()?.InsurerHistoryDetailId : null;
            }

            // HasDiffrence flags come from the first row for each insurer and this service,
            // without a date filter; a missing row counts as false.
            var ins1Diffrence = priceList?.Where(w => w.MasterServiceId == item &&
                                (w.InsurerId == admission.InsurerId))?.FirstOrDefault()?.HasDiffrence ?? false;
            var ins2Diffrence = priceList?.Where(w => w.MasterServiceId == item &&
                                (w.InsurerId == admission.InsurerId2))?.FirstOrDefault()?.HasDiffrence ?? false;

            decimal amountAzad, insuranceAmount1;

            // With both insurer ids equal to 1, the patient pays everything and no rounding is
            // applied, so 150001 with an Even visit stays 75000.5 per unit.
            if (admission.InsurerId == 1 && admission.InsurerId2 == 1)
            {
                amountAzad = azadPrice / visitFamily;
                var totalAmountAzad = amountAzad * qty;
                var seAzad = new ServiceEvent
                {
                    AdmissionId = vm.AdmissionId,
                    MasterServiceId = item,
                    Qty = qty,
                    Amount = amountAzad,
                    TotalAmount = totalAmountAzad,
                    PayAmount = totalAmountAzad,
                    PatientAmount = totalAmountAzad,
                    InsurerHistoryDetailId1 = insurerHistoryDetailId0
                };
                serviceEvent.Add(seAzad);
                continue;
            }

            // Picks the base unit price and the insurer 2 tariff: both flags set uses azadPrice
            // with ins2Price, only the first flag uses ins2Price for both, and any other case uses
            // ins1Price with no insurer 2 tariff.
            if (ins1Diffrence && ins2Diffrence)
            {
                amountAzad = azadPrice;
                TempInsurer2Amount = ins2Price;
            }
            else if (ins1Diffrence && !ins2Diffrence)
            {
                amountAzad = ins2Price;
                TempInsurer2Amount = ins2Price;
            }
            else
            {
                amountAzad = ins1Price;
                TempInsurer2Amount = 0;
            }
            // Rounded after the visit divisor, e.g. 150001 / 2 = 75000.5 becomes 75001.
            var amount = Math.Round(amountAzad / visitFamily, MidpointRounding.AwayFromZero);

            var totalAmount = amount * qty;

            // hasStar and insuranceBoxId are read from the first row for insurer 1 across all
            // services, not for this service; a missing box defaults to 1.
            var hasStar = priceList?.Where(w => w.InsurerId == admission.InsurerId)
                          ?.FirstOrDefault()?.HasStar ?? false;
            var insuranceBoxId = priceList?.Where(w => w.InsurerId == admission.InsurerId)
                                 ?.FirstOrDefault()?.InsuranceBoxId ?? 1;

            insuranceAmount1 = Math.Round(
                ins1Price / visitFamily, MidpointRounding.AwayFromZero);

            // A starred tariff zeroes the insurer 1 unit amount when the box id is 3, 4 or 5,
            // leaving the whole price outside insurer 1's base.
            if (hasStar)
            {
                insuranceAmount1 = (insuranceBoxId != 3 && insuranceBoxId != 4 && insuranceBoxId != 5) ? insuranceAmount1 : 0;
            }

            var isDiffrentInsurerPercent = priceList?.Where(w => w.InsurerId == admission.InsurerId)
                                           ?.FirstOrDefault()?.IsDiffrentInsurerPercent ?? false;

            // Insurer 1 percent comes from DiffrentInsurerPercent when the price row flags it;
            // otherwise it depends on the admission's insurer type.
            if (isDiffrentInsurerPercent)
            {
                insurer1Percent = priceList?.FirstOrDefault(w => w.InsurerId == admission.InsurerId)
                              ?.DiffrentInsurerPercent ?? 0;
            }
            else
            {
                if (admission.InsurerType1 == InsurerType.SocialInsurerPrice ||
                    admission.InsurerType1 == InsurerType.NoneInsurer)
                {
                    var defaultInsurerPercentage = priceList?.FirstOrDefault(f => f.InsurerId == admission.InsurerId)
                                                   ?.OutPatientPercentage ?? 0;
                    // Whichever way the comparison goes, the result equals
                    // admission.Insurer1Percent.
                    insurer1Percent = admission.Insurer1Percent != defaultInsurerPercentage
                                  ? admission.Insurer1Percent : defaultInsurerPercentage;
                }
                else
                {
                    insurer1Percent = priceList?.FirstOrDefault(w => w.InsurerId == admission.InsurerId)
                                  ?.OutPatientPercentage ?? 0;
                }
            }

            // e.g. a unit amount of 50000 with qty 2 gives 100000; at 70 percent the share below
            // is 70000.
            var insurerTotalAmount1 = admission.InsurerId == 1 ? 0m : insuranceAmount1 * qty;
            var insurerShareAmount1 = admission.InsurerId == 1 ? 0 :
                    Math.Round(insurerTotalAmount1 * insurer1Percent / 100, MidpointRounding.AwayFromZero);

            // The uncapped share is kept because insurer 2's base and the remainder below are
            // computed from it, not from the capped value.
            var temp_insurerShareAmount1 = insurerShareAmount1;

            if (admission.MaxCreditInsurer1 != null)
            {
                // e.g. a 70000 share with MaxCreditInsurer1 of 50000 is cut to 50000; the 20000
                // difference then falls to insurer 2 or the patient.
                insurerShareAmount1 = insurerShareAmount1 >= admission.MaxCreditInsurer1
                                  ? Convert.ToDecimal(admission.MaxCreditInsurer1) : insurerShareAmount1;
            }
            // The insurer 2 tariff gets the same visit divisor and rounding as the base price.
            TempInsurer2Amount = Math.Round(TempInsurer2Amount / visitFamily, MidpointRounding.AwayFromZero);
            var insurerTotalAmount2 = TempInsurer2Amount * qty;

            // The flag variable is reused here for insurer 2 and recomputed from its own price
            // row.
            isDiffrentInsurerPercent = priceList?.Where(w => w.InsurerId == admission.InsurerId2)
                                           ?.FirstOrDefault()?.IsDiffrentInsurerPercent ?? false;
            if (isDiffrentInsurerPercent)
            {
                insurer2Percent = priceList?.FirstOrDefault(w => w.InsurerId == admission.InsurerId2)
                              ?.DiffrentInsurerPercent ?? 0;
            }
            else
            {
                insurer2Percent = admission.Insurer2Percent;
            }

            // With an insurer 2 tariff, the base is what insurer 1 leaves: total 100000, uncapped
            // share 70000 and 90 percent give 27000; without one, the base is the insurer 2 total
            // amount. A negative result becomes 0 before rounding.
            var insurerShareAmount2 = ins2Price > 0
                ? Math.Round(
                    (totalAmount - temp_insurerShareAmount1) * insurer2Percent / 100 < 0 ? 0
                        : (totalAmount - temp_insurerShareAmount1) * insurer2Percent / 100,
                    MidpointRounding.AwayFromZero)
                : Math.Round(
                    insurerTotalAmount2 * insurer2Percent / 100 < 0 ? 0
                        : insurerTotalAmount2 * insurer2Percent / 100,
                    MidpointRounding.AwayFromZero);

            // Insurer 2 can never pay more than this remainder, e.g. 30000 in the example above,
            // floored at 0.
            var MandeBimeh2 = (totalAmount - temp_insurerShareAmount1) < 0 ? 0 : (totalAmount - temp_insurerShareAmount1);
            insurerShareAmount2 = insurerShareAmount2 >= MandeBimeh2 ? MandeBimeh2 : insurerShareAmount2;
            if (admission.MaxCreditInsurer2 > 0 || admission.MaxCreditInsurer2 != null)
            {
                insurerShareAmount2 =
                    insurerShareAmount2 >= admission.MaxCreditInsurer2 ? Convert.ToDecimal(admission.MaxCreditInsurer2)
                        : insurerShareAmount2;
            }

            // The patient pays what neither share covers, floored at 0: 100000 - (70000 + 27000) =
            // 3000.
            var payAmount = totalAmount - (insurerShareAmount1 + insurerShareAmount2) < 0 ? 0 : totalAmount - (insurerShareAmount1 + insurerShareAmount2);

            // A zero or negative total is rebuilt from the shares plus pay, so the stored total
            // matches the parts.
            if (totalAmount <= 0)
            {
                totalAmount = insurerShareAmount1 + insurerShareAmount2 + payAmount;
            }

            // Zero amounts are stored as null. The IsNotCoverd flags are false when the share is
            // zero and null otherwise. VisitFamilyType is recorded only for Even visits, and
            // providers are copied from the admission.
            var se = new ServiceEvent
            {
                AdmissionId = vm.AdmissionId,
                MasterServiceId = item,
                Qty = qty,
                VisitFamilyType = admission.VisitFamilyType == VisitFamilyType.Even ? VisitFamilyType.Even : null,
                IsNotCoverdByInsurer1 = insurerShareAmount1 == 0 ? false : null,
                IsNotCoverdByInsurer2 = insurerShareAmount2 == 0 ? false : null,
                Amount = amount,
                TotalAmount = totalAmount,

                Insurer1Amount = insuranceAmount1 == 0 ? null : insuranceAmount1,
                Insurer1TotalAmount = insurerTotalAmount1 == 0 ? null : insurerTotalAmount1,
                Insurer1ShareAmount = insurerShareAmount1 == 0 ? null : insurerShareAmount1,
                Insurer1Percent = insurer1Percent,
                PatientAmount = insurerTotalAmount1 - insurerShareAmount1,

                Insurer2Amount = TempInsurer2Amount == 0 ? null : TempInsurer2Amount,
                Insurer2TotalAmount = insurerTotalAmount2 == 0 ? null : insurerTotalAmount2,
                Insurer2ShareAmount = insurerShareAmount2 == 0 ? null : insurerShareAmount2,
                Insurer2Percent = insurer2Percent == 0 ? null : (int?)insurer2Percent,

                PayAmount = payAmount,
                InsurerHistoryDetailId1 = insurerHistoryDetailId1,
                InsurerHistoryDetailId2 = insurerHistoryDetailId2,
                ServiceEventProviders = admission.Providers
            };
            serviceEvent.Add(se);
        }
        return serviceEvent;
    }
    #endregion
}

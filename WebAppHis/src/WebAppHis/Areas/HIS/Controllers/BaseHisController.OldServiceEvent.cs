/*
 * Builds an unsaved ServiceEvent that prices one master service for an admission, using the tariff
 * rows `_serviceEvent.GetMasterServicePrice` returns for that service and the admission's two
 * insurers. For insurer 1, the first insurer and the second insurer, it picks a row effective on
 * the visit date and falls back to the newest row. The HasDiffrence flags decide the unit price,
 * which is divided for even visits and multiplied by Qty. The first insurer's share comes first,
 * then the second insurer's share on what remains, then caps, leaving the patient's pay. As a side
 * effect it also sets the `_rasaServiceCode` field.
 */
#region

using Entities.HIS;
using Service.HisRepository.Interfaces;
using ViewModels.HIS;

#endregion

namespace WebAppHis.Areas.HIS.Controllers;

public partial class BaseHisController : VELTEVEX.Controllers.BaseVELTEVEXController
{
    /// <summary>
    /// Mutates the caller's `vm`: InsurerId and InsurerId2 are overwritten from `admission` before
    /// any lookup.
    /// </summary>
    public async Task<ServiceEvent> CreateServiceEventEntity_Old(ServiceEventViewmodel vm,
        AdmissionForServiceEventviewmodel admission)
    {
        var serviceEvent = new ServiceEvent();
        var insurer2Amount = 0m;
        var insurer1Percent = 0;
        var insurer2Percent = 0;

        var servieIds = new List<long>();
        servieIds.Add(vm.MasterServiceId);
        serviceEvent.DentalDirection = vm.DentalDirection;
        serviceEvent.ToothNo = vm.ToothNo;
        serviceEvent.Qty = vm.Qty;
        serviceEvent.MasterServiceId = vm.MasterServiceId;
        serviceEvent.AdmissionId = admission.AdmissionId;
        var qty = vm.Qty;
        // Even (زوج) visits halve every unit price, e.g. 1005 / 2 = 502.5, which rounds to 503
        // where rounding is applied.
        var visitFamily = admission.VisitFamilyType == VisitFamilyType.Even ? 2 : 1;
        serviceEvent.VisitFamilyType = admission.VisitFamilyType == VisitFamilyType.Even
            ? VisitFamilyType.Even
            : null;

        // Later lookups (star, box, percentages) filter on `vm.InsurerId`/`vm.InsurerId2`, so
        // copying these first keeps them matched to the admission's insurers.
        vm.InsurerId = admission.InsurerId;
        vm.InsurerId2 = admission.InsurerId2;


        var priceList = await _serviceEvent.GetMasterServicePrice(servieIds, vm.InsurerId, vm.InsurerId2);
        // With no tariff rows, the event carries only zero amounts and the copied fields. Insurer
        // fields and providers stay unset.
        if (priceList == null || !priceList.Any())
        {
            serviceEvent.Amount = 0;
            serviceEvent.TotalAmount = 0;
            serviceEvent.PayAmount = 0;
            serviceEvent.PatientAmount = 0;
            return serviceEvent;
        }

        // Overwrites a shared controller field on every call with a value taken from the first
        // row. RasaServiceCode is preferred and NationalCode is used when it is null.
        _rasaServiceCode = priceList?.FirstOrDefault()?.RasaServiceCode ??
                           priceList?.FirstOrDefault()?.NationalCode;

        // "First" means list order among rows with ApplyDate on or before the visit date, not the
        // latest such row.
        var azadPrice = priceList
            ?.FirstOrDefault(f => f.InsurerId == 1 && f.ApplyDate <= admission.VisitDate)?.TotalAmount ?? 0;

        var insurerHistoryDetailId0 =
            priceList?.FirstOrDefault(f => f.InsurerId == 1 && f.ApplyDate <= admission.VisitDate)
                ?.InsurerHistoryDetailId;
        // A missing row and a real price of 0 both lead here. The newest row for insurer 1 is then
        // taken whatever its ApplyDate, so a price dated after the visit can be used.
        if (azadPrice == 0)
        {
            azadPrice = priceList
                ?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == 1)
                ?.TotalAmount ?? 0;
            insurerHistoryDetailId0 = priceList
                ?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == 1)
                ?.InsurerHistoryDetailId;
        }

        var ins1Price = priceList
            ?.FirstOrDefault(f => f.InsurerId == admission.InsurerId && f.ApplyDate <= admission.VisitDate)?.TotalAmount ?? 0;
        var insurerHistoryDetailId1 = priceList
            ?.FirstOrDefault(f => f.InsurerId == admission.InsurerId && f.ApplyDate <= admission.VisitDate)
            ?.InsurerHistoryDetailId;
        if (ins1Price == 0)
        {
            ins1Price = priceList
                ?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == admission.InsurerId)
                ?.TotalAmount ?? 0;
            insurerHistoryDetailId1 = priceList
                ?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == admission.InsurerId)
                ?.InsurerHistoryDetailId;
        }

        // When InsurerId2 is 1, the second insurer gets no price (0) and no detail id (null), both
        // here and in the fallback below.
        var ins2Price = admission.InsurerId2 != 1
            ? priceList
                ?.FirstOrDefault(f => f.InsurerId == admission.InsurerId2 && f.ApplyDate <= admission.VisitDate)
                ?.TotalAmount ?? 0
            : 0;

        var insurerHistoryDetailId2 = admission.InsurerId2 != 1
            ? priceList
                ?.FirstOrDefault(f => f.InsurerId == admission.InsurerId2 && f.ApplyDate <= admission.VisitDate)
                ?.InsurerHistoryDetailId
            : null;

        if (ins2Price == 0)
        {
            ins2Price = admission.InsurerId2 != 1
                ? priceList
                    ?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == admission.InsurerId2)
                    ?.TotalAmount ?? 0
                : 0;
            insurerHistoryDetailId2 = admission.InsurerId2 != 1
                ? priceList
                    ?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == admission.InsurerId2)
                    ?.InsurerHistoryDetailId
                : null;
        }

        // HasDiffrence is read from the first row of each insurer, with no date filter.
        var ins1Diffrence = priceList
            ?.FirstOrDefault(f => f.InsurerId == admission.InsurerId)?.HasDiffrence ?? false;

        var ins2Diffrence = priceList
            ?.FirstOrDefault(f => f.InsurerId == admission.InsurerId2)?.HasDiffrence ?? false;


        decimal amount;
        decimal totalAmount;

        // With both insurers equal to 1, the whole total is the patient's. The division here is
        // not rounded, unlike the insured path below.
        if (admission.InsurerId == 1 && admission.InsurerId2 == 1)
        {
            amount = azadPrice / visitFamily;
            totalAmount = amount * qty;

            serviceEvent.Amount = amount;
            serviceEvent.TotalAmount = totalAmount;
            serviceEvent.PayAmount = totalAmount;
            serviceEvent.PatientAmount = totalAmount;
            serviceEvent.InsurerHistoryDetailId1 = insurerHistoryDetailId0;
            return serviceEvent;
        }


        // If both flags are set, the unit price is the insurer-1 price and the second insurer's
        // base is ins2Price. If only the first flag is set, both use ins2Price. Otherwise,
        // including when only the second flag is set, the unit price is ins1Price and the second
        // insurer has no separate base.
        if (ins1Diffrence && ins2Diffrence)
        {
            amount = azadPrice;
            insurer2Amount = ins2Price;
        }
        else if (ins1Diffrence && !ins2Diffrence)
        {
            amount = ins2Price;
            insurer2Amount = ins2Price;
        }
        else
        {
            amount = ins1Price;
            insurer2Amount = 0;
        }

        amount = Math.Round(amount / visitFamily, MidpointRounding.AwayFromZero);
        totalAmount = amount * qty;


        // Star and box come from the first insurer's first row. Box defaults to 1 when no row
        // exists.
        var hasStar = priceList
            ?.FirstOrDefault(w => w.InsurerId == vm.InsurerId)?.HasStar ?? false;

        var insuranceBoxId =
            priceList?.FirstOrDefault(w => w.InsurerId == vm.InsurerId)?.InsuranceBoxId ?? 1;


        // The first insurer's own rounded unit tariff, which may differ from `amount`. It is
        // zeroed for starred services in boxes 3, 4 or 5.
        var insurer1Amount = Math.Round(ins1Price / visitFamily, MidpointRounding.AwayFromZero);
        if (hasStar)
        {
            if (insuranceBoxId == 3 || insuranceBoxId == 4 || insuranceBoxId == 5)
                insurer1Amount = 0;
        }

        // Precedence: the row's DiffrentInsurerPercent when flagged, then the admission's percent
        // for social-price or no-insurer types, otherwise OutPatientPercentage. The middle ternary
        // returns admission.Insurer1Percent in both arms.
        if (priceList
            ?.FirstOrDefault(w => w.InsurerId == vm.InsurerId)?.IsDiffrentInsurerPercent ?? false)
            insurer1Percent = priceList.FirstOrDefault(w => w.InsurerId == vm.InsurerId)?.DiffrentInsurerPercent ?? 0;
        else if (admission.InsurerType1 == InsurerType.SocialInsurerPrice || admission.InsurerType1 == InsurerType.NoneInsurer)
        {
            var defaultInsurerPercentage =
                priceList?.FirstOrDefault(f => f.InsurerId == vm.InsurerId)?.OutPatientPercentage ?? 0;
            insurer1Percent = admission.Insurer1Percent != defaultInsurerPercentage
                ? admission.Insurer1Percent
                : defaultInsurerPercentage;
        }
        else
            insurer1Percent = priceList?.FirstOrDefault(w => w.InsurerId == vm.InsurerId)?.OutPatientPercentage ?? 0;

        var insurer1TotalAmount = admission.InsurerId == 1 ? 0 : insurer1Amount * qty;
        // Example: insurer1Amount 1000, qty 2 and 70% give a total of 2000 and a share of 1400.
        var insurer1ShareAmount = admission.InsurerId == 1
            ? 0
            : Math.Round(insurer1TotalAmount * insurer1Percent / 100, MidpointRounding.AwayFromZero);

        // The uncapped share is kept so that the second insurer's base and remainder below
        // subtract it even after the cap lowers the first share.
        var temp_insurer1ShareAmount = insurer1ShareAmount;

        // The cap applies once the share reaches MaxCreditInsurer1.
        if (admission.MaxCreditInsurer1 != null && insurer1ShareAmount >= admission.MaxCreditInsurer1)
            insurer1ShareAmount = Convert.ToDecimal(admission.MaxCreditInsurer1);

        insurer2Amount = Math.Round(insurer2Amount / visitFamily, MidpointRounding.AwayFromZero);
        var insurer2TotalAmount = insurer2Amount * qty;

        if (priceList
            ?.FirstOrDefault(w => w.InsurerId == vm.InsurerId2)?.IsDiffrentInsurerPercent ?? false)
            insurer2Percent = priceList.FirstOrDefault(w => w.InsurerId == vm.InsurerId2)?.DiffrentInsurerPercent ?? 0;
        else
            insurer2Percent = admission.Insurer2Percent;

        // When ins2Price > 0, the percent applies to totalAmount minus the uncapped first share,
        // floored at 0. Example: (2000 − 1400) × 50% = 300. Otherwise insurer2Amount is 0 in every
        // branch, so the second arm yields 0.
        var insurer2ShareAmount = ins2Price > 0
            ? Math.Round((totalAmount - temp_insurer1ShareAmount) * insurer2Percent / 100 < 0
                ? 0
                : (totalAmount - temp_insurer1ShareAmount) * insurer2Percent / 100, MidpointRounding.AwayFromZero)
            : Math.Round(insurer2TotalAmount * insurer2Percent / 100 < 0
                ? 0
                : insurer2TotalAmount * insurer2Percent / 100, MidpointRounding.AwayFromZero);

        // The second share can never exceed what is left after the first insurer's uncapped share,
        // 600 in the example.
        var naKhaleshBimeh2 =
            totalAmount - temp_insurer1ShareAmount < 0 ? 0 : totalAmount - temp_insurer1ShareAmount;
        insurer2ShareAmount = insurer2ShareAmount >= naKhaleshBimeh2 ? naKhaleshBimeh2 : insurer2ShareAmount;

        // The second share is then clipped to MaxCreditInsurer2 when it reaches it.
        if ((admission.MaxCreditInsurer2 != null || admission.MaxCreditInsurer2 > 0) &&
            insurer2ShareAmount >= admission.MaxCreditInsurer2)
            insurer2ShareAmount = Convert.ToDecimal(admission.MaxCreditInsurer2);


        // The patient pays the remainder after both capped shares, floored at 0. Example: 2000 −
        // (1400 + 300) = 300.
        var payAmount = totalAmount - (insurer1ShareAmount + insurer2ShareAmount) < 0
            ? 0
            : totalAmount - (insurer1ShareAmount + insurer2ShareAmount);


        // A zero or negative total is rebuilt from the shares and pay, so the stored total stays
        // consistent with them.
        if (totalAmount <= 0)
        {
            totalAmount = insurer1ShareAmount + insurer2ShareAmount + payAmount;
        }

        // The flag is false when that insurer pays nothing and null when it pays something.
        serviceEvent.IsNotCoverdByInsurer1 = insurer1ShareAmount != 0 ? null : false;
        serviceEvent.IsNotCoverdByInsurer2 = insurer2ShareAmount != 0 ? null : false;
        serviceEvent.Amount = amount;
        serviceEvent.TotalAmount = totalAmount;

        // Zero amounts are stored as null. Insurer1Percent is the exception and is stored as is.
        serviceEvent.Insurer1Amount = insurer1Amount == 0 ? null : insurer1Amount;
        serviceEvent.Insurer1TotalAmount = insurer1TotalAmount == 0 ? null : insurer1TotalAmount;
        serviceEvent.Insurer1ShareAmount = insurer1ShareAmount == 0 ? null : insurer1ShareAmount;
        serviceEvent.Insurer1Percent = insurer1Percent;
        // This is the first insurer's total minus its capped share, not PayAmount. In the example
        // it is 2000 − 1400 = 600, while PayAmount is 300.
        serviceEvent.PatientAmount = insurer1TotalAmount - insurer1ShareAmount;

        serviceEvent.Insurer2Amount = insurer2Amount == 0 ? null : insurer2Amount;
        serviceEvent.Insurer2TotalAmount = insurer2TotalAmount == 0 ? null : insurer2TotalAmount;
        serviceEvent.Insurer2ShareAmount = insurer2ShareAmount == 0 ? null : insurer2ShareAmount;
        serviceEvent.Insurer2Percent = insurer2Percent == 0 ? null : insurer2Percent;

        serviceEvent.PayAmount = payAmount;
        serviceEvent.InsurerHistoryDetailId1 = insurerHistoryDetailId1;
        serviceEvent.InsurerHistoryDetailId2 = insurerHistoryDetailId2;
        // Assigns the admission's Providers collection to the event.
        serviceEvent.ServiceEventProviders = admission.Providers;

        return serviceEvent;
    }

}

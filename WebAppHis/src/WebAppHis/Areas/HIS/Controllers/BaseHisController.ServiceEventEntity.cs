/*
 * Builds an unsaved ServiceEvent for one master service in an admission and splits its price
 * between up to two insurers and the patient. It copies the service fields from the view model,
 * then fetches the service's price rows through _serviceEvent.GetMasterServicePrice and picks a
 * price for each insurer by the visit date. From those prices it derives the unit and total
 * amounts, each insurer's percent and capped share, and the pay amount that is left. As side
 * effects it overwrites vm.InsurerId and vm.InsurerId2 with the admission's insurers, and once
 * rows are found it sets the shared _rasaServiceCode field.
 */
using Microsoft.AspNetCore.Mvc;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class BaseHisController : WebAppHis.Areas.VELTEVEX.Controllers.BaseVELTEVEXController
{
    /// <summary>
    /// Nothing is saved here. When the lookup returns no price rows, the entity comes back with
    /// Amount, TotalAmount, PayAmount and PatientAmount set to 0.
    /// </summary>
    public async Task<Entities.HIS.ServiceEvent> CreateServiceEventEntity(ServiceEventViewmodel vm, AdmissionForServiceEventviewmodel admission)
    {

      Entities.HIS.ServiceEvent serviceEvent = new Entities.HIS.ServiceEvent();

      decimal insurer2Amount = default;
      int insurer1Percent = 0;
      int insurer2Percent = 0;
      // The price lookup takes a list, but only this one master service is passed to it.
      List<long> servieIds = new List<long>() { vm.MasterServiceId };

      serviceEvent.DentalDirection = vm.DentalDirection;
      serviceEvent.ToothNo = vm.ToothNo;
      serviceEvent.Qty = vm.Qty;
      serviceEvent.MasterServiceId = vm.MasterServiceId;
      serviceEvent.AdmissionId = admission.AdmissionId;

      decimal qty = vm.Qty;
      // An Even (زوج) visit halves every unit price. For example, 10,001 / 2 gives 5,000.5, which
      // rounds away from zero to 5,001.
      int visitFamily = admission.VisitFamilyType == Entities.HIS.VisitFamilyType.Even ? 2 : 1;
      // Stored as Even or null, never any other value.
      serviceEvent.VisitFamilyType = admission.VisitFamilyType == Entities.HIS.VisitFamilyType.Even ? Entities.HIS.VisitFamilyType.Even : null;

      // The later star, box and percent lookups read vm.InsurerId and vm.InsurerId2, so their
      // results depend on these assignments happening before the lookup.
      vm.InsurerId = admission.InsurerId;
      vm.InsurerId2 = admission.InsurerId2;
      var priceList = await _serviceEvent.GetMasterServicePrice(servieIds, vm.InsurerId, vm.InsurerId2);

      if (priceList == null || !priceList.Any())
      {
        serviceEvent.Amount = 0;
        serviceEvent.TotalAmount = 0;
        serviceEvent.PayAmount = 0;
        serviceEvent.PatientAmount = 0;
        return serviceEvent;
      }
      // rasa servciecodeh

      _rasaServiceCode = priceList?.FirstOrDefault()?.RasaServiceCode ?? priceList?.FirstOrDefault()?.NationalCode;

      // Each insurer's price comes from the first row for that insurer whose ApplyDate is on or
      // before the visit date, in the order the rows arrive. Its history detail id is taken from
      // the same row.
      decimal azadPrice = priceList?.FirstOrDefault(f => f.InsurerId== 1 && f.ApplyDate <= admission.VisitDate)?.TotalAmount ?? 0;
      int? insurerHistoryDetailId0 = priceList?.FirstOrDefault(f => f.InsurerId== 1 && f.ApplyDate <= admission.VisitDate)?.InsurerHistoryDetailId;
      // A price of 0, whether from no dated match or from a row whose TotalAmount is 0, falls back
      // to that insurer's row with the latest ApplyDate, even one after the visit. The history
      // detail id is replaced along with it.
      if (azadPrice == 0)
      {
        azadPrice = priceList?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == 1)?.TotalAmount ?? 0;
        insurerHistoryDetailId0 = priceList?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId== 1)?.InsurerHistoryDetailId;
      }
      decimal ins1Price = priceList?.FirstOrDefault(f => f.InsurerId == admission.InsurerId && f.ApplyDate <= admission.VisitDate)?.TotalAmount ?? 0;
      int? insurerHistoryDetailId1 = priceList?.FirstOrDefault(f => f.InsurerId == admission.InsurerId && f.ApplyDate <= admission.VisitDate)?.InsurerHistoryDetailId;
      if (ins1Price == 0)
      {
        ins1Price = priceList?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == admission.InsurerId)?.TotalAmount ?? 0;
        insurerHistoryDetailId1 = priceList?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == admission.InsurerId)?.InsurerHistoryDetailId;
      }

      // When the second insurer is id 1, its price stays 0 and its history detail id stays null,
      // including in the fallback.
      decimal ins2Price = admission.InsurerId2 != 1 ? (priceList?.FirstOrDefault(f => f.InsurerId == admission.InsurerId2 && f.ApplyDate <= admission.VisitDate)?.TotalAmount ?? 0) : 0;
      int? insurerHistoryDetailId2 = admission.InsurerId2 != 1 ? priceList?.FirstOrDefault(f => f.InsurerId == admission.InsurerId2 && f.ApplyDate <= admission.VisitDate)?.InsurerHistoryDetailId : null;
      if (ins2Price == 0)
      {
        ins2Price = admission.InsurerId2 != 1 ? (priceList?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == admission.InsurerId2)?.TotalAmount ?? 0) : 0;
        insurerHistoryDetailId2 = admission.InsurerId2 != 1 ? priceList?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == admission.InsurerId2)?.InsurerHistoryDetailId : null;
      }


      // The HasDiffrence flags come from each insurer's first row, regardless of ApplyDate.
      bool ins1Diffrence = priceList?.FirstOrDefault(f => f.InsurerId == admission.InsurerId)?.HasDiffrence ?? false;
      bool ins2Diffrence = priceList?.FirstOrDefault(f => f.InsurerId== admission.InsurerId2)?.HasDiffrence ?? false;

      decimal amount = 0, totalAmount = 0;

      // When both insurers are id 1, the patient pays the whole id-1 price and no insurer fields
      // are filled. This division is not rounded, so an Even visit at 10,001 keeps 5,000.5.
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

      // The two HasDiffrence flags choose the unit price. If both are set, the id-1 price is used;
      // if only the first is set, the second insurer's price; in every other case, the first
      // insurer's price. insurer2Amount holds the second insurer's price except in that last case,
      // where it is 0.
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

      // For example, a first-insurer price of 10,000 on an odd visit with a quantity of 3 gives an
      // amount of 10,000 and a totalAmount of 30,000.
      amount = Math.Round(amount / visitFamily, MidpointRounding.AwayFromZero);
      totalAmount = amount * qty;

      bool hasStar = priceList?.FirstOrDefault(w => w.InsurerId == vm.InsurerId)?.HasStar ?? false;
      int insuranceBoxId = priceList?.FirstOrDefault(w => w.InsurerId == vm.InsurerId)?.InsuranceBoxId ?? 1;
      // insurer1Amount always starts from the first insurer's own price, even when amount came
      // from another price. For star rows in boxes 3, 4 or 5 it is zeroed, which also makes
      // insurer 1's total and share 0. A missing row counts as box 1.
      decimal insurer1Amount = Math.Round(ins1Price / visitFamily, MidpointRounding.AwayFromZero);
      if (hasStar)
      {
        if (insuranceBoxId == 3 || insuranceBoxId == 4 || insuranceBoxId == 5)
          insurer1Amount = 0;
      }

      // A row flagged IsDiffrentInsurerPercent sets the percent. For the social-price and
      // no-insurer types the ternary resolves to admission.Insurer1Percent. Otherwise the row's
      // OutPatientPercentage is used, or 0 if the row is missing.
      if (priceList?.FirstOrDefault(w => w.InsurerId == vm.InsurerId)?.IsDiffrentInsurerPercent ?? false)
      {
        insurer1Percent = priceList?.FirstOrDefault(w => w.InsurerId == vm.InsurerId)?.DiffrentInsurerPercent ?? 0;
      }
      else if (admission.InsurerType1 == Entities.HIS.InsurerType.SocialInsurerPrice || admission.InsurerType1 == Entities.HIS.InsurerType.NoneInsurer)
      {
        int defaultInsurerPercentage = priceList?.FirstOrDefault(w => w.InsurerId == vm.InsurerId)?.OutPatientPercentage ?? 0;
        insurer1Percent = admission.Insurer1Percent != defaultInsurerPercentage ? admission.Insurer1Percent : defaultInsurerPercentage;
      }
      else
      {
        insurer1Percent = priceList?.FirstOrDefault(w => w.InsurerId == vm.InsurerId)?.OutPatientPercentage ?? 0;
      }

      decimal insurer1TotalAmount = admission.InsurerId == 1 ? 0 : insurer1Amount * qty;
      // With the example total of 30,000 at 70%, the share is 21,000. If MaxCreditInsurer1 is
      // 15,000, the share is capped to 15,000.
      decimal insurer1ShareAmount = admission.InsurerId == 1 ? 0 : Math.Round(insurer1TotalAmount * insurer1Percent / 100, MidpointRounding.AwayFromZero);
      // The uncapped share is kept so that insurer 2's base and ceiling are measured against the
      // full first-insurer share, not the capped one.
      decimal temp_insurer1ShareAmount = insurer1ShareAmount;
      if (admission.MaxCreditInsurer1 != null)
      {
        if (insurer1ShareAmount >= admission.MaxCreditInsurer1)
          insurer1ShareAmount = Convert.ToDecimal(admission.MaxCreditInsurer1);
      }

      insurer2Amount = Math.Round(insurer2Amount / visitFamily, MidpointRounding.AwayFromZero);
      decimal insurer2TotalAmount = insurer2Amount * qty;


      if (priceList?.FirstOrDefault(w => w.InsurerId == vm.InsurerId2)?.IsDiffrentInsurerPercent ?? false)
      {
        insurer2Percent = priceList?.FirstOrDefault(w => w.InsurerId == vm.InsurerId2)?.DiffrentInsurerPercent ?? 0;
      }
      else
      {
        insurer2Percent = admission.Insurer2Percent;
      }

      decimal insurer2ShareAmount;

      // With a positive second-insurer price, insurer 2 pays its percent of what remains after
      // insurer 1's uncapped share; otherwise it pays its percent of its own total. Negative
      // results become 0. In the example, 90% of (30,000 − 21,000) gives 8,100.
      if (ins2Price > 0)
        insurer2ShareAmount = Math.Round((totalAmount - temp_insurer1ShareAmount) * insurer2Percent / 100 < 0 ? 0 : (totalAmount - temp_insurer1ShareAmount) * insurer2Percent / 100, MidpointRounding.AwayFromZero);
      else
        insurer2ShareAmount = Math.Round(insurer2TotalAmount * insurer2Percent / 100 < 0 ? 0 : insurer2TotalAmount * insurer2Percent / 100, MidpointRounding.AwayFromZero);


      // The remainder after insurer 1's uncapped share, floored at 0, is a ceiling on insurer 2's
      // share. In the example that remainder is 9,000, so 8,100 stands.
      decimal naKhaleshBimeh2 = totalAmount - temp_insurer1ShareAmount < 0 ? 0 : (totalAmount - temp_insurer1ShareAmount);
      insurer2ShareAmount = (insurer2ShareAmount >= naKhaleshBimeh2) ? naKhaleshBimeh2 : insurer2ShareAmount;

      // Any MaxCreditInsurer2 that is not null caps the share, and a value of 0 brings the share
      // down to 0.
      if (admission.MaxCreditInsurer2 != null || (admission.MaxCreditInsurer2 > 0))
      {
        if (insurer2ShareAmount >= admission.MaxCreditInsurer2)
          insurer2ShareAmount = Convert.ToDecimal(admission.MaxCreditInsurer2);
      }


      // In the example, 30,000 − (21,000 + 8,100) gives 900. With insurer 1 capped at 15,000 it is
      // 6,900 instead, so the cap moves the difference onto the pay amount.
      decimal payAmount = (totalAmount - (insurer1ShareAmount + insurer2ShareAmount)) < 0 ? 0 : (totalAmount - (insurer1ShareAmount + insurer2ShareAmount));

      // A total of zero or less is rebuilt from the two shares and the pay amount.
      if (totalAmount <= 0)
      {
        totalAmount = insurer1ShareAmount + insurer2ShareAmount + payAmount;
      }

      // Each flag is false when that insurer's share is 0, and null otherwise.
      serviceEvent.IsNotCoverdByInsurer1 = (insurer1ShareAmount != 0) ? null : false;
      serviceEvent.IsNotCoverdByInsurer2 = (insurer2ShareAmount != 0) ? null : false;

      serviceEvent.Amount = amount;
      serviceEvent.TotalAmount = totalAmount;
      // Zero amounts are stored as null. Insurer1Percent is the exception and is stored even when
      // it is 0.
      serviceEvent.Insurer1Amount = (insurer1Amount != 0) ? insurer1Amount : null;
      serviceEvent.Insurer1TotalAmount = (insurer1TotalAmount != 0) ? insurer1TotalAmount : null;
      serviceEvent.Insurer1ShareAmount = (insurer1ShareAmount != 0) ? insurer1ShareAmount : null;
      serviceEvent.Insurer1Percent = insurer1Percent;
      // PatientAmount is insurer 1's total minus its capped share, without regard to insurer 2 or
      // PayAmount. In the example it is 30,000 − 21,000 = 9,000.
      serviceEvent.PatientAmount = insurer1TotalAmount - insurer1ShareAmount;
      serviceEvent.Insurer2Amount = (insurer2Amount != 0) ? insurer2Amount : null;
      serviceEvent.Insurer2TotalAmount = (insurer2TotalAmount != 0) ? insurer2TotalAmount : null;
      serviceEvent.Insurer2ShareAmount = (insurer2ShareAmount != 0) ? insurer2ShareAmount : null;
      serviceEvent.Insurer2Percent = (insurer2Percent != 0) ? insurer2Percent : null;
      serviceEvent.PayAmount = payAmount;
      serviceEvent.InsurerHistoryDetailId1 = insurerHistoryDetailId1;
      serviceEvent.InsurerHistoryDetailId2 = insurerHistoryDetailId2;

      // The providers are attached only on this full-pricing path. The early returns above leave
      // them unset.
      serviceEvent.ServiceEventProviders = admission.Providers;

      return serviceEvent;

    }
}

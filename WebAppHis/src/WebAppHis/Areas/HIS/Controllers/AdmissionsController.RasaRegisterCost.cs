/*
 * Registers an admission's service costs with the Rasa insurance web service and returns the
 * outcome as a JSON string. It loads the admission's active service events, checks the parent
 * location's insurer links and the first event's Rasa service code, then asks Rasa for coverage.
 * On a usable coverage reply it recomputes each event's insurer and patient amounts, may request
 * an introduction letter, and sends the totals to RasaRegisterCost. Coverage must come first,
 * because its reply supplies the session code, credentials and contract number that the later
 * calls reuse. Any path that reaches the end saves the admission and its events.
 */
using System.Text.Json;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.HealthCareServices;
using ViewModels.HealthCareServiceViewModels;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionsController : BaseHisController
{
    #region عملیات سرویس رسا

    /// <summary>
    /// Every outcome is returned as a serialized RegisterCostService. On early returns the first
    /// argument is a step code ("0" to "7", or empty). On the final return it is the claim number.
    /// </summary>
    [HttpPost]
    public async Task<string> RegisterCostService(long id)
    {
        // These defaults stand unless registration succeeds, so the final return reports 0, an
        // empty message and no claim when nothing set them.
        int succeed = 0;
        string message = "";
        string claimNumber = "";
        // Returns before any database access when no admission id is given.
        if (id == 0)
        {
            ModelState.AddModelError("", "داده های مراجعه معتبر نیستند");
            return JsonSerializer.Serialize(new RegisterCostService("0", "داده های مراجعه معتبر نیستند", succeed));
        }

        // The includes load everything read later: patient national code, admission reason, both
        // insurers, doctors and the master service's Rasa code. Ordering by InsertDate makes
        // FirstOrDefault the earliest event, and that event's service code stands for the whole
        // request.
        var serviceEvents = await _context.ServiceEvents
            .Where(w => w.AdmissionId == id)
            .Include(i => i.Admission).ThenInclude(t => t.Insurers)
            .Include(i => i.Admission).ThenInclude(t => t.Insurers2)
            .Include(i => i.Admission).ThenInclude(t => t.Doctors)
            .Include(i => i.MasterService)
            .Include(i => i.Admission.Patients)
            .Include(i => i.Admission.AdmissionReason)
            .Where(w => w.IsActive == true)
            .Where(w => w.Admission.IsActive == true)
            .OrderBy(o => o.InsertDate).ToListAsync();

        // Gives code "1" when the admission has no active events or is itself inactive.
        if (!serviceEvents.Any())
        {
            ModelState.AddModelError("", "داده های مراجعه معتبر نیستند / خدمتی برای ثبت موجود نیست");
            return JsonSerializer.Serialize(new RegisterCostService("1", "داده های مراجعه معتبر نیستند / خدمتی برای ثبت موجود نیست", succeed));
        }

        // The parent location id is read once here and reused for the insurer links and the
        // base-location lookup.
        int plid = GetParentLocationIdFromSession();


        // Keeps only links at this parent location for either of the admission's two insurer ids.
        // Every event shares one admission, so the first event stands for all of them.
        var insurers = await _context.InsurersLocations
            .Where(w => w.LocationId == plid)
            .Where(w => w.InsurerId == serviceEvents.FirstOrDefault().Admission.InsurerID
                        || w.InsurerId == serviceEvents.FirstOrDefault().Admission.InsurerID2
            )
            .Include(i => i.Insurers)
            .ToListAsync();
        if (!insurers.Any())
        {
            ModelState.AddModelError("", "خطا در خواندن اطلاعات پذیرش بیمار. مجددا ویرایش انجام دهید.");
            return JsonSerializer.Serialize(new RegisterCostService("2", "خطا در خواندن اطلاعات پذیرش بیمار. مجددا ویرایش انجام دهید", succeed));
        }

        // Only the earliest event's master service is checked for a Rasa code.
        string masterServiceRasaCode = serviceEvents.FirstOrDefault().MasterService.RasaServiceCode;
        if (string.IsNullOrEmpty(masterServiceRasaCode))
        {
            ModelState.AddModelError("", "کد رسا برای خدمت ثبت نشده است");
            return JsonSerializer.Serialize(new RegisterCostService("", "کد رسا برای خدمت ثبت نشده است", succeed));
        }

        Admission admission = serviceEvents.FirstOrDefault().Admission;
        // Matches each insurer slot of the admission to its location link. A slot without a link
        // stays null, and the null-conditional checks below treat it as inactive.
        var insuranceLocation = insurers?.FirstOrDefault(w => w.Insurers.Id == admission.InsurerID);
        var insuranceLocation2 = insurers?.FirstOrDefault(w => w.Insurers.Id == admission.InsurerID2);

        // Rasa is used when at least one slot's link has its web service active and its insurer
        // typed as Rasa. Otherwise code "7" is returned.
        if ((insuranceLocation?.WebServiceIsActive == true && insuranceLocation?.Insurers?.InsuranceWebServiceType == InsuranceWebServiceType.Rasa)
            || (insuranceLocation2?.WebServiceIsActive == true && insuranceLocation2?.Insurers?.InsuranceWebServiceType == InsuranceWebServiceType.Rasa)
        )
        {
            // A missing insurer id is sent as 1. Amounts are summed over all events and truncated
            // to long. The request type is Iran when either link has InsurerId 3, and Day
            // otherwise.
            HealthCareWebServicesViewmodel healthCareWebServiceViewmodel = new()
            {
                NationalCode = admission.Patients.NationalCode,
                ParentLocationId = GetParentLocationIdFromSession(),
                InsurerId1 = admission.InsurerID ?? 1,
                InsurerId2 = admission.InsurerID2 ?? 1,
                RasaServiceCode = masterServiceRasaCode,
                RegisterationNo = await GetDoctorRegistrationNo(admission.LocationID, admission.DoctorID),
                TotalAmount = (long)serviceEvents.Sum(c => c.TotalAmount),
                FranchiseAmount = (long)serviceEvents.Sum(c => c.FranchiseAmount ?? 0),
                FirstCoverAmount = (long)serviceEvents.Sum(c => c.Insurer1ShareAmount ?? 0),
                InsuredAmount = (long)serviceEvents.Sum(c => c.PayAmount),
                CoveredAmount = (long)serviceEvents.Sum(c => c.Insurer2ShareAmount ?? 0),
                ServiceEvents = serviceEvents,
                RasaInsurerRequestType = insuranceLocation?.InsurerId == 3 || insuranceLocation2?.InsurerId == 3 ? RasaInsurerRequestType.Iran : RasaInsurerRequestType.Day,
            };
            // Its reply supplies the session code, credentials, contract number and first
            // insurance code used by the letter and registration calls.
            WebServiceResult resedritem = await _healthCare.RasaGetCoverage(healthCareWebServiceViewmodel);

            if (resedritem != null)
            {
                // A remaining coverage of -1 is treated as covering the whole total.
                decimal regionInsurencecover = resedritem.CoverageRemainedAmount == -1 ? serviceEvents.Sum(c => c.TotalAmount) : resedritem.CoverageRemainedAmount;

                // Example: FranchisePercent 30 gives insurePercent 70. On a total of 1,000,000 the
                // share is 700,000 and patientPayeAmount is 300,000.
                int insurePercent = 100 - resedritem.FranchisePercent;
                decimal regionInsurencecoverPercentageShare =
                    (serviceEvents.Sum(c => c.TotalAmount) * insurePercent) / 100;
                decimal patientPayeAmount = serviceEvents.Sum(c => c.TotalAmount) - regionInsurencecoverPercentageShare;

                // TotalAmount is never changed in the loops below, so this sum remains the events'
                // total throughout.
                decimal always = serviceEvents.Sum(c => c.TotalAmount);

                // Written whenever a coverage reply arrives, even if it is not a success.
                admission.InsuranceSystemSectionComment =
                    $" Rasa : {resedritem.ContractStatus} : {resedritem.PolicyStartDate} + {resedritem.PolicyEndDate} بیمه شده اصلی : {resedritem.MainInsuredNationalCode}";
                // A failed reply or zero remaining coverage goes to the reset branch. A success
                // where neither slot holds insurer 3 skips recalculation but still registers.
                if (resedritem.IsSuccess && regionInsurencecover != 0)
                {
                    // Only the first matching slot is recalculated. If InsurerID is 3, the
                    // InsurerID2 branch is not entered.
                    if (admission.InsurerID == 3)
                    {
                        admission.Insurer1Percent = insurePercent;
                        admission.InsuranceSerialNo = resedritem.ContractNumber;
                        // Full coverage. Example: an item of 200,000 at 70% gets a share of
                        // 140,000, a franchise of 60,000 and a pay amount of 60,000.
                        if (regionInsurencecover >= always)
                            foreach (var item in serviceEvents)
                            {
                                item.Insurer1Percent = insurePercent;
                                item.Insurer1ShareAmount = item.TotalAmount * insurePercent / 100;
                                item.FranchiseAmount = item.TotalAmount * resedritem.FranchisePercent / 100;
                                item.PayAmount = item.TotalAmount - (item.Insurer1ShareAmount ?? 0);
                            }
                        else
                        {
                            // Cover below the total scales every item by the same ratio. Example:
                            // a cover of 500,000 over 1,000,000 gives 0.5, so an item of 200,000
                            // gets a share of 100,000. For a positive cover, the ratio lies
                            // between 0 and 1 and the int cast stores 0 as the percent.
                            decimal max100 = always == 0 ? 0 : regionInsurencecover / always;

                            foreach (var item in serviceEvents)
                            {
                                item.Insurer1Percent = (int)max100;
                                item.Insurer1ShareAmount = (item.TotalAmount * max100);
                                item.FranchiseAmount = (item.TotalAmount * resedritem.FranchisePercent / 100);
                                item.PayAmount = item.TotalAmount - (item.Insurer1ShareAmount ?? 0);
                            }
                        }
                    }
                    else if (admission.InsurerID2 == 3)
                    {
                        admission.Insurer2Percent = insurePercent;
                        admission.InsuranceSerialNo2 = resedritem.ContractNumber;


                        if (regionInsurencecover >= always)
                            foreach (var item in serviceEvents)
                            {
                                item.Insurer2Percent = insurePercent;
                                item.FranchiseAmount = item.TotalAmount * resedritem.FranchisePercent / 100;
                                // Example: total 200,000, franchise 60,000, first share 150,000.
                                // The first share exceeds the franchise, so the result is 140,000
                                // − (150,000 − 60,000) = 50,000 and the pay amount is 0. A null
                                // amount makes the comparison false, so the second formula is used
                                // with the nulls counted as 0.
                                decimal deductibleamountvalue =
                                    (item.Insurer1ShareAmount <= item.FranchiseAmount)
                                        ? (item.FranchiseAmount - item.Insurer1ShareAmount ?? 0)
                                        : ((item.TotalAmount * insurePercent / 100) - ((item.Insurer1ShareAmount ?? 0) - (item.FranchiseAmount ?? 0)));

                                item.Insurer2ShareAmount = deductibleamountvalue;
                                decimal remainingAmount = item.TotalAmount - (item.Insurer1ShareAmount ?? 0) - (item.Insurer2ShareAmount ?? 0);
                                item.PayAmount = remainingAmount <= 0 ? 0 : remainingAmount;
                            }
                        else
                        {
                            decimal max100 = always == 0 ? 0 : regionInsurencecover / always;

                            foreach (var item in serviceEvents)
                            {
                                item.Insurer2Percent = (int)max100;

                                // max100 is a 0–1 ratio here, so the franchise is the part of
                                // the total outside the covered ratio.
                                item.FranchiseAmount = (item.TotalAmount * ((1 - max100)));

                                // patientPayeAmount is 0 when the franchise percent is 0 or the
                                // total is 0. In that case the second insurer takes everything the
                                // first did not, and a null first share makes this result null.
                                if (patientPayeAmount == 0)
                                {
                                    item.Insurer2ShareAmount = item.TotalAmount - item.Insurer1ShareAmount;
                                }
                                else
                                {
                                    // Each event receives its proportional part of the share for all
                                    // events, limited by the remaining coverage.
                                    item.Insurer2ShareAmount = always == 0 ? 0 : Math.Min(regionInsurencecoverPercentageShare, regionInsurencecover) * item.TotalAmount / always;
                                }

                                // A negative remainder is clamped so the patient never pays below
                                // 0.
                                decimal remainingAmount = item.TotalAmount - (item.Insurer1ShareAmount ?? 0) - (item.Insurer2ShareAmount ?? 0);
                                item.PayAmount = remainingAmount <= 0 ? 0 : remainingAmount;
                            }
                        }
                    }


                    // The parent location must exist before registration. Otherwise code "3" is
                    // returned, and none of the recalculated amounts are saved.
                    Locations? baseLocation = await _context.Locations.FirstOrDefaultAsync(f => f.Id == plid);

                    if (baseLocation == null)
                    {
                        return JsonSerializer.Serialize(new RegisterCostService("3", "معرفی نامه صادر نشده است. امکان ادامه فرآیند وجود ندارد", succeed));
                    }

                    // The introduction letter is requested only for locations whose
                    // RasaLocationCode is "54".
                    if (baseLocation.RasaLocationCode == "54")
                    {
                        // A missing admission reason, or one under 10 characters, is replaced by a
                        // fixed phrase.
                        HealthCareWebServiceViewModel WebServiceInsuranceIntruductionLetter = new()
                        {
                            NationalCode = admission.Patients.NationalCode,
                            RegisterationNo = healthCareWebServiceViewmodel.RegisterationNo,
                            SessionCode = resedritem.sessionCode,
                            ContractNumber = resedritem.ContractNumber,
                            HospitalizationCause =
                                (!string.IsNullOrEmpty(admission.AdmissionReason.ReasonName) &&
                                 admission.AdmissionReason.ReasonName.Length >= 10)
                                    ? admission.AdmissionReason.ReasonName
                                    : " نیاز به دریافت خدمات درمانی ",
                            RasaServiceTypeId = RasaServiceTypeId.InPatient,
                            UserName = resedritem.UserName,
                            Password = resedritem.Password,
                            EconomicCode = resedritem.EconomicCode
                        };

                        WebServiceResult? introLetterResponse =
                            await _healthCare.RasaGetIntruductionLetter(WebServiceInsuranceIntruductionLetter);

                        // Stops with code "4" only when a letter reply comes back unsuccessful. A
                        // null reply lets registration continue.
                        if (WebServiceInsuranceIntruductionLetter is null || (introLetterResponse is not null && !introLetterResponse.IsSuccess))
                        {
                            return JsonSerializer.Serialize(new RegisterCostService("4", "برای مراکز خدمات بالینی سرویس رسا تعریف نشده است", succeed));
                        }

                    }

                    // Credentials, session and contract come from the coverage reply. The amounts
                    // are resummed because the loops above changed them.
                    healthCareWebServiceViewmodel.UserName = resedritem.UserName;
                    healthCareWebServiceViewmodel.EconomicCode = resedritem.EconomicCode;
                    healthCareWebServiceViewmodel.Password = resedritem.Password;
                    healthCareWebServiceViewmodel.SessionCode = resedritem.sessionCode;
                    healthCareWebServiceViewmodel.TotalAmount = (long)always;
                    healthCareWebServiceViewmodel.FranchiseAmount = (long)serviceEvents.Sum(c => c.FranchiseAmount ?? 0);
                    // When insurer 3 is in the first slot, its share is reported as the covered
                    // amount and the first cover is sent as 0.
                    healthCareWebServiceViewmodel.FirstCoverAmount = admission.InsurerID == 3 ? 0 : (long)serviceEvents.Sum(c => c.Insurer1ShareAmount ?? 0);
                    healthCareWebServiceViewmodel.InsuredAmount = (long)serviceEvents.Sum(c => c.PayAmount);
                    healthCareWebServiceViewmodel.CoveredAmount = admission.InsurerID == 3 ? (long)serviceEvents.Sum(c => c.Insurer1ShareAmount ?? 0) : (long)serviceEvents.Sum(c => c.Insurer2ShareAmount ?? 0);
                    healthCareWebServiceViewmodel.ServiceEvents = serviceEvents;
                    healthCareWebServiceViewmodel.ContractNumber = resedritem.ContractNumber;
                    healthCareWebServiceViewmodel.FirstInsuranceCode = resedritem.FirstInsuranceCode;


                    // A null result leaves the message empty and succeed at 0, yet the
                    // recalculated amounts are still saved below.
                    WebServiceResult resedritemRegisterCost = await _healthCare.RasaRegisterCost(healthCareWebServiceViewmodel);

                    if (resedritemRegisterCost is not null)
                    {
                        if (resedritemRegisterCost.IsSuccess)
                        {
                            message = $" ثبت رسا انجام شد {resedritemRegisterCost.ClaimNumber}";

                            // The claim number goes to the first slot when the admission's first
                            // insurer is typed Rasa, and to the second slot otherwise.
                            if (admission.Insurers.InsuranceWebServiceType == InsuranceWebServiceType.Rasa)
                                admission.Insurer1ClaimNumber = resedritemRegisterCost.ClaimNumber;
                            else
                                admission.Insurer2ClaimNumber = resedritemRegisterCost.ClaimNumber;

                            claimNumber = resedritemRegisterCost.ClaimNumber;
                            succeed = 1;
                        }
                        else
                        {
                            message = resedritemRegisterCost.Error;
                        }
                    }
                }
                else
                {
                    // Captured before the ids are overwritten just below.
                    bool rasaWasPrimary = admission.InsurerID == 3;
                    // Insurer 3 in the first slot resets both slots to 1. Insurer 3 only in the
                    // second slot resets just that slot.
                    if (admission.InsurerID == 3)
                    {
                        admission.InsurerID = 1;
                        admission.InsurerID2 = 1;
                    }
                    else if (admission.InsurerID2 == 3)
                    {
                        admission.InsurerID2 = 1;
                    }

                    message = resedritem.Error;

                    succeed = 0;

                    foreach (var item in serviceEvents)
                    {
                        // This checks whether insurer 3 was primary before the reset above,
                        // and clears the first insurer's amounts in that case.
                        item.Insurer1Percent = rasaWasPrimary ? 0 : item.Insurer1Percent;
                        item.Insurer1Amount = rasaWasPrimary ? null : item.Insurer1Amount;
                        item.Insurer1TotalAmount = rasaWasPrimary ? null : item.Insurer1TotalAmount;
                        item.Insurer1ShareAmount = rasaWasPrimary ? null : item.Insurer1ShareAmount;
                        item.PatientAmount = rasaWasPrimary ? null : item.PatientAmount;

                        item.Insurer2Amount = null;
                        item.Insurer2TotalAmount = null;
                        item.Insurer2ShareAmount = null;
                        item.Insurer2Percent = null;
                        // When insurer 3 was primary, its share was just cleared, so the patient
                        // pays the full total.
                        item.PayAmount = (item.TotalAmount - (item.Insurer1ShareAmount ?? 0));
                        item.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
                    }
                }
            }
            else
            {
                // A null coverage reply returns code "6" without saving anything.
                return JsonSerializer.Serialize(new RegisterCostService("6", "ثبت انجام نشد", 0));
            }
        }
        else
        {
            ModelState.AddModelError("", "وب سرویس رسا فعال / یا در دسترس نیست");
            return JsonSerializer.Serialize(new RegisterCostService("7", " سرویس رسا فعال / یا در دسترس نیست", 0));
        }

        // Reached after a successful or failed registration and after the reset branch, so the
        // recalculated or cleared amounts are persisted in each case.
        admission.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
        _context.Update(admission);
        _context.UpdateRange(serviceEvents);
        await _context.SaveChangesAsync();
        return JsonSerializer.Serialize(new RegisterCostService(claimNumber, message, succeed));
    }

    #endregion


}

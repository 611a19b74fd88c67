using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Service.HisRepository.Interfaces;

namespace WebAppHis.ViewComponents;

/// <summary>
/// An admission's account: what its services cost the patient, what was paid (less refunds), the
/// discounts and the balance (IBillingAccountRepository.GetSumBillingAccountByAdmissionId).
/// AdmissionsController.ReloadBillingAccount shows it.
/// </summary>
[Authorize]
[ViewComponent(Name = "BillingAccountViewComponent")]
public class BillingAccountViewComponent : ViewComponent
{
    private readonly IBillingAccountRepository _billingAccount;

    public BillingAccountViewComponent(IBillingAccountRepository billingAccount)
    {
        _billingAccount = billingAccount;
    }

    public async Task<IViewComponentResult> InvokeAsync(long admissionid)
    {
        var model = await _billingAccount.GetSumBillingAccountByAdmissionId(admissionid);
        return View(model);
    }
}

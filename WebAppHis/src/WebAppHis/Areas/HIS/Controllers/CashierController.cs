/*
 * Runs the cash desk of a location: the debtor list, a payment form per admission, and saving a
 * payment taken in cash or on a card terminal. Every action first uses CashWard to check that
 * thisLid is an accessible child location whose setting has the cash reception type; otherwise it
 * redirects or returns 404. The payment POST checks the amount against the balance from the
 * billing repository. For a card payment it asks the terminal repository to charge the selected
 * device, and SavePayment runs only for an approved card answer or a cash payment. PaymentForm
 * then re-renders the form with the account totals and the parent location's active devices.
 */
using System.ComponentModel;
using Common.Attributes;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using SamanKish.Repository;
using Service.Contracts;
using Service.HealthCareServices;
using Service.HisRepository.Interfaces;
using ViewModels.HIS;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.Settings;

namespace WebAppHis.Areas.HIS.Controllers;

/// <summary>
/// The cash desk of a ward of type صندوق: the centre's debtors, and a payment of an admission in
/// cash or on one of the centre's POS terminals (Saman PC-POS), stored as the admission's
/// BillingAccount income row with its Cash row.
/// </summary>
[Area("HIS")]
[DisplayName("مدیریت بیماران|صندوق")]
public class CashierController : BaseHisController
{
    /// <summary>
    /// Holds the same context the base controller receives, and is used here for the device and
    /// payment queries.
    /// </summary>
    private readonly PortalDbContext _context;
    private readonly IBillingAccountRepository _billingAccount;
    private readonly ISamankishRepository _samanKish;

    public CashierController(IApplicationUserManager userManager, PortalDbContext context, IInsurerRepository insurer,
        IDoctorsRepository doctors, IExpertProviderServiceRepository provider, IHealthCareWebServices healthCare,
        Services.Contracts.ISecurityTrimmingService security, ILogger<BaseHisController> logger, ISmsSender smsSender,
        IServiceEventRepository serviceEvent, IBillingAccountRepository billingAccount, ISamankishRepository samanKish)
        : base(userManager, context, insurer, doctors, provider, healthCare, security, logger, smsSender, serviceEvent)
    {
        _context = context;
        _billingAccount = billingAccount;
        _samanKish = samanKish;
    }

    [HttpGet]
    [DisplayName("+ صندوق")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Reception(int thisLid)
    {
        // The debtor list comes from GetIndebted for the session's parent location, with 100 as
        // its second argument. It reaches the IndexPublic1 view inside TableFieldsViewModel,
        // together with the route's area and controller names.
        var cashWard = await CashWard(thisLid);
        if (cashWard == null)
            return RedirectToAction("Index", "WorkTable",
                new { area = "UserPanel", message = "بخش صندوق تعریف نشده و یا دسترسی شما خوانده نشده است" });
        var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "صندوق", thisLid, cashWard.LocationName)
        {
            FieldObject = await _billingAccount.GetIndebted(GetParentLocationIdFromSession(), 100)
        };
        return View("IndexPublic1");
    }

    [HttpGet]
    [AjaxOnly]
    [DisplayName("دریافت از بیمار")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> CreateBillingAccountFromAdmissionForm(long admissionId, int thisLid)
    {
        // The form opens with PaidAmounts set to the full remaining balance (Mandeh). A missing
        // account or a location that is not a cash ward gives 404.
        var account = await _billingAccount.GetSumBillingAccountByAdmissionId(admissionId);
        if (account == null || await CashWard(thisLid) == null)
            return NotFound();
        return await PaymentForm(new CashierViewmodel { AdmissionId = admissionId, LocationId = thisLid, PaidAmounts = account.Mandeh }, account);
    }

    /// <summary>
    /// Takes PaidAmounts (above 0, at most the balance) for the admission at the cash ward
    /// LocationId. A card payment is stored only when the terminal's answer is approved
    /// (response code 00); otherwise the answer is shown and nothing is stored.
    /// </summary>
    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> CreateBillingAccountFromAdmissionForm(CashierViewmodel viewmodel)
    {
        var account = await _billingAccount.GetSumBillingAccountByAdmissionId(viewmodel.AdmissionId);
        if (account == null || await CashWard(viewmodel.LocationId) == null)
            return NotFound();
        // This amount rule runs only when binding has already passed. PaidAmounts must be above 0
        // and at most Mandeh: with a balance of 500000, any amount from 1 to 500000 is accepted,
        // while 0 and 500001 are rejected.
        if (ModelState.IsValid && (viewmodel.PaidAmounts <= 0 || viewmodel.PaidAmounts > account.Mandeh))
            ModelState.AddModelError(nameof(viewmodel.PaidAmounts), "مبلغ دریافتی باید بیشتر از صفر و حداکثر برابر مانده حساب باشد");
        if (ModelState.IsValid && viewmodel.PaymentType == PaymentType.POS)
        {
            var plid = GetParentLocationIdFromSession();
            // The chosen device must belong to the parent location and be active. Otherwise no
            // terminal call is made and a model error is added.
            var device = await _context.CashPaymentDevices.AsNoTracking()
                .FirstOrDefaultAsync(w => w.Id == viewmodel.PCPosId && w.LocationId == plid && w.IsActive);
            // The amount is sent as text formatted with "0": a whole number without decimals or
            // group separators. The admission id, the device's terminal id and the account
            // holder's name go with it.
            var answer = device == null ? null
                : await _samanKish.StartPaymentAsync(viewmodel.PaidAmounts.ToString("0"), viewmodel.AdmissionId, device.TerminalId, account.FullName);
            // For the error text, the terminal's response description is preferred, then the
            // call's error description, then a fixed message.
            if (answer?.IsSuccess == true && answer.Data?.ResponseCode == "00")
                await SavePayment(viewmodel, account, answer.Data);
            else
                ModelState.AddModelError("", device == null ? "کارتخوان انتخاب نشده است"
                    : "پرداخت با کارتخوان انجام نشد: " + (answer?.Data?.ResponseDescription ?? answer?.ErrorDescription ?? "پاسخی از کارتخوان نیامد"));
        }
        else if (ModelState.IsValid)
            await SavePayment(viewmodel, account, null);
        // After a successful save the account is reloaded, so the form shows the new balance. On
        // any error the old totals are shown along with the submitted values.
        if (ModelState.IsValid)
        {
            TempData["notification"] = OperationSuccess;
            account = await _billingAccount.GetSumBillingAccountByAdmissionId(viewmodel.AdmissionId);
        }
        return await PaymentForm(viewmodel, account);
    }

    /// <summary>The ward's settings when it is a cash ward the user may use, else null.</summary>
    private async Task<LocationSetting> CashWard(int thisLid)
    {
        // GetCurrentLocationSetting is called only when GetHasAccessChildLocations returns a
        // value, so a location the user cannot access yields null.
        var location = await GetHasAccessChildLocations(thisLid) == null ? null : await GetCurrentLocationSetting(thisLid);
        return location?.LocationReceptionType == LocationReceptionType.Cash ? location : null;
    }

    /// <summary>
    /// Copies the account's name, national code, paid and discount totals and balance onto the view
    /// model, overwriting any posted values. It also lists the parent location's active devices,
    /// with the posted PCPosId preselected.
    /// </summary>
    private async Task<IActionResult> PaymentForm(CashierViewmodel viewmodel, CashierDiscountViewmodel account)
    {
        (viewmodel.FullName, viewmodel.NationalCode, viewmodel.PayAmounts, viewmodel.DiscountAmounts, viewmodel.Mandeh) =
            (account.FullName, account.NationalCode, account.PayAmounts, account.DiscountAmounts, account.Mandeh);
        var plid = GetParentLocationIdFromSession();
        ViewBag.PCPosId = new SelectList(await _context.CashPaymentDevices.AsNoTracking().Where(w => w.LocationId == plid && w.IsActive).ToListAsync(),
            nameof(CashPaymentDevice.Id), nameof(CashPaymentDevice.Title), viewmodel.PCPosId);
        return View("_CreateBillingAccount", viewmodel);
    }

    /// <summary>
    /// The Cash row of the payment (its type, the cash ward, the terminal's answer when by card),
    /// then the admission's BillingAccount income row pointing at it (CashId), which the balance
    /// and the cash reports read.
    /// </summary>
    private async Task SavePayment(CashierViewmodel viewmodel, CashierDiscountViewmodel account, SamanKish.Model.Data pos)
    {
        // The transaction spans both SaveChanges calls. If anything fails before the commit,
        // disposing the uncommitted transaction rolls back, so neither the Cash row nor the
        // BillingAccount row remains.
        await using var transaction = await _context.Database.BeginTransactionAsync();
        var cash = new Cash
        {
            Amount = viewmodel.PaidAmounts, CashOperationType = CashOperationType.Income, PaymentType = pos == null ? PaymentType.Cash : PaymentType.POS,
            LocationId = viewmodel.LocationId, TerminalID = pos?.TerminalID, ResNum = pos?.ResNum, RefrenceData = pos?.RRN
        };
        // Only a card payment gets a CashPaymentDetails row, which copies the terminal's full
        // answer. A cash payment has none.
        if (pos != null)
            cash.CashPaymentDetails = [new CashPaymentDetails
            {
                AdmissionId = viewmodel.AdmissionId, NationalCode = account.NationalCode, LocationId = viewmodel.LocationId, Identifier = pos.Identifier,
                TerminalID = pos.TerminalID, TransactionType = pos.TransactionType, AccountType = pos.AccountType, CreateOn = pos.CreateOn,
                CreateBy = pos.CreateBy, ResponseCode = pos.ResponseCode, ResponseDescription = pos.ResponseDescription, TraceNumber = pos.TraceNumber,
                ResNum = pos.ResNum, RRN = pos.RRN, State = pos.State, StateDescription = pos.StateDescription, Amount = pos.Amount,
                AffectiveAmount = pos.AffectiveAmount, PosAppVersion = pos.PosAppVersion, PosProtocolVersion = pos.PosProtocolVersion,
                CardHashNumber = pos.CardHashNumber, CardMaskNumber = pos.CardMaskNumber
            }];
        await _context.AddAsync(cash);
        // Cash is saved first so that cash.Id is filled in before it is copied into CashId. The
        // second save then inserts the billing row through the navigation property.
        await _context.SaveChangesAsync();
        cash.BillingAccounts = new BillingAccount
        {
            AdmissionId = viewmodel.AdmissionId, Amount = viewmodel.PaidAmounts, CashOperationType = CashOperationType.Income, CashId = cash.Id
        };
        await _context.SaveChangesAsync();
        await transaction.CommitAsync();
    }
}

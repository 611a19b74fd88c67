/*
 * Lets a user store their IHIO credentials and OTP flag and drives the IHIO counterparty login
 * handshake, plus a set of test actions that call IIhioRepository and IRasaApi and return the raw
 * results as JSON or serialized strings. The POST LoginToIhio picks its work from the label of the
 * clicked submit button: one label requests a counterparty session, one completes it with an OTP
 * and one saves credentials. Every branch ends by redirecting to the Admin area's User Profile
 * page with a message in the query string. Saving writes through PortalDbContext and evicts the
 * cached entry keyed "UserSessionService_" plus the user id.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Xml.Linq;
using Common;
using Common.Utilities;
using Data;
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Service.Contracts;
using Service.HealthCareServices;
using Service.HisRepository.Interfaces;
using Service.IhioService;
using Service.IhioService.IHIO_hrx;
using Service.IhioService.IHIO_hrx.Base;
using Service.RasaApi;
using ViewModels.Identity.Manage;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HIS.Controllers;

[Area("HIS")]
[DisplayName("مدیریت بیماران|تست سرویسهای خارجی")]
public class IhioController : BaseHisController
{
    /// <summary>
    /// Repository through which every IHIO call in this controller goes; the controller itself
    /// never talks to the service directly.
    /// </summary>
    private readonly IIhioRepository _ihio;
    private readonly PortalDbContext _context;
    private readonly IMemoryCache _cache;
    private readonly IRasaApi _rasaApi;

    public IhioController(IApplicationUserManager userManager,
        PortalDbContext context, IInsurerRepository insurer,
        IDoctorsRepository doctors, IExpertProviderServiceRepository provider,
        IHealthCareWebServices healthCare, Services.Contracts.ISecurityTrimmingService security,
        IIhioRepository ihio, IMemoryCache cache, ILogger<IhioController> logger,
        ISmsSender smsSender, IServiceEventRepository serviceEvent,
        IRasaApi rasaApi) : base(userManager, context, insurer,
        doctors, provider, healthCare, security, logger, smsSender, serviceEvent)
    {
        this._ihio = ihio;
        this._context = context;
        this._cache = cache;
        this._rasaApi = rasaApi;
    }


    public IActionResult Index()
    {
        // Only area and controller are passed on; the view model also carries the "_ihio" key, and
        // IndexPublic1 reads the result from ViewBag.
        var area = this.ControllerContext.RouteData.Values["area"]?.ToString();
        var controller = this.ControllerContext.RouteData.Values["controller"]?.ToString();
        var action = this.ControllerContext.RouteData.Values["action"]?.ToString();
        TableFieldsViewModel vm = new TableFieldsViewModel(area, controller, "تست سرویسهای خارجی", 0, "", "", "_ihio", "");
        ViewBag.TableFieldsViewModel = vm;
        return View("IndexPublic1");
    }


    /// <summary>
    /// GET counterpart of the form post: it forwards the user id and any message straight to the
    /// profile page.
    /// </summary>
    public IActionResult LoginToIhio(string userId, string msg = "")
    {
        return RedirectToAction("Profile", "User", new { area = "Admin", id = userId, msg = msg });
    }

    [HttpPost]
    public async Task<IActionResult> LoginToIhio(UserIhioReturnOtpViewmodel vm, string submitButton)
    {
        // A label that matches none of the cases falls through to the final redirect.
        switch (submitButton)
        {
            case "درخواست":
                var cpartyInfo = await _ihio.GetCPartySession();
                // A resCode of 1 counts as success; a null response also lands in the else branch,
                // where the message becomes null.
                if (cpartyInfo?.resCode == 1)
                {
                    // With two-step enabled, the service's own message is shown to the user;
                    // otherwise a fixed notice replaces it.
                    if (cpartyInfo?.info.isTwoStep == true)
                    {
                        return RedirectToAction("Profile", "User",
                            new
                            {
                                area = "Admin", id = vm.Id,
                                msg = cpartyInfo.resMessage
                            });
                    }

                    return RedirectToAction("Profile", "User",
                        new
                        {
                            area = "Admin", id = vm.Id,
                            msg = "احراز هویت دو مرحله ای برای شما فعال نیست"
                        });
                }
                else
                {
                    return RedirectToAction("Profile", "User",
                        new
                        {
                            area = "Admin", id = vm.Id,
                            msg = cpartyInfo?.resMessage
                        });
                }

            case "ورود":
                // Sends the OTP typed on the profile form; the message joins code and text, so a
                // result of code 1 shows as "1 : text" and a null result shows as " : ".
                var result1 = await _ihio.GetCpartySessionOtp(vm.ReturnOtp);

                return RedirectToAction("Profile", "User",
                    new
                    {
                        area = "Admin", id = vm.Id,
                        msg = $"{result1?.resCode} : {result1?.resMessage}"
                    });
            case "ذخیره":

                // Both fields are required, and either being empty stops the save before any
                // database work.
                if (vm.IhioPassword.IsNullOrEmpty() ||
                    vm.IhioUserName.IsNullOrEmpty())
                {
                    ModelState.AddModelError("", "نام کاربری و کلمه عبور نمیتواند خالی باشد");

                    return RedirectToAction("Profile", "User",
                        new
                        {
                            area = "Admin",
                            id = vm.Id,
                            msg = "نام کاربری و کلمه عبور نمیتواند خالی باشد"
                        });
                }

                // The Include is needed so an existing settings row is seen; without it the
                // navigation would read null and a second row would be inserted.
                var user = await _context.Users.Include(i => i.AdditionalUserSetting)
                    .FirstOrDefaultAsync(f => f.Id == vm.Id);
                if (user == null) return NotFound();
                if (user.AdditionalUserSetting == null)
                {
                    // The new settings row takes the user's id as its own Id as well as its
                    // UserId, so there is one row per user.
                    var additionalUserSetting = new AdditionalUserSetting()
                    {
                        Id = vm.Id,
                        UserId = user.Id,
                        IhioPassword = vm.IhioPassword,
                        IhioUserName = vm.IhioUserName,
                        IsOtp = vm.IhioIsOtp
                    };
                    await _context.AddAsync(additionalUserSetting);
                    await _context.SaveChangesAsync();
                }
                else
                {
                    user.AdditionalUserSetting.IhioUserName = vm.IhioUserName;
                    user.AdditionalUserSetting.IhioPassword = vm.IhioPassword;
                    user.AdditionalUserSetting.IsOtp = vm.IhioIsOtp;
                    // The cached entry for this user is evicted so that stale credentials are not
                    // served from the cache.
                    _cache.Remove("UserSessionService_" + vm.Id);

                    await _context.UpdateAsync(user);
                }

                return RedirectToAction("Profile", "User",
                    new { area = "Admin", id = vm.Id, msg = "ذخیره انجام شد" });
        }

        // Reached only when the button label matched no case; it redirects with the same message
        // as a successful save.
        return RedirectToAction("Profile", "User",
            new { area = "Admin", id = vm.Id, msg = "ذخیره انجام شد" });
    }

    

    #region Test

    /// <summary>
    /// Test endpoint: a null reply from the repository is reported as resCode 0 with a
    /// connection-failure message instead of throwing.
    /// </summary>
    public async Task<string> RequestIhioOtpCode()
    {
        var cpartyInfo = await _ihio.GetCPartySession();
        if (cpartyInfo == null)
            return JsonSerializer.Serialize(new CPartyResponse
            {
                resCode = 0,
                resMessage = "عدم ارتباط با سرویس سلامت"
            });
        return JsonSerializer.Serialize(new CPartyResponse
        {
            resCode = cpartyInfo.resCode,
            resMessage = cpartyInfo.resMessage
        });
    }

    /// <summary>
    /// Same null handling as RequestIhioOtpCode, but completes the session with the supplied OTP.
    /// </summary>
    public async Task<string> LoginIhioWithOtpCode(string otp)
    {
        var cpartyInfo = await _ihio.GetCpartySessionOtp(otp);
        if (cpartyInfo == null)
            return JsonSerializer.Serialize(new CPartyResponse
            {
                resCode = 0,
                resMessage = "عدم ارتباط با سرویس سلامت"
            });
        return JsonSerializer.Serialize(new CPartyResponse
        {
            resCode = cpartyInfo.resCode,
            resMessage = cpartyInfo.resMessage
        });
    }

    [HttpGet]
    [DisplayName(" تولید توکن جدید")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<string> RemoveIhioToken()
    {
        // Passes true to GetToken; only resCode and resMessage are returned to the caller, never
        // the token value. This is the only test action guarded by the DynamicPermission policy.
        var token = await _ihio.GetToken(true);
        return JsonSerializer.Serialize(new CPartyResponse
        {
            resCode = token.resCode,
            resMessage = token.resMessage,
        });
    }

    public class IhioTest
    {
        [DisplayName("کد ملی")]
        public string NationalCode { get; set; }
    }

    public async Task<IActionResult> Ident()
    {
        
        var model = await _ihio.GetCpartyIdentification();
        
        return Json(model);
    }

    public async Task<IActionResult> Sub(string id)
    {
        // Calls SubscriptionReview with fixed test arguments: the reading-patient-information
        // type, an empty string, 1 and a fixed code, for the national code given as id.
        var model = await _ihio.SubscriptionReview(id, ComonEnums.IhioServiceOrDrugType.ReadingPatientInformation, "", 1, "9000900003");
        return Json(model);
    }
    public async Task<IActionResult> Citizen(string id)
    {
        var cpi = await _ihio.GetCpartyIdentification();
        // Chains two calls: the token and the session id from the identification step open a
        // citizen session for id. The null-forgiving operators mean a missing TokenResponse or
        // session is not checked here.
        var model = await _ihio.CitizenSessionOpenHRX(cpi.TokenResponse.info.token!, cpi.cpartySessionId!, id);
        return Json(model);
    }
    public async Task<IActionResult> Inq(string id)
    {

        // Returns the repository's patient inquiry result for id unchanged, as JSON.
        var model = await _ihio.InquiryPatient(id);
        return Json(model);
    }
    public async Task<IActionResult> SubPartner()
    {
        var model = await _ihio.FetchSubPartner();
        return Json(model);
    }
    public async Task<IActionResult> FetchCparty(string id)
    {
        var model = await _ihio.FetchCparty(id);
        return Json(model);
    }
    public async Task<IActionResult> RasaToken(CancellationToken cancellationToken = default)
    {
        // Requests a token with fixed client credentials and returns the token object itself as
        // JSON.
        var token = await _rasaApi.CreateToken("sample_client", "YOUR_PASSWORD_HERE", cancellationToken);

        var t = JsonSerializer.Serialize(token);

        return Json(token);
    }

    #endregion
}

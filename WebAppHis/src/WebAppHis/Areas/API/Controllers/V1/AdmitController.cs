/*
 * Exposes version 1 JSON endpoints for admission lookups under api/v1/Admit/{action}, each
 * requiring the DynamicPermission JWT policy in addition to [Authorize]. Billing-account queries
 * go to the billing repository, and location lists come from the user manager. The user manager's
 * location lookup also acts as a gate before the debtor query runs. Missing or zero input is
 * answered with 400 before any repository call.
 */
using Asp.Versioning;
using Common.Api;
using Common.Api.Attributes;
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Service.Api.Contracts;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using ViewModels.HisApi;
using ViewModels.Location;

namespace WebAppHis.Areas.API.Controllers.V1
{
    [Route("api/v{version:apiVersion}/[controller]/[action]")]
    [ApiResultFilter]
    [ApiVersion("1")]
    [ApiController]
    [Authorize]
    public class AdmitController : ControllerBase
    {
        private readonly IBillingAccountRepository _billingAccount;
        private readonly IApplicationUserManager _userManager;
        private readonly SignInManager<User> _signInManager;
        private readonly IJwtService _jwtService;

        public AdmitController(IBillingAccountRepository billingAccount, IApplicationUserManager userManager,SignInManager<User> signInManager,IJwtService jwtService)
        {
            _billingAccount = billingAccount;
            _userManager = userManager;
            _signInManager = signInManager;
            _jwtService = jwtService;
        }
        [HttpGet]
        [JwtAuthentication(Policy = "DynamicPermission")]
        public async Task<ApiResult<BillingAccountViewmodelApi>> GetTest()
        {
            // Calls the same repository lookup as Get but with fixed arguments, so the result
            // never depends on the request.
            var model = await _billingAccount.GetBillingAccountByNationalCodeApi("1111111111", 1221107);
            return model;
        }
        [HttpPost]
        [JwtAuthentication(Policy = "DynamicPermission")]
        public async Task<ApiResult<BillingAccountViewmodelApi>> Get(AdmissionViewmodelApi vm)
        {
            // Both values are required, and an admission id of 0 counts as missing, so the
            // repository never receives an empty code or a zero id.
            if (string.IsNullOrEmpty(vm.NationalCode) || vm.AdmissionId==0)
                return BadRequest();
            var model = await _billingAccount.GetBillingAccountByNationalCodeApi(vm.NationalCode ,vm.AdmissionId);
            return Ok(model);
        }
        [HttpPost]
        [JwtAuthentication(Policy = "DynamicPermission")]
        public async Task<ApiResult<List<LocationNameViewmodel>>> GetLocations()
        {
            // Passes null as the location argument, and an empty result is reported as 400 rather
            // than returned as an empty list.
            var validLocations = await _userManager.GetHasAccessParentLocations(null, false);
            if(!validLocations.Any())
                return BadRequest();
            return Ok(validLocations);
        }
        [HttpGet("{locationId}")]
        [JwtAuthentication(Policy = "DynamicPermission")]
        public async Task<ApiResult<List<CashierViewmodelApi>>> GetIndebted(int locationId)
        {
            if (locationId==0)
                return BadRequest();
           // The location lookup for the requested id works as a gate: a null or empty result
           // returns 400, and the debtor query never runs.
           var validLocations = await _userManager.GetHasAccessParentLocations(locationId, false);
            if (validLocations == null || !validLocations.Any())
                return BadRequest();
            var model = await _billingAccount.GetIndebted(locationId, 100);
            // Only a null result maps to 404; an empty list still goes back as a successful
            // response.
            if (model==null)
                return NotFound();
            return Ok(model);

        }
        [HttpPost]
        [JwtAuthentication(Policy = "DynamicPermission")]
		public async Task<ApiResult> CreatePatient(string test)
		{
            // Accepts the string, never reads it, and returns an empty success result.
            return Ok();
		}
	}
}

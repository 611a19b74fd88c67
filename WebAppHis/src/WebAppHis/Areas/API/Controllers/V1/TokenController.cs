/*
 * Issues JWT access tokens through a single action that can be called without a token. It takes a
 * form-posted username and password, checks them through ASP.NET Core Identity, and hands the user
 * to the JWT service. Blank fields and unknown users return 400 with a message, while a wrong
 * password throws BadRequestException.
 */
using Asp.Versioning;
using Common.Api;
using Common.Api.Attributes;
using Common.Exceptions;
using Common.Utilities;
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Service.Api.Contracts;
using Service.Contracts;
using Services.Contracts;
using ViewModels.HisApi;

namespace WebAppHis.Areas.API.Controllers.V1
{
	[Route("api/v{version:apiVersion}/[controller]/[action]")]
	[ApiResultFilter]
	[ApiVersion("1")]
	[ApiController]
	public class TokenController : ControllerBase
	{
		private readonly IJwtService _jwtService;
		private readonly IApplicationUserManager _userManager;
        private readonly ISecurityTrimmingService _security;
        private readonly SignInManager<User> _signInManager;
        public TokenController(IJwtService jwtService, IApplicationUserManager userManager, SignInManager<User> signInManager)
		{
			_jwtService = jwtService;
			_userManager = userManager;
			_signInManager = signInManager;
		}

		[AllowAnonymous]
		[HttpPost]
		public async Task<ApiResult<AccessToken>> GetToken([FromForm] TokenRequest vm, CancellationToken cancellation)
        {
			if (vm.username.IsNullOrEmpty() || vm.password.IsNullOrEmpty())
				return BadRequest("نام کاربری و کلمه عبور معتبر نیست.");
			var user = await _userManager.FindByNameAsync(vm.username);
			if (user == null)
				return BadRequest("شناسایی کاربر انجام نشد");
            // With lockoutOnFailure set to true, each failed check counts toward Identity's
            // lockout, and a locked-out account fails here even when the password is correct.
            var isPasswordValid = (await _signInManager.CheckPasswordSignInAsync(user, vm.password, lockoutOnFailure: true)).Succeeded;
			if (!isPasswordValid)
                throw new BadRequestException("نام کاربری یا رمز عبور اشتباه است");
            // This line is reached only after the password check succeeds, and the generated token
            // becomes the response body.
            var jwt = await _jwtService.GenerateTokenAsync(user);
            return jwt;

        }

    }
}

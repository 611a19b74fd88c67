using System.Security.Cryptography;
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using ViewModels.Identity.Manage;

namespace WebAppHis.Areas.Admin.Controllers
{
    /// <summary>
    /// Sign in and out. The security code is a plain stand-in for a captcha service: a 5-digit
    /// code kept in the session and shown on the page.
    /// </summary>
    [Area("Admin")]
    public class UserController(SignInManager<User> signInManager) : Controller
    {
        private const string CaptchaKey = "CaptchaCode";

        [HttpGet]
        [AllowAnonymous]
        public IActionResult SignIn(string returnUrl)
        {
            return SignInPage(new SignInViewModel(), returnUrl);
        }

        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> SignIn(SignInViewModel model, string returnUrl)
        {
            var code = HttpContext.Session.GetString(CaptchaKey);
            if (ModelState.IsValid && model.CaptchaCode != code)
                ModelState.AddModelError(nameof(model.CaptchaCode), "کد امنیتی صحیح نیست");
            if (ModelState.IsValid)
            {
                var result = await signInManager.PasswordSignInAsync(model.UserName, model.Password, false, false);
                if (result.Succeeded)
                    return LocalRedirect(Url.IsLocalUrl(returnUrl) ? returnUrl : "/UserPanel/WorkTable");
                ModelState.AddModelError(string.Empty, "نام کاربری یا کلمه عبور صحیح نیست");
            }
            return SignInPage(model, returnUrl);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> SignOut()
        {
            await signInManager.SignOutAsync();
            HttpContext.Session.Clear();
            return RedirectToAction(nameof(SignIn));
        }

        [HttpGet]
        [AllowAnonymous]
        public IActionResult AccessDenied()
        {
            return View();
        }

        /// <summary>
        /// The least of the profile page: the message of the last step of the IHIO login
        /// (IhioController.LoginToIhio redirects here) and the form of that login, for the user
        /// of the id or else the signed-in user.
        /// </summary>
        [HttpGet]
        public IActionResult Profile(string id, string msg)
        {
            ViewBag.Message = msg;
            return View(new UserIhioReturnOtpViewmodel { Id = id ?? signInManager.UserManager.GetUserId(User) });
        }

        private ViewResult SignInPage(SignInViewModel model, string returnUrl)
        {
            var code = RandomNumberGenerator.GetInt32(10000, 100000).ToString();
            HttpContext.Session.SetString(CaptchaKey, code);
            ModelState.SetModelValue(nameof(model.CaptchaCode), null, null);
            model.CaptchaCode = null;
            ViewBag.CaptchaCode = code;
            ViewBag.ReturnUrl = returnUrl;
            return View(nameof(SignIn), model);
        }
    }
}

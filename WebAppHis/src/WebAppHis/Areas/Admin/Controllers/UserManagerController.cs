/*
 * Lists, creates and edits the users of the signed-in work place, scoped by the parent location id
 * held in the session. Index renders the generic table page, which loads its rows from GetData as
 * JSON. RenderUser returns the edit partial, empty for a new user or filled from the stored user.
 * CreateOrUpdate posts that partial back and saves through the identity user manager. It returns
 * the same partial with either a notification or the errors.
 */
using System.ComponentModel;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.UserManager;

namespace WebAppHis.Areas.Admin.Controllers
{
    /// <summary>
    /// The users of the work place: list, create and edit. Roles, access and locations of a user
    /// are given on the RoleManager, DynamicAccess and LocationRoles screens.
    /// </summary>
    [Area("Admin")]
    [DisplayName("مدیریت سامانه|کاربران")]
    public class UserManagerController : BaseAdminController
    {
        private readonly IApplicationUserManager _userManager;
        private readonly PortalDbContext _context;
        /// <summary>
        /// Shown through ModelState when an id no longer matches a user.
        /// </summary>
        private const string UserNotFound = "کاربر درخواستی یافت نشد.";

        public UserManagerController(IApplicationUserManager userManager, PortalDbContext context) : base(userManager, context)
        {
            _userManager = userManager;
            _context = context;
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            // The area and controller names come from the route, so the shared table view can
            // build its data URLs for this controller.
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "کاربران",
                GetParentLocationIdFromSession(), "", "", "_Table", "");
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, int offset, int limit)
        {
            // A blank search becomes "", and Contains("") matches every user, so no search filter
            // is applied.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            var plid = GetParentLocationIdFromSession();
            // Only users whose ParentLocationId equals the session's location are listed.
            var model = _context.Users.Where(w => w.ParentLocationId == plid)
                .Where(w => w.UserName.Contains(search) || w.FirstName.Contains(search) || w.LastName.Contains(search));
            var total = await model.CountAsync();
            // A limit of 0 means all matching rows. For example, with total 57, Take(57) returns
            // them all.
            if (limit == 0)
                limit = total;
            // Paging happens after ordering by last name, so offset and limit refer to that order.
            var rows = await model.OrderBy(o => o.LastName).Skip(offset).Take(limit)
                .Select(s => new UsersViewModel
                {
                    Id = s.Id,
                    UserName = s.UserName,
                    FirstName = s.FirstName,
                    LastName = s.LastName,
                    PhoneNumber = s.PhoneNumber,
                    IsActive = s.IsActive
                }).ToListAsync();
            // Row numbers continue from the offset. With offset 20, the rows get 21, 22, 23 and so
            // on, matching their place in the full list.
            foreach (var item in rows)
                item.Row = offset += 1;
            return Json(new { total, rows });
        }

        [HttpGet]
        [AjaxOnly]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> RenderUser(string id)
        {
            var vm = new UsersViewModel { IsActive = true };
            // Without an id the partial opens as a blank, active new user. An unknown id leaves
            // the form blank and adds the not-found error.
            if (id.HasValue())
            {
                var user = await _userManager.FindByIdAsync(id);
                if (user == null)
                    ModelState.AddModelError(string.Empty, UserNotFound);
                else
                {
                    vm.Id = user.Id;
                    vm.UserName = user.UserName;
                    vm.FirstName = user.FirstName;
                    vm.LastName = user.LastName;
                    vm.PhoneNumber = user.PhoneNumber;
                    vm.Gender = user.Gender;
                    // The stored Gregorian birth date is shown in Shamsi form for the date picker.
                    vm.PersianBirthDate = user.BirthDate.ConvertMiladiToShamsi();
                    vm.IsActive = user.IsActive;
                }
            }
            return PartialView("_RenderUser", vm);
        }

        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(UsersViewModel vm)
        {
            // A password is given when the user is made; editing keeps it.
            if (vm.Id.HasValue())
            {
                // Removing these entries keeps an empty password from failing validation when an
                // existing user is edited.
                ModelState.Remove(nameof(vm.Password));
                ModelState.Remove(nameof(vm.ConfirmPassword));
            }
            if (ModelState.IsValid)
            {
                var plid = GetParentLocationIdFromSession();
                // An existing user is loaded by id. A new one gets the session location, or null
                // when that location is 0, and is stamped with local time.
                var user = vm.Id.HasValue() ? await _userManager.FindByIdAsync(vm.Id) : new User
                {
                    ParentLocationId = plid == 0 ? null : plid,
                    RegisterDateTime = DateTime.Now
                };
                if (user == null)
                {
                    ModelState.AddModelError(string.Empty, UserNotFound);
                    return PartialView("_RenderUser", vm);
                }
                user.UserName = vm.UserName;
                // The user name is also stored as the national code, so the two stay equal.
                user.NationalCode = vm.UserName;
                user.FirstName = vm.FirstName;
                user.LastName = vm.LastName;
                user.PhoneNumber = vm.PhoneNumber;
                user.Gender = vm.Gender ?? Entities.Person.GenderType.UnDefined;
                // If the Shamsi date cannot be converted, BirthDate falls back to
                // default(DateTime), while the Shamsi text is still kept.
                user.BirthDate = vm.PersianBirthDate.ConvertShamsiToMiladi() ?? default;
                user.PersianBirthDate = vm.PersianBirthDate;
                user.IsActive = vm.IsActive;
                // Only creation takes a password; UpdateAsync leaves the stored password as it is.
                var result = vm.Id.HasValue() ? await _userManager.UpdateAsync(user) : await _userManager.CreateAsync(user, vm.Password);
                if (result.Succeeded)
                    TempData["notification"] = vm.Id.HasValue() ? EditSuccess : InsertSuccess;
                else
                    ModelState.AddErrorsFromResult(result);
            }
            // The same partial is returned on success and on failure. On success the TempData
            // notification tells the client the save worked.
            return PartialView("_RenderUser", vm);
        }
    }
}

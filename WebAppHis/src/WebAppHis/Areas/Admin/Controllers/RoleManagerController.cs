/*
 * Manages roles in the admin area. Index renders a page whose table pulls JSON from GetData, which
 * lists the roles linked to a location or to that location's direct children. RenderRole returns
 * the edit form, and its post goes to CreateOrUpdate, which updates an existing role or creates a
 * new one and links it to a location. When no location is given, the parent location id read from
 * the session is used as the default. The CreateOrChangeUserRoles pair shows a user's roles,
 * limited to roles linked to the current user's permitted locations, and then applies only the
 * difference between the stored roles and the posted roles.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Permissions;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.IdentityEntities;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using ViewModels.RoleManager;
using ViewModels.UserManager;
using System.ComponentModel;
using Service.HisRepository.Interfaces;
using WebAppHis.TagHelpers;
using Service.CustomServices;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.Admin.Controllers
{
    [Area("Admin")]
    [DisplayName("مدیریت سامانه|مدیریت نقش ها")]
    [BreadCrumb(Title = "Home", UseDefaultRouteUrl = true, Order = 0, IgnoreAjaxRequests = true)]

    public class RoleManagerController : BaseAdminController
    {
        /// <summary>
        /// Injected services are stored here, and _context is the same instance that is passed to
        /// the base class.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly IApplicationRoleManager _roleManager;
        private readonly IMapper _mapper;
        private readonly IApplicationUserManager _usermanager;
        private readonly IWorkTableRepository _workTable;
        private readonly ILocationsRepository _locations;
        /// <summary>
        /// Added to ModelState whenever a lookup by id finds no role.
        /// </summary>
        private const string RoleNotFound = "نقش یافت نشد.";
        public RoleManagerController(IApplicationRoleManager roleManager, IMapper mapper, IApplicationUserManager userManager, PortalDbContext context, IWorkTableRepository workTable, ILocationsRepository locations) : base(userManager, context)
        {
            _workTable = workTable;
            // Each dependency is assigned first and then checked, so the check reads the injected
            // argument through the field.
            _workTable.CheckArgumentIsNull(nameof(_workTable));
            _roleManager = roleManager;
            _roleManager.CheckArgumentIsNull(nameof(_roleManager));
            _mapper = mapper;
            _mapper.CheckArgumentIsNull(nameof(_mapper));

            _usermanager = userManager;
            _usermanager.CheckArgumentIsNull(nameof(_usermanager));
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
            _locations = locations;
            _locations.CheckArgumentIsNull(nameof(_locations));

        }


        #region index
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        [BreadCrumb(Title = "Main index", Order = 1, IgnoreAjaxRequests = true)]

        public async Task<IActionResult> Index()
        {
            // If a key is missing, the null-conditional call yields null instead of throwing;
            // these names feed both the page history and the table settings.
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

            // If there is no permitted location, the user is redirected to the UserPanel work
            // table with a message instead of seeing the page.
            var validLocations = await GetPermitListLocationsAsync();
            if (!validLocations.Any())
                return RedirectToAction("Index", "WorkTable",
                    new { area = "UserPanel", message = " شما به این قسمت دسترسی ندارید و یا دسترسی شما خوانده نشده است" });

            // The session's parent location becomes the preselected item, with Id as the value and
            // LocationName as the text.
            var plid = GetParentLocationIdFromSession();
            ViewBag.locationId = new SelectList(validLocations, "Id",
                    "LocationName"
                    , plid);

            // Records this page visit under the given title and the route names before the view is
            // built.
            var work = await _workTable.CreateUserPageHistory("مدیریت نقش",
                    areaName, controllerName, actionName);

            // The table settings are built from the route names and Role's class description, and
            // the shared IndexPublic1 view consumes them.
            ViewBag.TableFieldsViewModel =
                new TableFieldsViewModel
                    (areaName, controllerName, typeof(Role).GetClassDescription(), 0, "", "", "_Table", "");


            return View("IndexPublic1");
        }

        [HttpGet]

        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationId)
        {
            // Empty or whitespace input becomes "", so Contains("") matches every role name; any
            // other input passes through CleanString.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();

            // A locationId of 0 falls back to the session location. For example, with 0 posted and
            // session location 5, the rows kept have LocationId 5 or a parent location of 5.
            var plid = locationId == 0 ? GetParentLocationIdFromSession() : locationId;

            // The filter covers direct children only, not deeper descendants, and a role linked to
            // two matching locations yields two LocationRoles rows.
            var model = _context.LocationRoles.Include(i => i.Role).Include(i => i.Locations).Where(w => w.LocationId == plid || w.Locations.ParentLocationID == plid)
                .Where(w => w.Role.Name.Contains(search));
            // The count is taken before paging, so the client receives the full number of matches.
            var total = await model.CountAsync();
            // A limit of 0 means "all rows": with 37 matches, limit becomes 37.
            if (limit == 0)
                limit = total;

            var list = await model
                .Select(s => new RolesViewModel
                {
                    Id = s.RoleID,
                    Name = s.Role.Name,
                    Description = s.Role.Description,
                    UsersCount = s.Role.Users.Count
                })
                .Skip(offset)
                .Take(limit)
                .OrderBy(o => o.Name)
                .Distinct()
                .ToListAsync();

            // The client table reads the total and rows properties from this JSON.
            return Json(new { total, rows = list });
        }

        #endregion

        #region RenderRole

        [HttpGet]
        [AjaxOnly]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> RenderRole(string id, int? locationId)
        {
            // When id is missing, the form is blank and posts without an Id, which sends
            // CreateOrUpdate down its create path.
            RolesViewModel roleViewModel = new RolesViewModel();
            if (id.HasValue())
            {
                var role = await _roleManager.FindByIdAsync(id);
                if (role != null)
                {
                    roleViewModel.Description = role.Description;
                    roleViewModel.Id = role.Id;
                    roleViewModel.Name = role.Name;
                    // LocationId is set only for an existing role; for a new role it stays null,
                    // and CreateOrUpdate fills it from the session.
                    roleViewModel.LocationId = locationId;
                }
                else
                    ModelState.AddModelError(string.Empty, RoleNotFound);
            }
            // The partial is returned whether or not the role was found, and a not-found error
            // reaches it through ModelState.
            return PartialView("_RenderRole", roleViewModel);
        }

        [HttpPost]
        [AjaxOnly]
        public async Task<IActionResult> CreateOrUpdate(RolesViewModel viewModel)
        {
            // An invalid model skips every change and re-renders the partial with the posted
            // values and validation messages.
            if (ModelState.IsValid)
            {
                IdentityResult result;

                // A non-null Id selects the update path; a null Id creates a new role.
                if (viewModel.Id != null)
                {
                    var role = await _roleManager.FindByIdAsync(viewModel.Id.ToString());
                    role.Name = viewModel.Name;
                    role.Description = viewModel.Description;
                    result = await _roleManager.UpdateAsync(role);
                }
                else
                {
                    var rl = new Role
                    {
                        Name = viewModel.Name,
                        Description = viewModel.Description
                    };
                    result = await _roleManager.CreateAsync(rl);

                    if (result.Succeeded)
                    {
                        // The role is re-read by name to obtain the stored Id that the location
                        // link needs.
                        var newRole = await _roleManager.FindByNameAsync(viewModel.Name) ?? new Role();
                        // For example, if LocationId is posted as null and the session location is
                        // 5, the link list becomes {"5"}.
                        viewModel.LocationId = !viewModel.LocationId.HasValue ? GetParentLocationIdFromSession() : viewModel.LocationId;
                        IList<string> locationsid = new List<string> { viewModel.LocationId.ToString() };
                        // The notification below depends only on the create result, not on the
                        // result of this linking call.
                        var Result = await _roleManager.AddOrUpdateLocationRolesByRoleAsync(newRole.Id, locationsid);
                    }

                }
                if (result.Succeeded)
                {
                    // OperationSuccess is the message inherited from the base controller.
                    TempData["notification"] = OperationSuccess;
                }
                else
                    ModelState.AddErrorsFromResult(result);
            }
            // The same partial comes back after success and after failure; success is signalled
            // only through TempData and ModelState.
            return PartialView("_RenderRole", viewModel);
        }

        #endregion

        #region Delete

        [HttpGet]
        [AjaxOnly]
        [DisplayName("حذف")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Delete(string id)
        {
            // A missing id and an unknown id both add RoleNotFound and fall through to a
            // confirmation partial that has no model.
            if (!id.HasValue())
                ModelState.AddModelError(string.Empty, RoleNotFound);
            else
            {
                var role = await _roleManager.FindByIdAsync(id.ToString());

                if (role == null)
                    ModelState.AddModelError(string.Empty, RoleNotFound);
                else
                    return PartialView("_DeleteConfirmation", role);
            }
            return PartialView("_DeleteConfirmation");
        }

        [HttpPost]
        [ActionName("Delete")]
        [AjaxOnly]
        public async Task<IActionResult> DeleteConfirmed(Role model)
        {
            // The role is looked up by the posted Id, and if it is not found the not-found error
            // is attached to the returned partial.
            var role = await _roleManager.FindByIdAsync(model.Id.ToString());
            if (role == null)
                ModelState.AddModelError(string.Empty, RoleNotFound);
            return PartialView("_DeleteConfirmation");
        }
        [HttpPost]
        [ActionName("DeleteGroup")]
        [AjaxOnly]
        [DisplayName("حذف گروهی")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> DeleteGroupConfirmed(string[] btSelectItem)
        {

            // An empty selection adds an error to ModelState and sets no notification.
            if (btSelectItem.Count() == 0)
                ModelState.AddModelError(string.Empty, "هیچ نقشی برای حذف انتخاب نشده است.");
            else
            {
                foreach (var item in btSelectItem)
                {
                    var role = await _roleManager.FindByIdAsync(item);
                }
                TempData["notification"] = "حذف گروهی نقش ها با موفقیت انجام شد..";
            }
            return PartialView("_DeleteGroup");
        }
        #endregion

        #region CreateOrChangeUserRoles

        [HttpGet]
        public async Task<IActionResult> CreateOrChangeUserRoles(string id)
        {
            // Both a null id and an unknown user return 404.
            if (id == null)
                return NotFound();

            var viewmodel = await _usermanager.FindUserWithRolesByIdAsync(id);

            if (viewmodel == null)
                return NotFound();

            // These are the locations whose roles the current user may assign; an empty result
            // redirects to the work table.
            var locationsId = await GetLocationRolesIdByIdAsync();

            if (!locationsId.Any())
                return RedirectToAction("Index", "WorkTable",
                    new { area = "UserPanel", message = " شما به این قسمت دسترسی ندارید و یا دسترسی شما خوانده نشده است" });

            // Offers the roles linked to any permitted location, with duplicates removed and
            // sorted by name; only Id and Name are projected.
            var locationRoles = await _context.LocationRoles.Include(i => i.Role).Where(w => locationsId.Contains(w.LocationId))
                .Select(s => new Role
                {
                    Id = s.RoleID,
                    Name = s.Role.Name
                }).Distinct().OrderBy(o => o.Name).ToListAsync();

            var Roles = locationRoles;
            ViewBag.Roles = Roles;
            return View(viewmodel);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrChangeUserRoles(UsersViewModel viewmodel)
        {

            // When editing an existing user, UserName is not revalidated, and the removals below
            // drop fields that this form does not post.
            if (viewmodel.Id.HasValue())
                ModelState.Remove("UserName");

            ModelState.Remove("Password");
            ModelState.Remove("Gender");
            ModelState.Remove("PhoneNumber");
            ModelState.Remove("PersianBirthDate");

            if (ModelState.IsValid)
            {
                var User = await _usermanager.FindByIdAsync(viewmodel.Id.ToString());

                if (User == null)
                    return NotFound();

                var RecentRoles = await _usermanager.GetRolesAsync(User);

                // A null Roles value means every role was unchecked, so each current role lands in
                // the removal set.
                viewmodel.Roles ??= new string[] { };
                // Roles are compared as set differences. For example, current {A,B} and posted
                // {B,C} give a removal set of {A} and an addition set of {C}, and B is untouched.
                var DeleteRoles = RecentRoles.Except(viewmodel.Roles);
                var AddRoles = viewmodel.Roles.Except(RecentRoles);
                // Removal runs first, and additions run only if removal succeeds.
                IdentityResult Result = await _usermanager.RemoveFromRolesAsync(User, DeleteRoles);


                if (Result.Succeeded)
                {
                    Result = await _usermanager.AddToRolesAsync(User, AddRoles);
                    if (Result.Succeeded)
                    {
                        ViewBag.AlertSuccess = "ذخیره تغییرات با موفقیت انجام شد.";

                        // On success, the user is redirected to the UserManager index.
                        return RedirectToAction("Index", "UserManager");
                    }
                }
                // Copies the errors from whichever call failed into ModelState so the view can
                // display them.
                if (Result.Errors != null)
                {
                    foreach (var item in Result.Errors)
                    {
                        ModelState.AddModelError("", item.Description);
                    }
                }
            }
            // An invalid model or a failed call re-renders the view with the posted model.
            ViewBag.AllRoles = _roleManager.GetAllRoles();
            return View(viewmodel);
        }
        #endregion

    }
}

/*
 * Lets an administrator choose which secured actions a role or a single user may call. The GET
 * actions load the role or user with its current claims, plus every action discovered under the
 * "DynamicPermission" policy, and pass both to the view. The POST actions take the comma-separated
 * action ids the form sends back and hand them to the role or user manager as the complete set of
 * "DynamicPermission" claims. Both role actions write a page-visit entry through the work-table
 * repository before doing anything else; the user actions do not.
 */
using System.ComponentModel;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Common.Utilities;
using Data;
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Service.Contracts;
using Service.CustomServices;
using Services.Contracts;
using ViewModels.DynamicAccess;
using static Microsoft.EntityFrameworkCore.DbLoggerCategory;

namespace WebAppHis.Areas.Admin.Controllers
{
    [Area("Admin")]
    [DisplayName("مدیریت سامانه|سطوح دسترسی")]
    public class DynamicAccessController : BaseAdminController
    {
        #region Ctore
        /// <summary>
        /// The role and user managers are also passed to the base class, while the discovery
        /// service and work-table repository are used only here.
        /// </summary>
        public readonly IApplicationRoleManager _roleManager;
        public readonly IApplicationUserManager _userManager;
        public readonly IMvcActionsDiscoveryService _mvcActionsDiscovery;
        private readonly IWorkTableRepository _workTable;
        public DynamicAccessController(IApplicationRoleManager roleManager,
            IApplicationUserManager userManager,
            IMvcActionsDiscoveryService mvcActionsDiscovery,
            PortalDbContext context
            , IWorkTableRepository workTable
            ) : base(userManager, context)
        {
            // Each dependency is stored and then passed to CheckArgumentIsNull under its field
            // name.
            _userManager = userManager;
            _userManager.CheckArgumentIsNull(nameof(_userManager));
            _mvcActionsDiscovery = mvcActionsDiscovery;
            _mvcActionsDiscovery.CheckArgumentIsNull(nameof(_mvcActionsDiscovery));
            _roleManager = roleManager;
            _roleManager.CheckArgumentIsNull(nameof(_roleManager));
            _workTable = workTable;
            _workTable.CheckArgumentIsNull(nameof(_workTable));
        }

        #endregion
        [HttpPost]
        [ValidateAntiForgeryToken]
        [DisplayName("مشاهده")]
        public async Task<IActionResult> Index(DynamicAccessIndexViewModel vm)
        {
            // Area, controller and action come from route data so the history entry records where
            // the visit happened, and `?.` leaves a missing route value as null.
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            bool work = await _workTable.CreateUserPageHistory("سطوح دسترسی", areaName, controllerName, actionName);
            IList<string> actionId;
            // An empty or null ActionIds becomes an empty list, so the role is saved with no
            // dynamic permissions at all; "a,b" becomes ["a", "b"], with no trimming of the
            // pieces.
            actionId = String.IsNullOrEmpty(vm.ActionIds) ? new List<string>() : vm.ActionIds.Split(",");
            // The claim type must be the same string as the policy name used for action discovery
            // in the GET action, or saved claims would not line up with the listed actions.
            IdentityResult result = await _roleManager.AddOrUpdateClaimsAsync(vm.RoleId, "DynamicPermission", actionId);
            // On failure it redirects back to this role's page with the same id; on success it
            // goes to the role list.
            if (!result.Succeeded)
            {
                ModelState.AddModelError(string.Empty, "در حین انجام عملیات خطایی رخ داده است.");
                return RedirectToAction("Index", new { id = vm.RoleId });
            }
            else
                return RedirectToAction("Index", "RoleManager");
        }

        [HttpGet]
        public async Task<IActionResult> Index(string id)
        {
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // The history entry is written before the id is checked, so requests that end in
            // NotFound are logged too.
            bool work = await _workTable.CreateUserPageHistory($"تعریف سطوح دسترسی", areaName, controllerName, actionName);
            if (string.IsNullOrEmpty(id))
                return NotFound();

            var role = await _roleManager.FindClaimsInRole(id);

            if (role == null)
                return NotFound();

            // All actions guarded by the "DynamicPermission" policy, given to the view next to the
            // role's current claims.
            var SecuredControllerActions = _mvcActionsDiscovery.GetAllSecuredControllerActionsWithPolicy("DynamicPermission");

            return View(
                new DynamicAccessIndexViewModel
                {
                    RoleIncludeRoleClaims = role,
                    SecuredControllerActions = SecuredControllerActions
                });
        }
        /// <summary>
        /// Same flow as the role GET, but it loads a user with its claims and writes no history
        /// entry.
        /// </summary>
        public async Task<IActionResult> IndexUser(string userId)
        {
            if (userId == null)
                return NotFound();

            var user = await _userManager.FindClaimsInUser(userId);

            if (user == null)
                return NotFound();

            var securedControllerActions = _mvcActionsDiscovery.GetAllSecuredControllerActionsWithPolicy("DynamicPermission");

            return View(


                new DynamicAccessIndexViewModel
                {
                    UserIncludeUserClaims = user,
                    SecuredControllerActions = securedControllerActions
                });
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> IndexUser(DynamicAccessIndexViewModel ViewModel)
        {
            // The user form posts its ids in ActionIds_ and its key in UserId, separate from the
            // role form's ActionIds and RoleId.
            IList<string> actionIds = string.IsNullOrEmpty(ViewModel.ActionIds_) ? new List<string>() : ViewModel.ActionIds_.Split(",");
            IdentityResult Result = await _userManager.AddOrUpdateClaimsAsync(ViewModel.UserId, "DynamicPermission", actionIds);

            if (!Result.Succeeded)
                ModelState.AddModelError(string.Empty, "در حین انجام عملیات خطایی رخ داده است.");

            // It redirects back to the same user's page whether or not the update succeeded.
            return RedirectToAction("IndexUser", new { userId = ViewModel.UserId });
        }
    }
}

/*
 * Lets administrators view and set the locations linked to a role, a user or a provider user. Each
 * GET action returns NotFound when the id is empty or the manager finds nothing; otherwise it
 * pairs the loaded record with a location list for the view. Each POST action splits the
 * comma-separated LocationIDs field into strings, passes the list to an AddOrUpdate method on the
 * role or user manager, and then redirects. Only the role actions narrow the locations to the
 * caller's parent location from the session, and they skip that narrowing when the caller's name
 * is one of two fixed names.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ViewModels.Location;
using Common.Attributes;
using Common.Utilities;
using Data;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.Admin.Controllers;

[Area("Admin")]
[DisplayName("مدیریت سامانه|دسترسی به مکان")]
public class LocationRolesController : BaseAdminController
{
    private readonly IApplicationRoleManager _roleManager;
    private readonly IApplicationUserManager _userManager;
    private readonly ILocationsRepository _locations;
  

    /// <summary>
    /// Each dependency goes through CheckArgumentIsNull right after assignment; userManager and
    /// context are also handed to the base controller.
    /// </summary>
    public LocationRolesController(IApplicationRoleManager roleManager, ILocationsRepository locations, IApplicationUserManager userManager, PortalDbContext context) : base(userManager, context)
    {

        _roleManager = roleManager;
        _roleManager.CheckArgumentIsNull(nameof(_roleManager));

        _userManager = userManager;
        _userManager.CheckArgumentIsNull(nameof(_userManager));

        _locations = locations;
        _locations.CheckArgumentIsNull(nameof(_locations));
    }


    [HttpGet]
    public async Task<IActionResult> Index(string id, string msg)
    {
        if (string.IsNullOrEmpty(id))
            return NotFound();
   
        ViewBag.msg = msg;
        var Role = await _roleManager.FindLocationInRole(id);

        if (Role == null)
            return NotFound();
        // The allowed set is the session's parent location plus its direct children only. With
        // plid 5, ids with id 5 or ParentID 5 are kept, but grandchildren are not.
        int plid = GetParentLocationIdFromSession();
        var locations = await _locations.GetAllLocationsAsync();
        List<TreeViewmodel<int>> validLocations = new List<TreeViewmodel<int>>();
        bool adminId = User?.Identity?.Name == "1234567890";
        // Callers named "Admin" or the fixed literal see every location, unfiltered.
        if (User?.Identity?.Name == "1234567890" || User?.Identity?.Name == "Admin")
            validLocations = locations;
        else
            validLocations = locations.Where(w => w.id == plid ||  w.ParentID == plid).ToList();
        return View(new LocationRolesViewModel
        {
            Locations = validLocations,
            Role = Role
        });
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    [DisplayName("مشاهده")]
    public async Task<IActionResult> Index(LocationRolesViewModel vm)
    {
        // An empty selection is rejected here. The message also travels as the msg query value,
        // because the ModelState error does not survive the redirect; GET Index shows it through
        // ViewBag.msg.
        if (string.IsNullOrEmpty(vm.LocationIDs))
        {
            var erroMsg = "هیچ بخشی انتخاب نشده است";
            ModelState.AddModelError("", erroMsg);
            return RedirectToAction("Index", new { id = vm.RoleID, msg = erroMsg });
        }
        // Items are not trimmed. For example, "3,7" becomes ["3","7"].
        IList<string> locationsId = vm.LocationIDs.Split(",");

        if (!(User?.Identity?.Name == "1234567890" || User?.Identity?.Name == "Admin"))
        {
            int plid = GetParentLocationIdFromSession();
            var locations = await _locations.GetAllLocationsAsync();
            // This applies the same parent-location rule as GET Index. Entries that fail int
            // parsing or fall outside the allowed set are dropped without notice, so with plid 5,
            // "5,9,x" becomes ["5"] when 9 is not a child of 5. The resulting list may be empty.
            var allowedIds = locations.Where(w => w.id == plid || w.ParentID == plid).Select(w => w.id).ToHashSet();
            locationsId = locationsId
                .Where(l => int.TryParse(l, out var locationId) && allowedIds.Contains(locationId))
                .ToList();
        }

        // The possibly narrowed list is what reaches the role manager, and its result is judged
        // only by Succeeded.
        var Result = await _roleManager.AddOrUpdateLocationRolesByRoleAsync(vm.RoleID, locationsId);

        if (!Result.Succeeded)
        {
            ModelState.AddModelError(string.Empty, "در حین انجام عملیات خطایی رخ داده است.");
            return RedirectToAction("Index", new { id = vm.RoleID });
        }

        // On success, control goes to the role listing rather than back to this page.
        return RedirectToAction("Index", "RoleManager");
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    [DisplayName("مشاهده")]
    public async Task<IActionResult> IndexUser(LocationUsersViewModel vm, CancellationToken cancellationToken)
    {
        // Unlike the role POST, an empty selection is accepted here and sent as an empty list. No
        // parent-location filtering is applied.
        IList<string> locationsId;
        if (string.IsNullOrEmpty(vm.LocationIDs))
        {
            locationsId = new List<string>();
        }
        else
        {
            locationsId = vm.LocationIDs.Split(",");
        }

        // The request's cancellation token is forwarded to the user manager.
        var Result = await _userManager.AddOrUpdateLocationUsersByUserAsync(vm.UserID, locationsId, cancellationToken);

        if (!Result.Succeeded)
        {
            ModelState.AddModelError(string.Empty, "در حین انجام عملیات خطایی رخ داده است.");
            return RedirectToAction("Index", new { vm.UserID });
        }

        return RedirectToAction("Index", "UserManager");
    }

    [HttpGet]
    [Authorize]
    public async Task<IActionResult> IndexUser(string id)
    {
        if (string.IsNullOrEmpty(id))
            return NotFound();

        var user = await _userManager.FindLocationUsersInUser(id);

        if (user == null)
            return NotFound();

        // All locations are offered for users, whatever the session's parent location is.
        var Locations = await _locations.GetAllLocationsAsync();

        return View(new LocationUsersViewModel

        {
            Locations = Locations,
            Users = user,
        });
    }

    [HttpGet]
    [Authorize]
    public async Task<IActionResult> IndexProvider(string id)
    {
        if (string.IsNullOrEmpty(id))
            return NotFound();

        // This uses the provider lookup, so the view model carries the provider-location record
        // rather than the plain user-location record.
        var user = await _userManager.FindProviderLocationUsersInUser(id);

        if (user == null)
            return NotFound();

        var Locations = await _locations.GetAllLocationsAsync();

        return View(new ProviderLocationsUsersViewModel
        {
            Locations = Locations,
            Users = user,
        });
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    [DisplayName("مشاهده")]
    public async Task<IActionResult> IndexProvider(ProviderLocationsUsersViewModel vm, CancellationToken cancellationToken)
    {
        IList<string> locationsId;
        if (string.IsNullOrEmpty(vm.LocationIDs))
        {
            locationsId = new List<string>();
        }
        else
        {
            locationsId = vm.LocationIDs.Split(",");
        }

        // This works like IndexUser but calls the provider variant of the user manager's update.
        var Result = await _userManager.AddOrUpdateProviderLocationUsersByUserAsync(vm.UserID, locationsId, cancellationToken);

        if (!Result.Succeeded)
        {
            ModelState.AddModelError(string.Empty, "در حین انجام عملیات خطایی رخ داده است.");
            return RedirectToAction("Index", new { vm.UserID });
        }

        return RedirectToAction("Index", "UserManager");
    }



    /// <summary>
    /// The load is the same as GET IndexProvider; only the rendered view differs, because it is
    /// named after this action.
    /// </summary>
    [HttpGet]
    [Authorize]
    public async Task<IActionResult> IndexProviderFieldService(string id)
    {
        if (string.IsNullOrEmpty(id))
            return NotFound();

        var user = await _userManager.FindProviderLocationUsersInUser(id);

        if (user == null)
            return NotFound();

        var Locations = await _locations.GetAllLocationsAsync();

        return View(new ProviderLocationsUsersViewModel
        {
            Locations = Locations,
            Users = user,
        });
    }

    /// <summary>
    /// The body matches POST IndexProvider, including the provider update and both redirects. It
    /// adds only the AjaxOnly attribute.
    /// </summary>
    [HttpPost]
    [ValidateAntiForgeryToken]
    [AjaxOnly]
    [DisplayName("مشاهده")]
    public async Task<IActionResult> IndexProviderFieldService(ProviderLocationsUsersViewModel vm, CancellationToken cancellationToken)
    {
        IList<string> locationsId;
        if (string.IsNullOrEmpty(vm.LocationIDs))
        {
            locationsId = new List<string>();
        }
        else
        {
            locationsId = vm.LocationIDs.Split(",");
        }

        var Result = await _userManager.AddOrUpdateProviderLocationUsersByUserAsync(vm.UserID, locationsId, cancellationToken);

        if (!Result.Succeeded)
        {
            ModelState.AddModelError(string.Empty, "در حین انجام عملیات خطایی رخ داده است.");
            return RedirectToAction("Index", new { vm.UserID });
        }

        return RedirectToAction("Index", "UserManager");
    }


}

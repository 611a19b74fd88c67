/*
 * Lets an admin view and change which reports a role may open. The GET action loads the role with
 * its reports. It then builds a two-level tree: one node per ReportUsageType value, each filled by
 * BindReports with the reports of that type. The POST action splits the submitted comma-separated
 * ids and passes them to the role manager.
 */
using Data;
using Entities.IdentityEntities;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Service.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ViewModels.Location;
using static Common.Utilities.ObjectExtensions;
using Common.Utilities;
using Microsoft.AspNetCore.Mvc.Rendering;
using ViewModels.ReportRequiermentsViewModels;
using Entities.ReportsEntities;

namespace WebAppHis.Areas.Admin.Controllers
{
    [Area("Admin")]
    [DisplayName("مدیریت سامانه|دسترسی به گزارش")]

    public class ReportRolesController : BaseAdminController
    {
        private readonly IApplicationRoleManager _roleManager;
        private readonly PortalDbContext _context;
        public ReportRolesController(IApplicationRoleManager roleManager, IApplicationUserManager userManager, PortalDbContext context)
            : base(userManager,context)
        {
            _roleManager = roleManager;
            _roleManager.CheckArgumentIsNull(nameof(_roleManager));
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
        }


        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index(string id, string msg)
        {
            // A missing or empty id returns 404 before any lookup is made.
            if (string.IsNullOrEmpty(id)) return NotFound();

            ViewBag.msg = msg;
            var Role = await _roleManager.FindReportsInRole(id);
            if (Role == null)
                return NotFound();
            // The offered reports depend on this session-derived location, so the tree can differ
            // between sessions.
            int plId = GetParentLocationIdFromSession();

            List<TreeViewmodel<int>> reports = GetAllReports(plId);

            return View(new ReportAccessRolesViewModel()
            {
                Role = Role,
                Reports = reports
            });
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Index
         (ReportAccessRolesViewModel vm, CancellationToken cancellationToken = default)
        {

            // For example "3,7" becomes ["3","7"]; a null or empty value becomes an empty list,
            // which is still sent to the manager.
            var reportsId = !string.IsNullOrEmpty(vm.ReportIds) ? vm.ReportIds.Split(",").ToList() : new List<string>();

            var Result = await _roleManager.AddOrUpdateAccessReportsByRoleAsync(vm.RoleId, reportsId, cancellationToken);
            if (!Result.Succeeded)
            {
                ModelState.AddModelError(string.Empty, "در حین انجام عملیات خطایی رخ داده است.");
                // On failure the user goes back to the same role's page; on success to the role
                // list.
                return RedirectToAction("Index", new { id = vm.RoleId });
            }


            return RedirectToAction("Index","RoleManager");
        }
        public List<TreeViewmodel<int>> GetAllReports(int locationId)
        {
            // Each enum value becomes one top-level node whose id is the enum's integer value,
            // later cast back in BindReports.
            IEnumerable<ReportUsageType> typeVals = Enum.GetValues(typeof(ReportUsageType)).Cast<ReportUsageType>();

            List<TreeViewmodel<int>> nodes = typeVals.Select(item => new TreeViewmodel<int>
            {
                id = (int)item,
                title = item.GetEnumDisplayName(),
            }).ToList();

            foreach(var item in nodes)
            {
                BindReports(item,locationId);
            }


            // Only the top-level categories are sorted by title.
            var d = nodes.OrderBy(o => o.title).ToList();
            return d;
        }
        public void BindReports(TreeViewmodel<int> reports, int locationId)
        {
            // Runs one query per category, keeping reports of this usage type that belong to the
            // given location or have no location at all.
            var r= _context.Reports.Where(c=>c.UsageType== (ReportUsageType)reports.id)
                .Where(c=>c.LocationId==locationId  || c.LocationId==null)
                .Select(c => new TreeViewmodel<int>
                {
                    id = c.Id,
                    title = c.ReportNo +" : "+  c.DisplayName
                }).ToList();

            foreach (var item in r)
            {
                reports.subs.Add(item);
            }
        }
    }

}

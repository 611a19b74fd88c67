/*
 * Manages the report definitions attached to a location in the admin area. Index checks the
 * location and renders its page, then the page's table calls GetData for JSON rows built by
 * GetPaginateLocationsReportsAsync. Render returns the create or edit form as a partial view, and
 * CreateOrUpdate posts that form back to insert or change a Reports row. Each action reads and
 * writes the shared PortalDbContext. After each successful insert or update, the "LocationReports"
 * memory cache entry is removed, and report file names are checked for duplicates by
 * LocationReportsExists.
 */
using Common;
using Common.Utilities;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Data;
using Microsoft.Extensions.Caching.Memory;
using Service.CustomServices;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.Location;
using Common.Attributes;
using Entities.HIS;

namespace WebAppHis.Areas.Admin.Controllers
{

    [Area("Admin")]
    [DisplayName("مدیریت سامانه|گزارشهای اختصاصی")]
    public class LocationReportsController : BaseAdminController
    {
        private readonly PortalDbContext _context;
        private readonly IMemoryCache _cache;
        private readonly IWorkTableRepository _workTable;

        public LocationReportsController(PortalDbContext context,
            IApplicationUserManager userManager, IMemoryCache cache, IWorkTableRepository workTable) 
            : base(userManager, context)
        {
            _workTable = workTable;
            // CheckArgumentIsNull is applied to each injected dependency right after it is stored,
            // before any action can use it.
            _workTable.CheckArgumentIsNull(nameof(_workTable));
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
            _cache = cache;
            _cache.CheckArgumentIsNull(nameof(_cache));
        }

        #region List

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index(int id)
        {
            string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();
            // The page visit is recorded before id is validated, so requests ending in NotFound
            // are still logged.
            bool work = await _workTable.CreateUserPageHistory(typeof(Reports).GetClassDescription(), areaName, controllerName, actionName);

            if (id == 0)
                return NotFound();

            var model = await _context.Locations.FindAsync(id);
            if (model == null)
                return NotFound();
            ViewBag.LocationName = model.LocationName;
            ViewBag.ParentLocationID = model.ParentLocationID;
            ViewBag.ID = id;
            // Carries the route names plus the location's id and name to the table partial, so the
            // rendered table can build its data requests for this location.
            this.ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, typeof(Locations).GetClassDescription(), id, model.LocationName, "", "_Table", "");

            return View("IndexPublic1");
        }

        /// <summary>
        /// Returns the bootstrap-style shape { total, rows } for one location; a locationID of 0
        /// returns null instead of JSON.
        /// </summary>
        public async Task<JsonResult> GetData(int offset, int limit, string sort, string order, string searchText, int locationID)
        {
            if (locationID == 0)
                return null;

            // This count ignores the search text, so it is the location's full report count unless
            // a search replaces it below.
            int total = await _context.Reports.Where(w=>w.LocationId == locationID).CountAsync();

            // Normalizing to an empty string matters because Contains("") in the query matches
            // every file name, giving an unfiltered list.
            if (!searchText.HasValue(true))
                searchText = "";
            // A limit of 0 means no paging: with 25 reports the limit becomes 25, so all rows come
            // back.
            if (limit == 0)
                limit = total;
            var report = await GetPaginateLocationsReportsAsync(offset, limit, "InsurerName", searchText, locationID);
            // With a search, total is recounted using the same location and file name filter, so
            // the pager counts only matching reports.
            if (searchText != "")
                total = await _context.Reports.CountAsync(w => w.LocationId == locationID && w.FileName.Contains(searchText));
            return Json(new { total, rows = report, });
        }

        /// <summary>
        /// Filters one location's reports by file name substring, projects them into view models,
        /// then skips offset and takes limit rows.
        /// </summary>
        private async Task<List<LocationReportsViewModels>> GetPaginateLocationsReportsAsync(
                int offset, int limit, string orderBy, string searchText, int locationID)
        {
            // AsNoTracking keeps these read-only rows out of the change tracker.
            var model = await _context.Reports.Where(l => l.LocationId == locationID)
                .Include(i => i.Locations)
                .Where(c => c.FileName.Contains(searchText))
                .Select(s => new LocationReportsViewModels
                {
                    Id = s.Id,
                    ReportFileName = s.FileName,
                    DisplayName = s.DisplayName,
                    StoredProcedureName = s.StoredProcedureName,
                    ReportPath = s.FilePath,
                    IsActive = s.IsActive,
                    Description = s.Description,
                    ReportUsageTypeName = s.UsageType.GetEnumDisplayName(),
                    ReportUsageType = s.UsageType,
                    ReportNo=s.ReportNo
                })
                .AsNoTracking().Skip(offset).Take(limit).ToListAsync();
            foreach (var item in model)
            {
                // Row numbers continue from the page start: with offset 20, the rows get 21, 22,
                // 23 and so on.
                int n = ++offset;
                item.Row = n;
            }
            return model;
        }
        #endregion

        #region Create & Edit

        [HttpGet]
        [AjaxOnly]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int locationid, int id)
        {
            // The list's edit button sends only the report's id: the location is the report's.
            if (locationid == 0) locationid = await _context.Reports.Where(w => w.Id == id).Select(s => s.LocationId ?? 0).FirstOrDefaultAsync();
            // An unknown location, including 0 when the report lookup found nothing, ends in
            // NotFound.
            var location = await _context.Locations.FindAsync(locationid);
            if (location == null)
            {
                this.ViewBag.Alert = "درخواست معتبر نیست";
                return NotFound();
            }
            // The folder always gets a trailing slash here; CreateOrUpdate stores this value as
            // the report's ReportFolder.
            LocationReportsViewModels vm = new LocationReportsViewModels(locationid)
            {
                LocationReportFolder=location.ReportsFolder + @"/"
            };
            // An id of 0 means create, so the form opens empty for this location.
            if (id == 0)
                return PartialView("_Render", vm);

            var model = await _context.Reports.Where(w => w.Id == id)
                .Include(l => l.Locations)
                .Select(s => new LocationReportsViewModels(locationid, null)
                {
                    Id = s.Id,
                    StoredProcedureName = s.StoredProcedureName,
                    ReportUsageTypeName = s.UsageType.GetEnumDisplayName(),
                    ReportUsageType = s.UsageType,
                    ReportFileName = s.FileName,
                    ReportPath = s.FilePath,
                    DisplayName = s.DisplayName,
                    Description = s.Description,
                    ReportNo = s.ReportNo,
                    IsActive = s.IsActive,
                    LocationReportFolder= location.ReportsFolder + @"/"
                }).AsNoTracking().FirstOrDefaultAsync();

            // When no report matches, an error is added and the partial receives a null model.
            if (model == null) ModelState.AddModelError(string.Empty, "اطلاعات یافت نشد");

            return PartialView("_Render", model);
        }


        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        [DisplayName("ذخیره")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> CreateOrUpdate(LocationReportsViewModels vm)
        {
           
            // An invalid model skips both branches and only re-renders the form with its
            // validation errors.
            if (ModelState.IsValid)
            {
                // A positive Id edits an existing report; any other value inserts a new one.
                if (vm.Id > 0)
                {
                    var model = await _context.Reports.FindAsync(vm.Id);
                    
                    if (model == null)
                    {
                        ModelState.AddModelError(string.Empty, "اطلاعات مورد نظر یافت نشد");
                        return PartialView("_Render", vm);
                    }
                    // The duplicate check runs only when the file name changed, so saving a report
                    // under its own name passes; the check spans reports of every location.
                    if (vm.ReportFileName != model?.FileName && LocationReportsExists(vm.ReportFileName))
                    {
                        this.ModelState.AddModelError("", "نام تکراری است");
                        return PartialView("_Render", vm);
                    }
                    // Every editable field is overwritten from the form, including LocationId and
                    // the folder.
                    model.LocationId = vm.LocationId;
                    model.ReportFolder = vm.LocationReportFolder;
                    model.UsageType = vm.ReportUsageType;
                    model.FileName =  vm.ReportFileName;
                    model.DisplayName = vm.DisplayName;
                    model.ReportNo = vm.ReportNo;
                    model.FilePath = vm.ReportPath;
                    model.Description = vm.Description;
                    model.StoredProcedureName = vm.StoredProcedureName;
                    model.IsActive = vm.IsActive;
                    await _context.UpdateAsync(model);
                    // Dropping this cache key makes any reader of "LocationReports" load fresh
                    // data after the change.
                    _cache.Remove("LocationReports");
                    TempData["notification"] = EditSuccess;
                }
                else
                {
                    // On a duplicate name, nothing is saved and control falls through to re-render
                    // the form with the error.
                    if (LocationReportsExists(vm.ReportFileName))
                        ModelState.AddModelError("", "نام تکراری است");
                    else
                    {
                        // New reports are always created with IsUsingStoredProcedure set to true.
                        Reports report = new Reports
                        {
                            LocationId = vm.LocationId,
                            Description = vm.Description,
                            ReportFolder=vm.LocationReportFolder,
                            UsageType = vm.ReportUsageType,
                            FileName = vm.ReportFileName,
                            ReportNo = vm.ReportNo,
                            DisplayName = vm.DisplayName,
                            FilePath = vm.ReportPath,
                            StoredProcedureName = vm.StoredProcedureName,
                            IsUsingStoredProcedure = true
                        };
                        await _context.Reports.AddAsync(report);
                        await _context.SaveChangesAsync();
                        _cache.Remove("LocationReports");
                        TempData["notification"] = InsertSuccess;
                    }
                }

            }

            // Every path that gets here, including a successful save, returns the form with the
            // submitted values; success is signalled only through TempData.
            return PartialView("_Render", vm);
        }
        #endregion

        /// <summary>
        /// Exact, synchronous match on FileName across all locations' reports; two locations cannot
        /// share a report file name.
        /// </summary>
        private bool LocationReportsExists(string reportName)
        {
            return _context.Reports.Any(e => e.FileName == reportName);
        }
    }
}

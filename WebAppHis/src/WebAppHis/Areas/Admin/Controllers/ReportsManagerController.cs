/*
 * Manages report definition records for an admin area: it serves a paged, sortable JSON list for a
 * table view, renders a create/edit partial form, and saves report metadata plus uploaded .mrt
 * files under the web root. GetData counts the rows that pass the usage-type filter, hands paging
 * and ordering to GetPaginateAsync, and recounts when a search term is given so the total matches
 * the filtered rows. CreateOrUpdate resolves the location by name, then either edits an existing
 * record or calls UploadReport before inserting a new one. Both save paths remove the
 * "LocationReports" cache entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Common.Utilities;
using Data;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using ViewModels;
using ViewModels.Location;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.Admin.Controllers
{
    [DisplayName(@"مدیریت سامانه|گزارشهای سیستمی ")]
    [Area("Admin")]
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    public class ReportsManagerController : BaseAdminController
    {
        private readonly PortalDbContext _context;
        private readonly IWebHostEnvironment _env;
        private readonly IMemoryCache _cache;
        private readonly ILocationsRepository _locationsRepository;
        /// <summary>
        /// Each dependency is stored in its field and then passed to CheckArgumentIsNull; the user
        /// manager and the context also go to the base controller.
        /// </summary>
        public ReportsManagerController(PortalDbContext context, IWebHostEnvironment env
            , IApplicationUserManager userManager, IMemoryCache cache, ILocationsRepository locationsRepository) : base(
            userManager, context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
            _env = env;
            _env.CheckArgumentIsNull(nameof(_env));
            _cache = cache;
            _cache.CheckArgumentIsNull(nameof(_cache));
            _locationsRepository = locationsRepository;
            _locationsRepository.CheckArgumentIsNull(nameof(_locationsRepository));
        }

        [HttpGet()]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]

        public IActionResult Index()
        {
            var currentUserArea = ControllerContext.RouteData.Values["area"]?.ToString();
            var currentUserAction = ControllerContext.RouteData.Values["action"]?.ToString();
            var currentUserController = ControllerContext.RouteData.Values["controller"]?.ToString();

            // The current area and controller route values, together with the class description of
            // Reports, build the table settings that the "IndexPublic1" view reads from ViewBag.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(currentUserArea, currentUserController,
                typeof(Reports).GetClassDescription());

            return View("IndexPublic1");
        }

        [HttpGet()]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int usageType)
        {
            // A usageType of 0 means no usage filter, and the condition then keeps every row with
            // a positive Id; any other value is cast to ReportUsageType and must match exactly.
            var total = await _context.Reports
                .Where(w => (usageType != 0) ? w.UsageType == (ReportUsageType)usageType : w.Id > 0)
                .CountAsync();

            if (string.IsNullOrWhiteSpace(search)) search = "";
            else search = search.CleanString();

            // A limit of 0 asks for the whole filtered set: with 37 matching rows, limit becomes
            // 37 and Take returns all of them.
            if (limit == 0) limit = total;
            List<LocationReportsViewModels> allUsers;

            // The sort value arrives as one of two column labels and is mapped to a Dynamic LINQ
            // order string; any other value falls back to UsageType descending, whatever order
            // says.
            if (sort == "نام")
            {
                if (order == "asc")
                    allUsers = await GetPaginateAsync(offset, limit, "DisplayName", search, usageType);
                else
                    allUsers = await GetPaginateAsync(offset, limit, "DisplayName desc", search, usageType);
            }
            else if (sort == "نام فایل")
            {
                if (order == "asc")
                    allUsers = await GetPaginateAsync(offset, limit, "FileName", search, usageType);
                else
                    allUsers = await GetPaginateAsync(offset, limit, "FileName desc", search, usageType);
            }
            else
                allUsers = await GetPaginateAsync(offset, limit, "UsageType desc", search, usageType);

            // With a non-empty search, the total is recounted with the same text and usage filters
            // that GetPaginateAsync applies; otherwise the first count stands.
            if (search != "")
                total = await _context.Reports.Where(t =>
                        t.FileName.Contains(search) || t.DisplayName.Contains(search) ||
                        t.StoredProcedureName.Contains(search) || t.ReportNo.Contains(search))
                    .Where(w => (usageType != 0) ? w.UsageType == (ReportUsageType)usageType : w.Id > 0)
                    .CountAsync();

            return Json(new { total, rows = allUsers });
        }

        [NonAction]
        public async Task<List<LocationReportsViewModels>> GetPaginateAsync(int offset, int limit, string orderBy,
            string searchText, int usageType)
        {
            var yearDateTime = searchText.GetDateTimeForSearch();
            // The search text is matched against file name, display name, stored procedure name
            // and report number, then the usage filter, the dynamic order string, Skip(offset) and
            // Take(limit) apply before projection. A report without a location gets "---" as its
            // name and 0 as its id, and the rows are read without change tracking.
            var reportsList = await _context.Reports.Where(t =>
                    t.FileName.Contains(searchText) || t.DisplayName.Contains(searchText) ||
                    t.StoredProcedureName.Contains(searchText) || t.ReportNo.Contains(searchText))
                .Where(w => (usageType != 0) ? w.UsageType == (ReportUsageType)usageType : w.Id > 0)
                .Include(i => i.Locations)
                .OrderBy(orderBy).Skip(offset).Take(limit).Select(s =>
                    new LocationReportsViewModels()
                    {
                        Id = s.Id,
                        Description = s.Description,
                        DisplayName = s.DisplayName,
                        LocationReportFolder = s.ReportFolder,
                        ReportPath = s.FilePath,
                        ReportFileName = s.FileName,
                        IsActive = s.IsActive,
                        ReportUsageTypeName = EnumExtensions.GetEnumDisplayName((Enum?)s.UsageType),
                        ReportUsageType = s.UsageType,
                        StoredProcedureName = s.StoredProcedureName,
                        LocationName = s.Locations.LocationName ?? "---",
                        LocationId = s.LocationId ?? 0,
                        ReportNo = s.ReportNo,
                    }).AsNoTracking().ToListAsync();

            // Row numbers continue from the page offset: with offset 20, a three-row page is
            // numbered 21, 22 and 23.
            var rowNumber = offset;
            foreach (var item in reportsList)
            {
                rowNumber += 1;
                item.Row = rowNumber;
            }

            return reportsList;
        }
        [HttpGet()]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            // An id of 0 opens an empty form for a new report; any other id loads the stored
            // record.
            LocationReportsViewModels vm = new LocationReportsViewModels() { };
            if (id != 0)
            {
                var model = await _context.Reports.FindAsync(id);
                // An id with no matching record sends the user back to the list instead of showing
                // a form.
                if (model == null)
                    return RedirectToAction(nameof(Index));
                vm.Id = model.Id;
                vm.DisplayName = model.DisplayName;
                vm.ReportFileName = model.FileName;
                vm.IsActive = model.IsActive;
                vm.StoredProcedureName = model.StoredProcedureName;
                vm.Description = model.Description;
                vm.ReportUsageType = model.UsageType;
                vm.LocationId = model.LocationId;
                // The form's parent location starts as the report's own location.
                vm.ParentLocationId = model.LocationId;
            }

            // The location choices come from the repository, using the parent location id kept in
            // the session.
            ViewBag.Locations = await _locationsRepository.GetAllLocationsAsync(true, GetParentLocationIdFromSession());

            return PartialView("_Render", vm);
        }
        [HttpPost()]
        public async Task<IActionResult> CreateOrUpdate(LocationReportsViewModels vm)
        {
            // Only new reports must carry a file; edits keep the stored file.
            if (vm.Id == 0 && vm.File == null) ModelState.AddModelError("", "فایل را مشخص نمایید");

            if (ModelState.IsValid)
            {
                // The location is looked up by the submitted parent location name. When no
                // location has that name, LocationId is cleared, which replaces any id posted with
                // the form.
                var parentLocations = await _locationsRepository.FindByLocationNameAsync(vm.ParentLocationName);
                if (parentLocations != null)
                    vm.LocationId = parentLocations.Id;
                else vm.LocationId = null;
                if (vm.Id > 0)
                {
                    var model = await _context.Reports.FindAsync(vm.Id);
                    if (model == null)
                        return NotFound();

                    // An edit changes metadata only; FilePath and ReportType stay as stored, and
                    // IsUsingStoredProcedure is always set to true.
                    model.FileName = vm.ReportFileName;
                    model.UsageType = vm.ReportUsageType;
                    model.DisplayName = vm.DisplayName;
                    model.Description = vm.Description;
                    model.IsUsingStoredProcedure = true;
                    model.StoredProcedureName = vm.StoredProcedureName;
                    model.IsActive = vm.IsActive;
                    model.LocationId = vm.LocationId;
                    await _context.UpdateAsync(model);

                    // The cached report list is dropped so the next read reloads it with this
                    // change.
                    _cache.Remove("LocationReports");
                }
                else
                {
                    // The file is written before the record is added. If the upload fails, the
                    // form comes back with an error and nothing is saved.
                    var reportPath =
                        await UploadReport(vm.ReportUsageType, vm.File, vm.ReportFileName, ReportType.General);
                    if (reportPath == null)
                    {
                        ModelState.AddModelError("", "بارگذاری فایل انجام نشد");
                        return PartialView("_Render", vm);
                    }

                    // ".mrt" is appended to the stored name to match the file name UploadReport
                    // writes, while FilePath holds only the relative folder that UploadReport
                    // returns.
                    var report = new Reports()
                    {
                        FileName = vm.ReportFileName + ".mrt",
                        DisplayName = vm.DisplayName,
                        UsageType = vm.ReportUsageType,
                        ReportType = ReportType.General,
                        FilePath = reportPath,
                        Description = vm.Description,
                        StoredProcedureName = vm.StoredProcedureName,
                        LocationId = vm.LocationId,
                        IsUsingStoredProcedure = true,
                    };
                    await _context.AddAsync(report);
                    await _context.SaveChangesAsync();
                    _cache.Remove("LocationReports");

                    // The success notification is set only when a new report is created.
                    TempData["notification"] = OperationSuccess;
                }
            }

            // The same partial is returned on success, on validation errors and after an edit, so
            // the client always receives the form markup.
            return PartialView("_Render", vm);
        }

        private async Task<string> UploadReport(ReportUsageType usageType, IFormFile file, string fileName,
            ReportType reportType)
        {
            // For a general report whose usage type prints as X, the folder is "GeneralReports/X"
            // and the target is WebRootPath/Reports/GeneralReports/X.
            var folderName = (reportType == ReportType.General ? "GeneralReports" : "PrivateReports") + "/" +
                             usageType.ToString();
            var targetPath = _env.WebRootPath + "/" + "Reports" + "/" + folderName;
            try
            {
                // The base path is resolved and given exactly one trailing separator before the
                // file path is combined and resolved. A file name containing path segments that
                // lead outside the folder fails the prefix check and returns null.
                var basePath = Path.GetFullPath(targetPath)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                var filePath = Path.GetFullPath(Path.Combine(basePath, fileName + ".mrt"));
                if (!filePath.StartsWith(basePath, StringComparison.Ordinal))
                    return null;
                // CreateDirectory also creates missing parent folders and does nothing when the
                // folder already exists.
                Directory.CreateDirectory(targetPath);
                await file.UploadFileAsync(filePath, FileExtensions.FileType.Document);
                // The relative folder is returned, not the full file path; the caller stores it as
                // the report's FilePath.
                return folderName;
            }
            catch (Exception)
            {
                // Any exception during resolution or upload becomes null, which CreateOrUpdate
                // reports as a failed upload.
                return null;
            }
        }

        /// <summary>
        /// Appends a counter before the extension until no report record has the name. The counter
        /// goes onto the current name, so with "a.mrt" and "a1.mrt" both taken the result is
        /// "a12.mrt".
        /// </summary>
        public string CheckReportFileName(string fileName)
        {
            var ext = Path.GetExtension(fileName);
            var fileCount = _context.Reports.Count(f => f.FileName == fileName);
            var count = 1;
            while (fileCount != 0)
            {
                fileName = fileName.Replace(ext, "") + count + ext;
                fileCount = _context.Reports.Where(f => f.FileName == fileName).Count(f => f.FileName == fileName);
                count += 1;
            }

            return fileName;
        }

        /// <summary>
        /// Returns true when a report record with the given id exists.
        /// </summary>
        private bool LocationReportsExists(int id)
        {
            return _context.Reports.Any(e => e.Id == id);
        }

    }
}

/*
 * Serves the admin screens for dashboard report categories: a JSON endpoint feeds a paged,
 * searchable and sortable table, and a form creates or edits one category. GetSP picks a dynamic
 * sort string and delegates paging and projection to GetPaginateDashboardReportGroupAsync. The GET
 * form action loads a parent-picker tree from GetAllReportsAsync and BindSubReports. The POST
 * action rejects names that clash after whitespace is stripped. It resolves the parent by name,
 * creating that parent first when none exists, and then inserts or updates the row. Every query
 * and save goes through the one PortalDbContext that the constructor also hands to the base
 * controller.
 */
using System.ComponentModel;
using System.Linq.Dynamic.Core;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.CustomServices;
using ViewModels.ReportRequiermentsViewModels;


namespace WebAppHis.Areas.Admin.Controllers
{
    [Area("Admin")]
    [DisplayName("مدیریت سامانه" + "|" + "تعریف گزارشهای مدیریتی")]
    public class DashboardReportCategoryController : BaseAdminController
    {
        /// <summary>
        /// The same context instance is given to the base controller, so this controller and the
        /// base share one unit of work.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly IWorkTableRepository _workTable;
        private const string ReportsNotFound = "گزارش یافت نشد.";
        private const string ReportsDuplicate = "نام تکراری است.";


        /// <summary>
        /// Each injected dependency is passed to CheckArgumentIsNull right after assignment, before
        /// any action can use it.
        /// </summary>
        public DashboardReportCategoryController(PortalDbContext context, IApplicationUserManager userManager, IWorkTableRepository workTable) : base(userManager, context)
        {
            _workTable = workTable;
            _workTable.CheckArgumentIsNull(nameof(_workTable));

            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // The area, action and controller come from route values; a missing key yields null
            // rather than an exception because of the null-conditional call.
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

            // Records the visit in the user's page history through the work-table repository,
            // keyed by the entity's class description and the route parts.
            var work = await _workTable.CreateUserPageHistory(typeof(DashboardReportCategory).GetClassDescription(), areaName, controllerName, actionName);
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, typeof(DashboardReportCategory).GetClassDescription());


            return View("IndexPublic1");
        }

        /// <summary>
        /// Called by the client table with its paging parameters; returns { total, rows }, where
        /// total counts the whole table unless a search term narrows it below.
        /// </summary>
        public async Task<IActionResult> GetSP(string search, string order, int offset, int limit, string sort)
        {
            //فیلترهای جستجو
            int total = await _context.DashboardReportCategories.CountAsync();
            // A null or whitespace-only search becomes an empty string, and any other search is
            // passed through CleanString before it reaches the query.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();

            // limit همان تعداد نمایش ردیف در صفحه است
            if (limit == 0)
                limit = total;

            var reports = new List<DashboardReportCategoryViewModel>();

            // Only the two recognised sort keys are honoured, and any order value other than "asc"
            // sorts descending; an unknown key falls back to ReportName ascending.
            if (sort == "ReportName")
            {
                if (order == "asc")
                    reports = await GetPaginateDashboardReportGroupAsync(offset: offset, limit: limit, orderBy: "ReportName", searchText: search);
                else
                    reports = await GetPaginateDashboardReportGroupAsync(offset: offset, limit: limit, orderBy: "ReportName desc", searchText: search);
            }
            else if (sort == "نام گروه")
            {
                if (order == "asc")
                    reports = await GetPaginateDashboardReportGroupAsync(offset: offset, limit: limit, orderBy: "GroupName", searchText: search);
                else
                    reports = await GetPaginateDashboardReportGroupAsync(offset: offset, limit: limit, orderBy: "GroupName desc", searchText: search);
            }

            else
                reports = await GetPaginateDashboardReportGroupAsync(offset: offset, limit: limit, orderBy: "ReportName", searchText: search);


            // With a search term, total is recounted with the same filter the page query uses, so
            // the pager counts only matching rows.
            if (search != "")
                total = await _context.DashboardReportCategories.CountAsync(w => w.ReportName.Contains(search) || w.Parent.ReportName.Contains(search));
            return Json(new { total, rows = reports });
        }

        /// <summary>
        /// NonAction keeps this public helper from being reachable as a route.
        /// </summary>
        [NonAction]
        public async Task<List<DashboardReportCategoryViewModel>> GetPaginateDashboardReportGroupAsync(int offset,
            int limit, string orderBy, string searchText)
        {
            // The text filter matches either the category's own name or its parent's name. orderBy
            // is a System.Linq.Dynamic.Core string such as "ReportName desc", and Skip and Take
            // apply after sorting so pages stay stable.
            var reports = await _context.DashboardReportCategories.Where(w => w.ReportName.Contains(searchText) ||
                w.Parent.ReportName.Contains(searchText))
                .OrderBy(orderBy).Skip(offset).Take(limit).Select(c => new DashboardReportCategoryViewModel()
                {
                    ReportId = c.ReportID,
                    ReportName = c.ReportName,
                    ParentReportName = c.Parent != null ? c.Parent.ReportName : "-",
                    ReportPeriodTypes = EnumExtensions.GetEnumDisplayName((Enum)c.ReportPeriodType),
                    ReportResultTypes = EnumExtensions.GetEnumDisplayName((Enum)c.ReportResultType),
                    RelatedLink = c.RelatedLink,
                    CanShowInManagementDashboard = c.CanShowInManagmentDashboard ?? false,
                    ReportCategoryType = c.ReportCategoryType ?? ReportCategoryType.Medical,
                    CanShowInManagement = c.CanShowInManagmentDashboard == true ? "بله" : "خیر",
                    ReportCategoryTypeName = EnumExtensions.GetEnumDisplayName((Enum)(c.ReportCategoryType ??
                                                                                      ReportCategoryType.Medical))
                })
                .ToListAsync();

            // Row numbers continue across pages: with offset 20 the rows are numbered 21, 22 and
            // onward.
            foreach (var report in reports)
                report.Row = ++offset;

            return reports;
        }

        [HttpGet]
        [AjaxOnly]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> CreateOrUpdate(int reportid)
        {
            // The parent tree is loaded for both the new and the edit form, since the partial view
            // needs it either way.
            ViewBag.ParentReportName = await GetAllReportsAsync();

            // An id of 0 opens an empty form for a new category.
            if (reportid == 0)
                return PartialView("_RenderReportGroup", new DashboardReportCategoryViewModel());

            // The parent name defaults to an empty string here, unlike the "-" shown in the list.
            // Nullable flags default to false and the category type to Medical.
            var model = await _context.DashboardReportCategories.Where(w => w.ReportID == reportid)
                .Include(p => p.Parent)
                .Select(s =>
                    new DashboardReportCategoryViewModel()
                    {
                        ParentReportName = s.Parent != null ? s.Parent.ReportName : "",
                        ReportId = s.ReportID,
                        ReportName = s.ReportName,
                        ParentReportID = s.ParentReportID,
                        ReportAxis = s.ReportAxis,
                        ReportResultType = s.ReportResultType,
                        ReportPeriodType = s.ReportPeriodType,
                        CanShowInManagementDashboard = s.CanShowInManagmentDashboard ?? false,
                        CalculatePercent = s.CalculatePercent ?? false,
                        RelatedLink = s.RelatedLink,
                        Description = s.Description,
                        ReportCategoryType = s.ReportCategoryType ?? ReportCategoryType.Medical
                    }).FirstOrDefaultAsync();

            // An id that matches no row also gets an empty form instead of an error.
            return PartialView("_RenderReportGroup", model ?? new DashboardReportCategoryViewModel());
        }

        /// <summary>
        /// Every path returns the same partial view with the submitted model, so model-state errors
        /// and the TempData notice are shown inside the form.
        /// </summary>
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(DashboardReportCategoryViewModel vm)
        {
            if (ModelState.IsValid)
            {
                // ReportId is passed as the id to ignore, so the record being edited can keep its
                // own name. A new record (id 0) clashes with any existing match.
                if (DashboardReportGroupExists(vm.ReportName, vm.ReportId))
                    ModelState.AddModelError(string.Empty, ReportsDuplicate);
                else
                {
                    // The parent is chosen by exact name. SingleOrDefaultAsync throws if more than
                    // one category has that name.
                    if (vm.ParentReportName.HasValue())
                    {
                        var parentReport = await _context.DashboardReportCategories.Where(w => w.ReportName == vm.ParentReportName)
                            .SingleOrDefaultAsync();

                        if (parentReport != null)
                            vm.ParentReportID = parentReport.ReportID;
                        else
                        {
                            // When no category has the typed parent name, a new parent is built by
                            // copying the child's settings.
                            var parent = new DashboardReportCategory()
                            {
                                ReportName = vm.ParentReportName,
                                ReportAxis = vm.ReportAxis,
                                ReportPeriodType = vm.ReportPeriodType,
                                ReportResultType = vm.ReportResultType,
                                Description = vm.Description,
                                CanShowInManagmentDashboard = vm.CanShowInManagementDashboard,
                                RelatedLink = vm.RelatedLink,
                                CalculatePercent = vm.CalculatePercent,
                                ReportCategoryType = vm.ReportCategoryType
                            };
                            await _context.DashboardReportCategories.AddAsync(parent);
                            // The parent is saved at once so its generated ReportID is available
                            // to assign to the child.
                            await _context.SaveChangesAsync();
                            vm.ParentReportID = parent.ReportID;
                        }
                    }

                    // A positive ReportId edits the existing row; anything else inserts a new one.
                    if (vm.ReportId > 0)
                    {
                        var model = await _context.DashboardReportCategories.FindAsync(vm.ReportId);

                        if (model != null)
                        {
                            model.ReportName = vm.ReportName;
                            model.ReportCategory = vm.ReportGroups;
                            model.ParentReportID = vm.ParentReportID;
                            model.ReportAxis = vm.ReportAxis;
                            model.Description = vm.Description;
                            model.ReportPeriodType = vm.ReportPeriodType;
                            model.ReportResultType = vm.ReportResultType;
                            model.CanShowInManagmentDashboard = vm.CanShowInManagementDashboard;
                            model.CalculatePercent = vm.CalculatePercent;
                            model.RelatedLink = vm.RelatedLink;
                            model.ReportCategoryType = vm.ReportCategoryType;
                            await _context.UpdateAsync(model);
                            // EditSuccess and InsertSuccess are not declared in this class, so
                            // they are inherited from the base controller.
                            TempData["notification"] = EditSuccess;
                        }
                        else
                            ModelState.AddModelError(string.Empty, ReportsNotFound);
                    }
                    else
                    {
                        var report = new DashboardReportCategory()
                        {
                            ReportName = vm.ReportName,
                            ParentReportID = vm.ParentReportID,
                            ReportPeriodType = vm.ReportPeriodType,
                            ReportResultType = vm.ReportResultType,
                            ReportAxis = vm.ReportAxis,
                            Description = vm.Description,
                            CanShowInManagmentDashboard = vm.CanShowInManagementDashboard,
                            CalculatePercent = vm.CalculatePercent,
                            RelatedLink = vm.RelatedLink,
                            ReportCategoryType = vm.ReportCategoryType
                        };
                        await _context.DashboardReportCategories.AddAsync(report);
                        await _context.SaveChangesAsync();
                        TempData["notification"] = InsertSuccess;
                    }
                }
            }

            return PartialView("_RenderReportGroup", vm);
        }

        /// <summary>
        /// Names are compared after trimming and removing every space, so "Bed Count" and "
        /// BedCount " clash. With no id, any match is a duplicate. Otherwise only the first match
        /// is checked, and it is not a duplicate when it is the record being edited.
        /// </summary>
        private bool DashboardReportGroupExists(string reportname, int? recentid = null)
        {
            if (recentid == null)
            {
                return _context.DashboardReportCategories.Any(c =>
                    c.ReportName.Trim().Replace(" ", "") == reportname.Trim().Replace(" ", ""));
            }

            var reportItem = _context.DashboardReportCategories.Where(c =>
                c.ReportName.Trim().Replace(" ", "") == reportname.Trim().Replace(" ", "")).FirstOrDefault();

            if (reportItem == null)
                return false;

            if (reportItem.ReportID == recentid.GetValueOrDefault())
                return false;

            return true;
        }

        /// <summary>
        /// Root categories are those with no parent. Each root is then filled recursively, which
        /// issues one extra database query per node in the tree.
        /// </summary>
        private async Task<List<ReportTreeView>> GetAllReportsAsync()
        {
            var result = await _context.DashboardReportCategories.Where(c => c.ParentReportID == null).Select(c =>
                new ReportTreeView()
                {
                    id = c.ReportID,
                    title = c.ReportName
                }).ToListAsync();

            foreach (var item in result)
                BindSubReports(item);

            return result;
        }

        /// <summary>
        /// Depth-first: each child's own subtree is filled before the child is appended to its
        /// parent's subs list.
        /// </summary>
        private void BindSubReports(ReportTreeView report)
        {
            var groups = _context.DashboardReportCategories.Where(c => c.ParentReportID == report.id).Select(c =>
                new ReportTreeView()
                {
                    id = c.ReportID,
                    title = c.ReportName
                }).ToList();

            foreach (var item in groups)
            {
                BindSubReports(item);
                report.subs.Add(item);
            }
        }

        /// <summary>
        /// A lightweight node for the parent-picker tree, exposed to the view through ViewBag.
        /// </summary>
        private class ReportTreeView
        {
            public ReportTreeView()
            {
                // subs is created in the constructor so BindSubReports can add children without a
                // null check.
                subs = new List<ReportTreeView>();
            }

            public int id { get; set; }

            public int? ParentReportID { get; set; }

            public string title { get; set; }

            public List<ReportTreeView> subs { get; set; }
        }
    }
}

/*
 * Manages financial year records in the Admin area. Index renders a shared list page set up
 * through ViewBag and a TableFieldsViewModel. GetData returns filtered, paged JSON rows with a
 * total count. Render returns the create/edit partial form, and CreateOrUpdate inserts or edits a
 * FinancialYear from that posted form. Index and CreateOrUpdate both read the parent location id
 * from session.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Common.Utilities;
using Data;
using Entities.VELTEVEXDashboard;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Service.Contracts;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.Admin.Controllers
{
    [Area("Admin")]
    [DisplayName("مدیریت سامانه|تعریف سال مالی")]
    [Description("اطلاعات پایه")]
    public class FinancialYearController : BaseController
    {
        private readonly PortalDbContext _context;
        private readonly IApplicationUserManager _userManager;
        private readonly ILogger<FinancialYearController> _logger;

        #region Ctore
        /// <summary>
        /// Each dependency is stored in a field and passed to CheckArgumentIsNull right after
        /// assignment; the user manager and context are also handed to BaseController.
        /// </summary>
        public FinancialYearController(IApplicationUserManager userManager, PortalDbContext context, ILogger<FinancialYearController> logger) : base(userManager, context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
            _logger = logger;
            _logger.CheckArgumentIsNull(nameof(_logger));
            _userManager = userManager;
            _userManager.CheckArgumentIsNull(nameof(_userManager));
        }

        #endregion

        #region Service
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // A parent location id of zero means there is no session context, so the user is sent
            // to the Admin User SignIn action instead of the list page.
            int plid = GetParentLocationIdFromSession();
            if (plid == 0)
                return RedirectToAction("SignIn", "User", new { area = "Admin" });
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // The table name comes from the FinancialYear class description and is used both in
            // ViewBag and in the TableFieldsViewModel, so the two stay in step.
            var tableName = typeof(FinancialYear).GetClassDescription();
            ViewBag.AreaName = areaName;
            ViewBag.ControllerName = controllerName;
            ViewBag.TableName = tableName;
            ViewBag.TableIndex = "_Table";
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, typeof(FinancialYear).GetClassDescription(), plid, "", "", "_Table", "");
            // The shared IndexPublic1 view is rendered rather than a controller-specific one, and
            // it relies on the ViewBag values set above.
            return View("IndexPublic1");
        }
        #endregion
        #region GetData

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
        {
            // A blank search becomes "", and then the FinancialYearId > 0 branch matches every row
            // with a positive id. Otherwise the match is exact on the year's text: search "1402"
            // finds Year_ 1402, but "140" finds nothing.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            // The count uses the same predicate as the list query, so total reflects the filtered
            // rows, not the whole table.
            var totalcount = await _context.FinancialYears
                                    .Where(w => search != "" ? w.Year_.ToString() == search : w.FinancialYearId > 0)
                                    .CountAsync();
            // A limit of 0 is widened to the filtered count; if that count is also 0, Take(0)
            // simply yields an empty list.
            if (limit == 0) //means all of the records
                limit = totalcount;
            #region
            // Rows are ordered by Year_ descending before Skip and Take, so offset and limit page
            // through the newest years first.
            var list = await _context.FinancialYears
                                   .Where(w => search != "" ? w.Year_.ToString() == search : w.FinancialYearId > 0)
                                   .Select(s => new FinancialYearViewmodel
                                   {
                                       Id = s.FinancialYearId,
                                       IsActive = s.IsActive,
                                       Year_ = s.Year_,
                                       Description = s.Description

                                   })
                                   .OrderByDescending(o => o.Year_)
                                   .Skip(offset)
                                   .Take(limit)
                                   .ToListAsync();
            #endregion
            #region

            // Row numbers continue from offset, so they are 1-based across pages: with offset 20,
            // the rows on the page are numbered 21, 22 and so on.
            foreach (var z in list)
                z.Row = ++offset;
            #endregion

            return Json(new { total = totalcount, rows = list });
        }

        #endregion
        #region CreateOrEdit
        [HttpGet]
        [DisplayName("افزودن / ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            // An id of 0 selects create mode and returns an empty form model.
            if (id == 0) //create
            {
                return PartialView("_Render", new FinancialYearCreateOrEdit());
            }
            else // update
            {
                var model = await _context
                                             .FinancialYears
                                             .Where(w => w.FinancialYearId == id)
                                             .FirstOrDefaultAsync();
                if (model != null)
                {
                    FinancialYearCreateOrEdit vm = new FinancialYearCreateOrEdit
                    {
                        Id = model.FinancialYearId,
                        IsActive = model.IsActive,
                        Year_ = model.Year_,
                        Description = model.Description

                    };
                    return PartialView("_Render", vm);
                }
                else
                {
                    // When no record has the requested id, a model-level error is added and the
                    // form is rendered without a model.
                    ModelState.AddModelError("", "داده ها معتبر نیستند");
                    return PartialView("_Render");
                }
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(FinancialYearCreateOrEdit vm)
        {
            // If validation fails, nothing is saved and the form is re-rendered with the submitted
            // values and their errors.
            if (ModelState.IsValid)
            {
                int plid = GetParentLocationIdFromSession();
                try
                {
                    if (vm.Id == 0)
                    {
                        #region Insert
                        var newEntity = new FinancialYear
                        {
                            Year_ = vm.Year_,
                            Description = vm.Description
                        };
                        // The new entity is added and then saved in a separate step; the insert is
                        // only written by SaveChangesAsync.
                        await _context.AddAsync(newEntity);
                        await _context.SaveChangesAsync();
                        #endregion
                    }
                    else
                    {
                        #region Edit

                        // FindAsync looks the record up by primary key; an id with no record ends
                        // the request with 404.
                        var model = await _context.FinancialYears.FindAsync(vm.Id);
                        if (model == null) return NotFound();
                        model.IsActive = vm.IsActive;
                        model.Year_ = vm.Year_;
                        model.Description = vm.Description;
                        // Persisting the edit is left to the context's UpdateAsync.
                        await _context.UpdateAsync(model);
                        #endregion

                    }
                }
                catch (Exception e)
                {
                    string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
                    string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
                    // The failure is logged with the controller and action names and then
                    // rethrown, so the request still fails after logging.
                    _logger.LogError(e.Message, " ذخیره سازی انجام نشد" + controllerName + " : " + actionName);
                    throw;
                }
            }
            // Both a successful save and a failed validation return the same partial with the
            // posted model; after an insert, vm.Id is still 0.
            return PartialView("_Render", vm);
        }
        #endregion

    }
    #region ViewModel
    /// <summary>
    /// Form model for Render and CreateOrUpdate, where Id 0 means a new record and any other value
    /// names the record to edit.
    /// </summary>
    public class FinancialYearCreateOrEdit
    {
        public int Id { get; set; }
        [DisplayName("سال")]
        [JsonPropertyName("Year_")]
        public int Year_ { get; set; }
        [DisplayName("توضیحات")]
        public string Description { get; set; }
        [DisplayName("وضعیت")]
        public bool IsActive { get; set; }
    }
    /// <summary>
    /// Row shape returned by GetData. Row is assigned after the query from the paging offset, and
    /// Code is not set by GetData's projection.
    /// </summary>
    public class FinancialYearViewmodel
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        [DisplayName("سال")]
        [JsonPropertyName("Year_")]
        public int Year_ { get; set; }
        [DisplayName("کد")]
        [JsonPropertyName("Code")]
        public int Code { get; set; }
        [DisplayName("توضیحات")]
        [JsonPropertyName("Description")]
        public string Description { get; set; }
        [DisplayName("وضعیت")]
        public bool IsActive { get; set; }
    }
    #endregion
}

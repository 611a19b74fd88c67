/*
 * Serves the user change history pages in the HISAdmin area, with every query scoped to the parent
 * location id read from the session. Index prepares the metadata for a shared table view. GetData
 * returns paged JSON rows for that table, filtered by a search key. Details runs a stored
 * procedure for one key and renders the result in a partial view.
 */
using Common.Utilities;
using Data;
using Entities.BaseEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Service.Contracts;
using System.ComponentModel;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Controllers;


namespace WebAppHis.Areas.HISAdmin.Controllers
{
    /// <summary>
    /// کنترلر تاریخچه تغییرات کاربران
    /// </summary>
    [Area("HISAdmin")]
    [DisplayName("تنظیمات HIS|تاریخچه عملیات کاربران")]
    [Description("تاریخچه تغییرات کاربران")]
    public class ChangesLogController : BaseController
    {
        /// <summary>
        /// Each dependency is also passed to the base controller and checked with
        /// CheckArgumentIsNull in the constructor.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly IApplicationUserManager _userManager;
        private readonly ILogger<ChangesLogController> _logger;

        /// <summary>
        ///  سازنده کلاس 
        /// </summary>
        public ChangesLogController(IApplicationUserManager userManager, PortalDbContext context, ILogger<ChangesLogController> logger) : base(userManager, context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
            _logger = logger; _logger.CheckArgumentIsNull(nameof(_logger));
            _userManager = userManager;
            _userManager.CheckArgumentIsNull(nameof(_userManager));

        }

        /// <summary>
        /// صفحه اصلی تاریخچه تغییرات کاربران (مشاهده)
        /// </summary>
        [HttpGet, DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // A location id of zero is treated as having no location in the session, so the user
            // is sent to sign-in in the Admin area.
            var plid = GetParentLocationIdFromSession();
            if (plid == 0) return RedirectToAction("SignIn", "User", new { area = "Admin" });
            // Area, action and controller come from route values; a missing key gives null through
            // the null-conditional operator.
            string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();
            // The description text of the Audit type becomes the table name shown by the view.
            string tableName = (typeof(Audit)).GetClassDescription();
            
            ViewBag.AreaName = areaName;
            ViewBag.ControllerName = controllerName;
            ViewBag.TableName = tableName;
            ViewBag.TableIndex = "_Table";
            // The shared IndexPublic1 view reads this model from ViewBag, together with the
            // "_Table" partial name set above.
            var viewModel = new TableFieldsViewModel(areaName, controllerName, tableName, plid, "", "", "_Table", "");
            ViewBag.TableFieldsViewModel = viewModel;
            return View("IndexPublic1");
        }

        /// <summary>
        /// دریافت داده ها برای جدول تغییرات
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
        {
            // Null or whitespace input becomes "", and other input is passed through CleanString
            // before filtering.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            // Without a search key the response is an empty JSON string rather than a total/rows
            // object, so the table stays empty until a key is entered.
            if (search.IsNullOrEmpty()) return Json("");

            // The count uses the same location and IdKey filter as the page query, so total
            // reflects every match rather than one page.
            var totalcount = await _context.ChangeLogs.Where(w => w.LocationId == GetParentLocationIdFromSession() && (search != "" ? w.IdKey.Contains(search) : w.Id > 0)).CountAsync();
            // A limit of zero returns all matches; with 37 matches, Take(37) is used.
            if (limit == 0) limit = totalcount;
            var list = await _context.ChangeLogs.Where(w => w.LocationId == GetParentLocationIdFromSession() && (search != "" ? w.IdKey.Contains(search) : w.Id > 0))
                .Select(s => new ViewModels.Settings.UserChangeLogViewmodel
                {
                    Id = s.Id,
                    CommitValue = s.CommitValue,
                    OldValues = s.OldValues,
                    NewValues = s.NewValues,
                    TableName = s.TableName,
                    PersianTableName = s.PersianTableName,
                    PersianInsertDate = s.DateTime.ConvertMiladiToShamsi("")
                }).Skip(offset).Take(limit).ToListAsync();
            // Total is raised to at least the number of rows actually returned.
            if (search != "") totalcount = Math.Max(totalcount, list.Count());
            // Rows are numbered from offset plus one; with offset 20, the first row gets Row 21.
            foreach (var item in list)
                item.Row = ++offset;

            return Json(new { total = totalcount, rows = list });
        }

        /// <summary>
        /// جزئیات تغییرات
        /// </summary>
        [HttpGet, DisplayName("جزئیات تغییرات")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Details(string id, CancellationToken cancellationToken)
        {
            // An empty id returns an empty JSON string instead of the partial view.
            if (id.IsNullOrEmpty()) return Json("");

            var dic = new Dictionary<string, object>
            {
                { "@id", id }
            };
            // Parameter names are joined into the command text, giving "exec GetChangeLogsById
            // @id", and the value travels in the dictionary.
            List<string> dicParams = dic.Select(keyValuePair => keyValuePair.Key).ToList();

            var data = await RunQuery("exec GetChangeLogsById " + (string.Join(",", dicParams)), dic, cancellationToken);
            // The query result is serialized by JsonUtf8 into QueryResult, and the requested id is
            // kept as IdKey for the _Details partial.
            var model = new ViewModels.Settings.UserChangeLogViewmodel
            {
                IdKey = id,
                QueryResult = StringExtensions.JsonUtf8(data)
            };
            return PartialView("_Details", model);
        }

    }
}

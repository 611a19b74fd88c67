/*
 * Lets administrators list, create and edit application version history records through a shared
 * list page and a partial edit form. Index sets up the shared page through ViewBag, and the page's
 * table then asks GetData for JSON pages of records, optionally filtered by an exact name. Render
 * fills the `_Render` form, empty for a new record or loaded by id. CreateOrUpdate posts that form
 * back, inserts or updates the record and returns the same partial. Dates are shown in Shamsi form
 * and converted to and from the stored Miladi values on each side of the form.
 */
using System.ComponentModel;
using Data;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Controllers;
using Common.Utilities;

namespace WebAppHis.Areas.Admin.Controllers
{
    [Area("Admin")]
    [DisplayName("مدیریت سامانه|انتشار نسخه جدید")]
    [Description("اطلاعات پایه")]
    public class AppVersionHistoryController : BaseController
    {
        /// <summary>
        /// The same context is also passed to the base controller, so queries here and in the base
        /// class share one unit of work.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly ILogger<AppVersionHistoryController> _logger;

        public AppVersionHistoryController(IApplicationUserManager userManager, PortalDbContext context, ILogger<AppVersionHistoryController> logger) : base(userManager, context)
        {
            _context = context;
            _logger = logger;

        }
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // A parent location id of 0 is treated as having no signed-in session, so the user is
            // sent to the Admin sign-in page instead.
            var plid = GetParentLocationIdFromSession();
            if (plid == 0)
                return RedirectToAction("SignIn", "User", new { area = "Admin" });

            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // The entity's class description serves as the table name on the shared page.
            var tableName = EnumExtensions.GetClassDescription(typeof(AppVersionHistory));
            ViewBag.AreaName = areaName;
            ViewBag.ControllerName = controllerName;
            ViewBag.TableName = tableName;
            ViewBag.TableIndex = "_Table";
            // The shared `IndexPublic1` view reads these ViewBag values to know which area,
            // controller, table and partial (`_Table`) to render.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, EnumExtensions.GetClassDescription(typeof(AppVersionHistory)), plid, "", "", "_Table", "");
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
        {
            // Blank or whitespace search is normalised to an empty string, which the filters below
            // treat as no filter.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            // With a search term only records whose Name equals it exactly are counted; otherwise
            // the `Id > 0` condition matches every stored record.
            var totalRow = await _context.AppVersionHistories.Where(w => search != "" ? w.Name == search : w.Id > 0).CountAsync();
            // A limit of 0 means return everything, so it becomes the filtered total; if that
            // total is also 0, Take(0) returns an empty page.
            if (limit == 0) limit = totalRow;

            var query = _context.AppVersionHistories
                .Where(w => search != "" ? w.Name == search : w.Id > 0)
                .Select(s => new AppVersionHistoryViewmodel
                {
                    Id = s.Id,
                    IsActive = s.IsActive,
                    Name = s.Name,
                    MajorVersion = s.MajorVersion,
                    MiddleVersion = s.MiddleVersion,
                    MinorVersion = s.MinorVersion,
                    Description = s.Description,
                    PersianInsertDate = s.InsertDate.ConvertMiladiToShamsi(""),
                    PersianPublishDate = s.PublishDate.ConvertMiladiToShamsi(""),
                    InsertDate = s.InsertDate,
                    UpdateTypeName = s.UpdateType.GetEnumDisplayName(),
                })
                .OrderByDescending(o => o.InsertDate)
                .Skip(offset).Take(limit);
            // Rows come newest first by InsertDate and are then paged with offset and limit.
            var data = await query.ToListAsync();

            foreach (var item in data)
            {
                // Row numbers continue from the page offset, so with offset 20 the page's rows are
                // numbered 21, 22 and so on.
                item.Row = ++offset;
            }
            return Json(new { total = totalRow, data = data });
        }

        [HttpGet]
        [DisplayName("افزودن / ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            // An id of 0 requests a blank form for a new record.
            if (id == 0)
            {
                return PartialView("_Render", new AppVersionHistoryCreateOrEdit());
            }
            var model = await _context.AppVersionHistories.Select(s => new AppVersionHistoryCreateOrEdit
            {
                Id = s.Id,
                IsActive = s.IsActive,
                Description = s.Description,
                Name = s.Name,
                MiddleVersion = s.MiddleVersion,
                MinorVersion = s.MinorVersion,
                MajorVersion = s.MajorVersion,
                UpdateType = s.UpdateType,
                PersianPublishDate = s.PublishDate.ConvertMiladiToShamsi("")
            }).FirstOrDefaultAsync(w => w.Id == id);

            if (model != null)
            {
                return PartialView("_Render", model);
            }
            // An unknown id adds a model-level error and returns a blank form rather than a 404.
            ModelState.AddModelError("", "داده ها معتبر نیستند");
            return PartialView("_Render", new AppVersionHistoryCreateOrEdit());
        }


        [HttpPost]
        [ValidateAntiForgeryToken]
        [DisplayName("ذخیره")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> CreateOrUpdate(AppVersionHistoryCreateOrEdit vm)
        {
            // When validation fails, nothing is saved and the posted model goes back to the form
            // with its errors.
            if (ModelState.IsValid)
            {
                var plid = GetParentLocationIdFromSession();

                try
                {
                    if (vm.Id == 0)
                    {
                        // IsActive is not copied here, so a new record keeps the entity's default
                        // value.
                        var newEntity = new AppVersionHistory
                        {
                            Description = vm.Description, Name = vm.Name,
                            MiddleVersion = vm.MiddleVersion,
                            MinorVersion = vm.MinorVersion,
                            MajorVersion = vm.MajorVersion, UpdateType = vm.UpdateType,
                            PublishDate = vm.PersianPublishDate.ConvertShamsiToMiladi() ?? DateTime.Now
                        };

                        await _context.AddAsync(newEntity);
                        await _context.SaveChangesAsync();
                    }
                    else
                    {
                        var model = await _context.AppVersionHistories.FindAsync(vm.Id);
                        if (model == null) return NotFound();

                        model.IsActive = vm.IsActive;
                        model.Description = vm.Description;
                        model.Name = vm.Name;
                        model.MiddleVersion = vm.MiddleVersion;
                        model.MajorVersion = vm.MajorVersion;
                        model.MinorVersion = vm.MinorVersion;
                        model.UpdateType = vm.UpdateType;
                        // When the Shamsi date does not convert, the stored publish date is kept.
                        model.PublishDate = vm.PersianPublishDate.ConvertShamsiToMiladi() ?? model.PublishDate;
                        await _context.UpdateAsync(model);
                    }
                }
                catch (Exception e)
                {
                    var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
                    var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

                    _logger.LogError(e.Message, " ذخیره سازی انجام نشد" + controllerName + " : " + actionName);
                    // After logging, the exception is rethrown, so the caller gets the failure and
                    // not the form.
                    throw;
                }
            }

            // On success the posted model is returned, so the form shows the values that were just
            // submitted.
            return PartialView("_Render", vm);
        }
    }
}

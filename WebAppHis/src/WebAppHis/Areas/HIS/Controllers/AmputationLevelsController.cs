/*
 * Serves the admin screen for amputation levels through `_Context`. `Index` sets up a shared table
 * page that calls `GetData` for filtered, paged rows. `Render` returns the edit form for a new or
 * existing level. The form posts to `CreateOrUpdate`, which uses `AmputationlevelExists` to reject
 * duplicate names and reports the outcome through `ModelState` errors and
 * `TempData["notification"]`.
 */
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Areas.VELTEVEX.Controllers;
using static Common.Utilities.EnumExtensions;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|تعریف سطح نقص عضو")]
    public class AmputationLevelsController : BaseVELTEVEXController
    {

        #region Properties
        /// <summary>
        /// This is the same context passed to the base controller, so both work on one unit of work
        /// per request.
        /// </summary>
        private readonly PortalDbContext _Context;

        #endregion

        #region Ctor
        public AmputationLevelsController(PortalDbContext context, IApplicationUserManager usermanager) : base(usermanager, context)
        {


            _Context = context;
        }

        #endregion

        #region Index

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {

            // The route values of the current request are read, so the shared table view knows
            // which area and controller to call back for data and forms.
            var area = ControllerContext.RouteData.Values["area"]?.ToString();
            var action = ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = ControllerContext.RouteData.Values["controller"]?.ToString();
            // The shared view takes the table setup from `ViewBag`, including the class
            // description of `AmputationLevel` and the partial name "_Table".
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller,
                EnumExtensions.GetClassDescription(typeof(AmputationLevel)), 0, "", "", "_Table", "");
            return View("IndexPublic1");
        }

        /// <summary>
        /// The table sends paging as an offset and a limit; `locationid` is bound but not read
        /// here.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationid)
        {
            int total = 0;
            // Setting a blank search to "" makes `Contains("")` match every row, so no filter
            // applies.
            if (!string.IsNullOrWhiteSpace(search))
                search = search.CleanString();
            else
                search = "";

            // The total counts the filtered set before paging, so the table can size its pager. A
            // `limit` of 0 then means "all matching rows".
            total = await _Context.AmputationLevel.CountAsync(w => w.LevelName.Contains(search));
            if (limit == 0)
                limit = total;
            // Ordering by name before `Skip`/`Take` keeps pages stable between requests.
            var models = await _Context.AmputationLevel
                .Where(w => w.LevelName.Contains(search))
                .OrderBy(o => o.LevelName)
                .Skip(offset).Take(limit)
                .ToListAsync();

            foreach (var item in models)
            {
                // Row numbers continue from the offset: with offset 20 and three rows, they read
                // 21, 22, 23.
                item.Row = ++offset;
            }
            // The table reads the columns "نام سطح" and "وضعیت"; the entity itself can't be
            // serialized (its Patients reach types with clashing JSON names).
            return Json(new { total = total, rows = models.Select(s => new Dictionary<string, object> { ["Id"] = s.Id, ["ردیف"] = s.Row, ["نام سطح"] = s.LevelName, ["وضعیت"] = s.IsActive ? "فعال" : "غیرفعال" }) });
        }

        #endregion

        #region Render
        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            var model = new AmputationLevel();
            // Any id of 0 or less gives an empty entity for insert. `FindAsync` returns null when
            // no row has that id.
            if (id > 0)
            {
                model = await _Context.AmputationLevel.FindAsync(id);
            }
            else
                model.Id = 0;

            return View("_RenderAmputationlevel",model);
        }

        #endregion


        #region CreateOrUpdate
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(AmputationLevel viewmodel)
        {

            // An invalid model skips all database work and re-renders the form with the posted
            // values and validation errors.
            if (ModelState.IsValid)
            {
                if (viewmodel.Id > 0)
                {
                    var model = await _Context.AmputationLevel.FindAsync(viewmodel.Id);
                    if (model == null)
                    {
                        return NotFound();
                    }
                    // The duplicate check runs only when the name changed, so saving a level under
                    // its current name doesn't match itself.
                    if (model.LevelName != viewmodel.LevelName && AmputationlevelExists(viewmodel.LevelName))
                    {
                        ModelState.AddModelError("", "نام تکراری است");
                        TempData["notification"] = "نام تکراری است";
                    }
                    else
                    {
                        try
                        {
                            // The entity came from `FindAsync` and is tracked, so assigning its
                            // properties is enough for `SaveChangesAsync` to issue an update.
                            model.LevelName = viewmodel.LevelName; ;
                            model.IsActive = viewmodel.IsActive;
                            await _Context.SaveChangesAsync();
                            TempData["notification"] = EditSuccess;
                        }
                        catch (DbUpdateConcurrencyException ex)
                        {
                            var exceptionMessage = ex.Message;
                            System.Collections.IDictionary exceptionData = ex.Data;
                            // Only one entity is being saved here, so the exception carries a
                            // single entry.
                            var entry = ex.Entries.Single();
                            var datavalue = await entry.GetDatabaseValuesAsync();
                            // A null set of database values means the row no longer exists.
                            // Otherwise it was changed by someone else since it was loaded.
                            if (datavalue == null)
                            {
                                string message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                                ModelState.AddModelError(string.Empty, message);
                                TempData["notification"] = message;
                            }
                            else
                            {
                                string message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                                ModelState.AddModelError(string.Empty, message);
                                model.RowVersion = model.RowVersion;
                                // This drops the posted `RowVersion` from `ModelState`.
                                ModelState.Remove("RowVersion");
                            }
                        }
                    }
                }
                else
                {
                    // For inserts, any existing name counts as a duplicate, compared with spaces
                    // ignored.
                    if (AmputationlevelExists(viewmodel.LevelName))
                    {
                        ModelState.AddModelError("", "نام تکراری است");
                        TempData["notification"] = "نام تکراری است";
                    }
                    else
                    {                       
                        // Only the name is copied from the posted data; the other fields keep
                        // their entity defaults.
                        AmputationLevel model = new AmputationLevel
                        {
                            LevelName = viewmodel.LevelName
                        };
                        // `Add` plus `SaveChangesAsync` inserts the row, and the database assigns
                        // the new `Id`.
                        _Context.AmputationLevel.Add(model);
                        await _Context.SaveChangesAsync();
                        TempData["notification"] = InsertSuccess;
                    }

                }
            }
            // Every path, success or failure, returns the same partial with the posted model. The
            // caller reads the outcome from `TempData` and `ModelState`.
            return View("_RenderAmputationlevel",viewmodel);
        }
        #endregion

        #region AmputationlevelExists
        /// <summary>
        /// `Any` runs as one synchronous existence query against the table.
        /// </summary>
        bool AmputationlevelExists(string levelName)
        {
            // The stored names and the submitted name are compared with their spaces removed, so
            // "Above knee" matches "Above  knee" and "Aboveknee".
            return _Context.AmputationLevel.Any(e => e.LevelName.Replace(" ","") == levelName.Replace(" ",""));
        }
        #endregion

    }
}

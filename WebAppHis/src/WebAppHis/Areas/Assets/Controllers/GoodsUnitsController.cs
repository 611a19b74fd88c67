/*
 * Serves the goods-unit catalogue. It lists units as a paged, name-filtered JSON grid, renders a
 * create/edit partial, and saves that partial back. All actions share the PortalDbContext kept in
 * _Context, which is also handed to the base controller. CreateOrUpdate treats a positive Id as an
 * update and anything else as an insert. It checks that a changed name is not already taken via
 * GoodsUnitExists, and turns optimistic-concurrency failures into form errors. Every outcome
 * except a missing row re-renders the same _RenderUnit partial.
 */
using Common;
using Common.Attributes;
using Data;
using Entities.AssetsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System.ComponentModel;
using ViewModels.Assets;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.Assets.Controllers
{
    [Area("Assets")]
    [DisplayName("مدیریت کنترل اموال|" + "تعریف واحد کالا")]
    public class GoodsUnitsController : BaseVELTEVEXController
    {
        /// <summary>
        /// This is the one context shared by the base class and all actions, so saves and lookups
        /// see the same tracked entities.
        /// </summary>
        readonly PortalDbContext _Context;
        public GoodsUnitsController(PortalDbContext context, IApplicationUserManager usermanager) : base(usermanager, context)
        {
            _Context = context;
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            var parentLocationId = GetParentLocationIdFromSession();
            return View();
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationid)
        {
            // The unfiltered total doubles as the take size when limit is 0, and it is replaced by
            // the filtered count only if a search term was given. An empty term matches every row,
            // so no recount is needed then.
            var total = await _Context.GoodsUnits.CountAsync().ConfigureAwait(false);
            if (String.IsNullOrWhiteSpace(search)) search = "";
            if (limit == 0) limit = total;

            // Sorting by name precedes Skip/Take, so consecutive offsets give non-overlapping
            // pages. Only name, id and active flag are projected.
            List<GoodsUnitViewmodel> model = await _Context.GoodsUnits.Where(w => w.UnitName.Contains(search)).OrderBy(o => o.UnitName).Skip(offset).Take(limit).Select(s => new GoodsUnitViewmodel()
            {
                UnitName = s.UnitName,
                Id = s.Id,
                IsActive = s.IsActive
            }).ToListAsync().ConfigureAwait(false);
            if (search != "") total = await _Context.GoodsUnits.CountAsync(w => w.UnitName.Contains(search)).ConfigureAwait(false);

            // Row is a 1-based running number across pages: offset 0 with 3 rows yields 1, 2, 3.
            foreach (var item in model.ToList())
                item.Row = ++offset;

            return Json(new { total, rows = model });

        }

        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            GoodsUnitViewmodel vm = new GoodsUnitViewmodel();
            // A non-positive id, or one whose row is gone, yields a blank viewmodel, which the
            // partial treats as a new unit.
            if (id > 0)
            {
                GoodsUnit? model = await _Context.GoodsUnits.FindAsync(id).ConfigureAwait(false);
                if (model is not null)
                {
                    vm.Id = model.Id;
                    vm.Description = model.Description;
                    vm.UnitName = model.UnitName;
                    vm.IsActive = model.IsActive;
                }
            }
            return View("_RenderUnit", vm);
        }

        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(GoodsUnitViewmodel viewmodel)
        {
            if (ModelState.IsValid)
            {
                // A positive Id selects the update path; 0 or below inserts.
                if (viewmodel.Id > 0)
                {
                    var model = await _Context.GoodsUnits.FindAsync(viewmodel.Id).ConfigureAwait(false);
                    if (model == null)
                        return NotFound();

                    // The duplicate check runs only when the name actually changed; keeping the
                    // current name never trips it.
                    if (model.UnitName != viewmodel.UnitName && GoodsUnitExists(viewmodel.UnitName))
                    {
                        ModelState.AddModelError("", "نام تکراری است");
                    }
                    else
                    {
                        try
                        {
                            // Name and active flag are the only fields persisted on edit;
                            // Description from the form is ignored.
                            model.UnitName = viewmodel.UnitName;
                            model.IsActive = viewmodel.IsActive;
                            await _Context.SaveChangesAsync().ConfigureAwait(false);

                            TempData["notification"] = EditSuccess;
                        }
                        catch (DbUpdateConcurrencyException ex)
                        {
                            var exceptionMessage = ex.Message;
                            var oo = ex.Data;
                            // Single assumes the conflict involves exactly one tracked entry. A
                            // null result from GetDatabaseValuesAsync means the unit was deleted
                            // meanwhile, while a non-null result means it was changed.
                            var entry = ex.Entries.Single();
                            var datavalue = await entry.GetDatabaseValuesAsync().ConfigureAwait(false);
                            if (datavalue == null)
                            {
                                var message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                                ModelState.AddModelError(string.Empty, message);
                                TempData["notification"] = message;
                            }
                            else
                            {
                                var message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                                ModelState.AddModelError(string.Empty, message);
                                model.RowVersion = model.RowVersion;
                                // With the RowVersion entry removed from ModelState, the view
                                // reads that field from the model instead of the posted value.
                                ModelState.Remove("RowVersion");
                            }
                        }
                    }
                    
                }
                else
                {
                    // A new unit receives only UnitName from the form; IsActive and Description
                    // keep their defaults.
                    var unit = new GoodsUnit
                    {
                        UnitName = viewmodel.UnitName
                    };
                    _Context.GoodsUnits.Add(unit);
                    await _Context.SaveChangesAsync().ConfigureAwait(false);

                    TempData["notification"] = InsertSuccess;
                }
            }

            // The posted viewmodel goes back into the partial, so any model errors show beside the
            // form, and the notification travels in TempData.
            return View("_RenderUnit", viewmodel);
        }
        /// <summary>
        /// This runs a blocking Any query for an exact UnitName match, used only when an edit
        /// renames a unit.
        /// </summary>
        bool GoodsUnitExists(string unitName)
        {
            return _Context.GoodsUnits.Any(e => e.UnitName == unitName);
        }

    }
}

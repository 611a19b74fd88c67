/*
 * Serves the goods-type catalogue. Index returns the page, and GetData returns a JSON page of
 * types, filtered by name, for a grid. Render returns the partial form, filled from an existing
 * row or left blank, and CreateOrUpdate saves that form back. Every action uses the
 * PortalDbContext held in _Context, which is also passed to the base controller. CreateOrUpdate
 * chooses insert or update from TypeID, checks name uniqueness through GoodsTypeExists, and
 * reports save conflicts as model errors before re-rendering the same partial.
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
    [DisplayName("مدیریت کنترل اموال|" + "تعریف نوع کالا")]
    public class GoodsTypesController : BaseVELTEVEXController
    {
        /// <summary>
        /// The same context instance is given to the base constructor, and every query and save
        /// here goes through it.
        /// </summary>
        readonly PortalDbContext _Context;
        public GoodsTypesController(PortalDbContext context, IApplicationUserManager usermanager) : base(usermanager, context)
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
            // Starts as the unfiltered count. It also serves as the take size when limit is 0, and
            // it is replaced by the filtered count only when a search term is present. With an
            // empty term, Contains("") matches every row, so the unfiltered count is already
            // right.
            var total = await _Context.GoodsTypes.CountAsync().ConfigureAwait(false);
            if (String.IsNullOrWhiteSpace(search)) search = "";
            if (limit == 0) limit = total;

            // Ordering by name before Skip/Take keeps pages stable. The projection carries only
            // name, id and active flag, so Description never reaches the grid.
            List<GoodsTypeViewmodel> model = await _Context.GoodsTypes.Where(w => w.TypeName.Contains(search)).OrderBy(o => o.TypeName).Select(s => new GoodsTypeViewmodel()
            {
                TypeName = s.TypeName,
                TypeID = s.TypeID,
                IsActive = s.IsActive
            }).Skip(offset).Take(limit).ToListAsync().ConfigureAwait(false);
            if (search != "") total = await _Context.GoodsTypes.CountAsync(w => w.TypeName.Contains(search)).ConfigureAwait(false);

            // Row numbers continue from offset: offset 20 with 10 rows gives Row 21 to 30.
            foreach (var item in model.ToList())
                item.Row = ++offset;

            return Json(new { total, rows = model });

        }

        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            GoodsTypeViewmodel vm = new GoodsTypeViewmodel();
            // An id of 0 or less, or an id with no matching row, leaves the viewmodel empty, so
            // the same partial serves as the create form.
            if (id > 0)
            {
                GoodsType? model = await _Context.GoodsTypes.FindAsync(id).ConfigureAwait(false);
                if (model is not null)
                {
                    vm.TypeID = model.TypeID;
                    vm.Description = model.Description;
                    vm.TypeName = model.TypeName;
                    vm.IsActive = model.IsActive;
                }
            }
            return View("_RenderType", vm);
        }

        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(GoodsTypeViewmodel viewmodel)
        {
            if (ModelState.IsValid)
            {
                // A TypeID above 0 means editing an existing row; otherwise a new row is inserted.
                if (viewmodel.TypeID > 0)
                {
                    var model = await _Context.GoodsTypes.FindAsync(viewmodel.TypeID).ConfigureAwait(false);
                    if (model == null)
                        return NotFound();

                    // Uniqueness is checked only when the name changed, so saving a row under its
                    // own name does not collide with itself. The match is exact equality in the
                    // database.
                    if (model.TypeName != viewmodel.TypeName && GoodsTypeExists(viewmodel.TypeName))
                    {
                        ModelState.AddModelError("", "نام تکراری است");
                    }
                    else
                    {
                        try
                        {
                            // Only name and active flag are written back; the posted Description
                            // is not stored.
                            model.TypeName = viewmodel.TypeName;
                            model.IsActive = viewmodel.IsActive;
                            await _Context.SaveChangesAsync().ConfigureAwait(false);

                            TempData["notification"] = EditSuccess;
                        }
                        catch (DbUpdateConcurrencyException ex)
                        {
                            var exceptionMessage = ex.Message;
                            var oo = ex.Data;
                            // Single expects exactly one conflicting entry, the tracked GoodsType.
                            // GetDatabaseValuesAsync returns null when that row no longer exists
                            // in the database.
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
                                // Dropping the RowVersion entry from ModelState makes the
                                // re-rendered form take that value from the model rather than from
                                // the posted data.
                                ModelState.Remove("RowVersion");
                            }
                        }
                    }

                }
                else
                {
                    // The insert copies only TypeName; other columns take whatever defaults the
                    // entity and database give them.
                    var unit = new GoodsType
                    {
                        TypeName = viewmodel.TypeName
                    };
                    _Context.GoodsTypes.Add(unit);
                    await _Context.SaveChangesAsync().ConfigureAwait(false);

                    TempData["notification"] = InsertSuccess;
                }
            }

            // Success and failure alike re-render the partial with the posted viewmodel, so errors
            // added above appear in the form, and TempData carries any notification.
            return View("_RenderType", viewmodel);
        }
        /// <summary>
        /// This is a synchronous existence query on an exact name match, used only by the edit
        /// path.
        /// </summary>
        bool GoodsTypeExists(string typeName)
        {
            return _Context.GoodsTypes.Any(e => e.TypeName == typeName);
        }

    }
}

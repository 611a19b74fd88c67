/*
 * Manages shop records (name, address, phone, description and an active flag) scoped to the parent
 * location stored in the user's session. GetData feeds a paged, searchable grid as JSON, and
 * Render builds the _RenderShop partial for a new or existing shop. CreateOrUpdate takes that form
 * back, inserts or edits the shop, and re-renders the same partial with a notification in
 * TempData. Listing, loading and editing all compare LocationID with the session value.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System.ComponentModel;
using ViewModels.Assets;
using WebAppHis.Areas.VELTEVEX.Controllers;
using Common.Attributes;
using Common;
using Entities.AssetsEntities;
using Data;
namespace WebAppHis.Areas.Assets.Controllers
{
    [Area("Assets")]
    [DisplayName("مدیریت کنترل اموال|تعریف نوع کالا")]
    public class ShopsController : BaseVELTEVEXController
    {
        private readonly PortalDbContext _Context;
        public ShopsController(PortalDbContext context, IApplicationUserManager usermanager) : base(usermanager, context)
        {
            _Context = context;

        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            var plid = this.GetParentLocationIdFromSession();
            return View();
        }
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationid)
        {
            var plid = this.GetParentLocationIdFromSession();
            // This is the unfiltered count for the location, and it doubles as the page size when
            // limit is 0, so a limit of 0 returns every row.
            var total = await _Context.Shops.Where(w => w.LocationID == plid).CountAsync();
            if (string.IsNullOrWhiteSpace(search)) search = "";
            if (limit == 0)
                limit = total;
            // Contains with an empty search matches every name. Example: with offset 20 and limit
            // 10, the query skips the first 20 shops by name and takes the next 10.
            var model = await _Context.Shops.Where(w => w.LocationID == plid).Where(w => w.ShopName.Contains(search))
                .OrderBy(o => o.ShopName)
                .Select(s => new ShopViewmodel()
                {
                    ShopName = s.ShopName,
                    Address = s.Address,
                    Description = s.Description,
                    PhoneNumber = s.PhoneNumber,
                    ShopID = s.ShopID,
                    IsActive = s.IsActive
                }).Skip(offset).Take(limit).ToListAsync();
            // When a search is active, total is recounted so the grid's pager reflects only the
            // matching rows, not every row of the location.
            if (search != "")
                total = await _Context.Shops.Where(w => w.LocationID == plid).CountAsync(w => w.ShopName.Contains(search));
            foreach (var item in model)
            {
                var z = item;
                // Numbers rows from the start of the page: with offset 20, the rows become 21, 22
                // and so on.
                z.Row = ++offset;
            }

            return Json(new { total = total, rows = model });
        }

        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            var plid = this.GetParentLocationIdFromSession();
            var vm = new ShopViewmodel();
            // An id of 0 or less, a missing shop, or a shop from another location all leave the
            // viewmodel empty, so the form opens blank.
            if (id > 0)
            {
                var model = await _Context.Shops.FindAsync(id);
                if (model != null && model.LocationID == plid)
                {
                    vm.ShopID = model.ShopID;
                    vm.Description = model.Description;
                    vm.PhoneNumber = model.PhoneNumber;
                    vm.ShopName = model.ShopName;
                    vm.Address = model.Address;
                    vm.ShopName = model.ShopName;
                    vm.IsActive = model.IsActive;
                }
            }
            return View("_RenderShop", vm);
        }
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(ShopViewmodel viewmodel)
        {
            var plid = this.GetParentLocationIdFromSession();
            // When model state is invalid, nothing is saved and the partial is re-rendered with
            // the posted values and their errors.
            if (this.ModelState.IsValid)
            {
                if (viewmodel.ShopID > 0)
                {
                    var model = await _Context.Shops.FindAsync(viewmodel.ShopID);
                    // Returns 404 both for a missing shop and for a shop outside the session
                    // location.
                    if (model == null || model.LocationID != plid)
                        return NotFound();
                    // The duplicate-name check runs only when the name changes, and ShopsExists
                    // searches every shop regardless of location.
                    if (model.ShopName != viewmodel.ShopName && this.ShopsExists(viewmodel.ShopName))
                    {
                        this.ModelState.AddModelError("", "نام تکراری است");
                    }
                    else
                    {
                        try
                        {
                            model.ShopName = viewmodel.ShopName;
                            model.Address = viewmodel.Address;
                            model.PhoneNumber = viewmodel.PhoneNumber;
                            model.Description = viewmodel.Description;
                            model.IsActive = viewmodel.IsActive;
                            await _Context.SaveChangesAsync();
                            TempData["notification"] = EditSuccess;
                        }

                        catch (DbUpdateConcurrencyException ex)
                        {
                            // Single expects exactly one conflicting entry, the shop being edited.
                            // A null database value means the row was deleted; otherwise another
                            // user changed it.
                            var entry = ex.Entries.Single();
                            var datavalue = await entry.GetDatabaseValuesAsync();
                            if (datavalue == null)
                            {
                                var deletemessage = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                                ModelState.AddModelError(string.Empty, deletemessage);
                                TempData["notification"] = deletemessage;
                            }
                            else
                            {
                                var message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                                ModelState.AddModelError(string.Empty, message);
                                model.RowVersion = model.RowVersion;
                                // Removing the posted RowVersion from ModelState keeps the
                                // re-rendered form from echoing the submitted value back.
                                ModelState.Remove("RowVersion");
                            }
                        }
                    }
                }
                else
                {
                    // A new shop always belongs to the session location and starts active,
                    // whatever IsActive value was posted.
                    var shop = new Shops()
                    {
                        ShopName = viewmodel.ShopName,
                        Address = viewmodel.Address,
                        PhoneNumber = viewmodel.PhoneNumber,
                        LocationID = plid,
                        Description = viewmodel.Description,
                        IsActive = true
                    };
                    _Context.Shops.Add(shop);
                    await _Context.SaveChangesAsync();
                    TempData["notification"] = InsertSuccess;
                }
            }
            // Every path except the 404 re-renders the partial with the posted viewmodel, so after
            // an insert its ShopID is still 0.
            return View("_RenderShop", viewmodel);
        }


        private bool ShopsExists(string ShopName)
        {
            return _Context.Shops.Any(e => e.ShopName == ShopName);
        }
    }
}

/*
 * ASP.NET Core MVC controller in the Assets area that lists, shows and saves goods categories
 * through the injected PortalDbContext. Index sets up the shared table page. That page's grid
 * calls GetData for paged JSON, and Render fills the create/edit partial. CreateOrUpdate takes the
 * posted form: a positive CategoryID updates that row, otherwise a new row is added under the
 * parent location id read from session. Every outcome, including validation errors, redisplays the
 * same partial.
 */
using System.ComponentModel;
using Common;
using Common.Utilities;
using Data;
using Entities.AssetsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using ViewModels.Assets;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.Assets.Controllers;

[Area("Assets")]
[DisplayName("مدیریت کنترل اموال|تعریف دسته بندی کالا")]
public class GoodsCategoriesController : WebAppHis.Areas.VELTEVEX.Controllers.BaseVELTEVEXController
{
    private readonly PortalDbContext _context;

    /// <summary>
    /// The same context instance is also handed to the base controller, so both share one unit of
    /// work per request.
    /// </summary>
    public GoodsCategoriesController(PortalDbContext context, IApplicationUserManager usermanager) : base(usermanager, context)
    {
        _context = context;
    }
    [HttpGet]
    [DisplayName("مشاهده")]
    [Authorize(policy: "DynamicPermission")]
    public IActionResult Index()
    {
        var plid = GetParentLocationIdFromSession();
        var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
        // The table view model carries area, controller and parent location id so the generic
        // IndexPublic1 view can build its grid.
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, typeof(Entities.LocationsEntities.Locations).GetClassDescription(), plid, "", "", "_Table", "");
        return View("IndexPublic1");
    }
    [HttpGet]
    public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationid)
    {
        // Starts as the count of all categories and is replaced below only when a search term is
        // given.
        var total = await _context.GoodsCategories.CountAsync();
        if (string.IsNullOrWhiteSpace(search))
            search = "";
        // A limit of 0 means "all rows": Take then receives the full count.
        if (limit == 0)
            limit = total;
        // Sorting by name before Skip/Take gives each page a consistent order.
        var model = await _context.GoodsCategories.Where(w => w.CategoryName.Contains(search))
            .OrderBy(o => o.CategoryName).Select(s => new GoodsCategoryViewmodel()
            {
                CategoryName = s.CategoryName,
                CategoryID = s.CategoryID,
                IsActive = s.IsActive
            })
            .Skip(offset).Take(limit)
            .ToListAsync();
        if (search != "")
            total = await _context.GoodsCategories.CountAsync(w => w.CategoryName.Contains(search));
        // Row numbers continue across pages. For example, offset 20 with three results yields Row
        // values 21, 22 and 23.
        foreach (var item in model)
        {
            item.Row = offset + 1;
            offset += 1;
        }
        // The grid expects an object with total and rows properties.
        var result = new { total = total, rows = model };
        return Json(result);
    }
    [HttpGet]
    [DisplayName("درج و ویرایش")]
    [Authorize(policy: "DynamicPermission")]
    public async Task<IActionResult> Render(int id)
    {
        var vm = new GoodsCategoryViewmodel();
        // An id of 0, or an id with no matching record, yields an empty view model, which the
        // partial treats as a new category.
        if (id > 0)
        {
            var model = await _context.GoodsCategories.FindAsync(id);
            if (model != null)
            {
                vm.CategoryID = model.CategoryID;
                vm.Description = model.Description;
                vm.CategoryName = model.CategoryName;
                vm.IsActive = model.IsActive;
            }
        }
        return View("_RenderCategory", vm);
    }

    [HttpPost]
    [Common.Attributes.AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdate(GoodsCategoryViewmodel viewmodel)
    {
        var plid = GetParentLocationIdFromSession();
        if (ModelState.IsValid)
        {
            // Only the name and active flag are copied onto the tracked entity on edit.
            if (viewmodel.CategoryID > 0)  //edit
            {
                var model = await _context.GoodsCategories.FindAsync(viewmodel.CategoryID);
                if (model == null)
                    return NotFound();
                // The duplicate check runs only when the name actually changed, so resaving a
                // category under its own name is allowed.
                if (model.CategoryName != viewmodel.CategoryName && GoodsCategoryExists(viewmodel.CategoryName))   //بررسی تغییر اسم
                {
                    if (GoodsCategoryExists(viewmodel.CategoryName))
                        ModelState.AddModelError("", "نام تکراری است");
                }
                else
                {
                    try
                    {
                        model.CategoryName = viewmodel.CategoryName;
                        model.IsActive = viewmodel.IsActive;
                        await _context.SaveChangesAsync();
                        TempData["notification"] = EditSuccess;
                    }
                    catch (DbUpdateConcurrencyException e)
                    {
                        // GetDatabaseValuesAsync returns null when the row no longer exists. This
                        // distinguishes a deleted row from one changed by someone else.
                        var entry = e.Entries.Single();
                        var datavalue = await entry.GetDatabaseValuesAsync();
                        if (datavalue == null)
                        {
                            var messag = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                            ModelState.AddModelError(string.Empty, messag);
                            TempData["notification"] = messag;
                        }
                        else
                        {
                            var message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                            ModelState.AddModelError(string.Empty, message);
                            // Removing the posted RowVersion entry makes the redisplayed form read
                            // that field from the view model instead of from the submitted value.
                            ModelState.Remove("RowVersion");
                        }
                    }
                }
            }
            else
            {
                // New categories are tied to the session's parent location id.
                var unit = new GoodsCategory()
                {
                    CategoryName = viewmodel.CategoryName,
                    LocationID = plid
                };
                _context.GoodsCategories.Add(unit);
                await _context.SaveChangesAsync();
                TempData["notification"] = InsertSuccess;
            }

        }
        // The partial is returned whether the save succeeded, failed validation or hit a conflict.
        // Model state errors show up in it.
        return View("_RenderCategory", viewmodel);
    }

    /// <summary>
    /// Uses an exact name comparison against every category row, regardless of location.
    /// </summary>
    private bool GoodsCategoryExists(string categoryName) => _context.GoodsCategories.Any(e => e.CategoryName == categoryName);
}

/*
 * Manages goods records in the Assets area through an MVC controller that works against one shared
 * PortalDbContext, which it also passes to its base controller. Index serves the page, and GetData
 * feeds that page's table with paged, name-filtered JSON. Render builds the create or edit form,
 * and CreateOrUpdate handles the AJAX form post by either updating an existing row or inserting a
 * new one. Render and CreateOrUpdate both fill the same three ViewData select lists, keyed
 * CategoryID, TypeID and UnitID, and both return the "_RenderGoods" partial view that reads them.
 */
using Common;
using Entities.AssetsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System.ComponentModel;

using System.Linq.Expressions;
using Common.Attributes;
using Common.Utilities;
using Data;
using ViewModels.Assets;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.Assets.Controllers;


[Area("Assets")]
[DisplayName("مدیریت کنترل اموال|تعریف کالا")]
public class GoodsController : BaseVELTEVEXController
{


    /// <summary>
    /// The same context instance the constructor hands to the base controller, so the base class
    /// and these actions share one unit of work per request.
    /// </summary>
    private readonly PortalDbContext _Context;

    public GoodsController(PortalDbContext context,
        IApplicationUserManager usermanager) : base(usermanager, context)
    {
        _Context = context;
    }


    [HttpGet]
    [DisplayName("مشاهده")]
    [Authorize(Policy = "DynamicPermission")]
    public IActionResult Index()
    {

        var f = GetParentLocationIdFromSession();
        return View();
    }

    [HttpGet]
    public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort,
        int locationid)
    {

        // Counts every goods row with no filter; this figure is reported as the total only when no
        // search text is given.
        var totalQuery = _Context.Goods
            .CountAsync();



        var total = await totalQuery;

        // A null or blank search becomes an empty string, and Contains("") matches every name, so
        // the same Where clause serves both the filtered and the unfiltered case.
        if (string.IsNullOrWhiteSpace(search)) search = "";

        var rows = total;
 // A limit of zero means "no paging": Take receives the full row count. For example, with 57
 // goods, offset 0 and limit 0, all 57 rows come back.
 if (limit == 0) limit = rows;
 // Rows are sorted by name before Skip/Take so that pages are stable; the Includes load the unit,
 // category and type names that the projection reads.
 var query = await _Context.Goods
            .Include(i => i.GoodsUnit)
            .Include(i => i.AssestsCategory)
            .Include(i => i.AssetsType)
            .Where(w=>w.Name.Contains(search))
            .OrderBy(o => o.Name)
            .Skip(offset).Take(limit)
            .Select(s => new GoodsViewmodel
            {
                Name = s.Name,
                GoodsID=s.GoodsID,
                AssetsCode = s.AssetsCode,
                CategoryName = s.AssestsCategory.CategoryName,
                CategoryID = s.CategoryID,
                TypeID = s.TypeID,
                TypeName = s.AssetsType.TypeName,
                KindName = s.GoodsKind.GetEnumDisplayName(),
                GoodsKind = s.GoodsKind,
                UnitID = s.UnitID,
                UnitName = s.GoodsUnit.UnitName,
                Code = s.Code,
                SamapelCode = s.SamapelCode,
                SerialNo = s.SerialNo,
                Model = s.Model,
                Property = s.Property,
                Description = s.Description,
                IsActive = s.IsActive

            })

            .ToListAsync();
 // With a search term, the total is recounted under the same Contains filter, so the pager counts
 // matches rather than all goods.
 if (search!="")  rows = await _Context.Goods.CountAsync(w => w.Name.Contains(search));
 foreach(var item in query)
 {
     // Row numbers continue from the page offset. With offset 20, the first row on the page gets
     // 21 and the next gets 22.
     item.Row = ++offset;
 }
 // The response has the shape { total, rows }, where total drives paging and rows holds this
 // page's projected records.
 return Json(new { total = rows, rows = query });


    }


    [HttpGet]
    [DisplayName("درج و ویرایش")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Render(int id)
    {

        // An empty view model serves the create case and also the case where the requested id is
        // not found.
        var vm = new GoodsViewmodel();

        if (id > 0)
        {
            // The Includes are needed because the mapping below reads CategoryName, TypeName and
            // UnitName through navigation properties.
            var model = await _Context.Goods.Include(i => i.AssestsCategory).Include(i => i.AssetsType).Include(i => i.GoodsUnit).FirstOrDefaultAsync(f => f.GoodsID == id);
            // If no record matches the id, the form still renders, just with empty fields.
            if (model != null)
            {
                vm.GoodsID = model.GoodsID;
                vm.Name = model.Name;
                vm.IsActive = model.IsActive;
                vm.AssetsCode = model.AssetsCode;
                vm.CategoryName = model.AssestsCategory.CategoryName;
                vm.CategoryID = model.CategoryID;
                vm.TypeID = model.TypeID;
                vm.TypeName = model.AssetsType.TypeName;
                vm.KindName = model.GoodsKind.GetEnumDisplayName();
                vm.GoodsKind = model.GoodsKind;
                vm.UnitID = model.UnitID;
                vm.UnitName = model.GoodsUnit.UnitName;
                vm.Code = model.Code;
                vm.SamapelCode = model.SamapelCode;
                vm.SerialNo = model.SerialNo;
                vm.Model = model.Model;
                vm.Property = model.Property;
                vm.Description = model.Description;
            }

            // model?.CategoryID preselects the stored category. When the record was not found, the
            // selected value is null and nothing is preselected.
            ViewData["CategoryID"] = new SelectList(await _Context.GoodsCategories.OrderBy(o => o.CategoryName).ToListAsync(), "CategoryID", "CategoryName", model?.CategoryID);
            ViewData["TypeID"] = new SelectList(await _Context.GoodsTypes.OrderBy(o => o.TypeName).ToListAsync(), "TypeID", "TypeName", model?.TypeID);
            ViewData["UnitID"] = new SelectList(await _Context.GoodsUnits.OrderBy(o => o.UnitName).ToListAsync(), "Id", "UnitName", model?.UnitID);
        }
        else
        {
            // In create mode the three dropdowns are built without a selected value.
            ViewData["CategoryID"] = new SelectList(await _Context.GoodsCategories.OrderBy(o => o.CategoryName).ToListAsync(), "CategoryID", "CategoryName");
            ViewData["TypeID"] = new SelectList(await _Context.GoodsTypes.OrderBy(o => o.TypeName).ToListAsync(), "TypeID", "TypeName");
            ViewData["UnitID"] = new SelectList(await _Context.GoodsUnits.OrderBy(o => o.UnitName).ToListAsync(), "Id", "UnitName");
        }

        return View("_RenderGoods", vm);

    }


    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdate(GoodsViewmodel viewmodel)
    {

   

        // When model binding fails, nothing is saved; control falls through to rebuild the
        // dropdowns and re-render the form along with its validation errors.
        if (ModelState.IsValid)
        {

            // A positive GoodsID means an edit; zero or a negative value means an insert.
            if (viewmodel.GoodsID > 0)
            {
                var model = await _Context.Goods.FindAsync(viewmodel.GoodsID);
                if (model == null) return NotFound();


                // The duplicate-name check runs only when the name has actually changed, so saving
                // a record under its own name does not trip it.
                if (model.Name != viewmodel.Name && GoodsExists(viewmodel.Name))
                {
                    ModelState.AddModelError("", "نام تکراری است");
                }
                else
                {
                    try
                    {

                        model.Name = viewmodel.Name;
                        model.AssetsCode = viewmodel.AssetsCode;
                        model.TypeID = viewmodel.TypeID;
                        model.UnitID = viewmodel.UnitID;
                        model.SamapelCode = viewmodel.SamapelCode;
                        model.Code = viewmodel.Code;
                        model.CategoryID = viewmodel.CategoryID;
                        model.Description = viewmodel.Description;
                        model.GoodsKind = viewmodel.GoodsKind;
                        model.Property = viewmodel.Property;
                        model.SerialNo = viewmodel.SerialNo;
                        model.Model = viewmodel.Model;
                        model.IsActive = viewmodel.IsActive;


                        await _Context.SaveChangesAsync();
                        TempData["notification"] = EditSuccess;

                    }
                    catch (DbUpdateConcurrencyException ex)
                    {
                        var exceptionMessage = ex.Message;
                        var exceptionData = ex.Data;

                        // Only the one tracked Goods entity is being saved, so exactly one
                        // conflicting entry is expected here.
                        var exceptionEntry = ex.Entries.Single();
                        var datavalue = await exceptionEntry.GetDatabaseValuesAsync();

                        // A null from GetDatabaseValuesAsync means the row no longer exists in the
                        // database, which is reported as a deletion by another user.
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
                            ModelState.Remove("RowVersion");
                        }
                    }

                }

            }
            else
            {
                // The new entity is built from the posted values; its key is left for the database
                // to assign on SaveChangesAsync.
                var goods = new Goods
                {
                    Name = viewmodel.Name,
        TypeID=viewmodel.TypeID,
        UnitID=viewmodel.UnitID,
        SamapelCode=viewmodel.SamapelCode,
        Code=viewmodel.Code,
        AssetsCode=viewmodel.AssetsCode,
        CategoryID=viewmodel.CategoryID,
        Description=viewmodel.Description,
        GoodsKind=viewmodel.GoodsKind,
        Property=viewmodel.Property,
        SerialNo=viewmodel.SerialNo,
        Model=viewmodel.Model,

                };

                _Context.Goods.Add(goods);
                await _Context.SaveChangesAsync();
                TempData["notification"] = InsertSuccess;
            }
        }

    
        // The select lists are rebuilt on every path, including success, error and invalid input,
        // with the posted ids preselected so the re-rendered form keeps the user's choices.
        ViewData["CategoryID"] = new SelectList(await _Context.GoodsCategories.OrderBy(o => o.CategoryName).ToListAsync(), "CategoryID", "CategoryName",viewmodel.CategoryID);
        ViewData["TypeID"] = new SelectList(await _Context.GoodsTypes.OrderBy(o => o.TypeName).ToListAsync(), "TypeID", "TypeName",viewmodel.TypeID);
        ViewData["UnitID"] = new SelectList(await _Context.GoodsUnits.OrderBy(o => o.UnitName).ToListAsync(), "Id", "UnitName", viewmodel.UnitID);

        // The posted view model is returned as it was, so the form keeps the entered values and
        // shows any ModelState errors added above.
        return View("_RenderGoods", viewmodel);
    }





    /// <summary>
    /// Exact, case-as-stored comparison against every goods name, run synchronously. It is used
    /// only by the update path to reject a renamed duplicate.
    /// </summary>
    private bool GoodsExists(string Name)
    {
        return _Context.Goods.Any(e => e.Name == Name);
    }
}

/*
 * Manages which service subcategories are assigned to a doctor field category at each location,
 * where one (LocationId, DoctorFieldId) pair owns one DoctorFieldService row per selected
 * subcategory. GetData lists these pairs as a paged, searchable JSON table, and Create, Edit and
 * Delete act on the whole row set of a pair at once through partial views. GetDoctorFieldCategory
 * supplies, as a JSON string, the field categories a location does not use yet. All actions share
 * the injected PortalDbContext and the subgroup repository, and most scope their data by the
 * parent location id kept in the session.
 */
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading.Tasks;
using ViewModels.HIS.HisAdmin;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.HISAdmin.Controllers;

[Area("HISAdmin")]
[DisplayName("تنظیمات HIS|اختصاص خدمات به تخصص پزشکان")]
public class DoctorFieldServicesController : BaseVELTEVEXController
{
    /// <summary>
    /// The same context instance is also handed to the base controller constructor, so both work on
    /// one unit of work.
    /// </summary>
    private readonly PortalDbContext _context;
    private readonly IMasterServiceSubGroupRepository _subCategory;
    public DoctorFieldServicesController(IApplicationUserManager usermanager, PortalDbContext Context
        , ILocationsRepository locationsRepository, IMasterServiceSubGroupRepository subCategory) : base(usermanager, Context)
    {
        _context = Context;
        _context.CheckArgumentIsNull(nameof(_context));
        _subCategory = subCategory;
        _subCategory.CheckArgumentIsNull(nameof(_subCategory));
    }

    [HttpGet]
    [DisplayName("مشاهده")]
    [Authorize(Policy = "DynamicPermission")]
    public IActionResult Index()
    {
        var controller = this.ControllerContext.RouteData.Values["controller"]?.ToString();
        var area = this.ControllerContext.RouteData.Values["area"]?.ToString();
        var action = this.ControllerContext.RouteData.Values["action"]?.ToString();
        // Table metadata is built from the route's area and controller plus the class description
        // of DoctorFieldCategory; the IndexPublic1 view renders the table, which pages through
        // GetData.
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, typeof(DoctorFieldCategory).GetClassDescription());

        return View("IndexPublic1");
    }

    [HttpGet]
    public async Task<JsonResult> GetData(string search, int offset, int limit, string sort,int locationid)
    {
        // Only rows whose location sits under this session parent location are listed.
        var plid = GetParentLocationIdFromSession();

        // Blank search becomes an empty string, and Contains("") matches every row, so the filter
        // below is then a no-op.
        search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
        var model = _context.DoctorFieldServices.Include(l => l.Locations)
            .Where(w => w.Locations.ParentLocationID == plid);

        // Each pair has one row per subcategory, so the count is over distinct pairs; a pair with
        // three subcategories counts once.
        int total = await model.Select(s => new DoctorFieldServiceViewmodel
        {
            LocationId = s.LocationId,
            DoctorFieldId = s.DoctorFieldId,
        }).Distinct().CountAsync();

        // SubCategoryId is left out of the projection so Distinct can fold a pair's rows together,
        // but rows fold only where all projected columns, audit fields included, are equal.
        var query = model.Include(i => i.DoctorFieldCategory).Select(s => new
        {
            DoctorFieldId = s.DoctorFieldCategory.Id,
            DoctorFieldCategoryName = s.DoctorFieldCategory.FieldName,
            LocationId = s.LocationId,
            InsertBy = s.InsertBy,
            UpdateBy = s.UpdateBy,
            IsActive = s.IsActive,
            ParentLocationId = s.Locations.ParentLocationID,
            LocationName =s.Locations.LocationName,
            UpdateDate = s.UpdateDate,
            InsertDate = s.InsertDate,
        }).Where(w => w.DoctorFieldCategoryName.Contains(search)).Distinct();

        // With a search term the total is recounted from the filtered query; otherwise the pair
        // count above is kept.
        if (search != "")
        {
            total = await query.CountAsync();
        }

        // A limit of 0 means no page size (Take(int.MaxValue)); the Shamsi date conversion runs on
        // the materialized rows in memory after ToListAsync.
        var list = (await query.OrderBy(o => o.LocationName).ThenBy(o => o.DoctorFieldCategoryName).Skip(offset).Take(limit == 0 ? int.MaxValue : limit).ToListAsync())
            .Select(s => new DoctorFieldServiceViewmodel
            {
                DoctorFieldId = s.DoctorFieldId,
                DoctorFieldCategoryName = s.DoctorFieldCategoryName,
                LocationId = s.LocationId,
                InsertBy = s.InsertBy,
                UpdateBy = s.UpdateBy,
                IsActive = s.IsActive,
                ParentLocationId = s.ParentLocationId,
                LocationName = s.LocationName,
                PersianUpdateDate = s.UpdateDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                PersianInsertDate = s.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
            }).ToList();
        // Row numbers continue from the offset, so offset 20 gives rows 21, 22 and so on.
        foreach (var fl in list)
        {
            fl.Row = ++offset;
        }

        // The anonymous object is serialized as {total, list} for the client table.
        var result = new { total, list };
        return Json(result);
    }

    [HttpGet]
    [DisplayName("ایجاد")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Create()
    {
        // The tree is set before any early return so the partial always has a list to render.
        var vm = new DoctorFieldServiceViewmodel();
        vm.SubCategoriesList = new TreeViewmodel<int>();
        var plid = GetParentLocationIdFromSession();
        var locations = await _context.Locations.AsNoTracking()
            .Where(w => w.ParentLocationID == plid)
            .Select(s => new { s.Id, s.LocationName })
            .ToListAsync();

        // With no locations under the session parent, the form is returned with an error and
        // without the location SelectList.
        if (!locations.Any())
        {
            ModelState.AddModelError("", "لیست قسمتها خوانده نشد");
            return PartialView("_Create",vm);
        }

        ViewBag.LocationId = new SelectList(locations, "Id", "LocationName");

        // Active subgroup categories for the parent location form the tree, with nothing
        // preselected (null).
        vm.SubCategoriesList = new TreeViewmodel<int>(await _subCategory.GetSubGroupCategoriesActiveInLocationsAsync(plid,accessable: false), null);

        return PartialView("_Create",vm);
    }


    [HttpPost]
    [ValidateAntiForgeryToken]

    public async Task<IActionResult> Create(DoctorFieldServiceViewmodel vm)
    {

        if (ModelState.IsValid)
        {
            // A null selection is rejected, but an empty list passes and inserts no rows.
            if (vm.SubCategoryIds == null)
            {
                ModelState.AddModelError("", "دسته خدمات را انتخاب نمایید");
                return PartialView("_Create", vm);
            }

            // One new row per selected subcategory, each sharing the submitted location and field
            // ids.
            var doctorfieldservice = new List<DoctorFieldService>();
            foreach (var item in vm.SubCategoryIds)
            {
                var dfs = new DoctorFieldService
                {
                    LocationId = vm.LocationId,
                    DoctorFieldId = vm.DoctorFieldId,
                    SubCategoryId = item
                };
                doctorfieldservice.Add(dfs);
            }

            await _context.AddRangeAsync(doctorfieldservice);
            await _context.SaveChangesAsync();
            TempData["notification"] = InsertSuccess;
        }
        // The tree is rebuilt on both the success and the invalid path, preselecting the submitted
        // ids so the user's choice survives a redisplay.
        var plid = GetParentLocationIdFromSession();

        vm.SubCategoriesList = new TreeViewmodel<int>(await _subCategory.GetSubGroupCategoriesActiveInLocationsAsync(plid,accessable: false), vm.SubCategoryIds?.ToArray());

        return PartialView("_Create", vm);
    }

    [HttpGet]
    [DisplayName("ویرایش")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Edit(int LocationId, int DoctorFieldId)
    {
        var plid = GetParentLocationIdFromSession();

        var vm = new DoctorFieldServiceViewmodel();

        if (DoctorFieldId == 0 || DoctorFieldId == 0)
        {
            ModelState.AddModelError("", "خطا در خواند اطلاعات");
            return PartialView("_Edit", vm);
        }
        // All rows of the pair are read untracked, with location and category, only to fill the
        // form.
        var model = await _context.DoctorFieldServices.Include(l=>l.Locations)
            .Include(i => i.DoctorFieldCategory)
            .Where(f => f.LocationId == LocationId && f.DoctorFieldId == DoctorFieldId).AsNoTracking().ToListAsync();
        if (!model.Any())
        {
            ModelState.AddModelError("", "خطا در خواند اطلاعات");
            return PartialView("_Edit", vm);
        }

        vm.LocationId = model?.FirstOrDefault()?.LocationId ?? 1;
        vm.DoctorFieldCategoryName = model?.FirstOrDefault()?.DoctorFieldCategory?.FieldName;
        vm.DoctorFieldId = model?.FirstOrDefault()?.DoctorFieldId ?? 1;
        vm.LocationName = model?.FirstOrDefault()?.Locations?.LocationName;
        // The pair's existing subcategory ids become the preselected nodes of the tree.
        List<int>? categoryId = model?.Select(s => s.SubCategoryId).ToList();
        vm.SubCategoriesList = new TreeViewmodel<int>(await _subCategory.GetSubGroupCategoriesActiveInLocationsAsync(plid,accessable: false), categoryId?.ToArray());

        return PartialView("_Edit", vm);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> Edit(DoctorFieldServiceViewmodel vm)
    {
        var plid = GetParentLocationIdFromSession();
        // The tree is built before any check so every return path below renders it with the
        // submitted selection.
        vm.SubCategoriesList = new TreeViewmodel<int>(await _subCategory.GetSubGroupCategoriesActiveInLocationsAsync(plid,accessable: false), vm.SubCategoryIds?.ToArray());

        // Zero ids or a null selection are rejected before ModelState is consulted.
        if (vm.LocationId == 0 || vm.DoctorFieldId == 0 || vm.SubCategoryIds==null)
        {
            ModelState.AddModelError("", "خطا در خواند اطلاعات");
            return PartialView("_Edit", vm);
        }
        if (ModelState.IsValid)
        {
            // Rows are loaded tracked, without AsNoTracking, so RemoveRange below can delete them.
            var model = await _context.DoctorFieldServices.Where(w => w.LocationId == vm.LocationId && w.DoctorFieldId == vm.DoctorFieldId).ToListAsync();

            if (!model.Any())
            {
                ModelState.AddModelError("", "خطا در خواند اطلاعات");
                return PartialView("_Edit", vm);
            }
            var doctorFieldService = new List<DoctorFieldService>();
            foreach (var item in vm.SubCategoryIds)
            {
                // New rows carry UpdateDate and UpdateBy but not the old rows' insert fields,
                // since they replace rather than modify them.
                var dfs = new DoctorFieldService
                {
                    LocationId = vm.LocationId,
                    DoctorFieldId = vm.DoctorFieldId,
                    SubCategoryId = item,
                    UpdateDate = DateTime.Now,
                    UpdateBy = User?.Identity?.Name
                };
                doctorFieldService.Add(dfs);
            }
            // The edit replaces the pair's whole set: old rows are removed and new ones added, and
            // both are written by the single SaveChangesAsync call.
            _context.RemoveRange(model);
            await _context.DoctorFieldServices.AddRangeAsync(doctorFieldService);
            await _context.SaveChangesAsync();
        }
        return PartialView("_Edit", vm);
    }

    /// <summary>
    /// The id is a location id; the result is a JSON string of {Id, FieldName} objects for
    /// categories with no row at that location, or the serialized empty string when id is 0 or none
    /// remain.
    /// </summary>
    public async Task<string> GetDoctorFieldCategory(int id)
    {
        if (id == 0)
        {
            return JsonSerializer.Serialize("");
        }
        // A field appears here once per assigned subcategory; duplicates do not change the
        // Contains test below.
        var existFields =await _context.DoctorFieldServices.AsNoTracking().Where(w=>w.LocationId==id).Select(s=>s.DoctorFieldId).ToListAsync();
        // Example: if the location already has rows for fields 2 and 5, every category except ids
        // 2 and 5 is returned.
        var fields = await _context.DoctorFieldCategories.AsNoTracking().Where(w=>!existFields.Contains(w.Id)).Select(s=>new
        {
            s.Id,
            s.FieldName
        }).ToListAsync();
        if (!fields.Any())
        {
            return JsonSerializer.Serialize("");
        }
        return JsonSerializer.Serialize(fields);
    }

    [HttpGet]
    [DisplayName("حذف")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Delete(int LocationId, int DoctorFieldId)
    {
        // The ids are carried in the view model so the confirmation form can post them back to
        // DeleteConfirmed.
        var vm = new DoctorFieldServiceViewmodel { LocationId = LocationId, DoctorFieldId = DoctorFieldId };

        if (LocationId == 0 || DoctorFieldId == 0)
        {
            ModelState.AddModelError("", "خطا در خواند اطلاعات");
            return PartialView("_Edit", vm);
        }
        var model = await _context.DoctorFieldServices.Where(w => w.LocationId == LocationId && w.DoctorFieldId == DoctorFieldId).ToListAsync();

        return PartialView("_DeleteConfirmation", vm);
    }

    [HttpPost]
    [ActionName("Delete")]
    [ValidateAntiForgeryToken]

    public async Task<IActionResult> DeleteConfirmed(DoctorFieldServiceViewmodel vm)
    {
        // Zero ids cannot match a pair, so the request is rejected before querying.
        if (vm.LocationId == 0 || vm.DoctorFieldId == 0)
        {
            ModelState.AddModelError("", "خطا در خواند اطلاعات");
            return PartialView("_DeleteConfirmation", vm);
        }

        // Every row of the pair is loaded tracked so the whole assignment can be removed.
        var model = await _context.DoctorFieldServices.Where(w => w.LocationId == vm.LocationId && w.DoctorFieldId == vm.DoctorFieldId).ToListAsync();

        if (!model.Any())
        {
            ModelState.AddModelError("", "خطا در خواند اطلاعات");
            return PartialView("_DeleteConfirmation", vm);
        }

        // Removing all rows of the pair deletes the assignment completely; one SaveChangesAsync
        // writes every deletion.
        _context.RemoveRange(model);
        await _context.SaveChangesAsync();

        return PartialView("_DeleteConfirmation", vm);
    }
}

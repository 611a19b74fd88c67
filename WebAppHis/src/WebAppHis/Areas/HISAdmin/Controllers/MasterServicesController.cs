/*
 * Lets users list, create and edit non-drug master services and attach result fields to a service.
 * Index records the page visit and prepares the category filter and table settings, and the page's
 * table then calls GetData, which counts the matching rows and fetches one page through
 * GetPaginateAsync. Render fills the service form, and CreateOrUpdate takes the posted form and
 * either updates or inserts before returning the same partial view. RenderResult, CreateResult and
 * ReloadView handle the result fields of a single service, found by its id.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.Linq.Dynamic.Core;
using ViewModels.HIS.HisAdmin;
using Service.CustomServices;
using Data;
using Common.Attributes;
using Common.Utilities;
using Entities.HIS;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Areas.VELTEVEX.Controllers;
using Service.Contracts;

namespace WebAppHis.Areas.HISAdmin.Controllers;

[Area("HISAdmin")]
[DisplayName("تنظیمات HIS|تعریف خدمات")]
public class MasterServicesController : BaseVELTEVEXController
{

    /// <summary>
    /// The same context instance is also handed to the base controller, and every query and save in
    /// this class runs through it.
    /// </summary>
    private readonly PortalDbContext _context;
    private readonly IWorkTableRepository _workTable;

    public MasterServicesController(PortalDbContext context, IApplicationUserManager userManager, IWorkTableRepository workTable)
        : base(userManager, context)
    {
        _context = context;
        _workTable = workTable;
        _workTable.CheckArgumentIsNull(nameof(_workTable));
    }

    [HttpGet]
    [DisplayName("مشاهده")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Index()
    {
        // Area, action and controller come from the current route values and are null when absent.
        // They name the page for the history entry and for the table settings.
        string? areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        string? actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        string? controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
        var work = await _workTable.CreateUserPageHistory("تعریف خدمات", areaName, controllerName, actionName);

        // Drug groups are left out, and a null IsDrugGroup counts as not a drug group. The last
        // argument preselects the group whose Id is 1, if such a group is in the list.
        ViewBag.GroupCategoryId = new SelectList(await _context.MasterServiceGroupCategory.AsNoTracking().OrderBy(o => o.GroupCategoryName).Where(w => !(w.IsDrugGroup ?? false)).OrderBy(o => o.GroupCategoryName).ToListAsync(), "Id", "GroupCategoryName", 1);
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, typeof(MasterService).GetClassDescription(), 0, "", "", "_Table", "");
        return View("IndexPublic1");
    }

    [HttpGet]
    public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int GroupCategoryId)
    {
        // A null or blank search becomes an empty string, so each Contains test below matches
        // every row.
        search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
        // GroupCategoryId 0 means all groups with a nonzero id, and any other value selects
        // exactly that group. This count also bypasses query filters and keeps only active rows.
        // The paged query does neither.
        int total = await _context.MasterServices.Include(i => i.SubCategory).Where(w => !(w.IsDrug ??
            false)).Where(w => (GroupCategoryId == 0 ? w.GroupCategoryId != 0 : w.GroupCategoryId == GroupCategoryId))
            .Where(w => (w.NationalCode.Contains(search) || w.UserCode.Contains(search) || w.ServiceName.Contains(search) || w.DisplayServiceName.Contains(search)))
            .IgnoreQueryFilters().Where(w => w.IsActive).CountAsync();

        // A limit of 0 means no paging: with 37 matching rows, Take(37) returns them all.
        if (limit == 0)
            limit = total;

        List<MasterServiceViewmodel> items;
        // The sort value is compared with the Persian column titles. "asc" gives ascending order
        // and any other order value gives descending. An unknown sort falls back to NationalCode
        // ascending, whatever the order is.
        if (sort == "نام نمایشی")
        {
            if (order == "asc")
                items = await GetPaginateAsync(offset, limit, "DisplayServiceName ", search, GroupCategoryId);
            else
                items = await GetPaginateAsync(offset, limit, "DisplayServiceName desc", search, GroupCategoryId);
        }
        else if (sort == "نام")
        {
            if (order == "asc")
                items = await GetPaginateAsync(offset, limit, "ServiceName ", search, GroupCategoryId);
            else
                items = await GetPaginateAsync(offset, limit, "ServiceName desc", search, GroupCategoryId);
        }
        else
            items = await GetPaginateAsync(offset, limit, "NationalCode ", search, GroupCategoryId);

        // The client table needs both the total count and the current page of rows to show its
        // pager.
        return Json(new
        {
            total,
            rows = items
        });
    }

    /// <summary>
    /// NonAction keeps this public helper from being reached as a routed action.
    /// </summary>
    [NonAction]
    public async Task<List<MasterServiceViewmodel>> GetPaginateAsync(int offset, int limit, string orderBy, string searchText, int GroupCategoryId)
    {
        // orderBy is a Dynamic LINQ string. Ordering is applied before Skip and Take, so the pages
        // follow that order. Each of the four long text fields is cut to its first 80 characters
        // and always gets " ... " added.
        var model = await _context.MasterServices
            .Include(i => i.GroupCategory)
            .Include(i => i.SubCategory)
            .Where(w => !(w.IsDrug ?? false))
            .Where(w => (GroupCategoryId == 0 ? w.GroupCategoryId != 0 : w.GroupCategoryId == GroupCategoryId))
                .Where(w => (w.NationalCode.Contains(searchText) || w.UserCode.Contains(searchText) || w.ServiceName.Contains(searchText) || w.DisplayServiceName.Contains(searchText)))
            .OrderBy(orderBy).Skip(offset).Take(limit)
            .Select(s => new MasterServiceViewmodel
            {
                MasterServiceId = s.Id,
                Id = s.Id,
                IsGlobal = s.IsGlobal,
                NationalCode = s.NationalCode,
                ServiceName = s.ServiceName,
                AbstractName = s.AbstractName.Substring(0, 80) + " ... ",
                DisplayServiceName = s.DisplayServiceName.Substring(0, 80) + " ... ",
                LatinName = s.LatinName.Substring(0, 80) + " ... ",
                PersianName = s.PersianName.Substring(0, 80) + " ... ",
                GroupCategoryID = s.GroupCategoryId,
                GroupCategory = s.GroupCategory.GroupCategoryName,
                SubCategoryID = s.SubCategoryId,
                SubCategory = s.SubCategory.SubCategoryName,
                UserCode = s.UserCode,
                IsActive = s.IsActive,
                RasaServiceCode = s.RasaServiceCode,
                BmiServiceCode = s.BmiServiceCode,
                LoincCode = s.LoincCode,
                BehdashtCode = s.BehdashtCode
            })
            .AsNoTracking()
            .ToListAsync();

        // Row numbers continue from the offset. With offset 20 the rows are numbered 21, 22 and so
        // on.
        foreach (var item in model)
            item.Row = ++offset;

        return model;
    }

    [HttpGet]
    [DisplayName("درج و ویرایش")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Render(long id)
    {
        // The non-drug groups, ordered by name, are loaded once and used for both a new service
        // and an existing one.
        var groupCategoryId = await _context.MasterServiceGroupCategory.AsNoTracking().Where(w => !(w.IsDrugGroup ?? false)).OrderBy(o => o.GroupCategoryName).ToListAsync();
        // An id of 0 opens an empty form. The subcategory list is taken from the first group by
        // name so that it matches the group list's initial choice. If there are no groups, no
        // subcategory list is set.
        if (id == 0)
        {
            ViewBag.GroupCategoryID = new SelectList(groupCategoryId, "Id", "GroupCategoryName");
            if (groupCategoryId.Any())
                ViewBag.SubCategoryID = new SelectList(await _context.MasterServiceSubCategory
                    .Where(w => w.GroupCategoryId == groupCategoryId.FirstOrDefault().Id)
                    .OrderBy(o => o.SubCategoryName).AsNoTracking().ToListAsync(), "Id",
                "SubCategoryName");
            return View("_RenderService", new MasterServiceViewmodel());
        }

        var model = await _context.MasterServices
            .Include(i => i.GroupCategory)
            .Include(i => i.SubCategory)
            .Select(s => new MasterServiceViewmodel
            {
                Id = s.Id,
                IsActive = s.IsActive,
                IsGlobal = s.IsGlobal,
                DisplayServiceName = s.DisplayServiceName,
                ServiceName = s.ServiceName,
                GroupCategoryID = s.GroupCategoryId,
                GroupCategory = s.GroupCategory.GroupCategoryName,
                SubCategory = s.SubCategory.SubCategoryName,
                SubCategoryID = s.SubCategoryId,
                MasterServiceId = s.Id,
                NationalCode = s.NationalCode,
                UserCode = s.UserCode,
                RasaServiceCode = s.RasaServiceCode,
                BmiServiceCode = s.BmiServiceCode,
                LoincCode = s.LoincCode,
                BehdashtCode = s.BehdashtCode,
                PersianName = s.PersianName,
                LatinName = s.LatinName,
                AbstractName = s.AbstractName,
                Description = s.Description
            })
            .Where(w => w.Id == id)
            .FirstOrDefaultAsync();
        // An unknown id gives an empty form without the dropdown lists.
        if (model == null)
            return View("_RenderService", new MasterServiceViewmodel());
        // Both lists preselect the stored values. The subcategories are limited to the service's
        // stored group.
        ViewBag.GroupCategoryID = new SelectList(groupCategoryId, "Id", "GroupCategoryName", model.GroupCategoryID);
        ViewBag.SubCategoryID = new SelectList(await _context.MasterServiceSubCategory
            .Where(w => w.GroupCategoryId == model.GroupCategoryID)
            .OrderBy(o => o.SubCategoryName)
            .AsNoTracking().ToListAsync(), "Id",
            "SubCategoryName", model.SubCategoryID);
        return View("_RenderService", model);
    }

    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdate(MasterServiceViewmodel vm)
    {
        // If validation fails, the else branch rebuilds the dropdowns before the same view is
        // returned.
        if (ModelState.IsValid)
        {
            // A positive MasterServiceId means an edit. Zero or less means a new service.
            if (vm.MasterServiceId > 0)
            {
                var model = await _context.MasterServices.FindAsync(vm.MasterServiceId);

                if (model == null)
                    return NotFound();
                // Uniqueness is checked only when the name changes, so saving an unchanged name
                // does not find the service itself as a duplicate.
                if (model.ServiceName != vm.ServiceName)
                {
                    if (MasterServiceExists(vm.ServiceName!))
                    {
                        ModelState.AddModelError("", "نام تکراری است");
                        return View("_RenderService", vm);
                    }
                }

                // In an edit, DisplayServiceName and NationalCode are not copied and keep their
                // stored values. Description is copied here but is not set in an insert.
                model.ServiceName = vm.ServiceName;
                model.Description = vm.Description;
                model.GroupCategoryId = vm.GroupCategoryID;
                model.SubCategoryId = vm.SubCategoryID;
                model.UserCode = vm.UserCode;
                model.IsGlobal = vm.IsGlobal;
                model.IsActive = vm.IsActive;
                model.RasaServiceCode = vm.RasaServiceCode;
                model.BmiServiceCode = vm.BmiServiceCode;
                model.LoincCode = vm.LoincCode;
                model.BehdashtCode = vm.BehdashtCode;
                model.AbstractName = vm.AbstractName;
                model.PersianName = vm.PersianName;
                model.LatinName = vm.LatinName;

                await _context.UpdateAsync(model);
                // TempData keeps the message for the next request. EditSuccess and InsertSuccess
                // come from the base controller.
                TempData["notification"] = EditSuccess;
            }
            else
            {
                // Id comes from MasterServiceId, which is zero or less in this branch.
                var service = new MasterService()
                {
                    IsActive = vm.IsActive,
                    IsGlobal = vm.IsGlobal,
                    DisplayServiceName = vm.DisplayServiceName,
                    ServiceName = vm.ServiceName,
                    GroupCategoryId = vm.GroupCategoryID,
                    SubCategoryId = vm.SubCategoryID,
                    Id = vm.MasterServiceId,
                    NationalCode = vm.NationalCode,
                    UserCode = vm.UserCode,
                    RasaServiceCode = vm.RasaServiceCode,
                    BmiServiceCode = vm.BmiServiceCode,
                    LoincCode = vm.LoincCode,
                    BehdashtCode = vm.BehdashtCode,
                    AbstractName = vm.AbstractName,
                    PersianName = vm.PersianName,
                    LatinName = vm.LatinName
                };
                _context.MasterServices.Add(service);
                await _context.SaveChangesAsync();
                TempData["notification"] = InsertSuccess;
            }
        }
        else
        {
            var groupCategoryId = await _context.MasterServiceGroupCategory.AsNoTracking().Where(w => !(w.IsDrugGroup ?? false)).OrderBy(o => o.GroupCategoryName).ToListAsync();
            ViewBag.GroupCategoryID = new SelectList(groupCategoryId, "Id", "GroupCategoryName", vm.GroupCategoryID);
            // Subcategories are reloaded for the posted group so that the second list matches the
            // first.
            var subCategoryID = _context.MasterServiceSubCategory.AsNoTracking().Where(w => w.GroupCategoryId == vm.GroupCategoryID).ToList();
            ViewBag.SubCategoryID = new SelectList(subCategoryID, "Id", "SubCategoryName", vm.SubCategoryID);
        }
        // Every branch that does not return early ends here with the posted values, so the form
        // shows what the user sent.
        return View("_RenderService", vm);
    }

    /// <summary>
    /// This is an exact name match across all services, drugs included, and it runs synchronously.
    /// </summary>
    private bool MasterServiceExists(string serviceName) => _context.MasterServices.Any(e => e.ServiceName == serviceName);

    #region RenderResult
    [HttpGet]
    [DisplayName("ایجاد فیلد جوابدهی")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> RenderResult(long id)
    {
        // An id of 0 is rejected before any query is made.
        if (id == 0)
            return NotFound();

        var model = await _context.MasterServices.FindAsync(id);
        if (model == null)
            return NotFound();

        // The label joins the service name and national code. New result fields start with the
        // Text type.
        MasterServiceResultViewmodel vm = new()
        {
            MasterServiceId = model.Id,
            MasterServiceName = model.ServiceName + " " + model.NationalCode,
            ServiceResultType = ServiceResultType.Text
        };

        return PartialView("_RenderResult", vm);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    [DisplayName("ثبت فیلد جوابدهی")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> CreateResult(MasterServiceResultViewmodel vm)
    {
        // A missing service id is rejected before validation runs.
        if (vm.MasterServiceId == 0)
            return NotFound();

        if (!ModelState.IsValid)
            return PartialView("_RenderResult", vm);

        // The parent service must exist before a result row is added for it.
        var model = await _context.MasterServices.FindAsync(vm.MasterServiceId);
        if (model == null)
            return NotFound();

        MasterServiceResult newEntity = new()
        {
            MasterServiceId = vm.MasterServiceId,
            Title = vm.Title,
            Unit = vm.Unit,
            ServiceResultType = vm.ServiceResultType
        };

        await _context.AddAsync(newEntity);
        await _context.SaveChangesAsync();
        // After the save, the posted view model is returned again, so the form keeps the values
        // that were entered.
        return PartialView("_RenderResult", vm);
    }

    public IActionResult ReloadView(long id)
    {
        // The id is passed as the argument of the MasterServiceResultView component, which renders
        // again for that service.
        return ViewComponent("MasterServiceResultView", id);
    }
    #endregion
}

/*
 * Admin-area MVC controller for insurer records. Index renders a shell page, and its table pulls
 * rows as JSON from GetData, which hands the filtering and paging to GetPaginateInsurerAsync.
 * Render returns the create/edit partial form, and CreateOrUpdate posts that form back and returns
 * the same partial. Both use the injected database context. After a successful edit, cache entries
 * keyed "InsurersLocationList_{id}" are removed from the memory cache; inserts leave the cache
 * untouched.
 */
#nullable disable
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Common;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Service.Contracts;
using Service.CustomServices;
using System.ComponentModel;
using System.Linq.Dynamic.Core;
using System.Security.Claims;
using System.Text.Json;
using ViewModels.HIS.HisAdmin;
using WebAppHis.Controllers;
using WebAppHis.TagHelpers;

namespace WebAppHis.Areas.Admin.Controllers;

[Area("Admin")]
[DisplayName("مدیریت سامانه|سازمانهای بیمه گر")]
[BreadCrumb(Title = "سازمانهای بیمه گر", UseDefaultRouteUrl = true, Order = 0, IgnoreAjaxRequests = true)]
public class InsurersController : BaseController
{
    #region Constructor
    /// <summary>
    /// Shared by every action here, and also handed to the base controller together with the user
    /// manager.
    /// </summary>
    private readonly PortalDbContext _context;
    private readonly IMemoryCache _cache;
    private readonly IWorkTableRepository _workTable;
    /// <summary>
    /// Added to ModelState as a form-level error when an id in Render or CreateOrUpdate matches no
    /// row.
    /// </summary>
    private const string InsurerNotFound = "گزارش یافت نشد.";
    /// <summary>
    /// Added to ModelState when InsurerExists finds a name that matches once spaces are ignored.
    /// </summary>
    private const string InsurerDuplicate = "نام تکراری است.";

    public InsurersController(PortalDbContext context, IApplicationUserManager userManager, IMemoryCache cache, IWorkTableRepository workTable) : base(userManager, context)

    {
        _workTable = workTable;
        // Each dependency is assigned first and then checked, so a missing registration fails when
        // the controller is built rather than inside an action.
        _workTable.CheckArgumentIsNull(nameof(_workTable));
        _context = context;
        _context.CheckArgumentIsNull(nameof(_context));
        _cache = cache;
        _cache.CheckArgumentIsNull(nameof(_cache));
    }
    #endregion

    #region Index
    [HttpGet]
    [DisplayName("مشاهده")]
    [BreadCrumb(Title = "سازمانهای بیمه گر1", Order = 1, IgnoreAjaxRequests = true)]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Index()
    {
        // Route values can be absent, so the null-conditional leaves these names null instead of
        // throwing.
        string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
        // Records the page visit under the entity's class description before the view is built;
        // the returned value is not used afterwards.
        var work = await _workTable.CreateUserPageHistory(typeof(Insurer).GetClassDescription(), areaName, controllerName, actionName);
        // Describes the table for the shared view: area, controller, entity description and the
        // "_Table" partial that renders the grid.
        ViewBag.TableFieldsViewModel = new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel(areaName, controllerName, typeof(Insurer).GetClassDescription(), 0, "", "", "_Table", "");
        return View("IndexPublic1");
    }

    #region Index GetData
    public async Task<IActionResult> GetData(int offset, int limit, string sort, string order, string search)
    {
        // Counts all insurers before any filtering, so a limit of 0 can mean "every row".
        var total = await _context.Insurers.CountAsync();
        if (!search.HasValue()) search = "";
        // With limit 0 and 35 insurers, Take(35) returns the whole filtered set on one page.
        if (limit == 0) limit = total;
        var insurer = await GetPaginateInsurerAsync(offset, limit, "InsurerName", search);
        // When a search is given, the total is recounted with the same Contains filter so the
        // pager matches the returned rows.
        if (search != "") total = await _context.Insurers.CountAsync(c => c.InsurerName.Contains(search));
        return Json(new { total = total, rows = insurer });
    }
    [NonAction]
    public async Task<List<InsurersViewModel>> GetPaginateInsurerAsync(int offset, int limit, string orderBy, string searchText)
    {
        // OrderBy takes the column name as a string through Dynamic LINQ, so orderBy must be an
        // Insurer property name. Contains on an empty search string keeps every row.
        var items = await _context.Insurers.Where(c => c.InsurerName.Contains(searchText)).OrderBy(orderBy)
            .Skip(offset).Take(limit).Select(s => new InsurersViewModel
            {
                Id = s.Id,
                InsurerName = s.InsurerName,
                InsurerTypeName = s.InsurerType.GetEnumDisplayName(),
                IsActive = s.IsActive,
                InsuranceCode=s.InsuranceCode,
                InPatientPercentage=s.InPatientPercentage,
                OutPatientPercentage = s.OutPatientPercentage,
                UnderCarePatientPercentage = s.UnderCarePatientPercentage,
                InsuranceWebServiceTypeName=((InsuranceWebServiceType)(s.InsuranceWebServiceType ?? 0)).GetEnumDisplayName()
            }).ToListAsync();
        // Row numbers continue from the page start. With offset 20 and ten items, Row runs 21 to
        // 30.
        foreach (InsurersViewModel i in items)
        {
            offset = offset + 1;
            i.Row = offset;
        }
        return items;
    }
    #endregion
    #endregion
    #region Render & CreateOrUpdate

    [HttpGet]
    [DisplayName("درج و ویرایش")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Render(int id)
    {
        InsurersViewModel vm = new();
        // Both lookup lists are loaded on every call because each branch below builds its
        // dropdowns from them.
        var groups = await _context.InsuranceGroups.ToListAsync();
        var box = await _context.InsuranceBox.ToListAsync();
        // An id of 0 or less means a new insurer. An id above 0 loads that record and preselects
        // its group and box in the dropdowns.
        if (id > 0)//Edit
        {
            var model = await _context.Insurers.FindAsync(id);
            if (model != null)
            {
                vm.Id = model.Id;
                vm.InsurerName = model.InsurerName;
                vm.Description = model.Description;
                vm.InsurerType = model.InsurerType;
                vm.InsuranceCode=model.InsuranceCode;
                vm.InsuranceBoxId = model.InsuranceBoxId;
                vm.InsuranceGroupId = model.InsuranceGroupId;
                vm.InPatientPercentage=model.InPatientPercentage;
                vm.OutPatientPercentage = model.OutPatientPercentage;
                vm.UnderCarePatientPercentage = model.UnderCarePatientPercentage;
                // A null web-service type in the database is shown as 0 in the form.
                // CreateOrUpdate turns 0 back into null when saving.
                vm.InsuranceWebServiceType = model.InsuranceWebServiceType ?? 0;
                vm.IsActive = model.IsActive;
                vm.RasaApiInsuranceCode = model.RasaApiInsuranceCode;
                ViewBag.InsuranceGroupId = new SelectList(groups, "Id", "GroupName", vm.InsuranceGroupId);
                ViewBag.InsuranceBoxId = new SelectList(box, "Id", "Name", vm.InsuranceBoxId);
            }
            else ModelState.AddModelError(string.Empty, InsurerNotFound);
        }
        else
        {
            ViewBag.InsuranceGroupId = new SelectList(groups, "Id", "GroupName");
            ViewBag.InsuranceBoxId = new SelectList(box, "Id", "Name");
        }
        return PartialView("_RenderInsurer", vm);
    }

    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdate(InsurersViewModel vm)
    {
        // When validation fails, nothing is saved and the form is returned with the posted values
        // and its errors.
        if (ModelState.IsValid)
        {
            if (vm.Id > 0)//Edit
            {
                var model = await _context.Insurers.FindAsync(vm.Id);
                // The duplicate check only runs if the name changed, so saving an insurer under
                // its own name never counts as a duplicate.
                if (model == null) ModelState.AddModelError(string.Empty, InsurerNotFound);
                else if (model.InsurerName != vm.InsurerName && InsurerExists(vm.InsurerName))
                {
                    #region "وارد کردن نام های تکراری به ارور اضافه میشود"
                    ModelState.AddModelError(string.Empty, InsurerDuplicate);
                    #endregion
                }
                else
                {
                    #region update data
                    model.InsurerName = vm.InsurerName;
                    model.Description = vm.Description;
                    model.InsuranceCode = vm.InsuranceCode;
                    model.InsurerType = vm.InsurerType;
                    model.InsuranceBoxId = vm.InsuranceBoxId;
                    model.InsuranceGroupId = vm.InsuranceGroupId;
                    model.IsActive = vm.IsActive;
                    model.InPatientPercentage = vm.InPatientPercentage;
                    model.OutPatientPercentage = vm.OutPatientPercentage;
                    model.UnderCarePatientPercentage = vm.UnderCarePatientPercentage;
                    // 0 from the form is stored as null, matching the mapping in Render.
                    model.InsuranceWebServiceType = vm.InsuranceWebServiceType == 0 ? null : vm.InsuranceWebServiceType;
                    // If the saved name contains either of these two fixed words, the web-service
                    // type is forced to 0 and stored as 0, not null. This overrides the value from
                    // the form.
                    if (model.InsurerName.Contains("آزاد") || model.InsurerName.Contains("ازاد") ) model.InsuranceWebServiceType = 0;
                    model.RasaApiInsuranceCode = vm.RasaApiInsuranceCode;
                    await _context.UpdateAsync(model);
                    TempData["notification"] = EditSuccess;
                    // Runs only after the update, so cached location lists built from the old data
                    // are dropped.
                    await RemoveInsurerCache(vm.Id);
                    #endregion
                }
            }
            else
            {
                // New names get the same space-insensitive duplicate check as renamed ones.
                if (InsurerExists(vm.InsurerName)) ModelState.AddModelError(string.Empty, InsurerDuplicate);
                else
                {
                    #region insert data
                    var ins = new Insurer
                    {
                        InsurerName = vm.InsurerName,
                        Description = vm.Description,
                        InsuranceCode = vm.InsuranceCode,
                        InsurerType = vm.InsurerType,
                        InsuranceBoxId = vm.InsuranceBoxId,
                        InsuranceGroupId = vm.InsuranceGroupId,
                        InPatientPercentage = vm.InPatientPercentage,
                        OutPatientPercentage = vm.OutPatientPercentage,
                        UnderCarePatientPercentage = vm.UnderCarePatientPercentage,
                        InsuranceWebServiceType = vm.InsuranceWebServiceType == 0 ? null : vm.InsuranceWebServiceType,
                        RasaApiInsuranceCode=vm.RasaApiInsuranceCode
                    };
                    await _context.Insurers.AddAsync(ins);
                    var id = await _context.SaveChangesAsync();
                    TempData["notification"] = InsertSuccess;
                    #endregion
                }
            }
        }
        // Both branches end here, so the dropdowns are rebuilt with the posted selections and the
        // partial carries either the ModelState errors or the TempData notice.
        var groups = await _context.InsuranceGroups.ToListAsync();
        var box = await _context.InsuranceBox.ToListAsync();
        ViewBag.InsuranceGroupId = new SelectList(groups, "Id", "GroupName", vm.InsuranceGroupId);
        ViewBag.InsuranceBoxId = new SelectList(box, "Id", "Name", vm.InsuranceBoxId);
        return PartialView("_RenderInsurer", vm);
    }
    #endregion

    private bool InsurerExists(string insurerName)
    {
        // Spaces are stripped on both sides, so "Foo Bar" and "FooBar" count as the same name. The
        // check runs synchronously against the database.
        return _context.Insurers.Any(e => e.InsurerName.Replace(" ", "") == insurerName.Replace(" ", ""));
    }

    private async Task<bool> RemoveInsurerCache(int id)
    {
        // Each location linked to the insurer gives its parent id, or its own id when it has no
        // parent. Links to location 7 (parent 3) and to location 3 (no parent) both give 3.
        var parentLocationIds = await _context.InsurersLocations.Include(i => i.Locations).Where(w => w.InsurerId == id).Select(s => s.Locations.ParentLocationID ?? s.LocationId).ToListAsync(); // a centre's own list is keyed by its id
        foreach (var item in parentLocationIds)
        {
            // Removing a key that is not cached is harmless, so repeated ids from the list above
            // do no damage.
            _cache.Remove($"InsurersLocationList_{item}");
        }
        // Always returns true, and the caller ignores the result.
        return true;
    }
}

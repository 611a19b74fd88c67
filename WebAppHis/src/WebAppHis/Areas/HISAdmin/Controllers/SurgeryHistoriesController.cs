/*
 * Backs a paged, searchable admin table of surgery history entries, where each entry may sit under
 * a parent entry. Index renders a shared table view, which then calls GetData for pages of rows.
 * GetData picks a sort order and hands the query to GetPaginateAsync. Render returns the add/edit
 * form as a partial view, and CreateOrUpdate takes it back, resolving the parent from its name and
 * rejecting duplicate names through IsExistDisease.
 */
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using System.ComponentModel;
using System.Linq.Dynamic.Core;
using WebAppHis.Areas.VELTEVEX.Controllers;
using ViewModels.HIS;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HISAdmin.Controllers;

[Area("HISAdmin")]
[DisplayName("تنظیمات HIS|تعریف سوابق جراحی بیمار")]
public class SurgeryHistoriesController : BaseVELTEVEXController
{
    private readonly PortalDbContext _Context;
    private readonly ISurgeryRepository _surgery;

    public SurgeryHistoriesController(IApplicationUserManager usermanager, PortalDbContext Context, ISurgeryRepository surgery) : base(usermanager, Context)
    {
        _Context = Context;
        _surgery = surgery;
    }

    [HttpGet, DisplayName("مشاهده"), Authorize(Policy = "DynamicPermission")]
    public IActionResult Index()
    {
        string Area = ControllerContext.RouteData.Values["area"]?.ToString();
        string ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
        string ControllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
        // The area and controller route values, plus the entity's class description, tell the
        // shared IndexPublic1 view which table to draw.
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(Area, ControllerName, typeof(SurgeryHistory).GetClassDescription(), 0);
        return View("IndexPublic1");
    }

    [HttpGet]
    public async Task<IActionResult> GetData(string search, string order, int offset, int limit, string sort)
    {
        // This count is taken before any search filter, so a limit of 0 means every row and takes
        // this unfiltered count. The total is counted again below, with the filter, only when a
        // search term is given.
        var total = await _Context.SurgeryHistories.CountAsync();
        if (!search.HasValue(true)) search = "";
        if (limit == 0)
            limit = total;
        List<SurgeryHistoryViewmodel> list;
        // Only "Id" and the parent-name header are recognised. Any other sort value falls back to
        // SurgeryName ascending and ignores the requested order.
        if (sort == "Id")
        {
            if (order == "asc")
                list = await GetPaginateAsync(offset, limit, "Id", search);
            else
                list = await GetPaginateAsync(offset, limit, "Id desc ", search);
        }
        else if (sort == "مدیریت")
        {
            if (order == "asc")
                list = await GetPaginateAsync(offset, limit, "ParentName", search);
            else
                list = await GetPaginateAsync(offset, limit, "ParentName desc", search);
        }
        else
            list = await GetPaginateAsync(offset, limit, "SurgeryName ", search);

        if (search != "")
            total = await _Context.SurgeryHistories.CountAsync(w => w.SurgeryName.Contains(search));

        return Json(new { total, rows = list });
    }

    [NonAction]
    public async Task<List<SurgeryHistoryViewmodel>> GetPaginateAsync(int offset, int limit, string orderBy,
        string searchText)
    {
        // Rows are always grouped by parent name first. The dynamic orderBy string only orders
        // rows within each parent group, through the string-based ThenBy from
        // System.Linq.Dynamic.Core.
        var model = await _Context.SurgeryHistories
            .Where(w => w.SurgeryName.Contains(searchText))
            .OrderBy(o => o.Parent.SurgeryName).ThenBy(orderBy)
            .AsNoTracking()
            .Skip(offset)
            .Take(limit)
            .Select(s => new SurgeryHistoryViewmodel
            {
                SurgeryName = s.SurgeryName,
                Id = s.Id,
                ParentId = s.ParentId,
                ParentName = s.Parent.SurgeryName,
                IsActive = s.IsActive

            })
            .ToListAsync();
        // Row numbers continue from the page offset: with offset 20 and three rows returned, Row
        // becomes 21, 22 and 23.
        foreach (var item in model)
            item.Row = ++offset;
        return model;
    }

    [HttpGet]
    public async Task<IActionResult> Render(int id)
    {
        SurgeryHistoryViewmodel viewmodel = new();
        // ViewBag.Diseases is filled from the surgery repository on every call, so the _Render
        // partial has its list for both new and existing entries.
        ViewBag.Diseases = await _surgery.GetAllSurgeryAsync();
        if (id > 0)
        {
            var model = await _Context.SurgeryHistories.FindAsync(id);
            if (model != null)
                await _Context.Entry(model).Reference(c => c.Parent).LoadAsync();
            if (model == null)
                ModelState.AddModelError(string.Empty, "داده ای برای نمایش پیدا نشد");
            else
            {
                if (model.Parent != null)
                {
                    viewmodel.ParentName = model.Parent.SurgeryName;
                    viewmodel.ParentId = model.ParentId;
                }


                viewmodel.SurgeryName = model.SurgeryName;
                viewmodel.Id = model.Id;
            }
        }
        return PartialView("_Render", viewmodel);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdate(SurgeryHistoryViewmodel vm)
    {
        if (ModelState.IsValid)
        {
            // The parent is looked up by exact name. When no entry matches, vm.ParentId keeps
            // whatever value was posted.
            var parent = await _Context.SurgeryHistories.Where(w => w.SurgeryName == vm.ParentName).FirstOrDefaultAsync();
            if (parent != null)
                vm.ParentId = parent.Id;
            if (vm.Id > 0)
            {
                var model = await _Context.SurgeryHistories.FindAsync(vm.Id);
                // An id that has vanished becomes a form error. The duplicate check runs only when
                // the name has changed, so saving an entry under its own name passes.
                if (model == null)
                    ModelState.AddModelError("", "داده ها معتبر نیستند. مجددا تلاش نمایید");
                else if (model.SurgeryName != vm.SurgeryName && IsExistDisease(vm.SurgeryName))
                    ModelState.AddModelError("", "نام وارد شده تکراری است");
                else
                {
                    model.SurgeryName = vm.SurgeryName;
                    model.ParentId = vm.ParentId;
                    await _Context.UpdateAsync(model);
                }
            }

            else
            {
                if (IsExistDisease(vm.SurgeryName))
                    ModelState.AddModelError("", "نام وارد شده تکراری است");
                else
                {
                    var dh = new SurgeryHistory()
                    {
                        ParentId= vm.ParentId,
                        SurgeryName = vm.SurgeryName,
                    };

                    await _Context.AddAsync(dh);
                    await _Context.SaveChangesAsync();
                }
            }
            
        }
        else
            ViewBag.Diseases = await _surgery.GetAllSurgeryAsync();
        // Success and failure both return the same partial, and any errors travel in ModelState.
        return PartialView("_Render", vm);
    }

    bool IsExistDisease(string SurgeryName)
    {
        // Both sides are trimmed and have every space removed before comparing, so "Knee Surgery"
        // and "KneeSurgery" count as the same name. Only the posted name also passes through
        // CleanString.
        return _Context.SurgeryHistories.Any(a => a.SurgeryName.Trim().Replace(" ", "") == SurgeryName.Trim().CleanString().Replace(" ", ""));
    }

}

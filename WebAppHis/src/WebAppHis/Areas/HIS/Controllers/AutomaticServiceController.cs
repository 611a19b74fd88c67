/*
 * Manages automatic service definitions for a location, and the detail lines that pair each
 * definition with a master service and a quantity. Index checks that the user can reach the
 * location and renders the shared table page, which then calls GetData for paged JSON rows. Render
 * and CreateOrUpdate show and save the header form, RenderDetail and CreateOrUpdateDetail add
 * detail lines, and ReloadService re-renders the list component. Every action works through the
 * same injected PortalDbContext.
 */
using System.ComponentModel;
using AutoMapper.QueryableExtensions;
using Data;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Common.Attributes;
using Common.Utilities;
using Entities.HIS;
using Entities.LocationsEntities;
using ViewModels.ReportRequiermentsViewModels;
using Service.Contracts;
using Service.HealthCareServices;
using Service.HisRepository.Interfaces;
using Services.Contracts;
using ViewModels.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.EntityFrameworkCore;

namespace WebAppHis.Areas.HIS.Controllers;

[Area("HIS")]
[DisplayName("مدیریت بیماران|تعریف خدمات خودکار")]
public class AutomaticServiceController : BaseHisController
{
    /// <summary>
    /// Kept here as well as in the base controller so every query in this controller goes straight
    /// to the AutomaticService sets.
    /// </summary>
    private readonly PortalDbContext _context;

    public AutomaticServiceController(IApplicationUserManager userManager, PortalDbContext context,
        IInsurerRepository insurer, IDoctorsRepository doctors, IExpertProviderServiceRepository provider,
        IHealthCareWebServices healthCare, ISecurityTrimmingService security, ILogger<AutomaticServiceController> logger,
        ISmsSender smsSender, IServiceEventRepository serviceEvent) : base(userManager, context, insurer, doctors,
        provider, healthCare, security, logger, smsSender, serviceEvent)
    {
        _context = context;
    }

    #region LocationList

    [HttpGet]
    [DisplayName("مشاهده")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Index(int LocationId)
    {
        // A zero id means no location came with the request, so it returns 404 before any access
        // lookup runs.
        if (LocationId == 0)
            return NotFound();

        var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

        // The shared table view uses the area and controller names to build its data and form
        // URLs.
        ViewBag.AreaName = areaName;
        ViewBag.ControllerName = controllerName;

        // A null or empty result means the user has no access to this location, so they are sent
        // to WorkTable with a message in the UserPanel route value.
        var location = await GetHasAccessChildLocations(LocationId);
        if (location == null || location.Count == 0)
            return RedirectToAction("Index", "WorkTable",
                new { UserPanel = "دسترسی شما خوانده نشده است. لطفا با مدیر شبکه تماس بگیرید" });

        // FirstOrDefault cannot be null here because the empty case returned above; the first
        // location's name becomes the table caption.
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName,
            typeof(AutomaticService).GetClassDescription(), LocationId, "", location.FirstOrDefault().LocationName,
            "_Table", "");

        return View("IndexPublic1");
    }

    [HttpGet]
    public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort,
        int LocationId)
    {
        // Counts every row for the location before the search filter; the count is replaced
        // further down only when a search term is given.
        var total = await _context.AutomaticService.Where(w => w.LocationId == LocationId).CountAsync();

        if (string.IsNullOrWhiteSpace(search))
            search = "";
        else
            search = search.CleanString();

        // A limit of zero means all rows, e.g. total 37 and limit 0 gives Take(37).
        if (limit == 0)
            limit = total;

        // The query is only composed here, and nothing runs until ToListAsync, so the ordering and
        // paging below go into the same SQL.
        var reports = _context.AutomaticService
            .Include(i => i.Locations)
            .Where(w => w.LocationId == LocationId)
            .Where(o => o.Title.Contains(search));

        // Ordering by title before Skip and Take keeps page boundaries stable between requests.
        reports = reports.OrderBy(o => o.Title);

        var res = await reports
            .Skip(offset)
            .Take(limit)
            .Select(s => new AutomaticServiceViewmodel(LocationId)
            {
                Id = s.Id,
                IsActive = s.IsActive,
                Title = s.Title,
                LocationId = s.LocationId,
                AutomaticServicePeriodName = ((Enum)s.AutomaticServicePeriod).GetEnumDisplayName(),
                AutomaticServicePeriod = s.AutomaticServicePeriod,
                IsBed = s.IsBed
            }).ToListAsync();

        // With a search term the total is recounted on the filtered query, e.g. 37 rows with 5
        // matches gives total 5, so the pager matches the results.
        if (search != "")
            total = await reports.CountAsync();

        // Row numbers continue from the offset, so offset 20 numbers the page 21, 22 and so on.
        foreach (var item in res) item.Row = ++offset;

        return Json(new { total, rows = res });
    }

    #endregion LocationList

    #region Render

    [HttpGet]
    [DisplayName("درج و ویرایش")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Render(int locationId, int id)
    {
        if (locationId == 0)
            return NotFound();

        // Dropdown source for master services; it is rebuilt on every request because ViewBag does
        // not survive between requests.
        ViewBag.MasterServiceId = new SelectList(await GetMasterServiceValidOnLocations(), "Id", "ServiceName");

        // Id zero opens an empty form for a new record.
        if (id == 0)
            return View("_Render", new AutomaticServiceViewmodel(locationId));

        var model = await _context.AutomaticService.FindAsync(id);
        if (model is not null)
        {
            var vm = new AutomaticServiceViewmodel(locationId)
            {
                LocationId = model.LocationId,
                IsActive = model.IsActive,
                Title = model.Title,
                Id = model.Id,
                AutomaticServicePeriod = model.AutomaticServicePeriod,
                IsBed = model.IsBed
            };
            return View("_Render", vm);
        }


        // An unknown id shows the error on an empty form for the same location instead of
        // returning 404.
        ModelState.AddModelError("", "خطا در خواندن داده ها");
        return View("_Render", new AutomaticServiceViewmodel(locationId));
    }

    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdate(AutomaticServiceViewmodel vm)
    {
        if (vm.LocationId == 0)
            return NotFound();

        // An invalid post re-renders the form with the posted values, so the dropdown has to be
        // rebuilt first.
        if (!ModelState.IsValid)
        {
            ViewBag.MasterServiceId = new SelectList(await GetMasterServiceValidOnLocations(), "Id", "ServiceName");
            return View("_Render", vm);
        }

        // Only title, active flag, period and bed flag are copied on update, so an existing record
        // stays at its original location.
        if (vm.Id > 0)
        {
            var model = await _context.AutomaticService.FindAsync(vm.Id);
            if (model is null)
                return NotFound();


            model.Title = vm.Title;
            model.IsActive = vm.IsActive;
            model.AutomaticServicePeriod = vm.AutomaticServicePeriod;
            model.IsBed = vm.IsBed;


            // Saves the tracked entity through the context's UpdateAsync helper and queues the
            // edit notice in TempData for the next render.
            await _context.UpdateAsync(model);
            TempData["notification"] = EditSuccess;
        }
        else
        {
            // The new record takes its location from the posted model, which was checked as
            // non-zero above.
            var newEntity = new AutomaticService
            {
                Title = vm.Title,
                LocationId = vm.LocationId,
                AutomaticServicePeriod = vm.AutomaticServicePeriod,
                IsBed = vm.IsBed
            };
            await _context.AutomaticService.AddAsync(newEntity);
            await _context.SaveChangesAsync();
            TempData["notification"] = InsertSuccess;
        }

        // Both branches return the same partial with the posted values and the notice set in
        // TempData.
        return View("_Render", vm);
    }

    #endregion Render

    #region RenderDetail

    /// <summary>
    /// Both ids are required. The detail model is built for this automatic service, with its title
    /// for display and a default quantity of 1.
    /// </summary>
    public async Task<IActionResult> RenderDetail(int locationId, int id)
    {
        if (locationId == 0 || id == 0)
            return NotFound();

        ViewBag.MasterServiceId = new SelectList(await GetMasterServiceValidOnLocations(), "Id", "ServiceName");

        var model = await _context.AutomaticService.FindAsync(id);
        if (model is not null)
        {
            var vm = new AutomaticServiceDetailViewmodel(id)
            {
                AutomaticServiceName = model.Title,
                Id = model.Id,
                Qty = 1
            };
            return View("_RenderDetail", vm);
        }


        ModelState.AddModelError("", "خطا در خواندن داده ها");
        // When the record is missing, the form is returned with an error and a detail model for
        // service 0.
        return View("_RenderDetail", new AutomaticServiceDetailViewmodel(0));
    }


    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdateDetail(AutomaticServiceDetailViewmodel vm)
    {
        // A detail line without a parent automatic service is rejected with 404.
        if (vm.AutomaticServiceId == 0)
            return NotFound();

        ViewBag.MasterServiceId = new SelectList(await GetMasterServiceValidOnLocations(), "Id", "ServiceName");

        if (!ModelState.IsValid)
        {
            ViewBag.MasterServiceId = new SelectList(await GetMasterServiceValidOnLocations(), "Id", "ServiceName");
            return View("_RenderDetail", vm);
        }

        // The record found by vm.Id only supplies the title shown back in the form; if it is
        // missing the post returns 404.
        var model = await _context.AutomaticService.FindAsync(vm.Id);
        if (model is null)
            return NotFound();

        vm.AutomaticServiceName = model.Title;


        // Every post inserts a new detail row and nothing checks for an existing line with the
        // same master service.
        var newEntity = new AutomaticServiceDetail
        {
            AutomaticServiceId = vm.AutomaticServiceId,
            MasterServiceId = vm.MasterServiceId,
            Qty = vm.Qty
        };
        await _context.AddAsync(newEntity);
        await _context.SaveChangesAsync();

        return View("_RenderDetail", vm);
    }

    #endregion


    #region ReloadServiceEvent

    /// <summary>
    /// Returns the AutomaticServiceList view component for the given id so the client can refresh
    /// the list after a change.
    /// </summary>
    public IActionResult ReloadService(int id)
    {
        return ViewComponent("AutomaticServiceList", new { id });
    }

    #endregion
}

/*
 * Manages routine service templates per location and the detail rows that pair each template with
 * a master service and a quantity. Index checks the user's access to the location and renders a
 * shared table page, whose rows come from GetData as JSON. Render and CreateOrUpdate serve and
 * save the template form. RenderDetail and CreateOrUpdateDetail add detail rows while hiding
 * master services the template already holds. ReloadService and DisableService back the list
 * component and deletion, and all actions share the injected PortalDbContext.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using Service.HealthCareServices;
using Services.Contracts;
using ViewModels.HIS;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HIS.Controllers;

[Area("HIS")]
[DisplayName("مدیریت بیماران|تعریف خدمات روتین / الگو")]
public class RoutineServiceController : BaseHisController
{
    /// <summary>
    /// Same context instance that is handed to the base controller, kept here for direct entity
    /// queries.
    /// </summary>
    private readonly PortalDbContext _context;
    public RoutineServiceController(IApplicationUserManager userManager,
        PortalDbContext context,
        IInsurerRepository insurer,
        IDoctorsRepository doctors,
        IExpertProviderServiceRepository provider,
        IHealthCareWebServices healthCare,
        ISecurityTrimmingService security,
        ILogger<RoutineServiceController> logger,
        ISmsSender smsSender,
        IServiceEventRepository serviceEvent) 
        : base(userManager, context, insurer, doctors, provider,healthCare, security, logger, smsSender,serviceEvent)
    {
        _context = context;
    }

    [DisplayName("مشاهده")]
    [Authorize(Policy = "DynamicPermission")]
    [HttpGet]
    public async Task<IActionResult> Index(int LocationId)
    {
        // A location id of 0 means no location was bound from the request, so there is nothing to
        // list.
        if (LocationId == 0) return NotFound();

        // Area and controller names from the route are passed to the shared view and table model.
        var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
        ViewBag.AreaName = areaName!;
        ViewBag.ControllerName = controllerName!;

        // A null or empty result means the user has no accessible location under this id, so they
        // are sent back to the work table with a message. Otherwise the first location's name
        // titles the table.
        var location = await GetHasAccessChildLocations(LocationId);
        if (location == null || location.Count == 0) return RedirectToAction("Index", "WorkTable",
            new
            {
                Tab = "UserPanel", Message = "دسترسی شما خوانده نشده است. لطفا با مدیر شبکه تماس بگیرید"
            });
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName,
            typeof(RoutineService).GetClassDescription(), LocationId, location.FirstOrDefault()!.LocationName, "",
            "_Table", "");
        return View("IndexPublic1");
    }

    [HttpGet]
    public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort,
        int LocationId)
    {
        // Unfiltered row count for the location. It is the total reported when there is no search,
        // and it is the page size when limit is 0.
        var item = await _context.RoutineService.Where(w => w.LocationId == LocationId).CountAsync();
        if (string.IsNullOrWhiteSpace(search)) search = ""; else search = search.CleanString();
        // A limit of 0 returns every row in one page.
        if (limit == 0) limit = item;
        var filter = item;
        var listOfItems  = await _context.RoutineService.Where(w => w.LocationId == LocationId).Include(i => i.Locations)
            .Where(w => w.Title.Contains(search)).OrderBy(o => o.Title).Skip(offset).Take(limit)
            .Select(s => new RoutineServiceViewmodel(LocationId)
            {
                Id = s.Id, IsActive = s.IsActive, Title = s.Title, LocationId = s.LocationId
            })
            .ToListAsync();
        // With a search term, the total is recounted over matching titles only, so paging reflects
        // the filtered set.
        if (search != "") filter = await _context.RoutineService.Where(w => w.LocationId == LocationId)
            .Where(w => w.Title.Contains(search)).CountAsync();
        // Row numbers continue from the page offset: offset 20 with three items gives rows 21, 22
        // and 23.
        foreach (var item1 in listOfItems)
        {
            var row = offset + 1;
            offset = row;
            item1.Row = row;
        }

        return Json(new { total = filter, rows = listOfItems });
    }

    
    [DisplayName("درج و ویرایش")]
    [Authorize(Policy = "DynamicPermission")]
    [HttpGet]
    public async Task<IActionResult> Render(int locationId, int id)
    {
        if (locationId == 0) return NotFound();
        // The dropdown of master services is filled on every render because ViewBag does not
        // survive between requests.
        ViewBag.MasterServiceId = 
            new SelectList(await GetMasterServiceValidOnLocations(),"Id","ServiceName");
        
        // Id 0 opens an empty form for a new template bound to the location.
        if (id == 0)  return View("_Render", new RoutineServiceViewmodel(locationId));

        var model = await _context.RoutineService.FindAsync(id);
     
        if (model != null)
        {
            var  vm = new RoutineServiceViewmodel(locationId)
            {
                LocationId = model.LocationId, IsActive = model.IsActive, Title = model.Title, Id = model.Id
            };
            return View("_Render", vm);
        }

        // An id with no matching row yields a blank form that carries an error message.
        ModelState.AddModelError("", "خطا در خواندن داده ها");
        return View("_Render", new RoutineServiceViewmodel(locationId));
    }

    [AjaxOnly] 
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdate(RoutineServiceViewmodel vm)
    {
        if (vm.LocationId == 0) return NotFound();
        // On validation failure the dropdown is rebuilt and the form is returned with the
        // submitted values and errors.
        if (!ModelState.IsValid)
        {
            ViewBag.MasterServiceId = 
                new SelectList(await GetMasterServiceValidOnLocations(),"Id","ServiceName");
            return View("_Render", vm);
        }

        // A positive id edits an existing template. Only the title and active flag change, and the
        // location stays as stored.
        if (vm.Id > 0)
        {
            var model = await _context.RoutineService.FindAsync(vm.Id);
            if (model == null) return NotFound();
            model.Title = vm.Title;
            model.IsActive = vm.IsActive;
            await _context.UpdateAsync(model);
            TempData["notification"] = EditSuccess;
        }
        else
        {
            // A new template takes only its title and location from the form.
            RoutineService newEntity = new()
            {
                Title = vm.Title,
                LocationId = vm.LocationId
            };
            await _context.RoutineService.AddAsync(newEntity);
            await _context.SaveChangesAsync();
            TempData["notification"] = InsertSuccess;
        }

        return View("_Render", vm);
    }

    
    
    public async Task<IActionResult> RenderDetail(int locationId, int id)
    {
        // Both the location and the template id are required.
        if ((locationId == 0) ||(id==0)) return NotFound();
        
        // Details are loaded with the template so the master services already attached can be
        // excluded below.
        var model = await _context.RoutineService
            .Include(i=>i.RoutineServiceDetail)
            .Where(w=>w.Id==id)
            .FirstOrDefaultAsync();
        if (model==null)
        {
            ModelState.AddModelError("", "خطا در خواندن داده ها");
            return View("_RenderDetail", new RoutineServiceDetailViewmodel(0));
        }
        
        // The view model is keyed by the template id, and the quantity starts at 1 for the next
        // row.
        var vm = new RoutineServiceDetailViewmodel(id)
        {
            RoutineServiceName = model.Title, Id = model.Id,Qty=1,
        };

        var masterServiceList = await GetMasterServiceValidOnLocations();
        // Already used master services are filtered out. For example, if the valid services are 1,
        // 2 and 3 and the template already has 2, the dropdown offers 1 and 3.
        var existServiceIds = model.RoutineServiceDetail.Select(s => s.MasterServiceId).ToList();
        var masterService = masterServiceList.Where(w => !existServiceIds.Contains(w.Id)).ToList();
        ViewBag.MasterServiceId = 
            new SelectList(masterService,"Id","ServiceName");
        return View("_RenderDetail",vm);
    }


    [AjaxOnly] 
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdateDetail(RoutineServiceDetailViewmodel vm)
    {
        if (vm.RoutineServiceId == 0) return NotFound();
        if (!ModelState.IsValid)
        {
            ViewBag.MasterServiceId = 
                new SelectList(await GetMasterServiceValidOnLocations(),"Id","ServiceName");
            return View("_RenderDetail", vm);
        }

        // The parent template is loaded so its title can be shown again on the returned form.
        var model = await _context.RoutineService.FindAsync(vm.Id);
        if (model == null) return NotFound();
         vm.RoutineServiceName = model.Title;
        // Each submission adds a new detail row, and existing rows are never edited here.
        RoutineServiceDetail newEntity = new()
        {
            RoutineServiceId = vm.RoutineServiceId,
            MasterServiceId = vm.MasterServiceId,
            Qty=vm.Qty
        };
        await _context.AddAsync(newEntity);
        await _context.SaveChangesAsync();
        
        var masterServiceList = await GetMasterServiceValidOnLocations();
        var existServiceIds = model.RoutineServiceDetail.Select(s => s.MasterServiceId).ToList();
        // The service just added is excluded as well, so the refreshed dropdown does not offer it
        // again.
        existServiceIds.Add(vm.MasterServiceId);
        var masterService = masterServiceList.Where(w => !existServiceIds.Contains(w.Id)).ToList();
        ViewBag.MasterServiceId = 
            new SelectList(masterService,"Id","ServiceName");

        return View("_RenderDetail", vm);
    }

   
    
    
    public IActionResult ReloadService(int id)
    {
        // Returns only the RoutineServiceList component output for the given id, so the caller can
        // refresh that list in place.
        return ViewComponent("RoutineServiceList", new { Id = id });
    }

    public async Task<bool> DisableService(int id)
    {
        // Returns true after deleting the template, and false when no row has that id.
        var model = await _context.RoutineService.FindAsync(id);
        if (model != null)
        {
            _context.Remove(model);
            await _context.SaveChangesAsync();
            return true;
        }
        return false;
    }
}

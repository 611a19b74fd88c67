/*
 * A view component that, given a routine-service template's id, reads the template's detail lines
 * from PortalDbContext without tracking, in id order. It renders them through its Default view as
 * RoutineServiceDetailViewmodel items.
 */
using Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;

namespace WebAppHis.ViewComponents;

/// <summary>
/// Lists the service lines of one routine-service template (RoutineServiceDetail rows): service,
/// national code and quantity. RoutineServiceController.ReloadService and the _RenderDetail form
/// show it.
/// </summary>
[Authorize]
[ViewComponent(Name = "RoutineServiceList")]
public class RoutineServiceList : ViewComponent
{
    private readonly PortalDbContext _context;

    public RoutineServiceList(PortalDbContext context)
    {
        _context = context;
    }

    public async Task<IViewComponentResult> InvokeAsync(int id)
    {
        // The service names and national code are read through the MasterService navigation in the
        // same query. A template with no lines gives an empty list, never null.
        var model = await _context.RoutineServiceDetail.AsNoTracking()
            .Where(w => w.RoutineServiceId == id)
            .OrderBy(o => o.Id)
            .Select(s => new RoutineServiceDetailViewmodel(s.RoutineServiceId)
            {
                Id = s.Id,
                MasterServiceId = s.MasterServiceId,
                MasterServiceName = s.MasterService.ServiceName,
                DisplayServiceName = s.MasterService.DisplayServiceName,
                NationalCode = s.MasterService.NationalCode,
                Qty = s.Qty
            })
            .ToListAsync();
        return View(model);
    }
}

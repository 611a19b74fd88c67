/*
 * A view component that, given an automatic service's id, reads that service's detail lines from
 * PortalDbContext without tracking, in id order. It renders them through its Default view as a
 * list of AutomaticServiceDetailViewmodel items.
 */
using Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;

namespace WebAppHis.ViewComponents;

/// <summary>
/// Lists the service lines of one automatic service (AutomaticServiceDetail rows): service,
/// national code and quantity. AutomaticServiceController.ReloadService and the _RenderDetail form
/// show it.
/// </summary>
[Authorize]
[ViewComponent(Name = "AutomaticServiceList")]
public class AutomaticServiceList : ViewComponent
{
    private readonly PortalDbContext _context;

    public AutomaticServiceList(PortalDbContext context)
    {
        _context = context;
    }

    public async Task<IViewComponentResult> InvokeAsync(int id)
    {
        // The projection runs inside the query, so the MasterService name, display name and
        // national code come in the same round trip. An id with no lines gives an empty list,
        // never null.
        var model = await _context.AutomaticServiceDetail.AsNoTracking()
            .Where(w => w.AutomaticServiceId == id)
            .OrderBy(o => o.Id)
            .Select(s => new AutomaticServiceDetailViewmodel(s.AutomaticServiceId)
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

/*
 * A view component that, given a service id, loads that service's result fields from
 * PortalDbContext without tracking, in id order. It renders them through its Default view as
 * MasterServiceResultViewmodel items.
 */
using Common.Utilities;
using Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS.HisAdmin;

namespace WebAppHis.ViewComponents;

/// <summary>
/// Lists the result fields defined for one service (MasterServiceResult rows): title, data type
/// and unit. MasterServicesController.ReloadView and the _RenderResult form show it.
/// </summary>
[Authorize]
[ViewComponent(Name = "MasterServiceResultView")]
public class MasterServiceResultView : ViewComponent
{
    private readonly PortalDbContext _context;

    public MasterServiceResultView(PortalDbContext context)
    {
        _context = context;
    }

    public async Task<IViewComponentResult> InvokeAsync(long id)
    {
        // The rows are loaded first and mapped afterwards, in memory, where GetEnumDisplayName
        // runs on each ServiceResultType to fill ServiceResultTypeName. An id with no fields gives
        // an empty list.
        var results = await _context.MasterServiceResult.AsNoTracking()
            .Where(w => w.MasterServiceId == id)
            .OrderBy(o => o.Id)
            .ToListAsync();
        var model = results.Select(s => new MasterServiceResultViewmodel
        {
            Id = s.Id,
            MasterServiceId = s.MasterServiceId,
            Title = s.Title,
            ServiceResultType = s.ServiceResultType,
            ServiceResultTypeName = s.ServiceResultType.GetEnumDisplayName(),
            Unit = s.Unit,
            IsActive = s.IsActive
        }).ToList();
        return View(model);
    }
}

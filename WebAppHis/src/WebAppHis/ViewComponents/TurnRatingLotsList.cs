/*
 * Shows the lot events of one turn together with each lot's Mojodi value. InvokeAsync loads the
 * events read-only with their reception and lot rows, then collects the lot ids. GetMojodi queries
 * a stored procedure in a database chosen by the session's ParentLocationId. The rows it returns
 * are matched back to each event by LotId, and the list is rendered with the shared Default view.
 */
using System.Text.Json;
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using ViewModels.Settings;
using ViewModels.TurnRating;

namespace WebAppHis.ViewComponents;

[Authorize]
[ViewComponent(Name = "TurnRatingLotsList")]
public class TurnRatingLotsList : ViewComponent
{
    private readonly PortalDbContext _context;
    private readonly IHttpContextAccessor _accessor;

    public TurnRatingLotsList(PortalDbContext context, IHttpContextAccessor accessor)
    {
        _context = context;
        _accessor = accessor;
    }

    public async Task<IViewComponentResult> InvokeAsync(long id)
    {
        List<TurnRatingLotsEventviewmodel> model = new();
        var lotList = await _context.TurnRatingRKLotEvents.Where(w => w.TurnId == id)
            .Include(i => i.TurnRatingReception).Include(i => i.TurnRatingRKLots).AsNoTracking().ToListAsync();
        // Several events can share a lot, so this list can contain repeated ids.
        var lotids = lotList.Select(s => s.TurnRatingRKLots.LotId).ToList();
        var data = await GetMojodi(lotids);

        foreach (var item in lotList)
        {
            // A null IsPrepared becomes false. Mojodi is 0 when the lookup returned null or no row
            // has this LotId.
            TurnRatingLotsEventviewmodel lot = new()
            {
                Id = item.Id,
                TurnId = item.TurnId,
                LotId = item.TurnRatingRKLots.LotId,
                LotCode = item.TurnRatingRKLots.LotCode,
                LotsName = item.TurnRatingRKLots.LotName,
                Qty = item.Qty,
                IsPrepared = item.IsPrepared.GetValueOrDefault(),
                IsActive = item.IsActive,
                PersianInsertDate = item.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                CategoryName = item.TurnRatingRKLots.CategoryName,
                TurnRateStatus = item.TurnRatingReception.TurnRateStatus,
                Mojodi = data?.FirstOrDefault(f => f.LotId == item.TurnRatingRKLots.LotId)?.Mojodi ?? 0,
            };

            model.Add(lot);
        }

        return View("/views/Shared/components/TurnRatingLotsList/Default.cshtml", model);
    }

    //گرفتن موجودی
    private async Task<List<TurnRatingRKLotsViemodel>> GetMojodi(List<long> id)
    {
        // An empty id list returns null without opening a connection.
        if (!id.Any()) return null;
        // The session's parent location (the work place) picks which inventory database is queried.
        var PLId = HttpContext.Session.GetInt32("ParentLocationId");
        // If the session has no ParentLocationId, no location matches, and null database and
        // server values reach the connection string.
        var location = await _context.Locations.FirstOrDefaultAsync(w => w.Id == PLId);
        // The ids go to @f1 as one comma-joined string, so [3, 7] becomes "3,7".
        var lotids = string.Join(",", id);
        var Sql = $"Veltevex_GetMojodiByListLotIds  @f1 ";
        IEnumerable<dynamic> result;
        try
        {
            var account = HttpContext.RequestServices.GetRequiredService<IConfiguration>().GetSection("FishSalaryAccount");
            var connection = SqlDataHelper.CreateConnectionString(location?.FishSalaryDbName, account["UserName"], account["Password"],
                location?.FishSalaryServerAddress);
            result = await connection.CollectionFromSql(Sql, new Dictionary<string, object>()
            {
                { "@f1", lotids }
            });
        }
        catch (Exception e)
        {
            // A connection or query failure yields null, so every lot shows Mojodi 0.
            return null;
        }


        List<TurnRatingRKLotsViemodel> model = new();
        try
        {
            // Each dynamic row must expose LotCode, LotId and Mojodi. A missing member throws at
            // runtime, and the exception is printed and rethrown.
            model = result.Select(s => new TurnRatingRKLotsViemodel()
            {
                LotCode = s.LotCode,
                LotId = s.LotId,
                Mojodi = s.Mojodi,
            }).ToList();
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            throw;
        }

        return model;
    }
}

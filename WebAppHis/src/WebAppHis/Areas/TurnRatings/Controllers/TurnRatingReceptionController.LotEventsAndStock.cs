/*
 * Records a lot quantity for a turn and re-renders the lots partial view with category and lot
 * dropdowns. A private helper reads stock for a list of lot ids from a per-location database
 * through a stored procedure. PostLotsEvents saves only when the model is valid, but whenever the
 * ids match it rebuilds the dropdowns and returns the partial. GetMojodi finds the location from
 * the session's parent location id, builds a connection from that location's settings and the
 * FishSalaryAccount credentials, then maps the rows.
 */
#region Using Directives

using Common;
using Data;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels.TurnRating;
using WebAppHis.Areas.VELTEVEX.Controllers;

#endregion

namespace WebAppHis.Areas.TurnRatings.Controllers
{
    public partial class TurnRatingReceptionController : BaseVELTEVEXController
    {
        #region Lots

        [VersionedRoute("his/turnratingReception/PostLotsEvents/{apiVersion}", Name = "PostLotsEvents")]
        [HttpPost]
        public async Task<IActionResult> PostLotsEvents(TurnRatingLotsEventviewmodel vm)
        {
            // Continues only when TurnId is nonzero and equals Id: Id 5 with TurnId 5 passes,
            // while TurnId 0 or 7 gives 404.
            if (vm.TurnId != 0 && vm.Id == vm.TurnId)
            {

                // Drops NationalCode's validation state so its errors cannot block the save.
                ModelState.Remove("NationalCode");
                if (ModelState.IsValid)
                {

                    var ev = new Entities.HIS.TurnRatingRKLotEvent
                    {
                        Qty = vm.Qty,
                        LotId = vm.LotId,
                        TurnId = vm.TurnId

                    };

                    await _Context.TurnRatingRKLotEvents.AddAsync(ev);

                    await _Context.SaveChangesAsync();
                }
                // Distinct over the anonymous Id/CategoryName pairs lists each category once, with
                // vm.CategoryId preselected.
                ViewBag.CategoryId = new SelectList(await _Context.TurnRatingRKLots.AsNoTracking().Select(s => new { Id = s.CategoryId, s.CategoryName }).Distinct().ToListAsync(), "Id", "CategoryName", vm.CategoryId);
                // Each lot shows its code and name joined by " - ", with vm.LotId preselected.
                ViewBag.LotsId = new SelectList(await _Context.TurnRatingRKLots.AsNoTracking().Select(s => new { s.Id, LotName = s.LotCode + " - " + s.LotName }).ToListAsync(), "Id", "LotName", vm.LotId);
                return View("_RenderLots", vm);
            }
            return NotFound();

        } 

        #endregion

        #region Others

        private async Task<ViewModels.TurnRating.TurnRatingRKLotsViemodel> GetMojodi(List<long> id)
        {
            // An empty list returns null without querying anything.
            if (!id.Any()) return default;

            var location = await _Context.Locations.FirstOrDefaultAsync(w => w.Id == GetParentLocationIdFromSession());
            if (location is null) return default;

            var Sql = $@"Veltevex_GetMojodiByListLotIds  @f1 ";

            var connection = SqlDataHelper.CreateConnectionString(location.FishSalaryDbName, FishSalaryAccount["UserName"], FishSalaryAccount["Password"],location.FishSalaryServerAddress);

            IEnumerable<dynamic> result;
            try
            {
                // The whole id list is passed as the single @f1 parameter.
                result = await SqlDataHelper.CollectionFromSql(connection, Sql,
                    new Dictionary<string, object>
                    {
                        { "@f1",id }
                        
                    });
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                var HResult = ex.HResult;
                var data = ex.Data;
                // A failed query returns null, just like a missing location.
                return null;
            }

            var model = new List<ViewModels.TurnRating.TurnRatingRKLotsViemodel>();
            try
            {
                model = result.Select(s => new ViewModels.TurnRating.TurnRatingRKLotsViemodel
                {
                    LotCode = s.LotCode,
                    LotId = s.LotId,
                    Mojodi = s.Mojodi,
                   


                }).ToList();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                var msg = e.Message;
                var HResult = e.HResult;
                var data = e.Data;
                throw;
            }
            
            // Only the first mapped row is returned, or null when there are no rows.
            return model.FirstOrDefault();

        }

        #endregion

    }
}

/*
 * Renders the lot-selection view for one turn-rating reception and serves, as JSON text, the lots
 * of a chosen category. The first action loads the reception with its patient and builds a
 * category dropdown; the second filters lots by that category id.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels.TurnRating;
using WebAppHis.Areas.VELTEVEX.Controllers;

using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;


namespace WebAppHis.Areas.TurnRatings.Controllers
{
    public partial class TurnRatingReceptionController : BaseVELTEVEXController
    {
        public async Task<IActionResult> TurnRatingLotsEvent(int id)
        {
            // An id of zero counts as absent and returns 404 before any query runs.
            if (id == 0)
                return NotFound();

            var turnRating = await _Context.TurnRatingReception
                .Include(i => i.Patients)
                .FirstOrDefaultAsync(f => f.Id == id);

            if (turnRating == null)
                return NotFound();
            // FullName joins last name, first name and the id, e.g. "Smith John Id : 5"; TurnId
            // and TurnRatingId both get the reception id.
            var viewmodel = new TurnRatingLotsEventviewmodel
            {
                FullName = turnRating.Patients.LastName + " " + turnRating.Patients.FirstName + " Id : " + id,
                TurnId = id,
                TurnRatingId = id,
                TurnRateStatus = turnRating.TurnRateStatus
            };
            // Distinct over the id/name pairs lists a category once even when it has several lots.
            ViewBag.CategoryId = new SelectList(
                await _Context.TurnRatingRKLots.AsNoTracking()
                .Select(s => new { Id = s.CategoryId, s.CategoryName }).Distinct().ToListAsync(),
            "Id", "CategoryName");

            return View("_RenderLots", viewmodel);
        }
        public async Task<string> GetLotDropdown(long id)
        {
            // For id zero the response is a single JSON string literal rather than an array.
            if (id == 0)
                return JsonSerializer.Serialize("موردی یافت نشد");
            var result = await _Context.TurnRatingRKLots
                .AsNoTracking()
                .Where(w => w.CategoryId == id)
                .OrderBy(o => o.CategoryName)
                .Select(s => new
                {
                    Id = s.Id,
                    LotName = s.LotCode + " - " + s.LotName
                })
                .ToListAsync();

            // Each array item holds the lot id and a "code - name" label.
            return JsonSerializer.Serialize(result);
        }
    }
}

/*
 * Finds the distinct rooms in one ward that hold at least one empty bed and returns them as a JSON
 * array of room id and name pairs.
 */
using System.Linq;
using System.Threading.Tasks;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class InpAdmissionController : BaseHisController
    {
        async Task<string> GetBeds(int id)
        {

            // Rooms are each bed's parent and wards are its grandparent, so the ward filter on id
            // comes after the projection that reads those two levels.
            var Beds = await _context.Locations.Where(w => w.BedStatusType == BedStatusType.Empty)
                .Include(i => i.Parent).ThenInclude(t => t.Parent)
                .Select(s => new { BedId = s.Id, BedName = s.LocationName, RoomId = s.ParentLocationID, RoomName = s.Parent.LocationName, WardName = s.Parent.Parent.LocationName, WardId = s.Parent.Parent.Id })
                .Where(w => w.WardId == id)
                .ToListAsync();

            // Distinct on the anonymous type compares RoomId and RoomName by value, so a room with
            // three empty beds appears once.
            var Rooms = Beds.Select(s => new { s.RoomId, s.RoomName }).Distinct().ToList();

            string RoomJsonString = System.Text.Json.JsonSerializer.Serialize(Rooms);

            return RoomJsonString;
        }
    }
}

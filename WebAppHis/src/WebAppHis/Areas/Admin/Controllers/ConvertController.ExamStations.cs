/*
 * Copies station rows from an external SQL Server database into local Locations, then adds a child
 * clinic location under each new one. CreateFromExamHotel reads the remote table through
 * SqlDataHelper, skips names that already exist, and builds Locations that are saved in batches of
 * up to 1000. After saving, it finds the new parents by comparing Ids against a snapshot taken
 * before the inserts. RebuildNo and IsNumeric reduce an identifier to its digits, and CreateRoles
 * only fills the top-level location list for its view.
 */
using Data;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using System.Data;

namespace WebAppHis.Areas.Admin.Controllers;
public partial class ConvertController : Controller
{
    #region Reference
    [HttpPost]
    public async Task<IActionResult> CreateFromExamHotel(HisServerSenderView vm)
    {
        // On an invalid form the view is shown again, and the drop-down is refilled from top-level
        // locations (those with no ParentLocationID) because ViewBag is not kept across the post.
        if (!ModelState.IsValid)
        {
            ViewBag.location = new SelectList(await _context.Locations.Where(w=>w.ParentLocationID==null).ToListAsync(), "Id", "LocationName");
            return View(vm);
        }
        var roleAdmin = await _context.Roles.FirstOrDefaultAsync(w => w.Description.Contains("Admin"));
        var fetchDataQuery = "Select * from Mookeb ";
        var x = 1;
        // The connection string comes from the posted credentials and server address, so each
        // request chooses its own source database.
        var connection = SqlDataHelper.CreateConnectionString(vm.DbName, vm.DbUserName, vm.DbPassword, vm.IPAddress);
        var fetchData = await connection.CollectionFromSql(fetchDataQuery, new Dictionary<string, object>() { { "1", "1" } });
        // An empty or missing result ends the action with a bare 200, and nothing is written.
        if (fetchData == null || !fetchData.Any()) return Ok();

        // This snapshot is used twice: its names filter out duplicates here, and later its Ids
        // tell which rows this run added.
        var existData = await  _context.Locations.ToListAsync();
        var existLocationName = existData.Select(s => s.LocationName).ToList();
        var counter = 0;
        var totalCount = 0;
        var newEntity = new List<Locations>();
        // Rows whose LocationName already exists locally are skipped, and List.Contains compares
        // names exactly.
        foreach (var item in fetchData.Distinct().Where(w => !existLocationName.Contains( w.LocationName)))
        {
            try
            {

                counter += 1;
                totalCount += 1;
                // The check runs before the current row is added. The 1000th row flushes the 999
                // pending rows, and each later flush holds 1000; for example, rows 1000 to 1999
                // are saved when row 2000 arrives.
                if (counter == 1000)
                {
                    _context.AddRange(newEntity);
                    await _context.SaveChangesAsync();
                    newEntity.Clear();
                    counter = 0;
                }

                // Description takes the station creator's full name, and StationId keeps only the
                // digits of the source id.
                var parent = new Locations()
                {
                    LocationName = item.LocationName,
                    Description = item.StationCreatorFullName.ToString(),
                    LocationTypeID = 1, 
                    LocationActivityTypeID = 1,
                    LocationReceptionType = LocationReceptionType.X,
                    baseLocationTypes = BaseLocationType.Infirmary,
                    SmsProvider = SmsProvider.Kavenegar,
                    BmiLocationCode = BmiLocationCode.Phis,
                    MaxDayCanGetService = 0,
                    StationId = RebuildNo(item.StationId.ToString()),

                };

                newEntity.Add(parent);
            }
            catch (Exception ex)
            {
                var errror = ex.Message;
                var e = ex.ToString();
                var rr = ex.Data;
                // Any failure stops the whole run and returns the exception text as JSON; batches
                // already saved stay in the database.
                return Json(ex.Message + " / " + ex.ToString());
            }
           
        }
        // Saves the last partial batch, which may be empty.
        _context.AddRange(newEntity);
        await _context.SaveChangesAsync();

        var oldLocationId = existData.Select(s => s.Id).ToList();
        // Loads every location whose Id was not in the snapshot, which includes the parents just
        // saved, so that the child rows can use their generated Ids.
        var newData = await _context.Locations.Where(w => !oldLocationId.Contains(w.Id)).ToListAsync();
        if (!newData.Any()) return Json($"{totalCount}  تعداد رکوردهای خوانده شده");

        var subLocation = new List<Locations>();
        foreach (var item in newData)
        {
            // Each child points at its parent through ParentLocationID and is set for outpatient
            // admission with the unified clinic service list.
            var sub = new Locations()
            {
                ParentLocationID = item.Id,
                LocationName = "درمانگاه",
                LocationTypeID = 1,
                LocationActivityTypeID = 1,
                LocationReceptionType = LocationReceptionType.X,
                baseLocationTypes = BaseLocationType.Infirmary,
                SmsProvider = SmsProvider.Kavenegar,
                BmiLocationCode = BmiLocationCode.Phis,
                MaxDayCanGetService = 0,
                ShowServiceListOnAdmit = ShowServiceListOnAdmit.ClinicUnifyService,
                OutPatientAdmit = true
            };
            subLocation.Add(sub);
        }
        await _context.AddRangeAsync(subLocation);
        await _context.SaveChangesAsync();



        // The reported count is the number of candidate source rows, not the number of child
        // locations created.
        return Json($"{totalCount}  تعداد رکوردهای خوانده شده");
    }

    private string RebuildNo(string ncode)
    {
        // Keeps only characters that parse as an integer on their own: "ST-0042a" becomes "0042",
        // a string with no digits gives "", and a null argument throws at ToCharArray.
        var arrayNo = ncode.ToCharArray();
        var newNo = "";
        foreach (var item in arrayNo)
        {
            if (IsNumeric(item.ToString()))
            {
                newNo += item;
            }
        }
        return newNo;
    }
    public bool IsNumeric(string input)
    {
        // True only when the whole string parses as an Int32; "7" passes, while "" and "-" do not.
        return int.TryParse(input, out int _);
    }
    #endregion
    public async Task<IActionResult> CreateRoles()
    {
        // GET action that only fills the top-level location list and renders its view.
        ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id", "LocationName");
        return View();
    }
}

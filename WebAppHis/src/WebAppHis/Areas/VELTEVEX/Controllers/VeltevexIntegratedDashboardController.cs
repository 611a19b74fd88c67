/*
 * Builds chart data for an integrated dashboard from the ReportsData table. Index loads every row,
 * groups the rows by report, sums y per location within each report and puts each report's totals
 * on a view model as a JSON string. If the table is empty, Index runs the dashboard data collector
 * instead and shows an empty page. CreateSubReport serves drill-down points as JSON for one
 * drilldown key and location. RemoveReportsData clears the table, so the next Index call takes the
 * empty path and collects again.
 */
using Common.Utilities;
using Data;
using Data.PublicRepository;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.VELTEVEX.Controllers;

[Area("VELTEVEX")]
[DisplayName("سامانه مدیریت |داشبورد تجمیعی")]

public class VeltevexIntegratedDashboardController : BaseVELTEVEXController
{
    private readonly IDashboardDataCollector _dashboardDataCollector;
    private readonly PortalDbContext _Context;
    public VeltevexIntegratedDashboardController(PortalDbContext Context, IDashboardDataCollector dashboardDataCollector)
     : base(null, Context)
    {
        _Context = Context;
        _dashboardDataCollector = dashboardDataCollector;
    }


    [DisplayName("مشاهده")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Index()
    {
        // The whole table is loaded into memory, and all grouping below runs in memory.
        List<ReportsData> reportsdata = await _Context.ReportsData.ToListAsync();
        if (!reportsdata.Any())
        {
            ModelState.AddModelError("", "داده ای برای نمایش وجود ندارد. داده مراکز به زودی دریافت خواهد شد.");
            // The collector is awaited, but the data is not read again, so this request still
            // returns an empty model and only a later request shows collected rows.
            await _dashboardDataCollector.GetDashboarDataCollector();
            return View(new List<ReportIndexedViewModel>());
        }
        // Each report's rows are sorted by LocationName. This order decides which row comes first
        // below and the order of the chart points.
        var reportIndexs = reportsdata
          .GroupBy(g => g.ReportID)
            .Select(s => new { idInd = s.Key, data = s.OrderBy(o => o.LocationName) });
        List<ReportIndexedViewModel> model = new List<ReportIndexedViewModel>();

        foreach (var item in reportIndexs)
        {
            List<ReportsData> reportsResult = new List<ReportsData>()
;
            // Gives one point per LocationID, with y summed and the name taken from the group's
            // first row. For example, two rows for one location with y 3 and 4 become a single
            // point with y 7.
            reportsResult = item.data.GroupBy(m => m.LocationID)
           .Select(s => new ReportsData
           {
               y = s.Sum(c => c.y),
               name = s?.FirstOrDefault()?.LocationName.ToString()
           }).ToList();
            // ReportName and ReportID come from the first row. SeriesName is the first location
            // name in alphabetical order, not a report-level title.
            ReportIndexedViewModel vm = new ReportIndexedViewModel()
            {
                ReportResult = Common.Utilities.StringExtensions.JsonUtf8(reportsResult),
                ReportName = item?.data?.Select(s => s.ReportName)?.FirstOrDefault(),
                SeriesName = item?.data?.FirstOrDefault()?.LocationName,
                ReportID = item?.data?.FirstOrDefault()?.ReportID ?? default
            };
            model.Add(vm);
        }
        // The list is never empty here, because the empty case returned earlier. The newest
        // InsertDate is shown, converted to a Shamsi date as yyyy/MM/dd.
        if (reportsdata.Any())
            ViewBag.LastUpdateData = reportsdata?.OrderByDescending(o => o.InsertDate)?.FirstOrDefault()?.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd");

        return View(model);
    }
    [HttpGet]
    public async Task<string> CreateSubReport(string id, string name)
    {
        // Rows must match both the drilldown key and the location name. When nothing matches, the
        // method returns null instead of a JSON array.
        var reportsdata = await _Context.ReportsData.Where(w => w.drilldown == id && w.LocationName == name).ToListAsync();
        if (!reportsdata.Any())
            return null;
        var model = reportsdata.Select(s => new ReportChart
        {
            name = s.name,
            y = s.y
        }).ToList();
        // Default serializer options are used, so non-ASCII characters in names are escaped in the
        // JSON output.
        var jsonData = JsonSerializer.Serialize(model);
        return jsonData;
    }
    /// <summary>
    /// Returns the chart points as objects rather than as a JSON string.
    /// </summary>
    public async Task<List<ReportChart>> CreateSubReport_old(string id, bool test)
    {
        var reportsData = await _Context.ReportsData.Where(w => w.drilldown == id).ToListAsync();
        if (!reportsData.Any())
            return null;
        var model = reportsData.Select(s => new ReportChart
        {
            name = s.name,
            y = s.y
        });
        var ret = model.JsonUtf8();
        return model.ToList();
    }
    public async Task<IActionResult> Index2()
    {
        List<ReportsData> reportsData = await _Context.ReportsData.ToListAsync();
        var reportIndexs = reportsData
          .GroupBy(g => g.ReportID)
          .Select(s => new { idInd = s.Key, data = s });
        var bind2 = reportsData
             .GroupBy(g => new { g.ReportID, g.LocationID })
               .Select(s => new { idInd = s.Key, data = s })
               .ToList();

        List<ReportIndexedViewModel> model = new List<ReportIndexedViewModel>();
        foreach (var item in reportIndexs)
        {
            // Each location point gets a drilldown key made of LocationName plus ReportID, for
            // example "North" and 3 give "North3".
            var reportsResult = item.data.GroupBy(m => m.LocationID)
           .Select(s => new ReportsData
           {
               y = s.Sum(c => c.y),
               name = s.FirstOrDefault().LocationName.ToString(),
               drilldown = s.FirstOrDefault().LocationName + s.FirstOrDefault().ReportID.ToString()
           }).ToList();
            // Each detail entry gets the same key in both drilldown and id, which links a summary
            // point to its detail rows.
            var reportsDrilldown = item.data.Select(s =>
            {
                ReportsData data = new ReportsData();
                data.drilldown = s.LocationName + s.ReportID.ToString();
                data.id = s.LocationName + s.ReportID.ToString();
                // The pair is built as text, for example name "A" with y 2 gives "['A',2]".
                data.data = "['" + s.name + "'," + s.y.ToString() + "]";
                return data;
            }).ToList();
            ReportIndexedViewModel vm = new ReportIndexedViewModel
            {
                ReportResult = JsonSerializer.Serialize(reportsResult, new JsonSerializerOptions
                {
                    Encoder = JavaScriptEncoder.Create(UnicodeRanges.All)
                }),
                ReportName = item.data.Select(s => s.ReportName).FirstOrDefault(),
                SeriesName = item?.data.FirstOrDefault()?.LocationName,
                ReportID = item?.data.FirstOrDefault()?.ReportID ?? default,

                DrillDown = reportsDrilldown.JsonUtf8()
            };
            model.Add(vm);
        }
        // Unlike Index, this uses the first row's InsertDate, not the newest one.
        if (reportsData.Any())
            ViewBag.LastUpdateData = reportsData.FirstOrDefault().InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd");
        return View(model);
    }
    public List<ReportIndexedViewModel> CreateReportResult(List<ReportsData> reportsData)
    {
        var mmd = reportsData.GroupBy(g => new { g.ReportID, g.LocationID });

        var mc = reportsData.GroupBy(g => new { g.ReportID, g.LocationID })
           .Select(s => new ReportsData
           {
               ReportID = s.Key.ReportID,
               name = s?.FirstOrDefault()?.LocationID.ToString(),

               y = s.Sum(c => c.y)
           }).ToList();

        return new List<ReportIndexedViewModel>();
    }

    /// <summary>
    /// Runs the collector on demand, with no read of its result.
    /// </summary>
    public async Task GetReportsData()
    {
        await _dashboardDataCollector.GetDashboarDataCollector();
    }

    [HttpGet]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<bool> RemoveReportsData()
    {
        // Every row is loaded and then deleted in a single SaveChangesAsync call. The method
        // returns true only after the save completes, and a failed save throws instead.
        List<ReportsData> model = await _Context.ReportsData.ToListAsync();
        _Context.ReportsData.RemoveRange(model);
        await _Context.SaveChangesAsync();
        return true;
    }
}

/*
 * Serves a monthly salary slip page for the signed-in user. Index logs the visit and lists the
 * report definitions the user may open. The POST Details builds a "yyyy-MM" period, loads the slip
 * rows and splits them by category into the view model. GetReport feeds the same rows into a
 * Stimulsoft report. Both Details and GetReport get their rows from ExecuteSPAsync, which needs an
 * active ActivateFishSalary record for the session's parent location and period, then runs that
 * location's stored procedure on that location's server. Every page action renders "IndexPublic1"
 * and passes a different action name in TableFieldsViewModel.
 */
using Common.Utilities;
using Data;
using Data.UnitOfWork;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Service.Contracts;
using Stimulsoft.Report;
using Stimulsoft.Report.Mvc;
using System.Collections.Generic;
using ViewModels.ReportRequiermentsViewModels;
using Entities.ReportsEntities;
using Service.CustomServices;
using System.ComponentModel;
using Service;
using System.Collections;
using Microsoft.AspNetCore.Mvc.Rendering;
using Entities.Salary;
using Microsoft.EntityFrameworkCore;
using Entities.Hr;
using Entities.LocationsEntities;
using System.Data.SqlClient;
using ViewModels;
using System.Data;

namespace WebAppHis.Areas.HumanResources.Controllers;

[Area(nameof(WebAppHis.Areas.HumanResources))]
[DisplayName("مدیریت منابع انسانی|فیش حقوقی ")]
public class FishSalaryRahkaransController : BaseHumanResourceController
{

    private readonly IGUnitOfWork<RahkaranDbContext> _guw;
    private readonly IGUnitOfWork<PWDbContext> _pw;
    private readonly IApplicationUserManager _usermanager;
    /// <summary>
    /// Portal database, used for the activation records and the per-location slip settings.
    /// </summary>
    private readonly PortalDbContext _context;
    private readonly IWorkTableRepository _workTable;




    public FishSalaryRahkaransController(IGUnitOfWork<RahkaranDbContext> guw
        , PortalDbContext context
        , IApplicationUserManager userManager
        , IGUnitOfWork<PWDbContext> pw
        , IWorkTableRepository workTable
        ) : base(userManager, context)
    {
        _guw = guw;
        _context = context;
        _usermanager = userManager;
        _pw = pw;
        _workTable = workTable;
    }


    [HttpGet]
    [DisplayName("نمایش فیش حقوق")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Index(string msg, CancellationToken cancellationToken)
    {
        // A null or empty msg becomes "", so the view always gets a string.
        ViewBag.Msg = msg.IsNullOrEmpty() ? "" : msg;
        string userInfo = await _usermanager.GetCurrentUserCode();
        string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
        string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
        string controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();
        // Records this visit in the user's page history, using the area, controller and action
        // read from the route.
        var work = await _workTable.CreateUserPageHistory("فیش حقوقی", areaName, controllerName, actionName);
        var userId = User?.Identity?.GetUserId();
        // Offers only General reports with FishSalary usage that this user can access; each option
        // shows DisplayName and posts Id.
        ViewBag.ReportIds = new SelectList(await GetHasAccessReports(userId,ReportType.General, ReportUsageType.FishSalary,cancellationToken), "Id", "DisplayName");

        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "نمایش فیش حقوقی", 0, "", "", "Index", "");

        return View("IndexPublic1");
    }

    [HttpGet]
    public IActionResult Details()
    {

        var vm = new FishSalaryRahkaranView();
        string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
        string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
        string controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();

        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "نمایش فیش حقوقی", 0, "", "", "_FishForm", "");

        return View("IndexPublic1");
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> Details(FishSalaryRahkaranView vm)

    {

        // Invalid input goes back to Index with the message in the query string.
        if (!ModelState.IsValid) return RedirectToAction(nameof(this.Index), new { msg = " اطلاعات مورد نظر پیدا نشد و یا آماده نمایش نیست." });
        string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
        string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
        string controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();
        // For example, year 1402 and month 7 give "1402-07"; the two-digit month keeps a
        // four-digit-year period at the seven characters ExecuteSPAsync requires.
        var date = vm.year.ToString() + "-" + ((int)vm.month).ToString("00");
        var model = await ExecuteSPAsync(date);

        // Null covers a bad period, a period not activated for this location, or a failed query;
        // empty means the procedure returned no rows.
        if (model == null || !model.Any())
        {
            this.ModelState.AddModelError("", " اطلاعات مورد نظر پیدا نشد و یا آماده نمایش نیست.");
            return RedirectToAction(nameof(this.Index), new { msg = " اطلاعات مورد نظر پیدا نشد و یا آماده نمایش نیست." });

        }

        // Rows go into the four lists by CatType 1, 2, 3 and 5; a row with any other CatType lands
        // in none of them.
        vm.Salary = model.Where(s => s.CatType == 1).ToList();
        vm.Kosoor = model.Where(s => s.CatType == 2).ToList();
        vm.Vam = model.Where(s => s.CatType == 3).ToList();
        vm.Karkard = model.Where(s => s.CatType == 5).ToList();
        vm.IssueYearMonth = date;

        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "فیش حقوقی", 0, "", "", "_FishViewPrint", "")
        {
            FieldObject = vm
        };

        return View("IndexPublic1");


    }

    [Authorize]
    public async Task<IActionResult> GetReport(string? id, string date)
    {

        // The date must come in the same "yyyy-MM" form that Details builds.
        var model = await ExecuteSPAsync(date);


        StiReport report = new StiReport();

        string reporthpath = "wwwroot/Reports/Fish1.mrt";


        report.Load(StiNetCoreHelper.MapPath(this, reporthpath));

        // The rows are registered under the name "dt", so the template's data source must use that
        // name.
        report.ClearAllStates();
        report.RegData("dt", model);


        return await StiNetCoreViewer.GetReportResultAsync(this, report);



    }

    private async Task<List<FishSalaryRahkaran>?> ExecuteSPAsync(string date)
    {

        // Only exactly seven-character periods pass this check.
        if (date.Length != 7) return null;
        // "1402-07" becomes "1402/07"; this slash form is what the procedure gets as @f1 and what
        // each row stores as YearMonth.
        date = date.Replace("-", "/");
        // int.Parse throws on non-numeric parts, and nothing here catches it.
        int year = int.Parse(date.Left(4));
        int month = int.Parse(date.Right(2));
        int plid = this.GetParentLocationIdFromSession();
        // Slips are shown only after the period is activated for this location: the year,
        // PersianMonth and IsActive flag must all match.
        ActivateFishSalary? validFish = await _context.ActivateFishSalary.Where(l=>l.LocationId == plid).FirstOrDefaultAsync(w => w.Year_ == year && (int)w.PersianMonth == month && w.IsActive == true);
        if (validFish == null) return null;

        string userInfo = await _usermanager.GetCurrentUserCode();
        // FirstAsync throws if the session's location id has no Locations row.
        var location = await _context.Locations.FirstAsync(w => w.Id == plid);
        // The procedure name comes from the location row, followed by three positional parameters;
        // @f2 and @f3 both receive the user code.
        string Sql = location.FishSalarySpName + "  @f1 , @f2 , @f3 ";
        // The database name and server address come from the location, and the credentials come
        // from FishSalaryAccount.
        string connection = SqlDataHelper.CreateConnectionString(location.FishSalaryDbName, FishSalaryAccount["UserName"], FishSalaryAccount["Password"], location.FishSalaryServerAddress);
        IEnumerable<dynamic> result;
        try
        {
            result = await connection.CollectionFromSql(Sql, new Dictionary<string, object> { { "@f1", date }, { "@f2", userInfo }, { "@f3", userInfo } });
        }
        catch (Exception)
        {
            // Any query exception becomes null, so callers treat it the same as no data.
            return null;
        }

        // Each dynamic column is cast to its target type; a missing column or a different runtime
        // type throws here, outside the try.
        var model = result.Select(s => new FishSalaryRahkaran
        {
            Amount = (decimal)s.Amount,
            FactorTitle = (string)s.FactorTitle,
            CatType = (int)s.CatType,
            FirstName = (string)s.FirstName,
            LastName = (string)s.LastName,
            Image = location.Image,
            YearMonth = date,
            Code = (string)s.Code,
            Remainder = (decimal)s.Remainder,
        }).ToList();

        return model;
    }



    public async Task<IActionResult> ViewerEvent()
    {
        // Answers the Stimulsoft viewer's own follow-up requests for the report that GetReport
        // produced.
        return await StiNetCoreViewer.ViewerEventResultAsync(this);
    }

    public IActionResult PrintPage()
    {
        return View("PrintPage");
    }




    private void oldRahkaran()
    {
    }
}

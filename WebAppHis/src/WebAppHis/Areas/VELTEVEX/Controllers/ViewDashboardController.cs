/*
 * Drives a dashboard of reports, each run as a stored procedure on a per-location database.
 * Actions read the LocationDashbordSP rows, which link locations, report categories and connection
 * details, to build category and subcategory lists for each location. The report actions work out
 * a date range from the request or from the report's period type and calendar type. They then call
 * ExecuteSPAsync, which runs the procedure on that location's server and returns the rows as a
 * JSON string for the _ResultReport view. ExecuteReportsByCategoryType also saves a
 * DashboardViewLog row for each view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Common.Utilities;
using Data;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Entities.UserLogEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using Stimulsoft.Report;
using ViewModels.Location;
using ViewModels.ReportRequiermentsViewModels;


namespace WebAppHis.Areas.VELTEVEX.Controllers
{
    /// <summary>
    /// Dashboard controller for the VELTEVEX area; the user manager and context are passed on to
    /// BaseVELTEVEXController.
    /// </summary>
    [Area("VELTEVEX")]
    [DisplayName("سامانه مدیریت |داشبورد معاونت درمان")]
    public class ViewDashboardController : BaseVELTEVEXController 
    {
        #region Infrastructure

         
        /// <summary>
        /// The same PortalDbContext given to the base class; used here to query dashboard rows and
        /// to save view logs.
        /// </summary>
        private readonly PortalDbContext _Context;
        /// <summary>
        /// Gives the dashboard rows of one location, or of one report at a location, together with
        /// their connection details.
        /// </summary>
        private readonly ILocationsRepository _repository;
         
        private readonly ILogger<ViewDashboardController> _logger;

        /// <summary>
        /// Checks the context and the repository with CheckArgumentIsNull; the logger is stored
        /// without a check.
        /// </summary>
        public ViewDashboardController(PortalDbContext Context, IApplicationUserManager usermanager,
            ILocationsRepository repository, ILogger<ViewDashboardController> logger)
            : base(usermanager, Context)
        {
            _Context = Context;
            _Context.CheckArgumentIsNull(nameof(_Context));
            _repository = repository;
            _repository.CheckArgumentIsNull(nameof(_repository));
            _logger = logger;
        }

        #endregion

        #region Index

        [DisplayName("مشاهده")]
        
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // Passes false to GetLocationHasDefineReport, the same as MedicalIndex, but sets no
            // ViewBag.CanShowInManagmentDashboard value.
            return View("Index", await GetLocationHasDefineReport(false));
        }

        #endregion



        #region Binding Actions

        /// <summary>
        /// Medical dashboard: renders the shared Index view with the management flag off.
        /// </summary>
        [HttpGet]
        [DisplayName("معاونت درمان")]
        
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> MedicalIndex()
        {
            ViewBag.CanShowInManagmentDashboard = false;
            return View("Index", await GetLocationHasDefineReport(false));
        }

        
        public async Task<IActionResult> ManagementIndex()
        {
            // The flag set here and the true argument on the next line pick the management variant
            // of the same Index view.
            ViewBag.CanShowInManagmentDashboard = true;
            return View("Index", await GetLocationHasDefineReport(true));
        }


        /// <summary>
        /// Builds two lists for the view from every dashboard row, with no filter by location or by
        /// the flag.
        /// </summary>
        [DisplayName("نمایش")]
        public async Task<IActionResult> Indexed(bool CanShowInManagmentDashboard)
        {
            #region Show Category Reports
            // Loads all rows with their location and category, then groups them in memory.
            var storedprocedures = await _Context.LocationDashbordSP
                 .Include(i => i.locations)
                 .Include(i => i.DashboardReportCategory)
                 .ToListAsync();

            // One group for each ParentReportId; several procedures under the same parent give a
            // single entry.
            var reportCategories = storedprocedures.GroupBy(g => g.ParentReportId)
                   .Select(n => new
                   {
                       ParentReportID = n.Key,
                       ParentReportName = n
                   })
                   .ToList();

            List<DashboardReportCategoryViewModel> ParentReport = new();
            foreach (var item in reportCategories)
            {
                // The entry's name comes from the first row's own category ReportName, not from a
                // parent category record.
                DashboardReportCategoryViewModel vm = new()
                {
                    ParentReportID = item.ParentReportID,
                    ParentReportName = item.ParentReportName.FirstOrDefault().DashboardReportCategory.ReportName
                };
                ParentReport.Add(vm);
            }
            ViewBag.ReportCategories = ParentReport;
            #endregion


            #region Show Organization Location
            // One entry for each location that has at least one dashboard row.
            var LocationsGroups = storedprocedures.GroupBy(g => g.LocationID)
                    .Select(s => new
                    {
                        LocationId = s.Key,
                        data = s
                    })
                    .ToList();

            List<LocationViewModel> listLocations = new();
            foreach (var item in LocationsGroups)
            {
                // The name and image come from the first row of the group; every row in a group
                // points at the same location.
                LocationViewModel vm = new()
                {
                    Id = item.LocationId,
                    LocationName = item.data.FirstOrDefault().locations.LocationName,
                    Image = item.data.FirstOrDefault().locations.Image.ToBase64()
                };

                listLocations.Add(vm);
            }
            ViewBag.listLocations = listLocations;
            #endregion


            return View();

        }



        /// <summary>
        /// Returns the top-level categories of one location as the _ReportCategories partial.
        /// </summary>
        [HttpGet]
        #region Get Categories Reports  By Location
        public async Task<IActionResult> GetReportCategories(int id, int? categoryType = default)
        {

            // An id of 0 gets a JSON message in place of the partial view.
            if (id == default)
                return Json("موردی یافت نشد");

            // With no categoryType, only active rows are kept. With a categoryType, rows match on
            // category type alone, whatever their IsActive value, and a null type counts as the
            // enum's default. Grouping on the new view-model values turns each distinct parent,
            // location and result-type combination into one entry. For example, three active
            // procedures under the same parent with the same result type give one item.
            var response = await _Context.LocationDashbordSP
                .Include(i => i.locations)
                .Include(i => i.DashboardReportCategory)
                .ThenInclude(t => t.Parent)
                .Where(w => w.LocationID == id)
                .Where(w => categoryType == null
                    ? w.IsActive
                    : (int)(w.DashboardReportCategory.ReportCategoryType ?? default(ReportCategoryType)) == (int)(ReportCategoryType)categoryType)
                .GroupBy(g =>  new DashboardReportCategoriesViewModel
                {
                    ParentReportId = g.ParentReportId,
                    ReportName = g.DashboardReportCategory.Parent.ReportName,
                    LocationName = g.locations.LocationName,
                    LocationId = g.LocationID,
                    ReportResultTypes = g.DashboardReportCategory.ReportResultType
                })
                .Select(s => new DashboardReportCategoriesViewModel
                {
                    ParentReportId = s.Key.ParentReportId,
                    ReportName = s.Key.ReportName,
                    ReportResultTypes = s.Key.ReportResultTypes,
                    LocationName = s.Key.LocationName,
                    LocationId = s.Key.LocationId,
                })
                .ToListAsync();

            var categories = response;

            // Both branches render the same partial; the empty case passes a new empty list.
            if (!categories.Any())
            {
                
                return View("_ReportCategories", new List<DashboardReportCategoriesViewModel>());
            }

            return View("_ReportCategories", categories);
        }
        #endregion


        /// <summary>
        /// Same filter as GetReportCategories, but one level lower, giving one entry for each
        /// report.
        /// </summary>
        [HttpGet]
        #region Get Sub Categories Reports  By Locations
        public async Task<IActionResult> GetReportSubCategories(int id, int? categoryType = default)
        {

            if (id == default)
                return Json("موردی یافت نشد");

            // Adding ReportId to the grouping key and using the category's own ReportName keeps
            // reports apart even when they share a parent.
            var category = await _Context.LocationDashbordSP
                .Include(i => i.locations)
                .Include(i => i.DashboardReportCategory)
                .ThenInclude(t => t.Parent)
                .Where(w => w.LocationID == id)
                .Where(w => categoryType == null
                    ? w.IsActive
                    : (int)(w.DashboardReportCategory.ReportCategoryType ?? default(ReportCategoryType)) == (int)(ReportCategoryType)categoryType)
                .GroupBy(g => new DashboardReportCategoriesViewModel
                {
                    ParentReportId = g.ParentReportId,
                    ReportId = g.ReportId,
                    ReportName = g.DashboardReportCategory.ReportName,
                    LocationName = g.locations.LocationName,
                    LocationId = g.LocationID,
                    ReportResultTypes = g.DashboardReportCategory.ReportResultType,
                })

                .Select(s => new DashboardReportCategoriesViewModel
                {
                    ParentReportId = s.Key.ParentReportId,
                    ReportId = s.Key.ReportId,
                    ReportResultTypes = s.Key.ReportResultTypes,
                    ReportName = s.Key.ReportName,
                    LocationName = s.Key.LocationName,
                    LocationId = s.Key.LocationId,
                })
                .ToListAsync();

            if (!category.Any())
            {
                return View("_ReportSubCategories", new List<DashboardReportCategoriesViewModel>());
            }

            return View("_ReportSubCategories", category);
        }
        #endregion


        /// <summary>
        /// Get Lasted for Specific location
        /// </summary>
        [HttpGet]
        #region Get Categories Reports  By Lcation
        public async Task<IActionResult> GetReportCategories_old_ActionMethod(int id)
        {

            // This older variant answers NotFound for id 0 where the newer actions answer with
            // JSON.
            if (id == default)
                return NotFound();
            // The repository rows for the location; the category grouping below reads
            // DashboardReportCategory from them.
            var location = await _repository.GetStoredProceduresByLocationIDAsync(id);

            if (location == null)
                return NotFound();

            // Loads only root categories (ParentReportID is null) so that each group key can be
            // matched to its root's name and result type.
            var reportCategory = await _Context.DashboardReportCategories.Where(w => w.ParentReportID == default(int?)).ToListAsync();

            if (reportCategory == null)
                return NotFound();

            //مواردی که زیر مجموعه دارند
            var category = location.GroupBy(g => g.DashboardReportCategory.ParentReportID)
                .Select(n => new
                {
                    ParentReport = n.Key,
                    data = n
                }).ToList();


            // Each group is turned into a root-category entry, labelled with the location of the
            // requested id.
            List<DashboardReportCategoriesViewModel> ParentReport = new();

            foreach (var item in category)
            {
                // The group key becomes ReportId here, so the partial gets the parent's id in the
                // field the newer action fills with ParentReportId.
                DashboardReportCategoriesViewModel model = new()
                {
                    ReportId = (int)item.ParentReport,
                    ReportName = reportCategory?.FirstOrDefault(w => w.ReportID == item.ParentReport)?.ReportName,
                    ReportResultTypes = reportCategory.FirstOrDefault(w => w.ReportID == item.ParentReport).ReportResultType,
                    LocationName = location.Where(s => s.LocationID == (int)id).Select(s => s.locations.LocationName).First(),
                    LocationId = location.Where(s => s.LocationID == (int)id).Select(s => s.locations.Id).First()
                };

                ParentReport.Add(model);
            }

            // The view gets the location name and id so the partial can label itself without
            // reading a row.
            ViewBag.LocationName = location?.FirstOrDefault(l => l.LocationID == id)?.locations?.LocationName;
            ViewBag.LocationID = id;

            return View("_ReportCategories", ParentReport);
        }
        #endregion


        /// <summary>
        /// Runs every procedure registered for the report at the location, renders _ResultReport,
        /// then writes a view log.
        /// </summary>
        [HttpGet]
        #region Execute Specific Report (By Location)
        public async Task<IActionResult> ExecuteReportsByCategoryType(int locationId, int reportId, string fromdate = "", string todate = "", string reportName = "")
        {
            // The repository returns the location's rows for the report, and each row is executed
            // below.
            var model = await _repository.GetStoredProceduresByLocationIDAsync(locationId, reportId);

            if (model == null)
                return null;

            // paramdate is declared outside the loop, so its keys carry over from one row to the
            // next.
            var report = new List<ReportIndexedViewModel>();
            var paramdate = new Dictionary<string, string>();
            var locationName = "";

            // FromDate and ToDate also carry over. An explicit todate is kept, and only an empty
            // one is taken from the computed range.
            var FromDate = fromdate;
            var ToDate = todate;

            foreach (var item in model)
            {
                try
                {
                    // With no fromdate, the range comes from the report's period type, in the
                    // row's calendar.
                    if (fromdate=="")
                    {
                        // Persian rows take a Shamsi range and Gregorian rows a Gregorian one;
                        // both results are read through the FromDate and ToDate keys.
                        if (item.CalendarType == ReportCalendarTypesParameter.Persian)
                        {
                            paramdate = DateCoordinatorForReport.FromDateToDateForPersianDate(item.DashboardReportCategory.ReportPeriodType);
                            FromDate = paramdate["FromDate"];
                            if(todate == "")
                                ToDate = paramdate["ToDate"];
                        }
                        else
                        {
                            paramdate = DateCoordinatorForReport.FromDateToDateForMiladyDate(item.DashboardReportCategory.ReportPeriodType);
                            FromDate = paramdate["FromDate"];
                            if (todate == "")
                                ToDate = paramdate["ToDate"];
                        }
                    }
                    else if (item.CalendarType == ReportCalendarTypesParameter.Persian)
                    {
                        // A Persian row passes the dates on as given; the incoming dates are
                        // Shamsi text.
                        FromDate = fromdate;
                        ToDate = todate;
                    }
                    else
                    {
                        // A Gregorian row converts the Shamsi fromdate, falling back to today if
                        // conversion gives null. DateTime.ToString uses the current culture's
                        // format.
                        FromDate = (fromdate.ConvertShamsiToMiladi() ?? DateTime.Today).ToString();
                        paramdate["FromDate"] = FromDate;
                        // The original Shamsi text is kept under the P keys, so Gregorian rows
                        // show the user's dates while the procedure gets converted ones.
                        paramdate["PFromDate"] = fromdate;
                        paramdate["PToDate"] = todate;
                        // An empty todate is left as the empty string it was given.
                        if (todate != "")
                        {
                            ToDate = (todate.ConvertShamsiToMiladi() ?? DateTime.Today).ToString();
                            paramdate["ToDate"] = ToDate;
                        }
                    }


                    // For Gregorian rows, FromDate and ToDate shown in the result come from the
                    // PFromDate and PToDate entries, not from the converted values.
                    var instance = new ReportIndexedViewModel
                    {
                        ReportID = item.ReportId,
                        LocationID = item.LocationID,
                        ReportName = item.DashboardReportCategory.ReportName,
                        ReportResult = await ExecuteSPAsync(item.DbName,item.DbUserName,item.DbPassword,item.IPAddress,item.DashboardReportCategory.ReportPeriodType, item.ProcedureName, FromDate, ToDate,item.IsRequireParam3,item.Param3Value),
                        ReportResultType = item.DashboardReportCategory.ReportResultType,
                        ReportPeriodType = item.DashboardReportCategory.ReportPeriodType,
                        LocationName = item.locations.LocationName,
                        SeriesName = item.DashboardReportCategory.ReportName,
                        FromDate = item.CalendarType == ReportCalendarTypesParameter.Gregorian ? paramdate["PFromDate"] : FromDate,
                        ToDate = item.CalendarType == ReportCalendarTypesParameter.Gregorian ? paramdate["PToDate"] : ToDate,
                        RelatedLink = item.DashboardReportCategory.RelatedLink

                    };
                    report.Add(instance);
                    locationName = item.locations.LocationName;
                }
                catch (Exception ex)
                {

                    // Rethrowing means one failing row stops the whole response. A failing
                    // procedure call does not reach here, because ExecuteSPAsync returns null for
                    // it instead.
                    throw;
                }
            }

            // These placeholder texts are what _ResultReport reads for its axis and name.
            ViewBag.ReportAxis = "ReportAxis";
            ViewBag.ReportName = "ReportName";
            // The log records the requested ids, the location name of the last row and the
            // caller's reportName. Any error while saving is caught and ignored, so the view is
            // still returned.
            try
            {
                var newLog = new DashboardViewLog 
                { ReportId = reportId, LocationId = locationId, LocationName = locationName, ReportName = reportName, FormName = "داشبورد معاونت درمان" };
                await _Context.AddAsync(newLog);
                await _Context.SaveChangesAsync();
            }
            catch (Exception e)
            {
            }

            return View("_ResultReport", report);
        }

        #endregion


        /// <summary>
        /// Same execution as ExecuteReportsByCategoryType, but dates are used without conversion
        /// and no view log is written.
        /// </summary>
        [HttpGet]
        #region Execute Report By Id and Location
        public async Task<IActionResult> ExecuteReportsByLocationIdReportId(int locationId, int reportId, string fromdate = "", string todate = "")
        {
            var model = await _repository.GetStoredProceduresByLocationIDAsync(locationId, reportId);

            if (model == null)
                return null;

            var report = new List<ReportIndexedViewModel>();
            var paramdate = new Dictionary<string, string>();
            // Cleaned copies are what reach the procedure, but the empty checks below look at the
            // raw arguments.
            var FromDate = fromdate.CleanString();
            var ToDate = todate.CleanString();

            foreach (var item in model)
            {
                try
                {

                    // Only the calendar of the computed default range depends on CalendarType;
                    // explicit dates are passed through unchanged for both calendars.
                    if (item.CalendarType == ReportCalendarTypesParameter.Persian)
                    {
                        if (fromdate == "")
                        {
                            paramdate = DateCoordinatorForReport.FromDateToDateForPersianDate(item.DashboardReportCategory.ReportPeriodType);
                            FromDate = paramdate["FromDate"];
                            if (todate == "")
                                ToDate = paramdate["ToDate"];
                        }
                    }
                    else
                    {

                        if (fromdate == "")
                        {
                            paramdate = DateCoordinatorForReport.FromDateToDateForMiladyDate(item.DashboardReportCategory.ReportPeriodType);
                            FromDate = paramdate["FromDate"];
                            if (todate == "")
                                ToDate = paramdate["ToDate"];
                        }
                    }


                    var instance = new ReportIndexedViewModel
                    {
                        ReportID = item.ReportId,
                        LocationID = item.LocationID,
                        ReportName = item.DashboardReportCategory.ReportName,
                        ReportResult = await ExecuteSPAsync(item.DbName, item.DbUserName, item.DbPassword, item.IPAddress, item.DashboardReportCategory.ReportPeriodType, item.ProcedureName, FromDate, ToDate, item.IsRequireParam3, item.Param3Value),
                        ReportResultType = item.DashboardReportCategory.ReportResultType,
                        ReportPeriodType = item.DashboardReportCategory.ReportPeriodType,
                        LocationName = item.locations.LocationName,
                        SeriesName = item.DashboardReportCategory.ReportName,
                        FromDate = FromDate,
                        ToDate = ToDate,
                        RelatedLink = item.DashboardReportCategory.RelatedLink

                    };
                    report.Add(instance);
                }
                catch (Exception ex)
                {

                    // Any exception in a row ends the request, and the rows before it are
                    // discarded.
                    throw;
                }
            }

            ViewBag.ReportAxis = "ReportAxis";
            ViewBag.ReportName = "ReportName";

            return View("_ResultReport", report);
        }
        #endregion

        #endregion

        #region Partial Actions

        /// <summary>
        /// Partial-view entry point that delegates to ExecuteReportsByCategoryType.
        /// </summary>
        [HttpGet]
        #region Create Report By Location ID and Report Id
        public async Task<IActionResult> ExecuteReportsByCategoryTypePartial(int locationid, int reportid, string fromdate = "", string todate = "")
        {
            // The named arguments assign empty strings to fromdate and todate, so the called
            // action always computes dates from each report's period type.
            var model = await ExecuteReportsByCategoryType(
                locationId: locationid,
                reportId: reportid,
                fromdate: fromdate = "",
                todate: todate = "",
                reportName: "");
            
            return model;
        }
        #endregion


        #region Create Report By ID and LocationId
        /// <summary>
        /// Returns the raw JSON of the first matching procedure, or null when jsonresult is false,
        /// when a date is empty, when no row exists or when execution throws.
        /// </summary>
        public async Task<string> ExecuteReportsByCategoryTypeJson(int locationid, int reportid, string fromdate = "", string todate = "" ,bool jsonresult = true)
        {
            if (jsonresult == false)
                return null;
            if (fromdate == "" || todate == "")
                return null;

            // Waits synchronously on the repository task and takes only the first row, so further
            // procedures for the same report are not run.
            var model = _repository.GetStoredProceduresByLocationIDAsync(locationid, reportid).Result.FirstOrDefault();
             
            if (model == null)
                return null;

            try
            {
                // Dates are passed as given, with no calendar conversion or cleaning.
                string ReportResult = await ExecuteSPAsync(
                    model.DbName, 
                    model.DbUserName, 
                    model.DbPassword, 
                    model.IPAddress, 
                    model.DashboardReportCategory.ReportPeriodType, 
                    model.ProcedureName, 
                    fromdate, 
                    todate,
                    model.IsRequireParam3,
                    model.Param3Value);
                
                return ReportResult;

            }
            catch (Exception ex)
            {
                return null;
            }
        }
        #endregion

        #endregion


        #region CRUD Function Reports


        /// <summary>
        /// Runs one procedure with two date parameters and an optional third, then returns the rows
        /// as JSON, or null if the database call throws.
        /// </summary>
        public async Task<string> ExecuteSPAsync(string dbName,string dbUserName,string dbPassword,string ipAddress,DateCoordinatorForReport.ReportPeriodTypes periodType,  string procedureName, 
            string fromdate, 
            string todate, 
            bool param3, 
            string param3value, params object[] parameters)
        {
            // The third placeholder is added to the command text only when the row requires it,
            // and the parameter dictionary below matches this.
            string f3 = "";
            if (param3)
                f3 = ",@f3";

            // A null third value is replaced with an empty string, so @f3 always gets a string.
            param3value = param3value ?? "";

            // For example, a procedure named P with param3 set gives the text "P  @f1 , @f2 ,@f3".
            string Sql = procedureName + "  @f1 , @f2 " + f3;
            // Each call builds its connection from the row's own database name, user, password and
            // server address.
            var connection = Data.SqlDataHelper.CreateConnectionString(dbName, dbUserName, dbPassword, ipAddress);

            IEnumerable<object> result;
            try
            {

                // Dates are bound as strings, so the procedure receives the date text produced by
                // the caller.
                if (param3)
                    result = await Data.SqlDataHelper.CollectionFromSql(connection, Sql, 
                    new Dictionary<string, object>() 
                    { { "@f1",fromdate},
                        { "@f2",todate}, 
                        { "@f3",param3value} 
                    });
                else 
                    result = await Data.SqlDataHelper.CollectionFromSql(connection, Sql, 
                    new Dictionary<string, object>() 
                    { 
                        { "@f1",fromdate}, 
                        { "@f2",todate} 
                    });
            }
            catch (Exception ex)
            {

                // Errors are logged, then null is returned; callers store that null as the report
                // result.
                _logger.LogError("Message {0} , data: {1} , ex : {2} " , ex.Message ,ex.Data ,ex.ToString());
                return null;
            }

            return System.Text.Json.JsonSerializer.Serialize(result.ToList(), 
                new System.Text.Json.JsonSerializerOptions()
                {
                    Encoder = System.Text.Encodings.Web.JavaScriptEncoder.Create(System.Text.Unicode.UnicodeRanges.All)
                });

        }




        #endregion
    }
}

/*
 * Builds user-activity reports in the HisReports area: the GET Index renders the parameter form,
 * and the POST Index either renders a report directly or caches the parameters and shows a print
 * page. The report definition is looked up per parent location, report usage type and ReportId.
 * Its data comes either from a stored procedure or from an EF query over CashTurnOversView, and is
 * registered with a Stimulsoft report under the name "dt". The print path needs an order of calls:
 * POST Index stores the parameters in IMemoryCache under "cashparamdata" plus the user name. The
 * viewer then calls GetReport, which reads that entry and removes it once the report is built.
 */
using AutoMapper;
using Data;
using Entities.HIS;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.FileProviders;
using Service.Contracts;
using Service.CustomServices;
using Service.HisRepository.Interfaces;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Mvc;
using System.Data;
using System.Text.Json;
using System.Text.RegularExpressions;
using Common.Utilities;
using ViewModels.HIS.Reports;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.HIS.Views;
using Common;
using Service.HisRepository;
using ViewModels.HIS;
using System.Threading;

namespace WebAppHis.Areas.HisReports.Controllers;
[Area("HisReports")]
[System.ComponentModel.DisplayName("گزارشهای HIS| گزارش کاربران")]
public class UserReportsController : BaseHisReportDataController
{
    #region prop
    private readonly PortalDbContext _Context;

    private readonly IInsurerRepository _insurer;
    private readonly ILocationsRepository _locations;
    private readonly IDoctorsRepository _doctors;
    private readonly IMemoryCache _cache;
    private readonly IWorkTableRepository? _workTable;
    #endregion
    /// <summary>
    /// Passes the shared dependencies to the base controller and keeps its own references to those
    /// this class uses, passing each one to CheckArgumentIsNull.
    /// </summary>
    public UserReportsController(IApplicationUserManager usermanager, PortalDbContext context, IInsurerRepository insurer, IDoctorsRepository doctors,
        IExpertProviderServiceRepository provider, ILocationsRepository locations, IAdmissionReasonRepository reason, IJanbazOfficesRepository janbazOffices,
        IMasterServiceGroupRepository groups, IMasterServiceSubGroupRepository subGroup, IMemoryCache cache, IWorkTableRepository workTable, IHttpContextAccessor accessor) :
        base(usermanager, context, insurer, doctors, provider, locations, reason, janbazOffices, groups, subGroup, accessor)
    {
        _Context = context;
        _Context.CheckArgumentIsNull(nameof(_Context));

        _insurer = insurer;
        _insurer.CheckArgumentIsNull(nameof(_insurer));

        _doctors = doctors;
        _doctors.CheckArgumentIsNull(nameof(_doctors));

        _locations = locations;
        _locations.CheckArgumentIsNull(nameof(_locations));

        _cache = cache;
        _cache.CheckArgumentIsNull(nameof(cache));

        _workTable = workTable;
        _workTable.CheckArgumentIsNull(nameof(_workTable));
    }


    #region index
    [System.ComponentModel.DisplayName("مشاهده")]
    [Authorize(Policy = "DynamicPermission")]
    [HttpGet]
    public async Task<IActionResult> Index(CancellationToken cancellationToken)
    {
        var plid = GetParentLocationIdFromSession();
        // Uses the current action name and ReportUsageType.Users to load the form data; a null
        // result means the form cannot be built for this user.
        var viewmodel =await GetReportFormDataCashierAsync(ControllerContext?.RouteData?.Values["action"]?.ToString(), ReportUsageType.Users, cancellationToken);
        if (viewmodel is null)
            return RedirectToAction("Index", "WorkTable", new { UserPanel = " دسترسی به گزارش بیمه برای شما تعریف نشده و یا دسترسی های شما خوانده نشده است" });
        string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
        // Records this page visit against the area, controller and action taken from the route
        // values.
        bool work = await _workTable.CreateUserPageHistory("گزارش کاربران", areaName, controllerName, actionName);
        // The form view reads its layout and field data from this ViewBag object; FieldObject
        // carries the loaded form data.
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "گزارش کاربران", 0,
     "", "", "_List", "")
        {
            FieldObject = viewmodel
           
        };
        return View("IndexPublic1");
    }
    #endregion

    #region GetStoredProcedureData
    /// <summary>
    /// The stored procedure receives its arguments by position, because the exec text lists only
    /// the parameter names in the order they were added. Reordering, adding or removing an entry
    /// changes which procedure parameter each value binds to.
    /// </summary>
    [NonAction]
    public async Task<object>  GetStoredProcedureData(CashierParamsViewmodel vm, CancellationToken cancellationToken)
    {
        Dictionary<string, object> dic=new Dictionary<string, object>();

        // With no start date, the range starts at midnight today.
        if (!string.IsNullOrEmpty(vm.PersianDateInFrom))
            dic.Add("@DateInFrom", vm.PersianDateInFrom.ConvertShamsiToMiladi());
        else
            dic.Add("@DateInFrom", DateTime.Today);

        // With no end date, the range ends at 23:59:59 today, so the whole current day is
        // included.
        if (!string.IsNullOrEmpty(vm.PersianDateInTo))
            dic.Add("@DateInTo", vm.PersianDateInTo.ConvertShamsiToMiladi(true));
        else
            dic.Add("@DateInTo", DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59));

        dic.Add("@PersianDateInFrom", vm.PersianDateInFrom);
        dic.Add("@PersianDateInTo", vm.PersianDateInTo);
        dic.Add("@PrintByUser", null);

        var plid = GetParentLocationIdFromSession();
        dic.Add("@plid", plid);

        // The selected user ids go in as one comma-joined string, for example ["a","b"] becomes
        // "a,b". With no selection the procedure gets null.
        if (vm.UserIds!=null)
        {
            var userIds = new List<string>();
            foreach (var item in vm.UserIds)
            {
                userIds.Add(item);
            }
            dic.Add("@userIds", string.Join(",", userIds));
        }
        else
            dic.Add("@userIds",(string)null);

        // Doctor ids are joined the same way, for example [3,7] becomes "3,7".
        if (vm.DoctorIds != null)
        {
            var doctorIds = new List<int>();
            foreach (var item in vm.DoctorIds)
            {
                doctorIds.Add(item);
            }
            dic.Add("@DoctorIds", string.Join(",", doctorIds));
        }
        else
            dic.Add("@DoctorIds", null);

        // These five trailing parameters are always sent as null so the argument list keeps the
        // length the procedure expects.
        dic.Add("@f9", null);
        dic.Add("@f10", null);
        dic.Add("@f11", null);
        dic.Add("@f12", null);
        dic.Add("@f13", null);
        List<string> dicparams = new List<string>();
        foreach (var item in dic)
        {
            dicparams.Add(item.Key);
        }

        // The procedure name is concatenated into the SQL text, not bound as a parameter, so it
        // must pass the character check first. If it fails, the caller gets null.
        if (!IsValidProcedureName(vm.StoredProcedureName))
            return null;

        object data = await RunQuery("exec " + vm.StoredProcedureName + " " + string.Join(",", dicparams), dic, cancellationToken);
        return data;
    }

    [NonAction]
    public async Task<object> GetSotredProcedureData_old(CashierParamsViewmodel vm, CancellationToken cancellationToken)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        if (!string.IsNullOrEmpty(vm.PersianDateInFrom))
            dic.Add("@DateInFrom", vm.PersianDateInFrom.ConvertShamsiToMiladi());
        else
            dic.Add("@DateInFrom", DateTime.Today);

        if (!string.IsNullOrEmpty(vm.PersianDateInTo))
            dic.Add("@DateInTo", vm.PersianDateInTo.ConvertShamsiToMiladi());
        else
            dic.Add("@DateInTo", DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59));

        dic.Add("@PersianDateInFrom", vm.PersianDateInFrom);
        dic.Add("@PersianDateInTo", vm.PersianDateInTo);
        dic.Add("@PrintByUser", null);

        var plid = GetParentLocationIdFromSession();
        dic.Add("@ParentLocationID", plid);

        if (vm.UserIds != null)
        {
            var userIds = new List<string>();
            foreach (var item in vm.UserIds)
            {
                userIds.Add(item);
            }
            dic.Add("@UserIds", string.Join(",", userIds));
        }
        else
            dic.Add("@UserIds",User.Identity.GetUserId());

        if (vm.DoctorIds != null)
        {
            var doctorIds = new List<int>();
            foreach (var item in vm.DoctorIds)
            {
                doctorIds.Add(item);
            }
            dic.Add("@DoctorIds", string.Join(",", doctorIds));
        }
        else
            dic.Add("@DoctorIds", null);

        dic.Add("@f9", null);
        dic.Add("@f10", null);
        dic.Add("@f11", null);
        dic.Add("@f12", null);
        dic.Add("@f13", null);
        var dicparams = new List<string>();
        foreach (var item in dic)
        {
            dicparams.Add(item.Key);
        }

        if (!IsValidProcedureName(vm.StoredProcedureName))
            return null;

        object data = await RunQuery("exec " + vm.StoredProcedureName + " " + string.Join(",", dicparams), dic, cancellationToken);
        return data;
    }

    /// <summary>
    /// Accepts only word characters, dots and square brackets. For example, "dbo.[Proc_1]" passes,
    /// while anything with a space, semicolon or quote fails, as do empty or whitespace-only names.
    /// </summary>
    private static bool IsValidProcedureName(string? name)
    {
        return !string.IsNullOrWhiteSpace(name) && Regex.IsMatch(name, @"^[\w\.\[\]]+$");
    }
    #endregion

    #region Index
    [HttpPost]
    public async Task<IActionResult> Index(CashierParamsViewmodel viewmodel, string submitButton, CancellationToken cancellationToken)
    {
        string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "گزارش عملکرد صندوق", 0,
      "", "", "_List", "گزارش های صندوق")
        {
          
            FieldObject = viewmodel
        };

        // This default is replaced by the looked-up report file whenever the non-print branch
        // runs.
        string reportPath = "wwwroot/Reports/GeneralReports/Admission/AdmissionList1.mrt";
        Stimulsoft.Report.StiReport report = new Stimulsoft.Report.StiReport();
        var plid = GetParentLocationIdFromSession();
        // A fresh parameter object is built so that LocationId always comes from the session, not
        // from the posted form.
        CashierParamsViewmodel vm = new CashierParamsViewmodel
        {
            PersianDateInFrom = viewmodel.PersianDateInFrom,
            PersianDateInTo = viewmodel.PersianDateInTo,
            UserIds = viewmodel.UserIds,
            DoctorIds = viewmodel.DoctorIds,
            LocationId = plid,
            ReportId = viewmodel.ReportId
        };
        // On invalid input, the form data is reloaded so the view can render again with the error.
        if (!ModelState.IsValid)
        {
            ModelState.AddModelError("", "داده ای برای نمایش وجود ندارد. ورودی ها را بررسی نمایید ...!");
            var res = await GetReportFormDataCashierAsync(ControllerContext?.RouteData?.Values["action"]?.ToString(), ReportUsageType.Users, cancellationToken);
            ViewBag.TableFieldsViewModel.FieldObject = res;
            return View("IndexPublic1");
        }
        // Any submit value other than this literal builds the report now. That literal skips
        // straight to caching the parameters and showing the print page.
        if (submitButton != "چاپ")
        {
            // The report definitions are scoped to the session's parent location; an empty or null
            // result ends the request with an error.
            var reports = await _locations.GetLocationReports(plid, ReportUsageType.Users, viewmodel.ReportId);
            if (reports == null || !reports.Any())
            {
                ModelState.AddModelError("", "گزارش تعریف نشده است");
                return View("IndexPublic1");
            }
            // Copies the definition whose ReportId matches the request. If none matches, these
            // stay null or false.
            vm.StoredProcedureName = reports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.StoredProcedureName;
            vm.IsUsingStoredProcedure = reports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.IsUsingStoredProcedure ?? false;
            vm.ReportFileName = reports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.FileName;
            // The .mrt file is resolved under wwwroot/Reports/GeneralReports/Users/ using the
            // stored file name.
            reportPath = "wwwroot/" + "Reports/GeneralReports/" + ReportUsageType.Users.ToString() + "/" + vm.ReportFileName;

            report.Load(StiNetCoreHelper.MapPath(this, reportPath));
            dynamic data;
            if (vm.IsUsingStoredProcedure)
            {
                data = await GetStoredProcedureData(vm, cancellationToken);
                // The stored-procedure result is round-tripped through JSON so
                // StiJsonToDataSetConverter can turn it into a DataSet for the report.
                var js2 = JsonSerializer.Serialize(data);
                var ds = StiJsonToDataSetConverter.GetDataSet(js2);
                report.RegData("dt", ds);
            }
            else
            {
                data = await GetReportData(vm, cancellationToken);
                report.RegData("dt", data);
            }
             
        

            // XLSX, PDF and HTML return the rendered report as a file or page. The grid value
            // returns the raw data as JSON to a grid view.
            if (submitButton == "XLSX")
                return StiNetCoreReportResponse.ResponseAsXlsXml(report);
            if (submitButton == "PDF")
                return StiNetCoreReportResponse.ResponseAsPdf(report);
            if (submitButton == "HTML")
                return StiNetCoreReportResponse.ResponseAsHtml5(report);

            // Any other non-print value falls through to the caching step below.
            if (submitButton == "جدول")
            {
                ViewBag.Results = StringExtensions.JsonUtf8(data);
                return View("_GridView");
            }
        }
        // The cache key is per user name, so each user holds at most one pending print request.
        // Removing it first guarantees GetOrCreateAsync stores this request's parameters rather
        // than returning an older entry.
        var userId=this.User?.Identity?.Name;
         _cache.Remove("cashparamdata" + userId);
        var cashparamdata = _cache.GetOrCreateAsync("cashparamdata" + userId, entry =>
        {
            // The entry expires 10 minutes after creation. If the viewer asks later than that,
            // GetReport finds nothing.
            entry.AbsoluteExpiration = DateTime.Now.AddMinutes(10);
            return Task.FromResult(vm);
        }).Result;

          return PrintPage();

    }
    #endregion

    #region GetReportData
    /// <summary>
    /// Filters rows by parent location, optional inclusive date range and optional list of
    /// inserting users, then runs the query once with ToListAsync.
    /// </summary>
    public async Task<object> GetReportData(CashierParamsViewmodel viewmodel,   CancellationToken cancellationToken)
    {
        var plid = GetParentLocationIdFromSession();
        var model = _Context.CashTurnOversView.Where(w => w.ParentLocationID == plid);
        if (!string.IsNullOrEmpty(viewmodel.PersianDateInFrom))
            model = model.Where(w => w.InsertDate >= viewmodel.PersianDateInFrom.ConvertShamsiToMiladi());

        // The end date is stretched to 23:59:59 of that day. If conversion yields null, today is
        // used.
        if (!string.IsNullOrEmpty(viewmodel.PersianDateInTo))
            model = model.Where(w => w.InsertDate <= (viewmodel.PersianDateInTo.ConvertShamsiToMiladi() ?? DateTime.Today).AddHours(23).AddMinutes(59).AddSeconds(59));

        List<string> userIds = new List<string>();

        // A non-null but empty UserIds list makes the Contains filter match no rows, while a null
        // list applies no user filter.
        if (viewmodel.UserIds!=null)
        {
            foreach (var item in viewmodel.UserIds)
            {
                userIds.Add(item);
            }
            model = model.Where(w => userIds.Contains(w.InsertedBy));
        }

        var data = await model.ToListAsync(cancellationToken);
        return data;
    }
    #endregion

    #region GetReport
    /// <summary>
    /// Serves the viewer's request for the report, rebuilding it from the parameters cached by POST
    /// Index under the same user name.
    /// </summary>
    public async Task<IActionResult> GetReport(CancellationToken cancellationToken)
    {

        var userId = this.User?.Identity?.Name;
        var paramdata = _cache.Get<CashierParamsViewmodel>("cashparamdata" + userId);
        // Without cached parameters, for example after expiry or after a previous call removed
        // them, the viewer gets a null report.
        if (paramdata == null)
            return await StiNetCoreViewer.GetReportResultAsync(this, null);

        // Uses the LocationId saved at cache time rather than reading the session again.
        var reports = await _locations.GetLocationReports(paramdata?.LocationId ?? 0, ReportUsageType.Users, paramdata?.ReportId);
        if (reports == null)
            return NotFound();

        // Fills the stored-procedure name, mode and file name here, because the print path cached
        // the parameters before these were looked up.
        paramdata.StoredProcedureName = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.StoredProcedureName;
        paramdata.IsUsingStoredProcedure = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.IsUsingStoredProcedure ?? false;
        paramdata.ReportFileName = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.FileName;

        Stimulsoft.Report.StiReport report = new Stimulsoft.Report.StiReport();
        string reportPath = "wwwroot/" + "Reports/GeneralReports/" + ReportUsageType.Users.ToString() + "/" + paramdata.ReportFileName;

        report.Load(StiNetCoreHelper.MapPath(this, reportPath));
        object data;
        if (paramdata.IsUsingStoredProcedure)
        {
            var rawData = await GetStoredProcedureData(paramdata, cancellationToken);
            var js2 = JsonSerializer.Serialize(rawData);
            var ds = StiJsonToDataSetConverter.GetDataSet(js2);
            report.RegData("dt", ds);
        }
        else
        {
            data = await GetReportData(paramdata, cancellationToken);
            report.RegData("dt", data);
        }

        // The cached parameters and the "sessionReport" session key are cleared once the report is
        // built, so a repeated call finds no parameters.
        _cache.Remove("cashparamdata" + userId);
        HttpContext.Session.Remove("sessionReport");
        return await StiNetCoreViewer.GetReportResultAsync(this, report);
    }
    #endregion

    /// <summary>
    /// Forwards Stimulsoft viewer events (paging, export and similar) to the viewer helper.
    /// </summary>
    public async Task<IActionResult> ViewerEvent()
    {
        return await StiNetCoreViewer.ViewerEventResultAsync(this);
    }
 
    #region printPage
    /// <summary>
    /// Renders the PrintPage view; the report itself is produced later when the viewer calls
    /// GetReport.
    /// </summary>
    public IActionResult PrintPage()
    {
        return View("PrintPage");
    }
    #endregion
}

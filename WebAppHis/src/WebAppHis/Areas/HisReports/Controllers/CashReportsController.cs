/*
 * Serves cash-desk turnover reports built with Stimulsoft for the parent location stored in the
 * session. The GET Index builds the parameter form and records the page visit. The POST Index
 * checks the input and looks up the location's report definition by ReportId. It then loads that
 * .mrt template and fills its "dt" data source, either from a stored procedure or from
 * CashTurnOversView, and returns XLSX, PDF, HTML or a grid view. For the print button, the filters
 * are cached per user name and PrintPage is returned; the viewer then calls GetReport, which
 * rebuilds the report from the cache entry and removes it, while ViewerEvent forwards viewer
 * interactions.
 */
using System.ComponentModel;
using Common.Utilities;
using Data;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Service.CustomServices;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Mvc;
using ViewModels.ReportRequiermentsViewModels;
using System.Text.Json;
using ViewModels.HIS.Reports;
using ViewModels.HIS.Views;

namespace WebAppHis.Areas.HisReports.Controllers
{
    [Area("HisReports")]
    [DisplayName("گزارشهای HIS| گزارش صندوق")]

    public class CashReportsController : BaseHisReportDataController
    {
        private readonly PortalDbContext _Context;
        private readonly IInsurerRepository _insurer;
        private readonly ILocationsRepository _locations;
        /// <summary>
        /// Holds the print parameters between the POST Index and GetReport, keyed by
        /// "cashparamdata" plus the user name.
        /// </summary>
        private readonly IMemoryCache _cache;
        private readonly IWorkTableRepository _workTable;

        public CashReportsController(IApplicationUserManager usermanager
       , PortalDbContext context,
       IInsurerRepository insurer,
       IDoctorsRepository doctors,
       IExpertProviderServiceRepository provider,
       ILocationsRepository locations,
       IAdmissionReasonRepository reason,
       IJanbazOfficesRepository janbazOffices,
       IMasterServiceGroupRepository groups,
       IMasterServiceSubGroupRepository subGroup,
       IMemoryCache cache,
       IWorkTableRepository workTable,
       IHttpContextAccessor accessor) : base(usermanager, context, insurer, doctors, provider, locations, reason, janbazOffices, groups, subGroup, accessor)
        {
            _Context = context;
            _insurer = insurer;
            _locations = locations;
            _cache = cache;
            _workTable = workTable;
            _workTable.CheckArgumentIsNull(nameof(_workTable));
        }


        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index(CancellationToken cancellationToken)
        {
            var plid = GetParentLocationIdFromSession();
            // Form data comes from the base class for this action and the CashierList usage type;
            // a null result is treated as the user having no access to the report.
            var viewmodel = await GetReportFormDataCashierAsync(ControllerContext.RouteData.Values["action"]?.ToString(), ReportUsageType.CashierList, cancellationToken);
            if (viewmodel == null)
                return RedirectToAction("Index", "WorkTable", new { UserPanel = " دسترسی به گزارش بیمه برای شما تعریف نشده و یا دسترسی های شما خوانده نشده است" });
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // Records the visit in the user's page history before the form is shown.
            var work = await _workTable.CreateUserPageHistory("گزارشهای صندوق", areaName, controllerName, actionName);
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "گزارش عملکرد صندوق", 0, "", "", "CashierList", "")
            {
                FieldObject = viewmodel
            };
            return View("IndexPublic1");


        }

        [HttpPost]
        public async Task<IActionResult> Index(CashierParamsViewmodel viewmodel, string? submitButton, CancellationToken cancellationToken)
        {
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "گزارش عملکرد صندوق", 0, "", "", "CashierList", "گزارش های صندوق")
            {
                FieldObject = viewmodel
            };
            var reportPath = "wwwroot/Reports/GeneralReports/Admission/AdmissionList1.mrt";
            var report = new StiReport();
            var plid = GetParentLocationIdFromSession();
            // The working copy takes LocationId from the session rather than from the posted form,
            // so both data paths stay scoped to the session location.
            var vm = new CashierParamsViewmodel
            {
                PersianDateInFrom = viewmodel.PersianDateInFrom,
                PersianDateInTo = viewmodel.PersianDateInTo,
                UserIds = viewmodel.UserIds,
                LocationId = plid,
                ReportId = viewmodel.ReportId
            };

            if (!ModelState.IsValid)
            {
                ModelState.AddModelError("", "داده ای برای نمایش وجود ندارد. ورودی ها را بررسی نمایید ...!");

                ModelState.AddModelError("", "داده ای برای نمایش وجود ندارد. ورودی ها را بررسی نمایید ...!");
                // The posted viewmodel does not carry the form's option data, so it is reloaded
                // before the form is shown again.
                ViewBag.TableFieldsViewModel.FieldObject = await GetReportFormDataCashierAsync(ControllerContext?.RouteData?.Values["action"]?.ToString(),
                   ReportUsageType.CashierList, cancellationToken);
                return View("IndexPublic1");
            }

            // Any button other than print renders the report in this request; print skips to the
            // caching step below.
            if (submitButton != "چاپ")
            {
                var reports = await _locations.GetLocationReports(plid, ReportUsageType.CashierList, viewmodel.ReportId);
                if (reports == null || !reports.Any())
                {
                    ModelState.AddModelError("", "گزارش تعریف نشده است");
                    return View("IndexPublic1");

                }

                // The definition is chosen by matching ReportId. If no entry matches, the
                // procedure name and file name stay null and IsUsingStoredProcedure falls back to
                // false.
                vm.StoredProcedureName = reports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.StoredProcedureName;
                vm.IsUsingStoredProcedure = reports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.IsUsingStoredProcedure ?? false;
                vm.ReportFileName = reports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.FileName;
                reportPath = "wwwroot/Reports/GeneralReports/CashierList/" + vm.ReportFileName;
                report.Load(StiNetCoreHelper.MapPath(this, reportPath));



                dynamic model = "";
                if (vm.IsUsingStoredProcedure)
                {
                    model = await GetStoredProcedureData(vm, cancellationToken);
                    // Stored procedure results are serialized to JSON and converted to a DataSet
                    // before registration. Both branches register under the same name "dt", so one
                    // template works with either source.
                    var js2 = JsonSerializer.Serialize(model);
                    var ds = StiJsonToDataSetConverter.GetDataSet(js2);
                    report.RegData("dt", ds);
                }
                else
                {
                    model = await GetReportData(vm, cancellationToken);
                    report.RegData("dt", model);
                }

                if (submitButton == "XLSX")
                    return StiNetCoreReportResponse.ResponseAsXlsXml(report);

                if (submitButton == "PDF")
                    return StiNetCoreReportResponse.ResponseAsPdf(report);

                if (submitButton == "HTML")
                    return StiNetCoreReportResponse.ResponseAsHtml5(report);

                if (submitButton == "جدول")
                {
                    // The grid view receives the raw rows as a UTF-8 JSON string in
                    // ViewBag.Results.
                    ViewBag.Results = Common.Utilities.StringExtensions.JsonUtf8(model);
                    return View("_GridView");
                }


            }

            var userId = User?.Identity?.Name;
            // The old entry is removed first, because GetOrCreateAsync would otherwise return a
            // stale entry and ignore the new filters. GetReport finds the procedure and file again
            // from ReportId, so only the filters and LocationId in the cached copy matter.
            _cache.Remove("cashparamdata" + userId);
            var cashparamdata = _cache.GetOrCreateAsync("cashparamdata" + userId, entry =>
           {
               // The cache entry expires ten minutes after creation even if GetReport never reads
               // it.
               entry.AbsoluteExpiration = DateTime.Now.AddMinutes(10);
               return Task.FromResult(vm);
           }).Result;
            var rawData = cashparamdata.ReportId;
            return PrintPage();

        }
        [NonAction]
        public async Task<dynamic> GetStoredProcedureData(CashierParamsViewmodel vm, CancellationToken cancellationToken)
        {
            // Builds the named parameters for the procedure call. The names are joined into the
            // exec text in the order the dictionary yields them, which is the order they are added
            // here since nothing is removed. They bind by position, so this order must follow the
            // procedure's parameter list.
            var dic = new Dictionary<string, object>();
            // An empty from-date defaults to today at midnight, and an empty to-date defaults to
            // today at 23:59:59.
            if (!string.IsNullOrEmpty(vm.PersianDateInFrom))
                dic.Add("@DateInFrom", Common.Utilities.DateTimeExtensions.ConvertShamsiToMiladi(vm.PersianDateInFrom));
            else dic.Add("@DateInFrom", DateTime.Today);

            if (!string.IsNullOrEmpty(vm.PersianDateInTo))
                dic.Add("@DateInTo", Common.Utilities.DateTimeExtensions.ConvertShamsiToMiladi(vm.PersianDateInTo, true));
            else dic.Add("@DateInTo", DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59));

            // The Persian date strings are passed unchanged and may be null when the form left
            // them empty.
            dic.Add("@PersianDateInFrom", vm.PersianDateInFrom);
            dic.Add("@PersianDateInTo", vm.PersianDateInTo);
            dic.Add("@PrintByUser", null);

            var plid = GetParentLocationIdFromSession();
            dic.Add("@plid", plid);
            // User IDs go to the procedure as one comma-separated string, for example ["a","b"]
            // gives "a,b"; with no list the value is null.
            if (vm.UserIds != null)
            {
                List<string> userIds = new List<string>();
                foreach (var item in vm.UserIds)
                {
                    userIds.Add(item);
                }
                dic.Add("@userIds", string.Join(",", userIds));
            }

            else
                dic.Add("@userIds", null);

            // The remaining positional slots are filled with null.
            dic.Add("@f8", null);
            dic.Add("@f9", null);
            dic.Add("@f10", null);
            dic.Add("@f11", null);
            dic.Add("@f12", null);
            dic.Add("@f13", null);
            List<string> dicparams = new List<string>();

            foreach (var keyValuePair in dic)
            {
                dicparams.Add(keyValuePair.Key);
            }

            // Produces text such as "exec [dbo].[Proc] @DateInFrom,@DateInTo,...", with the values
            // bound from the same dictionary.
            var data = await RunQuery("exec " + QuoteProcedureName(vm.StoredProcedureName) + " " + string.Join(",", dicparams), dic, cancellationToken);
            return data;
        }

        /// <summary>
        /// Each dot-separated part is trimmed, stripped of any outer brackets and unescaped from
        /// "]]" to "]". It is then escaped again and wrapped in brackets, so "dbo.[My]]Proc]"
        /// becomes "[dbo].[My]]Proc]". A null or empty name yields "[]", and a dot inside brackets
        /// is still split.
        /// </summary>
        private static string QuoteProcedureName(string? name)
        {
            var parts = (name ?? string.Empty).Trim().Split('.');
            return string.Join(".", parts.Select(p =>
            {
                var part = p.Trim();
                if (part.Length >= 2 && part.StartsWith("[") && part.EndsWith("]"))
                    part = part.Substring(1, part.Length - 2).Replace("]]", "]");
                return "[" + part.Replace("]", "]]") + "]";
            }));
        }

        /// <summary>
        /// Queries CashTurnOversView for the session's parent location and narrows it by InsertDate
        /// and by the users who inserted the rows. The view is used when the report definition does
        /// not use a stored procedure.
        /// </summary>
        public async Task<dynamic> GetReportData(CashierParamsViewmodel viewmodel, CancellationToken cancellationToken)
        {
            var plid = GetParentLocationIdFromSession();
            var model = _Context.CashTurnOversView.Where(w => w.ParentLocationID == plid).AsQueryable();
            if (!string.IsNullOrEmpty(viewmodel.PersianDateInFrom))
                model = model.Where(w => w.InsertDate >= viewmodel.PersianDateInFrom.ConvertShamsiToMiladi());
            // The to-date is widened to 23:59:59 of that day so the whole day is included; if
            // conversion gives null, today's end is used.
            if (!string.IsNullOrEmpty(viewmodel.PersianDateInTo))
                model = model.Where(w =>
                    w.InsertDate <= (viewmodel.PersianDateInTo.ConvertShamsiToMiladi() ?? DateTime.Today).AddHours(23).AddMinutes(59).AddSeconds(59));
            List<string> userIds = new List<string>();
            // A non-null but empty UserIds list filters out every row, while a null list applies
            // no user filter.
            if (viewmodel.UserIds != null)
            {
                foreach (var item in viewmodel.UserIds)
                {
                    userIds.Add(item);
                }
                model = model.Where(w =>
                   userIds.Contains(w.InsertedBy));
            }
            var data = await model.ToListAsync(cancellationToken);
            return data;


        }

        /// <summary>
        /// Called by the Stimulsoft viewer on the PrintPage view. Without a cached entry it returns
        /// the viewer result for a null report.
        /// </summary>
        public async Task<IActionResult> GetReport(CancellationToken cancellationToken)
        {
            var userId = User?.Identity?.Name;
            var paramdata = _cache.Get<CashierParamsViewmodel>("cashparamdata" + userId);
            if (paramdata == null)
                return await StiNetCoreViewer.GetReportResultAsync(this, null);
            // The location comes from the cached copy, which holds the session location at POST
            // time.
            var reports = await _locations.GetLocationReports(paramdata?.LocationId ?? 0, ReportUsageType.CashierList, paramdata.ReportId);

            // Only a null list returns NotFound. An empty or unmatched list leaves the file name
            // null, so the path ends in the folder name.
            if (reports == null)
                return NotFound();
            paramdata.StoredProcedureName = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.StoredProcedureName;
            paramdata.IsUsingStoredProcedure = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.IsUsingStoredProcedure ?? false;
            paramdata.ReportFileName = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.FileName;
            var report = new StiReport();
            var reportPath = "wwwroot/Reports/GeneralReports/CashierList/" + paramdata.ReportFileName;
            report.Load(StiNetCoreHelper.MapPath(this, reportPath));
            if (paramdata.IsUsingStoredProcedure)
            {
                var rawData = await GetStoredProcedureData(paramdata, cancellationToken);
                var js2 = JsonSerializer.Serialize(rawData);
                var ds = StiJsonToDataSetConverter.GetDataSet(js2);
                report.RegData("dt", ds);
            }
            else
            {
                var data = await GetReportData(paramdata, cancellationToken);
                report.RegData("dt", data);
            }
            // The cache entry and the "sessionReport" session value are cleared after the report
            // is built, so a second call without a new POST gets the empty-report result.
            _cache.Remove("cashparamdata" + userId);
            HttpContext.Session.Remove("sessionReport");
            return await StiNetCoreViewer.GetReportResultAsync(this, report);
        }

        /// <summary>
        /// Forwards viewer actions such as paging and export to Stimulsoft.
        /// </summary>
        public async Task<IActionResult> ViewerEvent()
        {
            return await StiNetCoreViewer.ViewerEventResultAsync(this);
        }

        /// <summary>
        /// Returned by the POST Index once the print parameters are cached; the viewer on this view
        /// then requests GetReport.
        /// </summary>
        public IActionResult PrintPage()
        {
            return View("PrintPage");
        }

    }
}

/*
 * Serves the outpatient admission report. The GET action records the page visit and builds the
 * filter form. The POST action validates the filters and copies them into a new parameter model
 * tied to the session's parent location. From there it either renders an export right away or
 * caches the parameters per user for ten minutes and shows the print page. That page's viewer then
 * calls GetReport, which reads the cached parameters, looks up the report definition again, binds
 * the data and clears the cache. GetReport must therefore follow a print POST within the expiry,
 * and ViewerEvent answers the viewer's later requests.
 */
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Service.Contracts;
using Service.CustomServices;
using Service.HisRepository.Interfaces;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Mvc;
using System.ComponentModel;
using ViewModels.HIS;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HisReports.Controllers
{
    [Area("HisReports")]
    [DisplayName("گزارشهای HIS| نمایش گزارش سرپایی")]
    public class AdmissionReportsController : BaseHisReportDataController
    {
        
        #region Fields
        /// <summary>
        /// Kept for this class; the base controller receives its own copy of the context and the
        /// repositories.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly ILocationsRepository _locations;
        /// <summary>
        /// Holds the per-user print parameters between the POST and GetReport, under the key
        /// "paramdata" plus the user name.
        /// </summary>
        private readonly IMemoryCache _cache;
        /// <summary>
        /// Used to write the user's page history and checked against null in the constructor; it is
        /// the only dependency checked here.
        /// </summary>
        private readonly IWorkTableRepository _workTable;
        #endregion

        #region Constructors

        public AdmissionReportsController(IApplicationUserManager usermanager, PortalDbContext context, IInsurerRepository insurer, IDoctorsRepository doctors, IExpertProviderServiceRepository provider, ILocationsRepository locations, IAdmissionReasonRepository reason, IJanbazOfficesRepository janbazOffices, IMasterServiceGroupRepository groups, IMasterServiceSubGroupRepository subGroup, IMemoryCache cache, IWorkTableRepository workTable, IHttpContextAccessor accessor) : base(usermanager, context, insurer, doctors, provider, locations, reason, janbazOffices, groups, subGroup, accessor)
        {
            _context = context;
            _locations = locations;
            _cache = cache;
            _workTable = workTable;
            _workTable.CheckArgumentIsNull(nameof(_workTable));
        }
        #endregion

        #region Methods
        [HttpGet]
        [DisplayName("گزارش مراجعین سرپایی")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // Route values are read with null-conditional access, so a missing key gives null
            // instead of throwing.
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            var work = await _workTable.CreateUserPageHistory("گزارشهای سرپایی", areaName, controllerName, actionName);
            // Uses a new CancellationToken, which never signals cancellation. A null result means
            // no form data could be built for this user, which triggers the redirect below.
            AdmissionParamsViewModel viewmodel = await GetReportFormDataAsync(ControllerContext?.RouteData?.Values["action"]?.ToString(), ReportUsageType.AdmissionList, AdmissionType.Clinic, new CancellationToken());
            if (viewmodel == null) { return RedirectToAction("Index", "WorkTable", new { message = "UserPanel", returnMsg = " دسترسی به گزارش بیمه برای شما تعریف نشده و یا دسترسی های شما خوانده نشده است" }); }

            // FieldObject is set afterwards, and the IndexPublic1 view reads the whole object from
            // ViewBag.
            TableFieldsViewModel tableFieldsViewModel = new(areaName, controllerName, "گزارش پذیرش / مراجعین", (int)ReportUsageType.AdmissionList, "", "", "AdmissionsList","");

            tableFieldsViewModel.FieldObject = viewmodel;


            ViewBag.TableFieldsViewModel = tableFieldsViewModel;

            return View("IndexPublic1");
        }

        [HttpPost]
        public async Task<IActionResult> Index(AdmissionParamsViewModel viewmodel, string submitButton, CancellationToken cancellationToken)
        {
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // Set before validation so every view returned below finds the table settings in
            // ViewBag.
            TableFieldsViewModel tableFieldsViewModel = new(areaName, controllerName, "گزارش پذیرش / مراجعین", (int)ReportUsageType.AdmissionList, "", "", "AdmissionsList", "گزارش پذیرش / مراجعین") { FieldObject = viewmodel };

            ViewBag.TableFieldsViewModel = tableFieldsViewModel;

            // This default path is replaced once the report definition for the location has been
            // resolved.
            string reportPath = "wwwroot/Reports/GeneralReports/AdmissionList/AdmissionList1.mrt";
            StiReport report = new StiReport();
            // The location comes from the session rather than the posted form, so the query is
            // always limited to the session's parent location.
            int plid = GetParentLocationIdFromSession();
            // Only the filters listed here are carried over; the stored-procedure fields are
            // filled in later from the report definition.
            AdmissionParamsViewModel vm = new AdmissionParamsViewModel
            {
                AccountStatusType = viewmodel.AccountStatusType,
                DoctorIds = viewmodel.DoctorIds,
                GroupIds = viewmodel.GroupIds,
                SubCategoryIds = viewmodel.SubCategoryIds,
                InsurerIds = viewmodel.InsurerIds,
                InsurerIds2 = viewmodel.InsurerIds2,
                LocationIds = viewmodel.LocationIds,
                JanbazOfficeIds = viewmodel.JanbazOfficeIds,
                PersianVisitDateFrom = viewmodel.PersianVisitDateFrom,
                PersianVisitDateTo = viewmodel.PersianVisitDateTo,
                ProviderIds = viewmodel.ProviderIds,
                ReasonIds = viewmodel.ReasonIds,
                ReportId = viewmodel.ReportId,
                LocationId = plid
            };
            // An invalid post reloads the form lists and swaps them into FieldObject. As a result
            // the form comes back repopulated, but the posted model is not redisplayed.
            if (!ModelState.IsValid)
            {
                ModelState.AddModelError("", "داده ای برای نمایش وجود ندارد. ورودی ها را بررسی نمایید ...!");
                AdmissionParamsViewModel viewClone = await GetReportFormDataAsync(ControllerContext?.RouteData?.Values["action"]?.ToString(), ReportUsageType.AdmissionList, AdmissionType.Clinic, cancellationToken);
                tableFieldsViewModel.FieldObject = viewClone;
                return View("IndexPublic1");
            }
            // Any submit value other than the print literal takes the direct-render path. A value
            // that matches none of the export branches falls through to the print path below.
            if (submitButton != "چاپ")
            {
                // Definitions are fetched for the session location and the chosen report; an empty
                // or null list ends the request with a model error.
                List<LocationReportsViewmodel> reports = await _locations.GetLocationReports(plid, ReportUsageType.AdmissionList, viewmodel.ReportId);
                if (reports == null || !reports.Any()) { ModelState.AddModelError("", "گزارش تعریف نشده است"); return View("IndexPublic1"); }
                // Each lookup searches the list again by ReportId. If the list holds ids 3 and 5
                // and ReportId is 4, the name and file name become null and the flag false, so the
                // path ends at the folder.
                vm.StoredProcedureName = reports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.StoredProcedureName;
                vm.IsUsingStoredProcedure = reports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.IsUsingStoredProcedure ?? false;
                vm.ReportFileName = reports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.FileName;
                reportPath = "wwwroot/Reports/GeneralReports/AdmissionList/" + vm.ReportFileName;
                report.Load(StiNetCoreHelper.MapPath(this, reportPath));
                dynamic model = "";
                // Stored-procedure results are serialized to JSON and converted into a DataSet for
                // the report engine; other data is registered as returned. Either way the data is
                // registered under "dt", the name the .mrt templates bind to.
                if (vm.IsUsingStoredProcedure)
                {
                    model = await GetStoredProcedureData(vm, cancellationToken);
                    var js2 = System.Text.Json.JsonSerializer.Serialize(model);
                    var ds = StiJsonToDataSetConverter.GetDataSet(js2);
                    report.RegData("dt", ds);
                }
                else
                {
                    // For the grid output, the sheet name joins the from and to dates, with their
                    // slashes removed, by a hyphen. The data is also passed to the view as UTF-8
                    // JSON.
                    model = await GetReportData(vm, cancellationToken);
                    report.RegData("dt", model);
                }
                //تهیه خروجی های مختلف
                if (submitButton == "XLSX") { return StiNetCoreReportResponse.ResponseAsXlsXml(report); }
                else if (submitButton == "PDF") { return StiNetCoreReportResponse.ResponseAsPdf(report); }
                else if (submitButton == "HTML") { return StiNetCoreReportResponse.ResponseAsHtml5(report); }
                else if (submitButton == "جدول") { ViewBag.SheetName = vm.PersianVisitDateFrom.Replace("/", "") + "-" + vm.PersianVisitDateTo.Replace("/", ""); ViewBag.Results = StringExtensions.JsonUtf8(model); return View("_GridView"); }
            }
            string? userId = User?.Identity?.Name;
            // Removed first so that GetOrCreateAsync stores this request's parameters instead of
            // returning an entry left by an earlier post.
            _cache.Remove("paramdata" + userId);
            var paramdata = _cache.GetOrCreateAsync("paramdata" + userId, entry =>
            {
                // Absolute expiry: GetReport finds the parameters only if the viewer calls it
                // within ten minutes of this post.
                entry.AbsoluteExpiration = DateTime.Now.AddMinutes(10);
                return Task.FromResult(vm);
            }).Result;
            // Returns the print view directly rather than redirecting, so the URL stays on the
            // POST action.
            return PrintPage();
        }

        public async Task<IActionResult> GetReport(CancellationToken cancellationToken)
        {
            string? userId = User?.Identity?.Name;
            // A missing entry, whether expired, never cached or already consumed by an earlier
            // call, sends the user back to the form.
            var paramdata = _cache.Get<AdmissionParamsViewModel>("paramdata" + userId);
            if (paramdata == null)
                return RedirectToAction("Index");
            List<LocationReportsViewmodel> reports = await _locations.GetLocationReports(paramdata.LocationId, ReportUsageType.AdmissionList, paramdata.ReportId);
            // Only a null list returns 404; a list with no matching ReportId leaves the file name
            // null, as in the POST path.
            if (reports == null) return NotFound();
            paramdata.StoredProcedureName = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.StoredProcedureName;
            paramdata.IsUsingStoredProcedure = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.IsUsingStoredProcedure ?? false;
            paramdata.ReportFileName = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.FileName;
            //گزارش
            StiReport report = new StiReport();
            //جهت لود گزارش
            string reportPath = "wwwroot/Reports/GeneralReports/AdmissionList/" + paramdata.ReportFileName;
            report.Load(StiNetCoreHelper.MapPath(this, reportPath));

            if (paramdata.IsUsingStoredProcedure)
            {
                dynamic rawData = await GetStoredProcedureData(paramdata, cancellationToken);
                var js2 = System.Text.Json.JsonSerializer.Serialize(rawData);
                var ds = StiJsonToDataSetConverter.GetDataSet(js2);
                report.RegData("dt", ds);
            }
            else
            {
                // This path uses GetReportJsonData, whereas the POST export path uses
                // GetReportData for the same case.
                var data = await GetReportJsonData(paramdata, cancellationToken);
                report.RegData("dt", data);
            }
            // Clearing the cache entry makes each cached parameter set usable once; a repeated
            // call redirects to Index. The "sessionReport" session key is removed at the same
            // time.
            _cache.Remove("paramdata" + userId);
            HttpContext.Session.Remove("sessionReport");
            // Returns the viewer's response for the loaded report with its data already
            // registered.
            return await StiNetCoreViewer.GetReportResultAsync(this, report);
        }

        public IActionResult PrintPage()
        {
            // The PrintPage view hosts the report viewer, whose requests go to GetReport and
            // ViewerEvent.
            return View("PrintPage");
        }

        [HttpGet]
        public IActionResult GetData()
        {
            // Returns the _PrintMenu view without any model or ViewBag data.
            return View("_PrintMenu");
        }
        /// <summary>
        /// Event of the Viewer processing
        /// </summary>
        public async Task<IActionResult> ViewerEvent()
        {
            // Lets the viewer library process the current request from the viewer, such as paging
            // or export, on the report it was given.
            return await StiNetCoreViewer.ViewerEventResultAsync(this);
        }
        #endregion
    }
}

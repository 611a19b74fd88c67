/*
 * Serves the inpatient admission and discharge report pages. The GET actions build the filter form
 * through the base class's GetReportFormDataAsync. The POST actions check the chosen filters and
 * copy them into a new AdmissionParamsViewModel stamped with the session's parent location. They
 * then either render the report at once (XLSX, PDF, HTML or a grid) or store the parameters in
 * IMemoryCache under "paramdata" plus the user name and return the print page. GetReport later
 * reads that entry, loads the location's Stimulsoft template, registers the data as "dt", removes
 * the entry and returns the viewer result, so a POST by the same user must come first and the
 * entry must not have expired.
 */
using Data;
using Entities.HIS;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using Stimulsoft.Report.Mvc;
using System.ComponentModel;
using System.Text.Json;
using Microsoft.Extensions.Caching.Memory;
using Common.Utilities;
using Stimulsoft.Base;
using Stimulsoft.Report;
using ViewModels.HIS;
using ViewModels.HIS.Admission;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HisReports.Controllers
{
    [Area("HisReports")]
    [DisplayName("گزارشهای HIS| نمایش گزارش بستری")]

    public class AdmissionInpatientReportsController : BaseHisReportDataController
    {
        /// <summary>
        /// Only the context, the location repository and the cache are kept as fields; the other
        /// repositories are only passed to the base class.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly ILocationsRepository _locations;
        private readonly IMemoryCache _cache;

        /// <summary>
        /// Every repository goes to the base constructor; the memory cache is the one dependency
        /// that stays in this class alone.
        /// </summary>
        public AdmissionInpatientReportsController
            (IApplicationUserManager usermanager,
            PortalDbContext context,
            IInsurerRepository insurer,
            IDoctorsRepository doctors,
            IExpertProviderServiceRepository provider,
            ILocationsRepository locations,
            IAdmissionReasonRepository reason,
            IJanbazOfficesRepository janbazOffices,
            IMasterServiceGroupRepository groups,
            IMasterServiceSubGroupRepository subGroup,
            IMemoryCache cache,
                        Microsoft.AspNetCore.Http.IHttpContextAccessor accessor) :
             base(usermanager, context, insurer, doctors, provider, locations, reason, janbazOffices, groups, subGroup, accessor)
        {
            _context = context;
            _locations = locations;
            _cache = cache;
        }

        [HttpGet]
        [DisplayName("گزارش مراجعین بستری")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // The current action name is passed to GetReportFormDataAsync; a null form model sends
            // the user to the WorkTable index with an access message instead of the report form.
            var currenytAction = ControllerContext?.RouteData?.Values["action"]?.ToString();

            var viewmodel = await GetReportFormDataAsync(currenytAction, ReportUsageType.DischargeList, AdmissionType.Inpatient);
            if (viewmodel is null) return RedirectToAction("Index", "WorkTable", new { UserPanel = " دسترسی به گزارش بیمه برای شما تعریف نشده و یا دسترسی های شما خوانده نشده است" });


            // Dropdown of discharge types without Bedriden, using each enum's integer value as Id
            // and its display name as the label.
            ViewBag.DischargeTypeId = new SelectList(EnumExtensions.GetValues<DischargeType>().Where(w => w != DischargeType.Bedriden).Select(s => new { Id = (int)s, Name = s.GetEnumDisplayName() }), "Id", "Name");


            // اوبجکت اول====================================
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

            // Bundles the route names, the fixed report titles and the "InPatientList" key for the
            // shared IndexPublic1 view; FieldObject carries the form model that view renders.
            var tableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "گزارش پذیرش / ترخیص بیماران بستری", 0, "", "", "InPatientList", "گزارش پذیرش / ترخیص بیماران بستری");
            tableFieldsViewModel.FieldObject = viewmodel;
            ViewBag.TableFieldsViewModel = tableFieldsViewModel;

            return View("IndexPublic1");
        }

        [HttpPost]
        public async Task<IActionResult> Index(AdmissionParamsViewModel viewmodel, string submitButton, CancellationToken cancellationToken)
        {

            // اوبجکت اول====================================
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

            // FieldObject starts as the posted model; if validation fails it is replaced below by
            // a freshly built form model before the view is shown again.
            var tableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "گزارش پذیرش / ترخیص بیماران بستری", 0, "", "", "InPatientList", "گزارش پذیرش / ترخیص بیماران بستری");
            tableFieldsViewModel.FieldObject = viewmodel;
            ViewBag.TableFieldsViewModel = tableFieldsViewModel;
            // ==============================================

            string stiReportUrl = $"wwwroot/Reports/GeneralReports/DischargeList/AdmissionList1.mrt";
            var report = new StiReport();
            // The same parent location id is used to look up report definitions and is stamped on
            // vm.LocationId, so immediate rendering and the cached parameters read by GetReport
            // refer to one location.
            int parentLocationId = GetParentLocationIdFromSession();


            // Copy of the posted filters used for data loading and caching; the SearchBy flags are
            // not copied, and StoredProcedureName, IsUsingStoredProcedure and ReportFileName are
            // filled in later from the report definition.
            var vm = new AdmissionParamsViewModel()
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
                PersianDateOutFrom=viewmodel.PersianDateOutFrom,
                PersianDateOutTo=viewmodel.PersianDateOutTo,
                DischargeType=viewmodel.DischargeType,
                LocationId = parentLocationId
            };

            // بررسی‌های شرطی=====================
            if (!viewmodel.SearchByAdmitDate && !viewmodel.SearchByDischargeDate)
            {
                // At least one date basis must be ticked; with both flags false this error makes
                // ModelState invalid and the form is shown again.
                ModelState.AddModelError("تیک زدن تاریخ", "لطفا مبنای جستجوی تاریخ را مشخص نمایید");
            }
            
            // When only the discharge date is the basis, any errors on the admission date fields
            // are dropped so they cannot block the request.
            if(!viewmodel.SearchByAdmitDate && viewmodel.SearchByDischargeDate)
            {
                ModelState.Remove("PersianVisitDateFrom");
                ModelState.Remove("PersianVisitDateTo");
            }

            if (viewmodel.SearchByDischargeDate)
            {
                // Each discharge date must be present and exactly 10 characters long; a value of 8
                // characters adds the error just like an empty one.
                if (string.IsNullOrEmpty(viewmodel.PersianDateOutFrom) ||
                    viewmodel.PersianDateOutFrom?.Length != 10 ||
                    string.IsNullOrEmpty(viewmodel.PersianDateOutTo) ||
                    viewmodel.PersianDateOutTo?.Length != 10)
                    ModelState.AddModelError("", "لطفا تاریخ ترخیص را مشخص نمایید");
            }

            if (viewmodel.SearchByDischargeDate)
            {
                viewmodel.PersianDateOutTo = null;
                viewmodel.PersianDateOutFrom = null;
            }

            if (viewmodel.SearchByAdmitDate)
            {
                viewmodel.PersianVisitDateFrom = null;
                viewmodel.PersianVisitDateTo = null;
            }


            // Any error collected above rebuilds the form data, passing the cancellation token,
            // and returns the same view with the messages.
            if (!ModelState.IsValid)
            {
                ModelState.AddModelError("", "داده ای برای نمایش وجود ندارد. ورودی ها را بررسی نمایید ...!");
                var outputViemModel_ = await GetReportFormDataAsync(ControllerContext?.RouteData?.Values["action"]?.ToString(), ReportUsageType.DischargeList,
                     AdmissionType.Inpatient, cancellationToken);
                tableFieldsViewModel.FieldObject = outputViemModel_;
                return View("IndexPublic1");
            }




            // Any button other than the print label renders the report here; the print label goes
            // straight to caching. A null button still loads the data, but no branch returns, so
            // it also ends at the print page.
            if (submitButton != "چاپ")
            {
                // گرفتن آدرس فایل گزارش
                var locationReports = await _locations.GetLocationReports(parentLocationId, ReportUsageType.DischargeList, viewmodel.ReportId);

                // A null or empty list of report definitions for this location stops with a
                // "report not defined" error.
                if (locationReports is null || !locationReports.Any())
                {
                    ModelState.AddModelError("", "گزارش تعریف نشده است");
                    return View("IndexPublic1");
                }
                // The definition whose ReportId matches supplies the procedure name, the procedure
                // flag (false when nothing matches) and the file name; the template path is then
                // built from that file name.
                vm.StoredProcedureName = locationReports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.StoredProcedureName;
                vm.IsUsingStoredProcedure = locationReports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.IsUsingStoredProcedure ?? false;
                vm.ReportFileName = locationReports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.FileName;
                 stiReportUrl = $"wwwroot/Reports/GeneralReports/DischargeList/{vm.ReportFileName}";
                report.Load(StiNetCoreHelper.MapPath(this, stiReportUrl));
                dynamic data = "";
                // Stored-procedure results are serialized to JSON and turned into a DataSet by
                // Stimulsoft's converter; otherwise GetReportData's result is registered as is.
                // Both are registered under "dt", as in GetReport.
                if (vm.IsUsingStoredProcedure)
                {
                    data = await GetStoredProcedureData(vm, cancellationToken);

                    var js2 = JsonSerializer.Serialize(data);
                    var ds = StiJsonToDataSetConverter.GetDataSet(js2);

                    report.RegData("dt", ds);
                }
                else
                {
                    data = await GetReportData(vm,cancellationToken);
                    report.RegData("dt", data);
                }

                // chek button ====================
                if (submitButton is not null)
                {
                    // Each export label returns the loaded report directly in that format; the
                    // grid label instead passes the raw data as UTF-8 JSON to _GridView.
                    if (submitButton == "XLSX")
                    {
                        return StiNetCoreReportResponse.ResponseAsXlsXml(report);
                    }

                    if (submitButton == "PDF")
                    {
                        return StiNetCoreReportResponse.ResponseAsPdf(report);
                    }

                    if (submitButton == "HTML")
                    {
                        return StiNetCoreReportResponse.ResponseAsHtml5(report);
                    }

                    if (submitButton == "جدول")
                    {
                        ViewBag.Results = StringExtensions.JsonUtf8(data);
                        return View("_GridView");
                    }
                }


            }
            // The cache key is "paramdata" plus the user name. The old entry is removed first so
            // that GetOrCreateAsync stores this vm and not an earlier one; the entry expires after
            // ten minutes.
            var userId = User?.Identity?.Name;
            _cache.Remove("paramdata" + userId);
            var paramdata = _cache.GetOrCreateAsync("paramdata" + userId, entry =>
            {
                             entry.AbsoluteExpiration = DateTime.Now.AddMinutes(10);

                return Task.FromResult(vm);
            }).Result;
            var ReportId = paramdata?.ReportId;
            // The print page is returned whether the report was printed or fell through without an
            // export button.
            return PrintPage();
        }

        [HttpGet]
        [DisplayName("گزارش دیسکت بیمه بستری")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> InsuranceFloppy()
        {
            // Same form setup and access redirect as the Index GET, but the form model goes
            // straight to the InsuranceFloppy view.
            var viewmodel = await GetReportFormDataAsync(ControllerContext?.RouteData?.Values["action"]?.ToString(), ReportUsageType.DischargeList, AdmissionType.Inpatient);
            if (viewmodel is null) return RedirectToAction("Index", "WorkTable", new { UserPanel = " دسترسی به گزارش بیمه برای شما تعریف نشده و یا دسترسی های شما خوانده نشده است" });

            return View(viewmodel);
        }

        [HttpPost]
        public async Task<IActionResult> InsuranceFloppy(AdmissionParamsViewModel viewmodel, string submitButton, CancellationToken cancellationToken)
        {
            // On invalid input the form is rebuilt for this action; if that fails, the user is
            // redirected like the GET action.
            if (!ModelState.IsValid)
            {
                viewmodel = await GetReportFormDataAsync(ControllerContext?.RouteData?.Values["action"]?.ToString(), ReportUsageType.DischargeList, AdmissionType.Inpatient);
                ModelState.AddModelError("", "داده ای برای نمایش وجود ندارد. ورودی ها را بررسی نمایید ...!");
                if (viewmodel is null) return RedirectToAction("Index", "WorkTable", new { UserPanel = " دسترسی به گزارش بیمه برای شما تعریف نشده و یا دسترسی های شما خوانده نشده است" });
                return View(viewmodel);
            }

            // The grid button loads data from the posted model itself, not from a copy stamped
            // with the session location; a null result shows a read error on the same view.
            if (submitButton == "جدول")
            {
                var model = await GetReportData(viewmodel, cancellationToken);
                if (model == null)
                {
                    ModelState.AddModelError("", "خطا در خواند داده ها");
                    return View(viewmodel);
                }
                ViewBag.Results = model.JsonUtf8();
                return View("_GridView");
            }

            // Same filter copy as in Index, with LocationId taken from the session.
            var vm = new AdmissionParamsViewModel()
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
                PersianDateOutFrom = viewmodel.PersianDateOutFrom,
                PersianDateOutTo = viewmodel.PersianDateOutTo,
                DischargeType = viewmodel.DischargeType,
                LocationId = GetParentLocationIdFromSession()
            };

            // GetOrCreateAsync stores vm only when no entry exists under this key; a new entry
            // expires one minute after creation.
            var param = await _cache.GetOrCreateAsync("paramdata" + User?.Identity?.Name, entry =>
            {
                entry.AbsoluteExpiration = DateTime.UtcNow.AddMinutes(1);
                return Task.FromResult(vm);
            });
            return PrintPage();
        }

        /// <summary>
        /// Reads the parameters cached by a POST action for the current user; if there are none, it
        /// redirects to Index.
        /// </summary>
        public async Task<IActionResult> GetReport(CancellationToken cancellationToken)
        {
            string userId = User?.Identity?.Name;
            var paramdata = _cache.Get<AdmissionParamsViewModel>("paramdata" + userId);
            if (paramdata == null) return RedirectToAction(nameof(Index));
            var reports = await _locations.GetLocationReports(paramdata.LocationId, ReportUsageType.DischargeList, paramdata.ReportId);
            // Only a null definition list returns NotFound; the matching definition then fills the
            // procedure name, flag and file name on the cached model, as in Index.
            if (reports is null) return NotFound();
            paramdata.StoredProcedureName = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.StoredProcedureName;
            paramdata.IsUsingStoredProcedure = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.IsUsingStoredProcedure ?? false;
            paramdata.ReportFileName = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.FileName;
            StiReport report = new StiReport();

            var reportPath = $"wwwroot/Reports/GeneralReports/DischargeList/{paramdata.ReportFileName}";
            report.Load(StiNetCoreHelper.MapPath(this, reportPath));

            // Stored-procedure data goes through the JSON-to-DataSet conversion; the other path
            // uses GetReportJsonData, not the GetReportData used by the POST actions.
            if (paramdata!.IsUsingStoredProcedure)
            {
                object rawData = await GetStoredProcedureData(paramdata, cancellationToken);

                var js2 = JsonSerializer.Serialize(rawData);
                var ds = StiJsonToDataSetConverter.GetDataSet(js2);

                report.RegData("dt", ds);
            }

            else
            {
                var data = await GetReportJsonData(paramdata, cancellationToken);
                report.RegData("dt", data);
            }




            // Removing the entry makes the parameters single-use: another GetReport call without a
            // new POST redirects to Index. The "sessionReport" session value is cleared as well.
            _cache.Remove("paramdata" + userId);

            HttpContext.Session.Remove("sessionReport");

            // The Stimulsoft viewer result is built from the loaded report with its "dt" data
            // registered.
            return await StiNetCoreViewer.GetReportResultAsync(this, report);
        }


        /// <summary>
        /// Plain view with no model; the report itself is fetched afterwards through GetReport,
        /// using the cached parameters.
        /// </summary>
        public IActionResult PrintPage()
        {
            return View("PrintPage");
        }

        [HttpGet]
        public IActionResult GetData()
        {

            // Returns the _PrintMenu view with no model.
            return View("_PrintMenu");
        }



        public async Task<IActionResult> ViewerEvent()
        {


            // Passes the viewer's follow-up requests to Stimulsoft's event handler for this
            // controller.
            return await StiNetCoreViewer.ViewerEventResultAsync(this);
        }

    }
}

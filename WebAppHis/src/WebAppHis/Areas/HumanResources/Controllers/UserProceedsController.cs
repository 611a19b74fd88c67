/*
 * Produces a human-resources performance report. The user picks one of the reports they may
 * access, and the report is then streamed as Excel or PDF, shown as an HTML grid, or handed to the
 * Stimulsoft web viewer. The POST action finds the chosen report's .mrt file and stored procedure
 * in the session location's report definitions. For stored-procedure reports it runs the procedure
 * and registers the rows as a data set named "dt". For the "چاپ" button it instead caches the
 * submitted form per user for ten minutes and returns PrintPage; GetReport later rebuilds the
 * report from that entry and deletes it.
 */
using System.ComponentModel;
using System.Text.Json;
using Common.Utilities;
using Data;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Caching.Memory;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using Stimulsoft.Base;
using Stimulsoft.Report.Mvc;
using Stimulsoft.Report;
using ViewModels;
using ViewModels.HIS;
using ViewModels.HumanResourceViewmodels;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Areas.HisReports.Controllers;

namespace WebAppHis.Areas.HumanResources.Controllers;

[Area("HumanResources")]
[DisplayName("مدیریت منابع انسانی|گزارش عملکرد")]
public class UserProceedsController : BaseHisReportDataController
{
    /// <summary>
    /// Carries the print parameters from the POST to GetReport under the key "UserProccedParamData"
    /// plus the user id.
    /// </summary>
    private readonly IMemoryCache _cache;
    private readonly IHttpContextAccessor _accessor;
    private readonly ILocationsRepository _locations;
    public UserProceedsController(
        IApplicationUserManager userManager,
        PortalDbContext context,
        IInsurerRepository insurer,
        IDoctorsRepository doctors,
        IExpertProviderServiceRepository provider,
        ILocationsRepository locations,
        IAdmissionReasonRepository reason,
        IJanbazOfficesRepository janbazOffices,
        IMasterServiceGroupRepository groups,
        IMasterServiceSubGroupRepository subCategory,
        IMemoryCache cache,
        IHttpContextAccessor accessor
    ) : base(userManager, context, insurer, doctors, provider, locations, reason, janbazOffices, groups, subCategory, accessor)
    {
        _cache = cache;
        _accessor = accessor;
        _cache.CheckArgumentIsNull(nameof(cache));
        _locations = locations;
        _locations.CheckArgumentIsNull(nameof(_locations));
    }
    #region گزارش عملکرد منابع انسانی

    [HttpGet]
    [DisplayName("نمایش عملکرد -> انجام خدمت")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> UserProccedsDoService(CancellationToken cancellationToken = default)
    {
        var vm = new UserProccedsDoServiceViewmodel();
        var userId = _accessor.HttpContext?.User?.Identity?.GetUserId();
        // The list offers only General, DoService reports that GetHasAccessReports returns for
        // this user, valued by Id and labelled by DisplayName.
        vm.ReportIds = new SelectList(await GetHasAccessReports(userId, ReportType.General, ReportUsageType.DoService, cancellationToken), "Id", "DisplayName");
        return View("_UserProccedsDoServiceFrom", vm);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> UserProccedsDoService(UserProccedsDoServiceViewmodel viewmodel, string submitButton, CancellationToken cancellationToken)
    {
        // The session's parent location decides which location's report definitions the non-print
        // branch searches.
        var UnitOfWorksParentId = GetParentLocationIdFromSession();
        var userId = _accessor.HttpContext?.User?.Identity?.GetUserId();
        if (!ModelState.IsValid)
        {
            viewmodel.ReportIds = new SelectList(await GetHasAccessReports(userId, ReportType.General, ReportUsageType.DoService, cancellationToken), "Id", "DisplayName");
            ModelState.AddModelError("", "داده ای برای نمایش وجود ندارد. ورودی ها را بررسی نمایید ...!");
            // An invalid form is not redisplayed; the user lands on the FishSalaryRahkarans index
            // with the message passed as the msg query value.
            return RedirectToAction("Index", "FishSalaryRahkarans", new { msg = "داده ای برای نمایش وجود ندارد. ورودی ها را بررسی نمایید ...! " });
        }
        var ReportFileName = "wwwroot/Reports/GeneralReports/Admission/AdmissionList1.mrt";
        var report = new StiReport();
        // Only the dates and ReportId are taken from the form; file, procedure and usage type are
        // filled from the stored definition below.
        var viewModelParam = new UserProccedsDoServiceViewmodel()
        {
            PersianVisitDateFrom = viewmodel.PersianVisitDateFrom,
            PersianVisitDateTo = viewmodel.PersianVisitDateTo,
            ReportId = viewmodel.ReportId
        };
        // The "چاپ" value skips direct rendering and goes to the cached PrintPage path; other
        // submit values render here.
        if (submitButton != "چاپ")
        {
            var r = await _locations.GetLocationReports(UnitOfWorksParentId, ReportUsageType.DoService, viewmodel.ReportId);
            var reports = r;
            if (reports == null || !reports.Any())
            {
                ModelState.AddModelError("", "گزارش تعریف نشده است");
                return RedirectToAction("Index", "FishSalaryRahkarans", new { msg = "گزارش تعریف نشده است " });
            }

            // If no row matches ReportId, these become null or false and the usage type falls back
            // to DoService.
            viewModelParam.StoredProcedureName = reports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.StoredProcedureName;
            viewModelParam.IsUsingStoredProcedure = reports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.IsUsingStoredProcedure ?? false;
            viewModelParam.ReportFileName = reports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.FileName;
            viewModelParam.ReportUsageType = reports?.FirstOrDefault(f => f.ReportId == viewmodel.ReportId)?.ReportUsageType ?? ReportUsageType.DoService;
            // For example, usage type DoService and file "A.mrt" give
            // "wwwroot/Reports/GeneralReports/DoService/A.mrt".
            ReportFileName = "wwwroot/Reports/GeneralReports/" + viewModelParam.ReportUsageType.ToString() + "/" + viewModelParam.ReportFileName;

            report.Load(StiNetCoreHelper.MapPath(this, ReportFileName));

            // Only stored-procedure reports get data on this path; any other report is refused
            // with a redirect.
            if (viewModelParam.IsUsingStoredProcedure == true)
            {
                var result = await GetStoredProcedureDataForHumanResource(viewModelParam, cancellationToken);
                var json = JsonSerializer.Serialize(result);
                // The rows pass through JSON so StiJsonToDataSetConverter can build a DataSet,
                // which the template reads under the name "dt".
                var ds = StiJsonToDataSetConverter.GetDataSet(json);
                report.RegData("dt", ds);
                if (submitButton == "XLSX") return StiNetCoreReportResponse.ResponseAsXlsXml(report);
                if (submitButton == "PDF") return StiNetCoreReportResponse.ResponseAsPdf(report);
                // A submit value other than XLSX, PDF or "جدول" leaves this block and falls
                // through to the caching and PrintPage steps below.
                if (submitButton == "جدول")
                {
                    // The grid gets the raw procedure rows as UTF-8 JSON; the loaded report is not
                    // used for it.
                    ViewBag.Results = StringExtensions.JsonUtf8(result);
                    return View("_GridView");
                }
            }
            else
            {
                ModelState.AddModelError("", "داده ای برای نمایش وجود ندارد. ورودی ها را بررسی نمایید ...!");
                return RedirectToAction("Index", "FishSalaryRahkarans", new { msg = " اطلاعات مورد نظر پیدا نشد و یا آماده نمایش نیست." });
            }
        }
        // Removing first makes GetOrCreateAsync store this submission instead of returning an
        // older entry from the same user.
        _cache.Remove("UserProccedParamData" + userId);
        // The whole submitted form is cached rather than viewModelParam, so GetReport repeats the
        // definition lookup; the factory returns a completed task, so .Result does not block.
        var param = _cache.GetOrCreateAsync("UserProccedParamData" + userId, entry =>
        {
            // Once the ten minutes pass, GetReport finds no entry and returns NotFound.
            entry.AbsoluteExpiration = DateTime.Now.AddMinutes(10);
            return Task.FromResult(viewmodel);
        }).Result;
        return PrintPage();

    }

    [HttpGet]
    [DisplayName("نمایش عملکرد -> ثبت خدمت")]
    [Authorize(Policy = "DynamicPermission")]
    public IActionResult UserProccedsInsertService()
    {
        // The insert-service form reuses the do-service view with no model, so its report list is
        // not filled.
        return View("_UserProccedsDoServiceFrom");
    }
    #endregion

    public async Task<IActionResult> GetReport(CancellationToken cancellationToken)
    {

        // The user id must match the one used by the POST, or the cached parameters are not found.
        var userId = this.User?.Identity?.GetUserId();
        var paramdata = _cache.Get<UserProccedsDoServiceViewmodel>("UserProccedParamData" + userId);
        if (paramdata == null) return NotFound();
        // The lookup uses the LocationId carried on the cached form, or 0 when it is null, rather
        // than the session location.
        var reports = await _locations.GetLocationReports(paramdata?.LocationId ?? 0, ReportUsageType.DoService, paramdata.ReportId);
        // Only a null list is rejected; an empty one leaves the fields below null or false.
        if (reports == null) return NotFound();
        paramdata.StoredProcedureName = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.StoredProcedureName;
        paramdata.IsUsingStoredProcedure = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.IsUsingStoredProcedure ?? false;
        paramdata.ReportFileName = reports?.FirstOrDefault(f => f.ReportId == paramdata.ReportId)?.FileName;
        var report = new StiReport();
        // The folder comes from the cached form's ReportUsageType, not from the matched definition
        // as in the POST.
        var reportPath = "wwwroot/Reports/GeneralReports/" + paramdata.ReportUsageType.ToString() + "/" + paramdata.ReportFileName;

        report.Load(StiNetCoreHelper.MapPath(this, reportPath));
        dynamic? model;
        if (paramdata.IsUsingStoredProcedure)
        {
            model = await GetStoredProcedureDataForHumanResource(paramdata, cancellationToken);
            var js2 = JsonSerializer.Serialize(model);
            var ds = StiJsonToDataSetConverter.GetDataSet(js2);
            report.RegData("dt", ds);
        }
        else
        {
            // Without a stored procedure, null is registered under "dt", so the template gets no
            // rows from this action.
            model = null;
            report.RegData("dt", model);
        }
        // The entry is removed after one use, so a repeated call returns NotFound until the form
        // is posted again.
        _cache.Remove("UserProccedParamData" + userId);
        return await StiNetCoreViewer.GetReportResultAsync(this, report);
    }

    public async Task<IActionResult> ViewerEvent()
    {
        // Lets the Stimulsoft viewer send its own interaction requests back through this
        // controller.
        return await StiNetCoreViewer.ViewerEventResultAsync(this);
    }

    public IActionResult PrintPage()
    {
        // Returned by the POST for the "چاپ" button after the parameters are cached.
        return View("PrintPage");
    }
}

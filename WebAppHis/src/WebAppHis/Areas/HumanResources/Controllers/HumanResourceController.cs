/*
 * Serves the human-resources area: a landing page, a partial that lists people whose birthday or
 * wedding anniversary falls in the current report window, and the workflow for staff requests. A
 * request moves through the actions in order: the paged JSON list (GetDataHrRequest) feeds a
 * table, RenderRequest opens one item and stamps who viewed it, CreateOrUpdateRequest saves edits
 * and marks it Confirmed, and Print marks it Printed and renders a Stimulsoft template. Print
 * fills the template by running a stored procedure through the base controller's RunQuery. All
 * actions share one PortalDbContext, which is also handed to the base class.
 */
using System.ComponentModel;
using System.Security.Claims;
using System.Text.Json;
using System.Text.RegularExpressions;
using AutoMapper.Internal;
using Common.Utilities;
using Data;
using Entities.Hr;
using Entities.IdentityEntities;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.CustomServices;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Mvc;
using ViewModels.CommonViewModels;
using ViewModels.HumanResourceViewmodels;
using ViewModels.Location;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.UserManager;

namespace WebAppHis.Areas.HumanResources.Controllers;


/// <summary>
/// Actions carrying the "DynamicPermission" policy are authorized per action; the DisplayName
/// attributes on the class and actions give their Persian captions.
/// </summary>
[Area("HumanResources")]
[DisplayName("مدیریت منابع انسانی|خدمات نیروی انسانی")]
public class HumanResourceController : BaseHumanResourceController
{
    /// <summary>
    /// Shared with the base controller, which gets the same instance through its constructor.
    /// </summary>
    private readonly PortalDbContext _context;
    /// <summary>
    /// Used only by IndexRequest to record the visited page.
    /// </summary>
    private readonly IWorkTableRepository _workTable;
    private readonly IApplicationUserManager _userManager;

    public HumanResourceController(PortalDbContext context, IApplicationUserManager userManager,
        IWorkTableRepository workTable) : base(userManager, context)
    {
        // The null check on the context runs only after the field has been assigned; the base
        // constructor has already received the same argument.
        _workTable = workTable;
        _context = context;
        _context.CheckArgumentIsNull(nameof(context));
        _userManager = userManager;
    }

    [HttpGet]
    [DisplayName("خدمات نیروی انسانی")]
    [Authorize(Policy = "DynamicPermission")]
    public IActionResult Index()
    {
        // The route values feed the TableFieldsViewModel that the shared "IndexPublic1" view uses
        // to find its table partial and data source.
        var areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();

        ViewBag.TableFieldsViewModel = new TableFieldsViewModel
        (
            areaName,
            controllerName,
            "منابع انسانی",
            0,
            "",
            "",
            "Index",
            ""
        );

        return View("IndexPublic1");
    }


    /// <summary>
    /// Without an authorization attribute, this action returns the "_BirthDateDay" partial with two
    /// lists: users married on the window's start day, and users whose birthday falls inside the
    /// window.
    /// </summary>
    public async Task<IActionResult> GetBirthDate()
    {

        var date = new ReportPeriodViewmodel();
        // The helper returns the Today period as string dates, which are parsed back into the
        // FromDate/ToDate window.
        var selectedDate = DateCoordinatorForReport.FromDateToDateForMiladyDate(DateCoordinatorForReport.ReportPeriodTypes.Today);
        date.FromDate =DateTime.Parse(selectedDate["FromDate"]);
        date.ToDate = DateTime.Parse(selectedDate["ToDate"]);



        var fromDate = date.FromDate.ConvertMiladiToShamsi("yyyy/MM/dd");
        var toDate = date.ToDate.ConvertMiladiToShamsi("yyyy/MM/dd");
        // Only married users with a set marriage date are kept, matched on month and day of
        // FromDate alone, so the year of marriage is ignored.
        var marriageDate = await _context.Users
         .Where(m => m.MaritalStatus == Entities.Person.MaritalStatus.Married && m.MarriageDate != default(DateTime)
             && ((DateTime)m.MarriageDate).Month == date.FromDate.Month
             && ((DateTime)m.MarriageDate).Day == date.FromDate.Day)
         .Select(s => new UsersViewModel
         {
             PersianMarriageDate = s.MarriageDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
             FirstName = s.FirstName,
             LastName = s.LastName
         })
         .ToListAsync();

        var today = DateTime.Now.ToString("MM/dd");
        var viewModel = new BirthDateMarriageDateViewModel
        {
            BirthDate = await _context.Users
            .Where(w => (((DateTime)w.BirthDate).Month == date.FromDate.Month &&
                        ((DateTime)w.BirthDate).Day >= date.FromDate.Day &&
                        (date.FromDate.Month != date.ToDate.Month || ((DateTime)w.BirthDate).Day <= date.ToDate.Day)) ||

                        (date.FromDate.Month != date.ToDate.Month &&
                        ((DateTime)w.BirthDate).Month == date.ToDate.Month &&
                        ((DateTime)w.BirthDate).Day <= date.ToDate.Day))
            .Select(s => new UsersViewModel
            {
                PersianBirthDate = s.BirthDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                FirstName = s.FirstName,
                LastName = s.LastName,
                BirthDate = s.BirthDate,
                dayofyear = s.BirthDate.DayOfYear
            })
            .OrderBy(s => s.dayofyear)
            .ToListAsync(),

            MarriageDate = marriageDate,

        };

        return PartialView("_BirthDateDay", viewModel);
    }

    /// <summary>
    /// Records the visit in the page history, then renders the shared index view, which loads the
    /// "_TableRequest" partial.
    /// </summary>
    [HttpGet]
    [DisplayName("مشاهده")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> IndexRequest()
    {
        var areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();
        var work = await _workTable.CreateUserPageHistory(
             "درخواست پرسنل",
            areaName,
            controllerName,
            actionName
            );

        ViewBag.TableFieldsViewModel = new TableFieldsViewModel
            (
                areaName,
                controllerName,
                typeof(HrRequest).GetClassDescription(),
                0,
                "",
                "",
                "_TableRequest",
                ""
            );
        return View("IndexPublic1");
    }



   /// <summary>
   /// Serves the request table: statusType 0 means "Requested only", any other value is cast
   /// straight to HrRequestStatusType.
   /// </summary>
   [HttpGet]
    public async Task<JsonResult> GetDataHrRequest(string search, string order,
        int offset, int limit, string sort, int statusType = 0)
    {

        // Requests are limited to locations the current user is permitted to see.
        var locations = await GetPermitListLocationsAsync();
        var locationIds = locations.Select(s => s.Id).ToList();

        search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();

        var env = _context.HrRequest
            .Include(i => i.User)
            .ThenInclude(i => i.LocationUsers)
            .Where(w => locationIds.Contains(w.LocationId))
            .Where(w => (statusType != 0
                ? w.HrRequestStatusType == (HrRequestStatusType)statusType
                : w.HrRequestStatusType == HrRequestStatusType.Requested));

        // An empty search keeps the Id > 0 branch, so no text filter is applied; otherwise the
        // term is matched against the title, payroll name, user code or national code.
        env = env.Where(w => search != ""
                             ? (w.Title.Contains(search)
                                  || w.PayRollFullName.Contains(search)
                                  || w.User.Code.Contains(search)
                                  || w.User.NationalCode.Contains(search))
                             : w.Id > 0);


        // The total is counted before paging so the client pager sees the full filtered size.
        int totalCount = await env.CountAsync();

        // A limit of 0 returns every row.
        if (limit == 0) limit = totalCount;


        var result = await env.Select(s => new HrRequestViewmodel
        {
            Id = s.Id,
            PersonFullName = s.User.FirstName + " " + s.User.LastName + "  " + s.User.NationalCode+" : " +s.User.Code ,
            Title = s.Title,
            IsActive = s.IsActive,
            PayrRollFullName = s.PayRollFullName,
            PayrRollNationalCode = s.PayRollNationalCode,
            HrRequestStatusTypeName = s.HrRequestStatusType.GetEnumDisplayName(),
            HrRequestStatusType = (int)s.HrRequestStatusType,
            HrRequestType = s.HrRequestType,
            HrRequestTypeName = s.HrRequestType.GetEnumDisplayName(),
            Description = s.Description,
            UserId = s.UserId,
            PersianInsertDate = s.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
            Amount = s.Amount,
            Installments = s.Installments,
            PrintBy = s.PrintBy,
            PrintDate = s.PrintDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
            ViewedBy = s.ViewedBy,
            ViewedDate = s.ViewedDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm")
        }).Skip(offset).Take(limit).ToListAsync();

        // An empty page returns an empty JSON string instead of the { total, data } object.
        if (!result.Any()) return Json("");
        // Row numbers continue from the offset: offset 20 gives rows 21, 22, and so on.
        foreach (var let in result)
        {
            let.Row = ++offset;
        }

        return Json(new
        {
            total = totalCount,
            data = result
        });
    }

    /// <summary>
    /// Shows one request for processing; id 0 gives an error and an empty form typed as Other.
    /// </summary>
    public async Task<IActionResult> RenderRequest(int id)
    {
        if (id == 0)
        {
            this.ModelState.AddModelError("", "درخواست قبلا پاسخ داده شده و یا حذف شده است");
            return PartialView(new HrRequestCeViewmodel(HrRequestType.Other));
        }

        var model = await _context.HrRequest.Include(i => i.User)
            .Where(w => w.Id == id)
            .FirstOrDefaultAsync();
        if (model != null)
        {
            // Only a request still in Requested status gets its viewer and view time set, so
            // reopening a confirmed or printed request keeps the first viewer.
            if (model.HrRequestStatusType == HrRequestStatusType.Requested)
            {
                model.ViewedBy = User.Identity.GetUserId();
                model.ViewedDate = DateTime.Now;
                await _context.UpdateAsync(model);
            }

            // The person name here leaves out the user code that the list shows.
            var vm = new HrRequestCeViewmodel
            {
                UserId = model.UserId,
                Id = model.Id,
                PayrRollFullName = model.PayRollFullName,
                Amount = model.Amount,
                PayrRollNationalCode = model.PayRollNationalCode,
                Description = model.Description,
                ViewedBy = model.ViewedBy,
                HrRequestType = model.HrRequestType,
                PersonFullName = model.User.FirstName + " " + model.User.LastName + " " + model.User.NationalCode,
                ViewedDate = model.ViewedDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                HrRequestStatusType = model.HrRequestStatusType,
                LocationId = model.LocationId,
                Title = model.Title,
                Installments = model.Installments,
                IsActive = model.IsActive,
                PrintDate = model.PrintDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                PrintBy = model.PrintBy,
                PersianInsertDate = model.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                PersianUpdateDate = model.UpdateDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                Salary = model.Salary.GetValueOrDefault()
            };

            return PartialView(vm);
        }
        else
        {
            this.ModelState.AddModelError("", "این درخواست معتبر نیست");
            return PartialView(new HrRequestCeViewmodel());
        }
    }


    /// <summary>
    /// Runs only for valid model state; otherwise the posted form is re-rendered with its
    /// validation errors.
    /// </summary>
    [HttpPost]
    [Common.Attributes.AjaxOnlyAttribute]
    [ValidateAntiForgeryToken]
    [DisplayName("تایید درخواست")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> CreateOrUpdateRequest(HrRequestCeViewmodel vm)
    {
         if (this.ModelState.IsValid)
        {
            var model = await _context.HrRequest
            .Where(w => w.Id == vm.Id)
            .FirstOrDefaultAsync();
            if (model == null)
            {
                this.ModelState.AddModelError("", "این درخواست معتبر نیست!");
                return PartialView("RenderRequest", vm);
            }

            // Only the title, description, amount and payroll name and national code come from the
            // form; type, location, installments and owner stay as stored.
            model.Title = vm.Title;
            model.Description = vm.Description;
            model.Amount = vm.Amount;
            model.PayRollFullName = vm.PayrRollFullName;
            model.PayRollNationalCode = vm.PayrRollNationalCode;
            // Saving stamps the current user as printer and moves the request to Confirmed before
            // any print has happened.
            model.PrintBy = User.Identity.GetUserId();
            model.PrintDate = DateTime.Now;
            model.HrRequestStatusType = HrRequestStatusType.Confirmed;

            await _context.UpdateAsync(model);

            // Only a submit whose button value equals this literal goes on to Print; any other
            // button returns the edit partial with the posted values.
            if (vm.ButtonValue == "چاپ")
            {
                return RedirectToAction("Print", new { id = model.Id });
            }
        }


        return PartialView("RenderRequest", vm);
    }


    /// <summary>
    /// Renders the printable form of a request through the Stimulsoft template chosen by the
    /// request type.
    /// </summary>
    [HttpGet]
    [DisplayName("چاپ درخواست")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Print(int id, CancellationToken cancellationToken)
    {
        if (id == 0)
        {
            return NotFound();
        }
        // 1. Fetch the request data
        var request = await _context.HrRequest.FirstOrDefaultAsync(f => f.Id == id, cancellationToken: cancellationToken);
        if (request == null)
        {
            return Json("خطا در خواندن داده ها");
        }
        // The status becomes Printed and is saved before the template lookup, so it stays Printed
        // even when no template is found.
        request.HrRequestStatusType = HrRequestStatusType.Printed;
        await _context.UpdateAsync(request);

        // 2. Determine the report usage type
        var usageType = request.HrRequestType switch
        {
            HrRequestType.Other => ReportUsageType.GeneralRequest,
            HrRequestType.Hajj => ReportUsageType.HajRequest,
            HrRequestType.Loan => ReportUsageType.LoanRequest,
            _ => ReportUsageType.GeneralRequest
        };

        // Of the templates for this usage type, the active one with the highest Id is used.
        var reportValue = await _context.Reports.OrderByDescending(o => o.Id)
            .Where(w => w.UsageType == usageType).FirstOrDefaultAsync(f => f.IsActive, cancellationToken: cancellationToken);
      
        if (reportValue == null) return Json("گزارش تعریف نشده است");

        string reportFileName = reportValue.FileName;
        string storedProcedureName = reportValue.StoredProcedureName;

        // The trailing space added to the procedure name is removed again by Trim inside the
        // helper.
        var model = await GetStoredProcedureDataByRequestId(id,storedProcedureName+ " ", cancellationToken);

        // Convert the data object to JSON.
        var data = JsonSerializer.Serialize(model);

        // Create a dataset from the JSON object.
        var ds = StiJsonToDataSetConverter.GetDataSet(data);

        // 3. Prepare report path
        string reportPath = $"wwwroot/Reports/GeneralReports/{usageType}/{reportFileName}";

        // 4. Initialize Stimulsoft report
        var report = new StiReport();

        // Register the dataset with the report.
        report.RegData("dt", ds);

        // Load the report template from its file.
        report.Load(StiNetCoreHelper.MapPath(this, reportPath));
        // 8. Print the report
        return StiNetCoreReportResponse.PrintAsHtml(report);
    }

   
    [NonAction]
    public async Task<object> GetStoredProcedureDataByRequestId(int requestId, string storedProcedureName, CancellationToken cancellationToken)
    {
        var dic = new Dictionary<string, object>();
        // Returns null for id 0, or when the trimmed name has any character other than word
        // characters, dots or square brackets.
        if (requestId == 0) return null;
        var procedureName = storedProcedureName?.Trim() ?? "";
        if (!Regex.IsMatch(procedureName, @"^[\w\.\[\]]+$")) return null;
        // The command text holds only parameter names; the dictionary with their values goes to
        // RunQuery alongside it.
        dic.Add("@requestId", requestId);
        var dicParams = new List<string>();
        foreach (var parameter in dic) dicParams.Add(parameter.Key);

        var data = await RunQuery("exec " + procedureName + " "
        + string.Join(",", dicParams)
        , dic, cancellationToken);
        return data;
    }

}

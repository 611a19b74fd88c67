/*
 * Serves a report of card payment device transactions for one day, limited to locations under the
 * parent location stored in the session. Index fills a user drop-down from the people who inserted
 * admissions and renders a shared view. The view's table calls GetData with paging, search, date
 * and user filters. GetData filters the payments in the database, loads the rows matching the
 * search, and pages them in memory.
 */
using Common.Utilities;
using Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System.ComponentModel;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Areas.VELTEVEX.Controllers;
using Entities.HIS;

namespace WebAppHis.Areas.HisReports.Controllers;

[Area(nameof(HisReports))]
[DisplayName("گزارشهای HIS| گزارش دستگاههای پرداخت")]
public class CashPayementDevicesController : BaseVELTEVEXController
{
    /// <summary>
    /// Kept alongside the base class's copy so this controller's own queries can use it.
    /// </summary>
    private readonly PortalDbContext _Context;
    public CashPayementDevicesController(IApplicationUserManager usermanager, PortalDbContext Context) : base(usermanager, Context)
    {
        _Context = Context;
    }

    [HttpGet]
    [DisplayName("مشاهده")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Index()
    {
        // The drop-down starts on the signed-in user's id, so that user's rows show first.
        ViewBag.AdmissionUsers = new SelectList(await AdmissionUsers(null), "PersonId", "FullName", User.Identity?.GetUserId());
        var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "گزارش کارکرد دستگاه پرداخت", 0);
        return View("IndexPublic1");
    }
    [HttpGet]
    public async Task<JsonResult> GetData(
    string search, string order, int offset, int limit, string sort, string date, string userId)
    {
       
        // "All" removes the user filter, so any row with a non-null InsertedBy matches. A blank
        // value falls back to the signed-in user.
        var user = userId;
        DateTime insertDate;
        List<CashPaymentDetails> response = new List<CashPaymentDetails>();
        if (user == "All")
            user = null;
        else if (string.IsNullOrWhiteSpace(user))
            user = User.Identity?.GetUserId();

        // Only locations directly under the session's parent location are allowed.
        List<Entities.LocationsEntities.Locations> locations = await _Context.Locations
            .Where(w => w.ParentLocationID == GetParentLocationIdFromSession())
            .ToListAsync();
        List<int> locationIds = locations.Select(s => s.Id).ToList();
        // A given date is read as a Shamsi date. If the conversion returns null, .Value throws.
        if (!string.IsNullOrEmpty(date))
            insertDate = date.ConvertShamsiToMiladi().Value;
        else
            insertDate = DateTime.Today;

        IQueryable<CashPaymentDetails> data = _Context.CashPaymentDetails
            .AsNoTracking()
            .Where(w => user != null ? w.InsertedBy.Contains(user) : w.InsertedBy != null)
            .Where(w => locationIds.Contains(w.LocationId ?? 1))
            .Where(w => w.InsertDate.Date == insertDate.Date);

        // Counted before the search is applied, so this is the day's full total.
        var total = await data.CountAsync();
        // An empty search string is kept as "", which every Contains call matches.
        if (string.IsNullOrWhiteSpace(search))
            search = "";
        else
            search = search.CleanString();
        //اجرای واقعی کوئری، دریافت نتیجه
        var model = await data.Where(w => w.CardMaskNumber.Contains(search) || w.TerminalID.Contains(search)
                                                         || w.AdmissionId.ToString().Contains(search) || w.NationalCode.Contains(search)
                                                         || w.Amount.Contains(search) || w.RRN.Contains(search)).ToListAsync();

        // A limit of 0 returns every row. Otherwise, offset 20 with limit 10 returns rows 21 to 30
        // of the loaded list.
        if (limit == 0)
            limit = total;
        //ایجاد آبجکت خروجی
        response = model.Skip(offset).Take(limit).ToList();

        // When a search is active, the total becomes the matched count, so the pager reflects the
        // search.
        if (search != "")
             total = model.Count();
        // The rows are the payment's own fields: the entity itself can't be serialized (its
        // Admission and Cash reach types with clashing JSON names).
        return Json(new
        {
            total = total,
            rows = response.Select(s => new { s.Id, s.AdmissionId, s.NationalCode, s.TerminalID, s.TransactionType, s.Amount, s.RRN, s.TraceNumber, s.ResNum, s.CardMaskNumber, s.ResponseCode, s.ResponseDescription, s.State, s.StateDescription, s.CreateOn, s.CashId, s.LocationId })
        });
    }
    private async Task<List<Entities.Person.PersonFullName>?> AdmissionUsers(int? locationId)
    {
        int plid = GetParentLocationIdFromSession();
        // Lists each distinct inserter id and full name from admissions under the session's parent
        // location. A null locationId accepts any positive LocationID.
        var userAdmission = await _Context.Admissions.Include(i => i.Locations).Where(w => w.Locations.ParentLocationID == plid).Where(w => locationId != null ? w.LocationID == locationId : w.LocationID > 0).Include(i => i.InserterUser)
                                                                       .Select(s => new Entities.Person.PersonFullName()
                                                                       {
                                                                           PersonId = s.InsertedBy,
                                                                           FullName = s.InserterUser.FirstName + " " + s.InserterUser.LastName
                                                                       }).Distinct().ToListAsync();
        return userAdmission;
    }

}

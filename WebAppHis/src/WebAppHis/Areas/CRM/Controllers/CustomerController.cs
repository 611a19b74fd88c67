/*
 * Lists, creates and edits customer SMS campaigns, each scoped to the parent location id held in
 * the session. The Index page hands the table its area, controller and location settings. GetData
 * pages the campaigns and GetDataList pages their recipient rows; both send back a total with the
 * rows for the table's paging. Render builds the create or edit form. CreateOrUpdate saves it, and
 * on create CreatePatientList picks the recipients from admissions in the chosen date range and
 * locations.
 */
using System.ComponentModel;
using Common.Utilities;
using Entities.BaseEntities;
using Entities.CRM;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using ViewModels.Crm;
using ViewModels.Location;
using ViewModels.ReportRequiermentsViewModels;
using Data;

namespace WebAppHis.Areas.CRM.Controllers;

[Area("CRM")]
[DisplayName("روابط عمومی|پیامک به مراجعین")]
public class CustomerController : BaseCrmController
{
    /// <summary>
    /// The same context instance is also passed to the base controller, so this class and the base
    /// share one unit of work per request.
    /// </summary>
    private readonly PortalDbContext _context;
    private readonly ILocationsRepository _locations;
    
    public CustomerController(IApplicationUserManager userManager, PortalDbContext context, ILocationsRepository locations) : base(userManager, context)
    {
        _context = context;
        _locations = locations;
    }

    [HttpGet]
    [DisplayName("مشاهده")]
    [Authorize(Policy = "DynamicPermission")]
    public IActionResult Index()
    {
        // The route values name this area and controller, so the table view can build its URLs
        // back to this controller.
        string area = ControllerContext.RouteData.Values["area"]?.ToString();
        string action = ControllerContext.RouteData.Values["action"]?.ToString();
        string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
        ViewBag.AreaName = area;
        ViewBag.ControllerName = controllerName;

        int plid = GetParentLocationIdFromSession();
        string plname = GetParentLocationNameFromSession();
        // The table heading comes from the CrmSMS class description, and plid ties the table
        // settings to the session's parent location.
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controllerName, EnumExtensions.GetClassDescription(typeof(CrmSMS)), plid, "", "", "_Table", "");

        return View("IndexPublic1");
    }

    [HttpGet]
    public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
    {
        search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
        var plid = GetParentLocationIdFromSession();
        // Filters are applied before ordering and paging, so offset 20 with limit 10 returns the
        // 21st to 30th newest campaigns of this location whose title or content contains the
        // search text.
        var model =  _context.CrmSMS.Include(i => i.Locations).ThenInclude(t => t.locations).Where(w => w.LocationId == plid)
            .Where(w=> w.ContactType == CrmSMSContactType.Customer).Where(w => w.Title.Contains(search) || w.Content.Contains(search)).OrderByDescending(o => o.InsertDate).Skip(offset).Take(limit)
            .Select(s => new CrmSMSViewmodel()
            {
                Id = s.Id,
                Title = s.Title,
                Content = s.Content,
                ContactTypeId = (int)s.ContactType,
                ContactTypeName = EnumExtensions.GetEnumDisplayName((Enum)s.ContactType),
                PersianInsertDate = DateTimeExtensions.ConvertMiladiToShamsi(s.InsertDate,""),
                PersianSentDate = DateTimeExtensions.ConvertMiladiToShamsi(s.SendDate,""),
                PersianFromDate = DateTimeExtensions.ConvertMiladiToShamsi(s.FromDate,""),
                PersianToDate = DateTimeExtensions.ConvertMiladiToShamsi(s.ToDate,""),
                ParentLocationName = s.Locations.LocationName,
                SubLocationName = s.SubLocationsName,
            });
        // The count repeats the filters without Skip and Take, so the table can work out the
        // number of pages from the full matching set.
        var total = await _context.CrmSMS.Where(w => w.LocationId == plid).Where(w => w.ContactType == CrmSMSContactType.Customer).CountAsync(w => w.Title.Contains(search) || w.Content.Contains(search));
        var list = await model.ToListAsync();
        if (!list.Any()) return Json("");
        if (string.IsNullOrWhiteSpace(search)) search = "";
        if (limit == 0) limit = total;
        foreach (var app in list)
        {
            app.Row = ++app.Row;
        }
        return Json(new { total, rows = list });
    }
    
    // The list's create button calls Render/{locationId}: the campaign's id is read from the query only (?id=, the edit button)
    public async Task<IActionResult> Render([FromQuery] int id)
    {
        var plid = GetParentLocationIdFromSession();
        var location = await GetHasAccessParentLocations(plid);
        if (!location.Any()) return null;
        
        var vm = new CrmSMSCEViewmodel()
        {
            LocationsList = new TreeViewmodel<int>(await _locations.GetAllLocationsAsync(location),null)
        };
        // An id of 0 means a new campaign, and the form opens on the session's parent location
        // with the location tree to pick from.
        if (id == 0)
        {
            vm.ParentLocationId = plid;
            return PartialView("_Render",vm);
        }
        // The id is matched together with the session location, so a campaign belonging to another
        // parent location is not found and the read error is shown.
        var model = await _context.CrmSMS.Include(i => i.Locations).FirstOrDefaultAsync(w => w.Id == id && w.LocationId == plid);
        if (model == null)
        {
            ModelState.AddModelError("", "خطا در خواندن داده ها");
            return PartialView("_Render", vm);
        }
        // Only Draft campaigns can be edited; any other status returns the edit view with an error
        // message.
        if (model.StatusType != CrmStatusType.Draft)
        {
            ModelState.AddModelError("", "ویرایش تنها در حالت پیش نویس مجاز است");
            return PartialView("_Edit", vm);
        }
        // The edit model carries only id, title, content and location; dates and sub-locations are
        // left out because the update path does not change them.
        vm = new CrmSMSCEViewmodel()
        {
            Id = model.Id,
            Title = model.Title,
            Content =model.Content,
            ParentLocationId = plid,
            ParentLocationName = model.Locations.LocationName
        };
        return PartialView("_Edit", vm);

    }
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdate(CrmSMSCEViewmodel vm)
    {

        // The location tree is not posted back with the form, so it is rebuilt before the form is
        // shown again with its validation errors.
        if (!ModelState.IsValid)
        {
            var plid = GetParentLocationIdFromSession();
            var location = await GetHasAccessParentLocations(plid);
            if (!location.Any()) return null;
            vm.LocationsList = new TreeViewmodel<int>(await _locations.GetAllLocationsAsync(location), null);
            return PartialView("_Render", vm);
        }
        if (vm.Id == 0)
        {
            // The names of the picked sub-locations are stored as one comma-joined string. For
            // example, ids [3,5] become "A,B" when those locations are named A and B.
            var subLocation = await _context.Locations.Where(w=>vm.LocationIds.Contains(w.Id)).Select(s=>s.LocationName).ToListAsync();

            var patients = await CreatePatientList(vm.PersianFromDate, vm.PersianToDate,vm.LocationIds);
            var newEntity = new CrmSMS()
            {
                Title = vm.Title,
                Content = vm.Content,
                FromDate = vm.PersianFromDate.ConvertShamsiToMiladi(),
                ToDate = vm.PersianToDate.ConvertShamsiToMiladi(),
                CrmCustomers = patients,
                LocationId = GetParentLocationIdFromSession(),
                SubLocationsName =  string.Join(",",subLocation)
                
            }; 
            // The recipient rows are saved in the same call as the campaign through the
            // CrmCustomers collection.
            await  _context.AddAsync(newEntity);
            await _context.SaveChangesAsync();
            return PartialView("_Render", vm);
        }

        var parentLocationId = GetParentLocationIdFromSession();
        var model = await _context.CrmSMS.FirstOrDefaultAsync(w => w.Id == vm.Id && w.LocationId == parentLocationId);
        if (model == null)
        {
            ModelState.AddModelError("", "خطا در خواندن داده ها");
            return PartialView("_Edit", vm);
        }

        // The Draft check is repeated on save because the campaign's status could change after the
        // form was opened.
        if (model.StatusType != CrmStatusType.Draft)
        {
            ModelState.AddModelError("", "ویرایش فقط در وضعیت پیش نویس قابل انجام است.");
            return PartialView("_Edit", vm);
        }

        // Only the title and content are copied; the date range, recipients and locations stay as
        // they were on create.
        model.Title = vm.Title;
        model.Content = vm.Content;
        
        await _context.UpdateAsync(model);
        return PartialView("_Edit", vm);

    }

    private async Task<List<CrmCustomer>> CreatePatientList(string persianFromDate, string persianToDate,int[] locationIds)
    {
        var fromDate = persianFromDate.ConvertShamsiToMiladi();
        var toDate = persianToDate.ConvertShamsiToMiladi(); 
        // Both date bounds are inclusive. Distinct works on PatientId alone, so a patient with
        // three admissions in the range and locations becomes one recipient.
        var servicesInLoaction = _context.Admissions.Where(w => locationIds.Contains(w.LocationID)
                                                                               && w.VisitDate >= fromDate
                                                                               && w.VisitDate <= toDate)
            .Select(s => new CrmCustomer {PatientId = s.PatientID}).Distinct().ToListAsync();
        var result = await servicesInLoaction;
        return result;
    }
    

    [HttpGet]
    public async Task<JsonResult> GetDataList(string search, string order, int offset, int limit, string sort)
    {
        search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
        var plid = GetParentLocationIdFromSession();
        // Recipients are scoped through their campaign's location, and the search text is matched
        // against the patient's phone number, national code or last name.
        var model = _context.CrmCustomers.Include(i=>i.CrmSMS).Where(w=>w.CrmSMS.LocationId == plid).Where(w=> w.Patient.PhoneNumber.Contains(search) || w.Patient.NationalCode.Contains(search) || w.Patient.LastName.Contains(search)).OrderByDescending(o => o.InsertDate).Skip(offset).Take(limit);
        // The count uses the same location and search filters without paging, to give the table
        // its total.
        var total = await _context.CrmCustomers.Where(w => w.CrmSMS.LocationId == plid).CountAsync(w => w.Patient.PhoneNumber.Contains(search) || w.Patient.NationalCode.Contains(search) || w.Patient.LastName.Contains(search));
        // the row's own columns
        var list = await model.Select(s => new { s.Id, s.CrmSMSId, s.PatientId, s.SubLocationId, s.IsSent, s.IsDelivered, s.DeliveryDateTime }).ToListAsync();
        if (string.IsNullOrWhiteSpace(search)) search = "";
        if (limit == 0) limit = total;
        return Json(new { total, rows = list });
    }
}

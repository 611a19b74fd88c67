/*
 * Admin MVC controller that lists, creates and edits cash payment devices belonging to one
 * location, using the PortalDbContext it shares with its base controller. Index checks that the
 * location exists and fills view data, including a table descriptor, for the "IndexPublic1" view.
 * GetData returns one page of that location's devices as JSON with a total count, building the
 * page through GetPaginateDataAsync. Render returns the "_Render" partial for a new or existing
 * device, and CreateOrUpdate receives that form back and either inserts or updates the entity.
 */
using System.ComponentModel;
using Common.Attributes;
using Common.Utilities;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using ViewModels.HIS;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.Admin.Controllers;

[Area("Admin")]
[DisplayName("مدیریت سامانه| دستگاههای پرداخت")]
public class PaymentDevicesController : BaseAdminController
{
    private readonly Data.PortalDbContext _context;

    public PaymentDevicesController(
        Data.PortalDbContext context,
        IApplicationUserManager userManager)
        : base(userManager, context)
    {
        _context = context;
        _context.CheckArgumentIsNull(nameof(_context));
    }

    [HttpGet]
    [DisplayName("مشاهده")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Index(int id)
    {
        // Id 0 means no location was chosen, so this returns 404 without querying the database.
        if (id == 0)
            return NotFound();

        var model = await _context.Locations.FindAsync(id);
        if (model == null)
            return NotFound();
        // A location with a parent is not a center; the view still renders, but with an alert
        // message.
        if (model.ParentLocationID != null)
            ViewBag.Alert = "در حال حاضر این ویژگی فقط برای مراکز قابل انجام است.";
        ViewBag.LocationName = model.LocationName;
        ViewBag.locationId = model.Id;
        ViewBag.ID = id;
        var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
        // The table descriptor is built from the current route's area and controller, the location
        // id and the "_Table" partial name.
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName,controllerName, typeof(AmputationLevel).GetClassDescription(), id,"","", "_Table", "");
        return View("IndexPublic1");
    }

    public async Task<IActionResult> GetData(int offset, int limit, string sort, string searchText, int LocationId)
    {
        if (LocationId == 0)
            return NotFound();
        // This is the unfiltered count for the location; it is replaced further down whenever
        // search text is given.
        var total = await _context.CashPaymentDevices.Where(w=>w.LocationId==LocationId).CountAsync();
        // Null or empty search text becomes "", so the Contains filters in the paging query match
        // every row.
        if (!searchText.HasValue())
            searchText = "";
        // A limit of 0 means all rows: with 37 devices, Take(37) returns the whole list instead of
        // nothing.
        if (limit == 0)
            limit = total;
        var data = await GetPaginateDataAsync(offset, limit, sort, searchText,LocationId);
        // The count is repeated with the same filters as the page query, so the pager's total
        // matches the filtered rows.
        if (searchText != "")
            total = await _context.CashPaymentDevices
                .Where(w => w.LocationId == LocationId)
                .Where(w => w.TerminalId.Contains(searchText) || w.IPAddress.Contains(searchText))
                .CountAsync();

        return Json(new
        {
            total,
            rows = data
        });
    }

    /// <summary>
    /// Filters by location and by search text in TerminalId or IPAddress, orders by TerminalId,
    /// then pages with Skip/Take and projects into view models. The caller passes "" rather than
    /// null, so Contains has a value to match.
    /// </summary>
    private async Task<List<PaymentDeviceViewmodel>> GetPaginateDataAsync(int offset, int limit, string orderBy,
        string? searchText, int LocationId)
    {
        var data = await _context.CashPaymentDevices
            .Where(l => l.LocationId == LocationId)
            .Include(i => i.Locations)
            .Where(w => w.TerminalId.Contains(searchText) || w.IPAddress.Contains(searchText))
            .OrderBy(o => o.TerminalId)
            .Skip(offset)
            .Take(limit)
            .Select(s => new PaymentDeviceViewmodel
            {
                LocationId = s.LocationId,
                CashPaymentDeviceType = s.CashPaymentDeviceType,
                DeviceTypeName = EnumExtensions.GetEnumDisplayName(s.CashPaymentDeviceType),
                Description = s.Description,
                TerminalId = s.TerminalId,
                IPAddress = s.IPAddress,
                Id = s.Id,
                IsActive = s.IsActive,
                LocationName = s.Locations.LocationName,
                PSPName = s.PSPType.GetEnumDisplayName(),
                PSPType = s.PSPType,
                Title = s.Title
            })
            .ToListAsync();
        // Row numbers continue from the offset: offset 20 with 10 rows numbers them 21 to 30.
        var i = offset;
        foreach (var t in data)
        {
            i++;
            t.Row = i;
        }


        return data;
    }

    [HttpGet]
    [AjaxOnly]
    [DisplayName("درج و ویرایش")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Render(int id, int locationId)
    {
        var vm = new PaymentDeviceViewmodel();
        // Id 0 opens an empty form preset to the given location; any other id loads that device
        // together with its location to show the location name.
        if (id != 0)
        {
            var model = await _context.CashPaymentDevices.Where(w => w.Id == id).Include(l => l.Locations)
                .FirstOrDefaultAsync();
            // If the device is missing, the error is recorded and the empty view model is still
            // rendered.
            if (model == null)
                ModelState.AddModelError(string.Empty, "اطلاعات یافت نشد");
            else
            {
                vm = new PaymentDeviceViewmodel
                {
                    LocationName = model.Locations.LocationName,
                    Title = model.Title,
                    PSPName = model.PSPType.GetEnumDisplayName(),
                    PSPType = model.PSPType,
                    CashPaymentDeviceType = model.CashPaymentDeviceType,
                    DeviceTypeName = model.CashPaymentDeviceType.GetEnumDisplayName(),
                    Description = model.Description,
                    IPAddress = model.IPAddress,
                    IsActive = model.IsActive,
                    LocationId = model.LocationId,
                    Id = model.Id,
                    SubNetMask = model.SubNetMask,
                    TerminalId = model.TerminalId
                };
            }
        }
        else
        {
            vm = new PaymentDeviceViewmodel
            {
                LocationId = locationId
            };
        }

        return PartialView("_Render", vm);
    }

    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateOrUpdate(PaymentDeviceViewmodel vm)
    {
        // Invalid input skips all database work, and the same partial is returned with the posted
        // values and validation errors.
        if (ModelState.IsValid)
        {
            // A positive Id means update; otherwise a new device is inserted.
            if (vm.Id > 0)
            {
                var model = await _context.CashPaymentDevices.FindAsync(vm.Id);
                try
                {
                    if (model == null)
                        ModelState.AddModelError(string.Empty, "اطلاعات مورد نظر یافت نشد");
                    else
                    {
                        // Only these fields are copied onto the tracked entity, so the update
                        // never changes LocationId.
                        model.Title=vm.Title;
                        model.TerminalId=vm.TerminalId;
                        model.IPAddress=vm.IPAddress;
                        model.SubNetMask=vm.SubNetMask;
                        model.CashPaymentDeviceType=vm.CashPaymentDeviceType;
                        model.PSPType=vm.PSPType;
                        model.IsActive=vm.IsActive;
                        model.Description=vm.Description;
                        // The concurrency exception handled below is the one expected from this
                        // call.
                        await _context.UpdateAsync(model);
                        TempData["notification"] = EditSuccess;
                    }
                }
                catch (DbUpdateConcurrencyException ex)
                {
                    // Get failed validation state metadata
                    var entry = ex.Entries.Single();

                    // GetDatabaseValuesAsync gives null when the row no longer exists, which
                    // separates a deleted record from one changed by another user.
                    var datavalue =
                        await entry
                            .GetDatabaseValuesAsync(); // retrieve the current entity's values from the database
                    // if the entity was deleted
                    if (datavalue == null)
                    {
                        var message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                        ModelState.AddModelError(string.Empty, message);
                        TempData["notification"] = message;
                    }
                    else
                    {
                        var message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                        ModelState.AddModelError(string.Empty, message);
                        model.RowVersion = model.RowVersion;
                        // Removing RowVersion from ModelState makes the re-rendered form take that
                        // value from the model instead of the posted form.
                        ModelState.Remove("RowVersion");
                    }
                }
            }
            else
            {
                // IsActive is not copied on insert, so new devices start with the entity's default
                // value.
                var cpd = new Entities.HIS.CashPaymentDevice
                {
                    LocationId = vm.LocationId,
                    Title = vm.Title,
                    TerminalId = vm.TerminalId,
                    IPAddress = vm.IPAddress,
                    SubNetMask = vm.SubNetMask,
                    Description = vm.Description,
                    CashPaymentDeviceType = vm.CashPaymentDeviceType,
                    PSPType = vm.PSPType
                };
                await _context.AddAsync(cpd);
                // Errors during this save are not caught here.
                await _context.SaveChangesAsync();
                TempData["notification"] = InsertSuccess;
            }
        }

        // Every outcome returns the same partial; success is reported through
        // TempData["notification"] and failures through ModelState errors.
        return PartialView("_Render", vm);
    }
}

/*
 * Manages which users are assigned as drivers of which cars, limited to the parent location read
 * by GetParentLocationIdFromSession. Index renders a shared list view and passes it table
 * metadata, and GetData returns one page of assignments as JSON with a total and numbered rows.
 * Render builds the add or edit partial, filling the car and user dropdowns in ViewBag.
 * CreateOrUpdate takes the posted form and either inserts a record, updates one, or rebuilds the
 * dropdowns and returns the form with its errors. Cars are filtered by LocationId, while
 * assignments and users are filtered through the user's ParentLocationId.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using WebAppHis.Controllers;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.Person;
using ViewModels.ReportRequiermentsViewModels;
using Service.Contracts;
using Data;
using Common.Utilities;
using System.ComponentModel;

namespace WebAppHis.Areas.HISAdmin.Controllers;

[Area("HISAdmin")]
[DisplayName("تنظیمات HIS|تعریف راننده")]
[Description("اطلاعات پایه")]
public class CarDriverController : BaseController
{
    private readonly PortalDbContext _context;
    private readonly IApplicationUserManager _userManager;
    private readonly ILogger<CarDriverController> _logger;

    public CarDriverController(IApplicationUserManager userManager, PortalDbContext context,
        ILogger<CarDriverController> logger) : base(userManager, context)
    {
        // Each dependency is stored before CheckArgumentIsNull is called on its field.
        _context = context;
        _context.CheckArgumentIsNull(nameof(_context));
        _logger = logger;
        _logger.CheckArgumentIsNull(nameof(_logger));
        _userManager = userManager;
        _userManager.CheckArgumentIsNull(nameof(_userManager));
    }

    #region Index : اندکس

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize("DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            var plid = GetParentLocationIdFromSession();
            // A parent location id of 0 sends the user to the SignIn action in the Admin area
            // instead of showing the list.
            if (plid == 0) return RedirectToAction("SignIn", "User", new { area = "Admin" });

            string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();
            string tableName = typeof(CarDriver).GetClassDescription();
            ViewBag.AreaName = areaName;
            ViewBag.ControllerName = controllerName;
            ViewBag.TableName = tableName;
            ViewBag.TableIndex = "_Table";
            // The table's display name comes from the CarDriver class description, and "_Table"
            // names the table partial used by the IndexPublic1 view.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName,
                typeof(CarDriver).GetClassDescription(), plid, "", "", "_Table", "");
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
        {
            // An empty or whitespace search becomes "", which switches the filter below to w.Id >
            // 0 and so matches every record in the location.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            // The count uses the same location and search filters as the page query, so the total
            // covers all matching rows, not only the page returned.
            var totalCount = await _context.CarDrivers.Include(i => i.Car)
                .Include(i => i.User).Where(w=>w.User.ParentLocationId == GetParentLocationIdFromSession())
                .Where(w => search != "" ? w.Car.Name.Contains(search) || w.User.LastName.Contains(search) : w.Id > 0)
                .CountAsync();
            // With a limit of 0 the whole result comes back in one page, because Take then gets
            // the full count.
            if (limit == 0) limit = totalCount;
            List<CarDriverViewmodel> list = await _context.CarDrivers.Include(i => i.Car).ThenInclude(t => t.CarType)
                .Include(i => i.User).Where(w => w.User.ParentLocationId == GetParentLocationIdFromSession())
                .Where(w => search != "" ? w.Car.Name.Contains(search) || w.User.LastName.Contains(search) : w.Id > 0)
                .Select(s => new CarDriverViewmodel
                {
                    Id = s.Id,
                    IsActive = s.IsActive,
                    Description = s.Description,
                    CarName = s.Car.Name,
                    Plaque = s.Car.Plaque,
                    PersonName = s.User.FirstName + " - " + s.User.LastName
                })
                .Skip(offset).Take(limit).ToListAsync();
            // When a search is active, the total is raised to at least the number of rows actually
            // returned.
            if (search != "")
                totalCount = Math.Max(totalCount, list.Count());
            // Row numbers continue from the offset, so offset 20 with limit 10 numbers the rows 21
            // to 30.
            foreach (var item in list)
                item.Row = ++offset;
            return Json(new { total = totalCount, rows = list });
        }

        #endregion

        #region Render : صفحه ویرایش

        [HttpGet]
        [DisplayName("افزودن / ویرایش")]
        [Authorize("DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            // An id of 0 means a new assignment. In that case the car list leaves out every car
            // that already has an active assignment.
            if (id == 0)
            {
                var plid = GetParentLocationIdFromSession();
                // This query gathers CarIds from active assignments without any location filter.
                // The location limit is applied afterwards, to the Cars query.
                List<int> existCars = await _context.CarDrivers.Where(w => w.IsActive).Select(s => s.CarId).ToListAsync();
                ViewBag.CarId = new SelectList(await _context.Cars
                    .Where(w => w.LocationId == plid)
                    .Where(w => w.IsActive)
                    .Where(w => !existCars.Contains(w.Id))
                    .Select(s => new { Id = s.Id , Name = s.Name + " : " + s.Plaque })
                    .ToListAsync(), "Id", "Name");

                // Driver candidates come from LocationsProviderUsers whose location's parent is
                // plid, restricted to active users. They are shown as "LastName - FirstName" and
                // sorted by that text.
                ViewBag.UserId = new SelectList(await _context.LocationsProviderUsers
                        .Include(i => i.Locations)
                        .Where(w => w.Locations.ParentLocationID == plid)
                        .Include(i => i.User)
                        .Where(w=>w.User.IsActive)
                        .Select(s =>
                            new PersonFullName() { PersonId = s.UserID, FullName = s.User.LastName + " - "+s.User.FirstName })
                        .OrderBy(o => o.FullName)
                        .ToListAsync(),
                    "PersonId", "FullName");
                return PartialView("_Render", new CarDriverCreateOrEdit());
            }
            // An existing record is found only if its user belongs to the current parent location,
            // so an id from another location falls through to the error below.
            var data = await _context.CarDrivers
                .FirstOrDefaultAsync(w => w.Id == id && w.User.ParentLocationId == GetParentLocationIdFromSession());
            if (data is not null)
            {
                CarDriverCreateOrEdit vm = new()
                    { Id = data.Id, IsActive = data.IsActive, Description = data.Description,UserId = data.UserId,CarId = data.CarId};
                var plid = GetParentLocationIdFromSession();
                // In edit mode, every active car in the location is listed, including cars already
                // assigned, and the stored car is preselected.
                ViewBag.CarId = new SelectList(await _context.Cars
                    .Where(w => w.LocationId == plid)
                    .Where(w => w.IsActive)
                    .Select(s => new { Id = s.Id, Name = s.Name + " : " + s.Plaque })
                    .ToListAsync(), "Id", "Name",data.CarId);

                // Users for editing come straight from Users in the parent location, shown as
                // "FirstName - LastName" without sorting, with the stored user preselected.
                ViewBag.UserId = new SelectList(await _context.Users
                        .Where(w => w.ParentLocationId == plid)
                        .Where(w=>w.IsActive)
                        .Select(s => new PersonFullName()
                            { PersonId = s.Id, FullName =  s.FirstName + " - " + s.LastName })
                        .ToListAsync(),
                    "PersonId", "FullName", data.UserId);
                return PartialView("_Render", vm);
            }

            // A missing or out-of-location id returns the partial with a model error and no view
            // model.
            ModelState.AddModelError("", "داده ها معتبر نیستند");
            return PartialView("_Render");
        }

        #endregion

        #region CreateOrUpdate ایجاد یا ویرایش

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(CarDriverCreateOrEdit vm)
        {
            var plid = GetParentLocationIdFromSession();
            // Only new records go through this check, which confirms that the chosen car and user
            // both belong to the current parent location before anything is inserted.
            if (ModelState.IsValid && vm.Id == 0)
            {
                bool carInLocation = await _context.Cars
                    .AnyAsync(w => w.Id == vm.CarId && w.LocationId == plid);
                bool userInLocation = await _context.LocationsProviderUsers
                    .AnyAsync(w => w.UserID == vm.UserId && w.Locations.ParentLocationID == plid);
                if (!carInLocation || !userInLocation)
                    ModelState.AddModelError("", "داده ها معتبر نیستند");
            }
            if (ModelState.IsValid)
            {
                try
                {
                    if (vm.Id == 0)
                    {
                        // IsActive is not set here, so a new record gets whatever default
                        // CarDriver gives it.
                        CarDriver carDriver = new()
                        {
                          CarId = vm.CarId,Description = vm.Description,UserId = vm.UserId
                        };
                        await _context.AddAsync(carDriver);
                        await _context.SaveChangesAsync();
                    }
                    else
                    {
                        // An update is limited to the current parent location, and an unmatched id
                        // returns NotFound.
                        CarDriver? data = await _context.CarDrivers
                            .FirstOrDefaultAsync(w => w.Id == vm.Id && w.User.ParentLocationId == plid);
                        if (data is null)
                            return NotFound();
                        // Only IsActive and Description are copied on update. The posted CarId and
                        // UserId are ignored for existing records.
                        data.IsActive = vm.IsActive;
                        data.Description = vm.Description;
                        await _context.UpdateAsync(data);
                    }
                }
                catch (Exception msg)
                {
                    // The error is logged together with the controller and action names, then
                    // rethrown, so the failure still reaches the caller.
                    _logger.LogError(msg.Message, " ذخیره سازی انجام نشد" + this.ControllerContext.RouteData.Values["controller"]?.ToString() + " : " +
                                                  this.ControllerContext.RouteData.Values["action"]?.ToString());
                    throw;
                }
            }
            else
            {
                // This rebuilds the dropdowns the same way as the create path in Render, but keeps
                // the posted CarId selected so the form can be shown again with its validation
                // errors.
                List<int> existCars = await _context.CarDrivers.Where(w => w.IsActive).Select(s => s.CarId).ToListAsync();
                ViewBag.CarId = new SelectList(await _context.Cars
                    .Where(w => w.LocationId == plid)
                    .Where(w => w.IsActive)
                    .Where(w => !existCars.Contains(w.Id))
                    .Select(s => new { Id = s.Id , Name = s.Name + " : " + s.Plaque })
                    .ToListAsync(), "Id", "Name",vm.CarId);
                ViewBag.UserId = new SelectList(await _context.LocationsProviderUsers
                        .Include(i => i.Locations)
                        .Where(w => w.Locations.ParentLocationID == plid)
                        .Include(i => i.User)
                        .Where(w=>w.User.IsActive)
                        .Select(s =>
                            new PersonFullName() { PersonId = s.UserID, FullName = s.User.LastName + " - "+s.User.FirstName })
                        .OrderBy(o => o.FullName)
                        .ToListAsync(),
                    "PersonId", "FullName");
                return PartialView("_Render", vm);
            }

            // After a successful save, the same partial is returned with the posted view model.
            return PartialView("_Render", vm);
        }

        #endregion
}

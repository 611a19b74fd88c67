/*
 * Serves admin screens for listing, adding and editing cars tied to the location id that the base
 * controller reads from the session. Index sets up a shared table page, and GetData returns paged
 * JSON of the form total plus rows. Render builds the add/edit form partial, and CreateOrUpdate
 * receives that form's post. Every Car query filters on LocationId equal to the session value, and
 * new cars are stamped with it. CarCreateOrEdit carries form values both ways, while CarViewmodel
 * shapes each table row.
 */
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System.ComponentModel;
using System.Text.Json.Serialization;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Controllers;

namespace WebAppHis.Areas.HISAdmin.Controllers
{
    [Area("HISAdmin")]
    [DisplayName("تنظیمات HIS|تعریف خودرو")]
    [Description("اطلاعات پایه")]
    public class CarController : BaseController
    {
        private readonly PortalDbContext _context;
        private readonly IApplicationUserManager _userManager;
        private readonly ILogger<CarController> _logger;

        /// <summary>
        /// Each dependency is stored and then passed to CheckArgumentIsNull; the user manager and
        /// context also go to the base controller.
        /// </summary>
        public CarController(IApplicationUserManager userManager, PortalDbContext context, ILogger<CarController> logger) : base(userManager,context)
        {
            _context = context; _context.CheckArgumentIsNull(nameof(_context));
            _logger = logger; _logger.CheckArgumentIsNull(nameof(_logger));
            _userManager = userManager; _userManager.CheckArgumentIsNull(nameof(_userManager));
        }
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // A value of 0 is treated as having no location in session, so the user is sent to
            // sign in instead of seeing the page.
            var plid = GetParentLocationIdFromSession();
            if (plid == 0)
                return RedirectToAction("SignIn", "User", new { area = "Admin" });

            // Route values and Car's class description go into ViewBag so the generic IndexPublic1
            // view can build its URLs and title without knowing this controller.
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            var tableName = typeof(Car).GetClassDescription();
            ViewBag.AreaName = areaName;
            ViewBag.ControllerName = controllerName;
            ViewBag.TableName = tableName;
            ViewBag.TableIndex = "_Table";
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName,controllerName, tableName,
                plid, "", "", "_Table", "");
            return View("IndexPublic1");
        }
        [HttpGet]
        public async Task<JsonResult> GetData(string? search, string order, int offset, int limit, string sort)
        {
            // Empty or whitespace-only input becomes "", which the filters below read as no name
            // filter.
            search  = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            // When search is "", the condition w.Id > 0 stands in for a name match, so all rows
            // with positive ids at this location are counted.
            var totalcount = await _context.Cars.Where(w => w.LocationId == GetParentLocationIdFromSession() &&
                       (search != "" ? w.Name.Contains(search) : w.Id > 0)).CountAsync();
            // A limit of 0 means return everything: with 35 matching cars, limit becomes 35.
            if (limit == 0)
                limit = totalcount;
            // This uses the same filter as the count so that total and rows agree; Skip and Take
            // then page the projected rows.
            var list = await _context.Cars.Include(i=>i.CarType).Where(w => w.LocationId == GetParentLocationIdFromSession() &&
              (search != "" ? w.Name.Contains(search) : w.Id > 0)).Select(s => new CarViewmodel
              {
                  Id = s.Id,
                  IsActive = s.IsActive,
                  Name = s.Name,
                  Description = s.Description,
                  Plaque = s.Plaque,
                  CarTypeName = s.CarType.Name
              }).Skip(offset).Take(limit).ToListAsync();



            // Row numbers continue from the page start: with offset 20, the rows get 21, 22 and so
            // on.
            foreach (var item in list)
                item.Row = ++offset;


            return Json(new { total = totalcount, rows = list });
        }

        [HttpGet]
        [DisplayName("افزودن / ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            // An id of 0 means a new car, so an empty form is returned with a dropdown of active
            // car types.
            if (id == 0)
            {
                ViewBag.CarTypeId = new SelectList(await _context.CarType.Where(w => w.IsActive).ToListAsync(), "Id", "Name");
                return PartialView("_Render", new CarCreateOrEdit());
            }

            var plid = GetParentLocationIdFromSession();
            // Matching on LocationId as well as Id keeps a car from another location from loading
            // even when its id is known.
            var model = await _context.Cars.FirstOrDefaultAsync(w => w.Id == id && w.LocationId == plid);

            if (model != null)
            {
                var vm = new CarCreateOrEdit
                {
                    Id = model.Id,
                    IsActive = model.IsActive,
                    Name = model.Name,
                    Description = model.Description,
                    Plaque = model.Plaque,
                    CarTypeId = model.CarTypeId
                };
                // The fourth argument preselects the car's current type in the dropdown.
                ViewBag.CarTypeId = new SelectList(await _context.CarType.Where(w => w.IsActive).ToListAsync(), "Id", "Name",model.CarTypeId);
                return PartialView("_Render", vm);
            }

            // When no car matches, the partial is returned with only this model-level error, with
            // no model and no dropdown list.
            ModelState.AddModelError("", "داده ها معتبر نیستند");

            return PartialView("_Render");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(CarCreateOrEdit vm)
        {
            // When validation fails, nothing is saved and the form is shown again with the posted
            // values.
            if (ModelState.IsValid)
            {
                var plid = GetParentLocationIdFromSession();

                try
                {
                    // An Id of 0 inserts a new car under the session location; any other Id
                    // updates an existing car.
                    if (vm.Id == 0)
                    {
                        var newEntity = new Car
                        {
                            Name = vm.Name,
                            Description = vm.Description,
                            Plaque = vm.Plaque,
                            CarTypeId = vm.CarTypeId,
                            LocationId = plid
                        };
                        await _context.AddAsync(newEntity);

                        await _context.SaveChangesAsync();
                    }
                    else
                    {
                        // Updates are limited to cars at the session location; any other id gets
                        // 404.
                        var model = await _context.Cars.FirstOrDefaultAsync(w => w.Id == vm.Id && w.LocationId == plid);
                        if (model == null)
                            return NotFound();
                        model.IsActive = vm.IsActive;
                        model.Name = vm.Name;
                        model.Description = vm.Description;
                        model.Plaque = vm.Plaque;
                        model.CarTypeId = vm.CarTypeId;



                        await _context.UpdateAsync(model);
                    }
                }
                catch (Exception e)
                {
                    var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
                    var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
                    // The error is logged with the controller and action names and then rethrown,
                    // so the request still fails.
                    _logger.LogError(e.Message, " ذخیره سازی انجام نشد" + controllerName + " : " + actionName);
                    throw;
                }
            }
            else
            {
                // The dropdown is rebuilt with the posted type selected, because ViewBag does not
                // carry over between requests.
                ViewBag.CarTypeId = new SelectList(await _context.CarType.Where(w => w.IsActive).ToListAsync(), "Id", "Name", vm.CarTypeId);
            }


            // A successful save and a failed validation both return the same partial with the
            // posted model.
            return PartialView("_Render", vm);
        }
    }
    /// <summary>
    /// Holds the form fields for both Render and CreateOrUpdate; Id 0 marks a new car.
    /// </summary>
    public class CarCreateOrEdit
    {

        public int Id { get; set; }
        [DisplayName("نام")]
        public string Name { get; set; }
        [DisplayName("پلاک")]
        public string Plaque { get; set; }
        [DisplayName("توضیحات")]
        public string Description { get; set; }
        [DisplayName("نوع")]
        public int CarTypeId { get; set; }
        [DisplayName("وضعیت")]
        public bool IsActive { get; set; }
    }
    /// <summary>
    /// A flat table row built by GetData, with the car type's name taken from the CarType
    /// navigation.
    /// </summary>
    public class CarViewmodel
    {

        [JsonPropertyName("Id")]
        public int Id { get; set; }
        /// <summary>
        /// Row is not stored on the car; GetData fills it with the row's position across all pages.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        [DisplayName("نام")]
        [JsonPropertyName("Name")]
        public string Name { get; set; }
        [DisplayName("پلاک")]
        [JsonPropertyName("Plaque")]
        public string Plaque { get; set; }
        [DisplayName("توضیحات")]
        [JsonPropertyName("Description")]
        public string Description { get; set; }
        [DisplayName("نوع")]
        [JsonPropertyName("CarTypeName")]
        public string CarTypeName { get; set; }
        [DisplayName("وضعیت")]
        public bool IsActive { get; set; }

    }


}

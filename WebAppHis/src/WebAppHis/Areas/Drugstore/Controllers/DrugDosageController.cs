/*
 * Serves a searchable, paged list of drug dosage types and a partial form for creating or editing
 * one entry, backed by PortalDbContext. Index places the table settings in ViewBag for a shared
 * list view, and GetData returns the rows for that list as JSON. Render fills the _Render partial
 * for an existing id, or returns it empty for id 0. CreateOrUpdate takes that form back and
 * inserts when Id is 0, otherwise it updates. Two view models carry the form fields and the grid
 * rows, and each sets its own JSON property names.
 */
using System;
using System.ComponentModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Common.Utilities;
using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Service.Contracts;
using ViewModels.ReportRequiermentsViewModels;
using Entities.Drugstores;

namespace WebAppHis.Areas.Drugstore.Controllers
{
    [DisplayName("مدیریت داروخانه|تعاریف نحوه مصرف / دوز دارویی")]
    [Area("Drugstore")]
    [Description("اطلاعات پایه")]
    public class DrugDosageController : BaseDrugController
    {
        private readonly PortalDbContext _context;
        private readonly IApplicationUserManager _userManager;
        private readonly ILogger<DrugDosageController> _logger;

        public DrugDosageController(IApplicationUserManager userManager, PortalDbContext context, ILogger<DrugDosageController> logger) : base(userManager,
            context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));

            _logger = logger;
            _logger.CheckArgumentIsNull(nameof(_logger));

            _userManager = userManager;
            _userManager.CheckArgumentIsNull(nameof(_userManager));
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // A location id of 0 from the session counts as no signed-in location, so the user is
            // sent to the Admin sign-in page instead of the list.
            var plid = GetParentLocationIdFromSession();
            if (plid == 0)
                return RedirectToAction("SignIn", "User", new { area = "Admin" });

            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // The table name comes from the entity's class description rather than from a literal.
            string tableName = typeof(DrugDosageType).GetClassDescription();

            ViewBag.AreaName = areaName;
            ViewBag.ControllerName = controllerName;
            ViewBag.TableName = tableName;
            ViewBag.TableIndex = "_Table";

            // Area, controller, table name and location id reach the shared view through this
            // model, since the view has no controller-specific knowledge.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, tableName, plid, "", "", "_Table","");

            // A generic view is used here, so everything it needs must be set in ViewBag above.
            return View("IndexPublic1");
        }


        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order,
            int offset, int limit, string sort)
        {
            // Blank or whitespace search becomes an empty string, which the filters below read as
            // no search at all.
            search = (string.IsNullOrWhiteSpace(search) ? "" : search.CleanString());

            // With no search the filter falls back to Id > 0. The count repeats the list's
            // predicate and runs before paging, so the grid gets the full total.
            var totalcount = await _context.DrugDosageType.
                Where(w => search != "" ? w.Name.Contains(search) : w.Id > 0)
                .CountAsync();
            // A limit of 0 means all matching rows: with a total of 37 and a limit of 0, Take(37)
            // is used.
            if (limit == 0) limit = totalcount;

            var list = await _context.DrugDosageType
                .Where(w => search != "" ? w.Name.Contains(search) : w.Id > 0)
                .Select(s => new DrugDosageViewmodel()
                {
                    Id = s.Id,
                    IsActive = s.IsActive,
                    Name = s.Name,
                    Description = s.Description,
                })
                .Skip(offset)
                .Take(limit)
                .ToListAsync();

            // Row numbers continue from the offset: an offset of 20 with ten rows numbers them 21
            // to 30.
            foreach (var item in list)
                item.Row = ++offset;

            // The grid reads the total and rows keys of this object.
            return Json(new { total = totalcount, rows = list });
        }
        
        [HttpGet]
        [DisplayName("افزودن / ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            // Id 0 means a new entry, so an empty form is returned without touching the database.
            if (id == 0)
            {
                DrugDosageCreateOrEditViewmodel vmnew = new DrugDosageCreateOrEditViewmodel()
                {

                };
                return PartialView("_Render", vmnew);
            }
            var model = await _context.DrugDosageType.Where(w => w.Id == id).
                Select(s => new DrugDosageCreateOrEditViewmodel()
                {
                    Id = s.Id,
                    IsActive = s.IsActive,
                    Name = s.Name,
                    Description = s.Description,
                    
                })
                .FirstOrDefaultAsync();
            if (model != null)
            {
                return PartialView("_Render", model);
            }
            // An id with no matching row yields an empty form plus a model-level error, not a
            // not-found result.
            ModelState.AddModelError("", "خطا در خواندن داده ها");
            return PartialView("_Render", new DrugDosageCreateOrEditViewmodel());
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(DrugDosageCreateOrEditViewmodel vm)
        {
            if (ModelState.IsValid)
            {
                var plid = GetParentLocationIdFromSession();
                try
                {
                    // Id 0 marks an insert, and any other id updates the existing row.
                    if (vm.Id == 0)
                    {
                        DrugDosageType newEntity = new DrugDosageType
                        {
                            Id = vm.Id,
                            Name = vm.Name,
                            Description = vm.Description,
                        };
                        await _context.AddAsync(newEntity);
                        await _context.SaveChangesAsync();
                    }
                    else
                    {

                        // Existing rows are loaded by primary key, and an id that is no longer
                        // present returns 404 instead of the form.
                        var model = await _context.DrugDosageType.FindAsync(vm.Id);
                        if (model == null) return NotFound();

                        model.IsActive = vm.IsActive;
                        model.Name = vm.Name;
                        model.Description = vm.Description;
                        await _context.UpdateAsync(model);
                    }
                }
                catch (Exception e)
                {
                    // The log message takes the controller and action names from the route. The
                    // exception is then rethrown, so the caller sees the error instead of the
                    // form.
                    string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
                    string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
                    _logger.LogError(e.Message,
                        $" ذخیره سازی انجام نشد" + controllerName + " : " + actionName);
                    throw;
                }
            }

            // Whether or not the post was valid, the posted model goes back to the same partial,
            // so validation errors appear in the form.
            return PartialView("_Render", vm);
        }
    }

    /// <summary>
    /// Form model shared by Render and CreateOrUpdate, where Id 0 stands for a new entry.
    /// </summary>
    public class DrugDosageCreateOrEditViewmodel
    {
        public int Id { get; set; }

        [DisplayName("نام")]
        [JsonPropertyName("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Validation on post limits Description to 500 characters.
        /// </summary>
        [MaxLength(500)]
        [Display(Name = "توضیحات : ")]
        [JsonPropertyName("توضیحات")]
        public string Description { get; set; }
            
        [DisplayName("وضعیت")]
        public bool IsActive { get; set; }
    }
    /// <summary>
    /// Row shape for GetData. The JSON names set here become the grid's column keys, including Row,
    /// which GetData fills from the offset rather than from the database.
    /// </summary>
    public class DrugDosageViewmodel
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }
        
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [DisplayName("نام")]
        [JsonPropertyName("Name")]
        public string Name { get; set; }

        [MaxLength(500)]
        [Display(Name = "توضیحات : ")]
        [JsonPropertyName("توضیحات")]
        public string Description { get; set; }
            
        [DisplayName("وضعیت")]
        public bool IsActive { get; set; }
    }
}

/*
 * Serves the admin pages for doctor specialty records: an index page that records the visit, a
 * JSON feed of paged and searchable rows, a partial form for adding or editing one record, and the
 * post handler for that form. Index builds only the table description for the shared IndexPublic1
 * view, and the rows come separately from GetData. Render fills the form for an existing id or
 * leaves it blank for 0. CreateOrUpdate writes through the same PortalDbContext, inserting when
 * the posted id is 0 and updating the stored record otherwise.
 */
using static Common.ComonEnums;
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.CustomServices;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ViewModels.HIS.HisAdmin;
using Microsoft.Extensions.Logging;
using WebAppHis.Areas.Admin.Controllers;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HISAdmin.Controllers
{
    /// <summary>
    /// Admin pages for doctor specialties. Viewing the index is recorded in the user's page
    /// history.
    /// </summary>
    [Area("HISAdmin")]
    [DisplayName("تنظیمات HIS|تعریف تخصص پزشکان")]
    public class DoctorFieldCategoryController : BaseAdminController
    {
        readonly PortalDbContext _context;
        private readonly ILogger<DoctorFieldCategoryController> _logger;
        private readonly IWorkTableRepository _workTable;
        public DoctorFieldCategoryController(PortalDbContext context, IApplicationUserManager userManager, IWorkTableRepository workTable, ILogger<DoctorFieldCategoryController> logger) : base(userManager, context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
            _workTable = workTable;
            _workTable.CheckArgumentIsNull(nameof(_workTable));
            _logger = logger;
        }
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // Each route value is null when the route lacks it, because of the null-conditional
            // ToString, and all three feed the history entry and the table description below.
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString(); string actionName = ControllerContext.RouteData.Values["action"]?.ToString(); string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // Records the visit before the page is built, keyed by the entity description and the
            // route values.
            bool work = await _workTable.CreateUserPageHistory(typeof(DoctorFieldCategory).GetClassDescription(), areaName, controllerName, actionName);
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName,
                typeof(DoctorFieldCategory).GetClassDescription(),0, "", "", "_Table", ""); ;

            return View("IndexPublic1");

        }
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
        {

            // A null, empty or blank search becomes "", and any other search is passed through
            // CleanString, so the query and the count below use the same text.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();

            // Without a search the filter is Id > 0. A missing IhioDoctorFieldType is shown as
            // خیر.
            var list = await _context.DoctorFieldCategories.Where(w => search != "" ? w.FieldName.Contains(search) : w.Id > 0).OrderBy(o => o.FieldName).Select(s => new DoctorFieldCategoryViewmodel
            {
                FieldName = s.FieldName, Id = s.Id,
                Description=s.Description, IsActive=s.IsActive, IhioDoctorFieldType=s.IhioDoctorFieldType?? IhioDoctorFieldType.خیر,
            }).
               Skip(offset).Take(limit == 0 ? int.MaxValue : limit).ToListAsync();

            // total is the number of rows matching the filter, across all pages.
            int total = await _context.DoctorFieldCategories.CountAsync(w => search != "" ? w.FieldName.Contains(search) : w.Id > 0);

            search = string.IsNullOrEmpty(search) ? "" : search.CleanString();
            if (limit == 0) limit = total;
            if (search != "")
                total = await _context.DoctorFieldCategories.CountAsync(w => w.FieldName.Contains(search));
            foreach (var item in list)
            {
                // Row numbers continue from offset, so the second page of 10 starts at 11.
                item.Row = ++offset;
                // The display name is set for each loaded row after the query, from a field type
                // that the projection has already defaulted to خیر.
                item.IhioDoctorFieldTypeName = item.IhioDoctorFieldType?.GetEnumDisplayName();
            }
            return Json(new { total = total, rows = list });

        }
        [HttpGet]
        [DisplayName("افزودن / ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            // Only an id of exactly 0 gives a blank form. A negative id goes on to the lookup,
            // finds no row and ends with the error below.
            if (id == 0)
            {
               
                return PartialView("_Render", new DoctorFieldCategoryViewmodel());
            }
            // The lookup matches on Id, so a missing or deleted record leaves model null.
            var model = await _context.DoctorFieldCategories.FirstOrDefaultAsync(w => w.Id == id);
            if (model != null)
            {
                DoctorFieldCategoryViewmodel vm = new DoctorFieldCategoryViewmodel
                {
                    Id = model.Id,
                    IsActive = model.IsActive,
                    FieldName = model.FieldName,
                    Description = model.Description,
                    IhioDoctorFieldType = model.IhioDoctorFieldType??IhioDoctorFieldType.خیر
                };

                return PartialView("_Render", vm);
            }
            // When no record matches, the error is added and the partial is rendered with no model
            // instead of an empty view model.
            ModelState.AddModelError("", "داده ها معتبر نیستند");
            return PartialView("_Render");

        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(DoctorFieldCategoryViewmodel vm)
        {
            // When validation fails, nothing is saved and the posted view model is rendered again
            // with its errors.
            if (ModelState.IsValid)
            {
                int plid = GetParentLocationIdFromSession();

                try
                {
                    if (vm.Id == 0)
                    {
                        // The insert copies only the name, description and field type from the
                        // form, then saves at once so the new row is stored before the form is
                        // returned.
                        DoctorFieldCategory newEntity= new DoctorFieldCategory
                        {
                            FieldName = vm.FieldName,
                            Description = vm.Description,
                            IhioDoctorFieldType=vm.IhioDoctorFieldType
                        };
                        await _context.AddAsync(newEntity);
                        await _context.SaveChangesAsync();
                    }
                    else
                    {
                        DoctorFieldCategory? model = await _context.DoctorFieldCategories.FindAsync(vm.Id);
                        // An id that no longer exists answers 404 instead of re-rendering the
                        // form.
                        if (model == null)
                            return NotFound();
                        model.IsActive = vm.IsActive;
                        model.FieldName = vm.FieldName;
                        model.Description = vm.Description;
                        // On update, a missing field type is stored as خیر, while the insert above
                        // stores the posted value as it is, null included.
                        model.IhioDoctorFieldType = vm.IhioDoctorFieldType ?? IhioDoctorFieldType.خیر;
                        await _context.UpdateAsync(model);
                    }
                }
                catch (Exception e)
                {
                    string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
                    string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
                    // The error is logged with the controller and action names before the
                    // exception is rethrown.
                    _logger.LogError(e.Message, " ذخیره سازی انجام نشد" + controllerName + " : " + actionName);
                    // A bare throw keeps the original stack trace for the caller.
                    throw;
                }

            }
            else
            { }
            // After a successful save, the form is rendered again with the posted values instead
            // of the stored record.
            return PartialView("_Render", vm);
        }


    }
}

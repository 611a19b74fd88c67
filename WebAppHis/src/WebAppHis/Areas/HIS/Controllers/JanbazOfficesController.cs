/*
 * Serves the list and edit screens for JanbazOffice records. Index renders a shared table page,
 * GetData feeds it paged JSON rows, Render returns the edit form, and CreateOrUpdate takes that
 * form back. CreateOrUpdate keeps names unique by checking JanbazOfficeExists before an insert and
 * before a rename. It reports results through ModelState errors and a TempData notification, and
 * it re-renders the same form with the posted model unless the record is missing.
 */
using Common.Attributes;
using ViewModels;
using ViewModels.ReportRequiermentsViewModels;
using Common.Utilities;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using WebAppHis.Areas.VELTEVEX.Controllers;
using System.Threading.Tasks;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|تعریف مناطق بنیاد شهید ")]
    public class JanbazOfficesController : BaseVELTEVEXController
    {
        /// <summary>
        /// Holds the context for the queries here; the same instance is also handed to the base
        /// constructor.
        /// </summary>
        private readonly PortalDbContext _context;
        public JanbazOfficesController(PortalDbContext context, IApplicationUserManager usermanager)
            : base(usermanager, context)
        {
            _context = context;
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            // Route values supply the area and controller names for the table metadata; each is
            // null if absent from the route.
            var area = ControllerContext.RouteData.Values["area"]?.ToString();
            var action = ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = ControllerContext.RouteData.Values["controller"]?.ToString();
            // Column metadata comes from the JanbazOffice class description, so the shared
            // IndexPublic1 view can render this table.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, typeof(JanbazOffice).GetClassDescription());
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationid)
        {
            // Counted before filtering so that limit 0 means every row: with 40 offices and limit
            // 0, Take(40) returns them all.
            var total = await _context.JanbazOffice.CountAsync();
            if (string.IsNullOrWhiteSpace(search)) search = "";
            if (limit == 0) limit = total;

            // Contains("") matches every name, so an empty or blank search returns the unfiltered
            // page.
            var model = await _context.JanbazOffice.Where(w => w.JanbazOfficeName.Contains(search))
               .OrderBy(o => o.JanbazOfficeName)
               .Skip(offset).Take(limit)
               .ToListAsync();
            // Recounted only under a search, so the pager total matches the filtered set rather
            // than the whole table.
            if (search != "") total = await _context.JanbazOffice.CountAsync(w => w.JanbazOfficeName.Contains(search));


            foreach (var item in model)
            {
                // Row numbers continue from the page start: offset 20 numbers the rows 21, 22 and
                // so on.
                item.Row = ++offset;
            }
            return Json(new { total, rows = model });
        }

        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            // An id of zero or less gives a blank form for a new record; a missing id makes
            // FindAsync return null for the view.
            var model = new JanbazOffice();
            if (id > 0)
                model = await _context.JanbazOffice.FindAsync(id);
            return View("_RenderJanbazOffice", model);
        }

        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(JanbazOffice viewmodel)
        {
            // When validation fails, nothing is saved and the form is shown again with its errors.
            if (ModelState.IsValid)
            {
                if (viewmodel.Id > 0)
                {
                    var model = await _context.JanbazOffice.FindAsync(viewmodel.Id);
                    if (model == null) return NotFound();

                    // The duplicate check runs only when the name changed, so resaving a record
                    // under its own name does not collide with itself.
                    if (model.JanbazOfficeName != viewmodel.JanbazOfficeName && JanbazOfficeExists(viewmodel.JanbazOfficeName))
                    {
                        ModelState.AddModelError("", "نام تکراری است");
                        TempData["notification"] = "نام تکراری است";
                    }
                    else
                    {
                        try
                        {
                            // Only the name and the active flag are copied onto the tracked
                            // entity; its other columns keep their loaded values.
                            model.JanbazOfficeName = viewmodel.JanbazOfficeName;
                            model.IsActive = viewmodel.IsActive;
                            await _context.SaveChangesAsync();
                            TempData["notification"] = EditSuccess;
                        }
                        catch (DbUpdateConcurrencyException ex)
                        {
                            var entry = ex.Entries.Single();
                            // A null result means the row was deleted since it was loaded;
                            // otherwise another user changed it.
                            var datavalue = await entry.GetDatabaseValuesAsync();
                            if (datavalue == null)
                            {
                                const string message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                                ModelState.AddModelError(string.Empty, message);
                                TempData["notification"] = message;
                            }
                            else
                            {
                                const string message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                                ModelState.AddModelError(string.Empty, message);
                                model.RowVersion = model.RowVersion;
                                // Dropping the posted RowVersion from ModelState lets the view
                                // render the model's value instead of the submitted one.
                                ModelState.Remove("RowVersion");
                            }
                        }
                    }

                }
                else
                {
                    if (JanbazOfficeExists(viewmodel.JanbazOfficeName))
                    {
                        ModelState.AddModelError("", "نام تکراری است");
                        TempData["notification"] = "نام تکراری است";
                    }
                    else
                    {
                        // Only the name is set, so the other properties keep their defaults.
                        var janabz = new JanbazOffice
                        {
                            JanbazOfficeName = viewmodel.JanbazOfficeName
                        };
                        _context.JanbazOffice.Add(janabz);
                        await _context.SaveChangesAsync();
                        TempData["notification"] = InsertSuccess;

                    }

                }
            }
            // The form comes back after both success and failure, carrying the posted values and
            // any errors.
            return View("_RenderJanbazOffice", viewmodel);
        }
        private bool JanbazOfficeExists(string janbazOfficeName)
        {
            // Exact equality, so how case is compared depends on the database collation; the query
            // runs synchronously.
            return _context.JanbazOffice.Any(e => e.JanbazOfficeName == janbazOfficeName);
        }
    }
}

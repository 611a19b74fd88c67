/*
 * Serves admin CRUD pages for LocationActivityType records, which form a tree through
 * ParentActivityTypeID and the Parent navigation. Index, Details and Delete load Parent with
 * Include so the views can show each record's parent. Create and Edit bind the entity straight
 * from the form. Whenever they show the form, they put a select list of all activity types into
 * ViewData["ParentActivityTypeID"]. The same context instance is also handed to
 * BaseAdminController.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Common.Utilities;
using Data;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;

namespace WebAppHis.Areas.Admin.Controllers
{
    [Area("Admin")]
    [DisplayName($"مدیریت سامانه|نوع فعالیت قسمت")]
    public class LocationActivityTypesController : BaseAdminController
    {
        private readonly PortalDbContext _context;
        private const string LocationsNotFound = "قسمت درخواستی یافت نشد.";
        private const string LocationsDuplicate = "نام قسمت تکراری است.";
        private readonly IMapper _mapper;

        /// <summary>
        /// The userManager and the same context instance go to the base class; this class keeps its
        /// own reference to the context.
        /// </summary>
        public LocationActivityTypesController(PortalDbContext context,
            IMapper mapper,
            IApplicationUserManager userManager) : base(userManager, context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
            _mapper = mapper;
            _mapper.CheckArgumentIsNull(nameof(_mapper));

        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // Include loads each record's parent in the same query, which ToListAsync then
            // executes.
            var portalDbContext = _context.LocationActivityTypes.Include(l => l.Parent);
            return View(await portalDbContext.ToListAsync());
        }

        // GET: Admin/LocationActivityTypes/Details/5
        public async Task<IActionResult> Details(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            // FirstOrDefaultAsync is used here instead of FindAsync so the Include can apply.
            var locationActivityType = await _context.LocationActivityTypes
               .Include(l => l.Parent)
               .FirstOrDefaultAsync(m => m.Id == id);
            if (locationActivityType == null)
            {
                return NotFound();
            }

            return View(locationActivityType);
        }

        // GET: Admin/LocationActivityTypes/Create
        public IActionResult Create()
        {
            // Offers every activity type as a parent choice, using Id as the value and
            // ActivityName as the text, with nothing preselected.
            ViewData["ParentActivityTypeID"] = new SelectList(_context.LocationActivityTypes, "Id", "ActivityName");
            return View();
        }

        // POST: Admin/LocationActivityTypes/Create
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create(LocationActivityType locationActivityType)
        {
            if (ModelState.IsValid)
            {
                // New records are always saved active, whatever value was posted.
                locationActivityType.IsActive = true;
                _context.Add(locationActivityType);
                await _context.SaveChangesAsync();
                return RedirectToAction(nameof(Index));
            }
            // ViewData does not survive between requests, so the list is rebuilt with the posted
            // parent preselected.
            ViewData["ParentActivityTypeID"] = new SelectList(_context.LocationActivityTypes, "Id", "ActivityName", locationActivityType.ParentActivityTypeID);
            return View(locationActivityType);
        }

        // GET: Admin/LocationActivityTypes/Edit/5
        public async Task<IActionResult> Edit(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var locationActivityType = await _context.LocationActivityTypes.FindAsync(id);
            if (locationActivityType == null)
            {
                return NotFound();
            }
            ViewData["ParentActivityTypeID"] = new SelectList(_context.LocationActivityTypes, "Id", "ActivityName", locationActivityType.ParentActivityTypeID);
            return View(locationActivityType);
        }

        // POST: Admin/LocationActivityTypes/Edit/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(int id, LocationActivityType locationActivityType)
        {
            // Rejects the post when the route id and the bound entity's Id differ.
            if (id != locationActivityType.Id)
            {
                return NotFound();
            }

            if (ModelState.IsValid)
            {
                try
                {
                    locationActivityType.UpdateBy = User.Identity.GetUserId();
                    locationActivityType.UpdateDate = DateTime.Now;

                    // Update attaches the detached bound entity and marks every property as
                    // modified. Any property missing from the form is therefore written with its
                    // bound default.
                    _context.Update(locationActivityType);
                    await _context.SaveChangesAsync();
                }
                #region Catch

                catch (DbUpdateConcurrencyException ex)
                {
                    var exceptionmessage = ex.Message;
                    var innerException = ex.Data;
                    // Single() expects exactly one conflicting entry and throws otherwise.
                    var exceptionEntry = ex.Entries.Single();
                    // A null result means the row was deleted by another user; any other value
                    // means it was changed since the form was loaded.
                    var datavalue = await exceptionEntry.GetDatabaseValuesAsync();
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

                        locationActivityType.RowVersion = locationActivityType.RowVersion;
                        // Removing the posted RowVersion entry from ModelState makes any
                        // re-rendered form use the property's current value.
                        ModelState.Remove(nameof(locationActivityType.RowVersion));
                    }
                }

                #endregion

                // Runs after a successful save and also after a caught conflict; only the TempData
                // notification carries over to Index.
                return RedirectToAction(nameof(Index));
            }
            // Only invalid input gets here; the parent list is rebuilt with the posted choice
            // selected.
            ViewData["ParentActivityTypeID"] = new SelectList(_context.LocationActivityTypes, "Id", "ActivityName", locationActivityType.ParentActivityTypeID);
            return View(locationActivityType);
        }

        // GET: Admin/LocationActivityTypes/Delete/5
        public async Task<IActionResult> Delete(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            // Loads the parent too, so the confirmation view can show it.
            var locationActivityType = await _context.LocationActivityTypes
               .Include(l => l.Parent)
               .FirstOrDefaultAsync(m => m.Id == id);
            if (locationActivityType == null)
            {
                return NotFound();
            }

            return View(locationActivityType);
        }

        // POST: Admin/LocationActivityTypes/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(int id)
        {
            // An id with no matching row is ignored, and the action still redirects to Index.
            var locationActivityType = await _context.LocationActivityTypes.FindAsync(id);
            if (locationActivityType != null)
            {
                _context.LocationActivityTypes.Remove(locationActivityType);
                await _context.SaveChangesAsync();
            }
            return RedirectToAction(nameof(Index));
        }

        private bool LocationActivityTypeExists(int id)
        {
            // Any is translated into an existence query, so no entity is loaded or tracked.
            return _context.LocationActivityTypes.Any(e => e.Id == id);
        }
    }
}

/*
 * Serves the list, view, create, edit and delete pages for asset documents kept in
 * PortalDbContext. Each action reads or changes the AssetsDocuments set and returns a view, a 404
 * or a redirect to Index. The Index, Details and Delete pages eager-load Locations, Shops and User
 * so their views can show related rows. Create and Edit rebuild the LocationID, ShopID and UserID
 * dropdown lists every time a form is shown, including after a failed post. Edit turns a
 * concurrency failure into a 404 when the row has vanished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Data;
using Entities.AssetsEntities;
using Microsoft.AspNetCore.Authorization;

namespace WebAppHis.Areas.Assets.Controllers
{
    [Area("Assets")]
    public class AssetsDocumentsController : Controller
    {
        /// <summary>
        /// Set once by the constructor; every action reads and writes through this one context
        /// instance.
        /// </summary>
        private readonly PortalDbContext _context;

        public AssetsDocumentsController(PortalDbContext context)
        {
            _context = context;
        }

        // GET: Assets/AssetsDocuments
        public async Task<IActionResult> Index()
        {
            // Only builds the query; it runs at ToListAsync, with the three navigation properties
            // filled so the view needs no further loads.
            var portalDbContext = _context.AssetsDocuments.Include(a => a.Locations).Include(a => a.Shops).Include(a => a.User);
            return View(await portalDbContext.ToListAsync());
        }

        // GET: Assets/AssetsDocuments/Details/5
        public async Task<IActionResult> Details(long? id)
        {
            // A route with no id segment binds null here, so a request like Details without an id
            // returns 404 before any query runs.
            if (id == null)
            {
                return NotFound();
            }

            // FirstOrDefaultAsync yields null when no row has this key, which the next check turns
            // into a 404.
            var assetsDocuments = await _context.AssetsDocuments
                .Include(a => a.Locations)
                .Include(a => a.Shops)
                .Include(a => a.User)
                .FirstOrDefaultAsync(m => m.AssetsDocumentsID == id);
            if (assetsDocuments == null)
            {
                return NotFound();
            }

            return View(assetsDocuments);
        }

        // GET: Assets/AssetsDocuments/Create
        public IActionResult Create()
        {
            // Locations post Id but display LocationName; shops and users show their raw key as
            // both value and text.
            ViewData["LocationID"] = new SelectList(_context.Locations, "Id", "LocationName");
            ViewData["ShopID"] = new SelectList(_context.Shops, "ShopID", "ShopID");
            ViewData["UserID"] = new SelectList(_context.Users, "Id", "Id");
            return View();
        }

        // POST: Assets/AssetsDocuments/Create
        // To protect from overposting attacks, enable the specific properties you want to bind to.
        // For more details, see http://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create([Bind("AssetsDocumentsID,DocNo,DocDate,AssetsDocumentType,AssetsDocumentKind,TotalInPrice,TotalOutPrice,ShopID,LocationID,UserID,Description,InsertBy,InsertDate,UpdateBy,UpdateDate,DeleteBy,DeleteDate,IsActive,RowVersion")] AssetsDocuments assetsDocuments)
        {
            // Only the properties named in Bind are copied from the form; ModelState holds any
            // binding or validation errors for them.
            if (ModelState.IsValid)
            {
                // Add only marks the entity as Added; the insert happens at SaveChangesAsync, and
                // the redirect keeps a page refresh from posting again.
                _context.Add(assetsDocuments);
                await _context.SaveChangesAsync();
                return RedirectToAction(nameof(Index));
            }

            // The posted key is passed as the selected value so the redisplayed form keeps the
            // user's choice in each dropdown.
            ViewData["LocationID"] = new SelectList(_context.Locations, "Id", "LocationName", assetsDocuments.LocationID);
            ViewData["ShopID"] = new SelectList(_context.Shops, "ShopID", "ShopID", assetsDocuments.ShopID);
            ViewData["UserID"] = new SelectList(_context.Users, "Id", "Id", assetsDocuments.UserID);
            return View(assetsDocuments);
        }

        // GET: Assets/AssetsDocuments/Edit/5
        public async Task<IActionResult> Edit(long? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            // FindAsync searches by primary key and may return an entity the context already
            // tracks; no navigation data is loaded, and the form needs none.
            var assetsDocuments = await _context.AssetsDocuments.FindAsync(id);
            if (assetsDocuments == null)
            {
                return NotFound();
            }
            ViewData["LocationID"] = new SelectList(_context.Locations, "Id", "LocationName", assetsDocuments.LocationID);
            ViewData["ShopID"] = new SelectList(_context.Shops, "ShopID", "ShopID", assetsDocuments.ShopID);
            ViewData["UserID"] = new SelectList(_context.Users, "Id", "Id", assetsDocuments.UserID);
            return View(assetsDocuments);
        }

        // POST: Assets/AssetsDocuments/Edit/5
        // To protect from overposting attacks, enable the specific properties you want to bind to.
        // For more details, see http://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(long id, [Bind("AssetsDocumentsID,DocNo,DocDate,AssetsDocumentType,AssetsDocumentKind,TotalInPrice,TotalOutPrice,ShopID,LocationID,UserID,Description,InsertBy,InsertDate,UpdateBy,UpdateDate,DeleteBy,DeleteDate,IsActive,RowVersion")] AssetsDocuments assetsDocuments)
        {
            // The route id must equal the posted key, so posting to Edit/5 with AssetsDocumentsID
            // 7 gives 404 rather than changing row 7.
            if (id != assetsDocuments.AssetsDocumentsID)
            {
                return NotFound();
            }

            if (ModelState.IsValid)
            {
                try
                {
                    // Update attaches the detached object and marks every property modified, so
                    // all bound columns are written from the form values.
                    _context.Update(assetsDocuments);
                    await _context.SaveChangesAsync();
                }
                catch (DbUpdateConcurrencyException)
                {
                    // SaveChangesAsync found no matching row; if the row is gone the result is
                    // 404, otherwise the conflict is rethrown to the caller.
                    if (!AssetsDocumentsExists(assetsDocuments.AssetsDocumentsID))
                    {
                        return NotFound();
                    }
                    else
                    {
                        throw;
                    }
                }
                return RedirectToAction(nameof(Index));
            }
            ViewData["LocationID"] = new SelectList(_context.Locations, "Id", "LocationName", assetsDocuments.LocationID);
            ViewData["ShopID"] = new SelectList(_context.Shops, "ShopID", "ShopID", assetsDocuments.ShopID);
            ViewData["UserID"] = new SelectList(_context.Users, "Id", "Id", assetsDocuments.UserID);
            return View(assetsDocuments);
        }

        // GET: Assets/AssetsDocuments/Delete/5
        public async Task<IActionResult> Delete(long? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            // Loads the same related data as Details so the confirmation page can show it; nothing
            // is removed until the POST.
            var assetsDocuments = await _context.AssetsDocuments
                .Include(a => a.Locations)
                .Include(a => a.Shops)
                .Include(a => a.User)
                .FirstOrDefaultAsync(m => m.AssetsDocumentsID == id);
            if (assetsDocuments == null)
            {
                return NotFound();
            }

            return View(assetsDocuments);
        }

        // POST: Assets/AssetsDocuments/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(long id)
        {
            // An id that no longer exists is skipped, SaveChangesAsync then has nothing to do, and
            // the user is still redirected to Index.
            var assetsDocuments = await _context.AssetsDocuments.FindAsync(id);
            if (assetsDocuments != null)
            {
                _context.AssetsDocuments.Remove(assetsDocuments);
            }
            await _context.SaveChangesAsync();
            return RedirectToAction(nameof(Index));
        }

        private bool AssetsDocumentsExists(long id)
        {
            // Runs synchronously on the shared context; it is called only from Edit's concurrency
            // handler.
            return _context.AssetsDocuments.Any(e => e.AssetsDocumentsID == id);
        }
    }
}

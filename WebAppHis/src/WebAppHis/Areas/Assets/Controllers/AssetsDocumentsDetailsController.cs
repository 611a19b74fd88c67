/*
 * Serves the list, view, create, edit and delete pages for asset document lines in
 * PortalDbContext, keyed by DetailID. Read pages eager-load the parent AssetsDocuments row and the
 * Goods row for each line. The Create and Edit forms get two dropdown lists, parent documents and
 * goods, both showing raw keys. These lists are rebuilt whenever a form is redisplayed. Every
 * change is saved through SaveChangesAsync and followed by a redirect to Index.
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

namespace WebAppHis.Areas.Assets.Controllers
{
    [Area("Assets")]
    public class AssetsDocumentsDetailsController : Controller
    {
        private readonly PortalDbContext _context;

        public AssetsDocumentsDetailsController(PortalDbContext context)
        {
            _context = context;
        }

        // GET: Assets/AssetsDocumentsDetails
        public async Task<IActionResult> Index()
        {
            // The query runs at ToListAsync; the Include calls fill each line's parent document
            // and goods so the list view can read them.
            var portalDbContext = _context.AssetsDocumentsDetails.Include(a => a.AssetsDocuments).Include(a => a.Goods);
            return View(await portalDbContext.ToListAsync());
        }

        // GET: Assets/AssetsDocumentsDetails/Details/5
        public async Task<IActionResult> Details(long? id)
        {
            // A missing id in the route binds as null and returns 404 with no database access.
            if (id == null)
            {
                return NotFound();
            }

            // FirstOrDefaultAsync filters on DetailID and yields null when nothing matches, which
            // becomes a 404 below.
            var assetsDocumentsDetails = await _context.AssetsDocumentsDetails
                .Include(a => a.AssetsDocuments)
                .Include(a => a.Goods)
                .FirstOrDefaultAsync(m => m.DetailID == id);
            if (assetsDocumentsDetails == null)
            {
                return NotFound();
            }

            return View(assetsDocumentsDetails);
        }

        // GET: Assets/AssetsDocumentsDetails/Create
        public IActionResult Create()
        {
            // Both lists use the key as value and as text, so the form shows bare ids for parent
            // documents and goods.
            ViewData["AssetsDocumentID"] = new SelectList(_context.AssetsDocuments, "AssetsDocumentsID", "AssetsDocumentsID");
            ViewData["GoodsID"] = new SelectList(_context.Goods, "GoodsID", "GoodsID");
            return View();
        }

        // POST: Assets/AssetsDocumentsDetails/Create
        // To protect from overposting attacks, enable the specific properties you want to bind to.
        // For more details, see http://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create([Bind("DetailID,Qty,InPrice,OutPrice,ManufactureDate,ExpirationDate,GoodsID,AssetsDocumentID,Description,InsertBy,InsertDate,UpdateBy,UpdateDate,DeleteBy,DeleteDate,IsActive,RowVersion")] AssetsDocumentsDetails assetsDocumentsDetails)
        {
            // Binding covers only the fields in the Bind list; an invalid ModelState skips the
            // insert and redisplays the form.
            if (ModelState.IsValid)
            {
                _context.Add(assetsDocumentsDetails);
                // The insert runs here; a database error from an unknown AssetsDocumentID or
                // GoodsID would surface as an exception from this call.
                await _context.SaveChangesAsync();
                return RedirectToAction(nameof(Index));
            }
            // The posted keys become the selected values so the form comes back with the user's
            // choices.
            ViewData["AssetsDocumentID"] = new SelectList(_context.AssetsDocuments, "AssetsDocumentsID", "AssetsDocumentsID", assetsDocumentsDetails.AssetsDocumentID);
            ViewData["GoodsID"] = new SelectList(_context.Goods, "GoodsID", "GoodsID", assetsDocumentsDetails.GoodsID);
            return View(assetsDocumentsDetails);
        }

        // GET: Assets/AssetsDocumentsDetails/Edit/5
        public async Task<IActionResult> Edit(long? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            // FindAsync goes by primary key and can return an already tracked entity; no
            // navigation data is loaded, as the edit form needs only keys.
            var assetsDocumentsDetails = await _context.AssetsDocumentsDetails.FindAsync(id);
            if (assetsDocumentsDetails == null)
            {
                return NotFound();
            }
            ViewData["AssetsDocumentID"] = new SelectList(_context.AssetsDocuments, "AssetsDocumentsID", "AssetsDocumentsID", assetsDocumentsDetails.AssetsDocumentID);
            ViewData["GoodsID"] = new SelectList(_context.Goods, "GoodsID", "GoodsID", assetsDocumentsDetails.GoodsID);
            return View(assetsDocumentsDetails);
        }

        // POST: Assets/AssetsDocumentsDetails/Edit/5
        // To protect from overposting attacks, enable the specific properties you want to bind to.
        // For more details, see http://go.microsoft.com/fwlink/?LinkId=317598.
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(long id, [Bind("DetailID,Qty,InPrice,OutPrice,ManufactureDate,ExpirationDate,GoodsID,AssetsDocumentID,Description,InsertBy,InsertDate,UpdateBy,UpdateDate,DeleteBy,DeleteDate,IsActive,RowVersion")] AssetsDocumentsDetails assetsDocumentsDetails)
        {
            // Guards against a form whose DetailID differs from the route id; for example, Edit/3
            // posting DetailID 4 returns 404.
            if (id != assetsDocumentsDetails.DetailID)
            {
                return NotFound();
            }

            if (ModelState.IsValid)
            {
                try
                {
                    // Update marks all properties of the detached object modified, so every bound
                    // column is overwritten from the form.
                    _context.Update(assetsDocumentsDetails);
                    await _context.SaveChangesAsync();
                }
                catch (DbUpdateConcurrencyException)
                {
                    // A concurrency failure for a row that no longer exists becomes 404; any other
                    // failure is rethrown.
                    if (!AssetsDocumentsDetailsExists(assetsDocumentsDetails.DetailID))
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
            ViewData["AssetsDocumentID"] = new SelectList(_context.AssetsDocuments, "AssetsDocumentsID", "AssetsDocumentsID", assetsDocumentsDetails.AssetsDocumentID);
            ViewData["GoodsID"] = new SelectList(_context.Goods, "GoodsID", "GoodsID", assetsDocumentsDetails.GoodsID);
            return View(assetsDocumentsDetails);
        }

        // GET: Assets/AssetsDocumentsDetails/Delete/5
        public async Task<IActionResult> Delete(long? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            // Loads the same related data as Details for the confirmation page; removal happens
            // only in DeleteConfirmed.
            var assetsDocumentsDetails = await _context.AssetsDocumentsDetails
                .Include(a => a.AssetsDocuments)
                .Include(a => a.Goods)
                .FirstOrDefaultAsync(m => m.DetailID == id);
            if (assetsDocumentsDetails == null)
            {
                return NotFound();
            }

            return View(assetsDocumentsDetails);
        }

        // POST: Assets/AssetsDocumentsDetails/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(long id)
        {
            // If the id is not found, nothing is removed and the save is a no-op, yet the user is
            // still redirected to Index.
            var assetsDocumentsDetails = await _context.AssetsDocumentsDetails.FindAsync(id);
            if (assetsDocumentsDetails != null)
            {
                _context.AssetsDocumentsDetails.Remove(assetsDocumentsDetails);
            }
            await _context.SaveChangesAsync();
            return RedirectToAction(nameof(Index));
        }

        private bool AssetsDocumentsDetailsExists(long id)
        {
            // A synchronous existence check on the shared context, used only by Edit's concurrency
            // handler.
            return _context.AssetsDocumentsDetails.Any(e => e.DetailID == id);
        }
    }
}

/*
 * Serves admin CRUD pages for RVUVersions rows directly through PortalDbContext. Index lists every
 * row, and Details, Edit and Delete each load one row by id. The POST actions bind the posted form
 * fields, validate them and save. The DynamicPermission policy on the class covers every action.
 * The GET Delete only shows a confirmation view, and DeleteConfirmed removes the row when the same
 * Delete route is posted. RVUVersionsExists is used only after a failed concurrent edit.
 */
using System.ComponentModel;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace WebAppHis.Areas.HISAdmin.Controllers;

[Area("HISAdmin")]
[DisplayName("تنظیمات HIS|کتاب ارزش نسبی")]
[Authorize(Policy = "DynamicPermission")]
public class RVUVersionsController : Controller
{
    private readonly PortalDbContext _context;

    public RVUVersionsController(PortalDbContext context)
    {
        _context = context;
    }

    // GET: HISAdmin/RVUVersions
    [HttpGet, DisplayName("مشاهده"), Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Index()
    {
        return View(await _context.RVUVersions.ToListAsync());
    }

    // GET: HISAdmin/RVUVersions/Details/5
    public async Task<IActionResult> Details(int? id)
    {
        // A missing id and an unknown id both answer 404 rather than showing an empty view.
        if (id == null) return NotFound();

        var rVUVersions = await _context.RVUVersions
            .FirstOrDefaultAsync(m => m.RVUVersionId == id);
        if (rVUVersions == null) return NotFound();

        return View(rVUVersions);
    }

    // GET: HISAdmin/RVUVersions/Create
    public IActionResult Create()
    {
        return View();
    }

    // POST: HISAdmin/RVUVersions/Create
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> Create([Bind("RVUVersionID,Title,RVUVersion,Description,InsertBy,InsertDate,UpdateBy,UpdateDate,DeleteBy,DeleteDate,IsActive,RowVersion")] RVUVersions rVUVersions)
    {
        // On invalid input nothing is saved, and the posted values go back to the form with their
        // validation messages.
        if (ModelState.IsValid)
        {
            _context.Add(rVUVersions);
            await _context.SaveChangesAsync();
            return RedirectToAction(nameof(Index));
        }
        return View(rVUVersions);
    }

    // GET: HISAdmin/RVUVersions/Edit/5
    public async Task<IActionResult> Edit(int? id)
    {
        if (id == null) return NotFound();

        var rVUVersions = await _context.RVUVersions.FindAsync(id);
        if (rVUVersions == null) return NotFound();
        return View(rVUVersions);
    }

    // POST: HISAdmin/RVUVersions/Edit/5
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> Edit(int id, [Bind("RVUVersionId,Title,RVUVersion,Description,InsertBy,InsertDate,UpdateBy,UpdateDate,DeleteBy,DeleteDate,IsActive,RowVersion")] RVUVersions rVUVersions)
    {
        // The route id must match the bound key, so a form posted against a different id is
        // rejected before anything is written.
        if (id != rVUVersions.RVUVersionId) return NotFound();

        if (ModelState.IsValid)
        {
            try
            {
                _context.Update(rVUVersions);
                await _context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // EF Core raises this when the update does not affect the row as expected. If the
                // row has since been deleted the answer is 404; otherwise the conflict is rethrown
                // to the caller.
                if (!RVUVersionsExists(rVUVersions.RVUVersionId)) return NotFound();
                throw;
            }
            return RedirectToAction(nameof(Index));
        }
        return View(rVUVersions);
    }

    // GET: HISAdmin/RVUVersions/Delete/5
    public async Task<IActionResult> Delete(int? id)
    {
        if (id == null) return NotFound();

        var rVUVersions = await _context.RVUVersions
            .FirstOrDefaultAsync(m => m.RVUVersionId == id);
        if (rVUVersions == null) return NotFound();

        return View(rVUVersions);
    }

    // POST: HISAdmin/RVUVersions/Delete/5
    [HttpPost, ActionName("Delete")]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> DeleteConfirmed(int id)
    {
        var rVUVersions = await _context.RVUVersions.FindAsync(id);
        // An id that no longer exists is not an error: nothing is removed, and the redirect to
        // Index still happens.
        if (rVUVersions != null)
            _context.RVUVersions.Remove(rVUVersions);
        await _context.SaveChangesAsync();
        return RedirectToAction(nameof(Index));
    }

    private bool RVUVersionsExists(int id)
    {
        return _context.RVUVersions.Any(e => e.RVUVersionId == id);
    }
}

/*
 * Serves the income asset documents of one parent location, taken from
 * GetParentLocationIdFromSession on every action, through list, detail, create, edit and delete
 * pages plus a JSON paging endpoint for a grid. Every read or write of a single document filters
 * on both AssetsDocumentsID and that location, so a document from another location yields
 * NotFound. Shamsi dates from forms are converted to Miladi before saving, and back for display.
 * Create and edit forms need the location's shops in ViewData["ShopID"], so each action that
 * renders them rebuilds that list.
 */
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.AssetsEntities;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.FileProviders;
using Service.Contracts;
using System.ComponentModel;
using System.Data;
using System.Linq.Expressions;
using ViewModels.Assets;
using ViewModels.CommonViewModels;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.Assets.Controllers
{
    [Area("Assets")]
    [DisplayName("مدیریت کنترل اموال|ثبت سند ورودی")]

    public class IncomeAssetsDocumentsController : BaseVELTEVEXController
    {
        /// <summary>
        /// Shared with the base controller, which receives the same context in the constructor.
        /// </summary>
        private readonly PortalDbContext _Context;


        public IncomeAssetsDocumentsController(PortalDbContext context, IApplicationUserManager usermanager) : base(usermanager, context)
        {
            _Context = context;
        }
        #region CRUD

        [HttpGet, DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {

            var plid = GetParentLocationIdFromSession();
            return View();
        }

        /// <summary>
        /// Paging endpoint for the grid; returns total and rows, where total is the filtered count
        /// when a search is given and the location's full count otherwise.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationid)
        {
            var plid = GetParentLocationIdFromSession();
            // Counted before search is normalised so that a limit of 0 can fall back to it.
            var count =await _Context.AssetsDocuments.Where(w => w.LocationID == plid).CountAsync();
            if (string.IsNullOrWhiteSpace(search)) search = "";
            // A limit of 0 means all rows: with 35 documents in the location, Take(35) returns
            // every match, since a filtered count can never exceed the unfiltered one.
            if (limit == 0) limit = count;

            // Rows are sorted by DocDate ascending before paging, so Skip and Take see a stable
            // order; the kind, type and date strings are formatted here for display.
            var model = await _Context.AssetsDocuments.Where(w => w.LocationID == plid && w.DocNo.Contains(search)).OrderBy(o => o.DocDate).Skip(offset).Take(limit).Select(s => new AssetsDocumentsViewmodel()
            {
                AssetsDocumentsID = s.AssetsDocumentsID,
                LocationID = s.LocationID,
                AssetsDocumentKinds = s.AssetsDocumentKind.GetEnumDisplayName(),
                AssetsDocumentType = s.AssetsDocumentType,
                AssetsDocumentTypes = s.AssetsDocumentType.GetEnumDisplayName(),
                DocDate = s.DocDate.ConvertMiladiToShamsi(),
                DocNo = s.DocNo,
                LocationName=s.Locations.LocationName,
                TotalInPrice = s.TotalInPrice,
                TotalOutPrice = s.TotalOutPrice,
                Shops = s.Shops.ShopName,
                Description = s.Description,
                ShopID = s.ShopID,
                IsActive = s.IsActive,
            })
                .ToListAsync();

            // Only a non-empty search changes the total; otherwise the earlier location count
            // already matches the rows.
            if (search != "") count = await _Context.AssetsDocuments.CountAsync(w => w.LocationID == plid && w.DocNo.Contains(search));
            // Row numbers continue from the page offset: with offset 20 the rows are numbered 21,
            // 22 and so on.
            foreach (var item in model) item.Row = ++offset;
            return Json(new
            {
                total = count,
                rows = model
            });

        }
        #endregion
        /// <summary>
        /// Ignores id and always sends the user to the create form.
        /// </summary>
        public IActionResult Render(int id)
        {
            var plid = GetParentLocationIdFromSession();
            return RedirectToAction(nameof(Create));

        }
        /// <summary>
        /// Accepts an ajax post with an antiforgery token and renders the _RenderShop view without
        /// using the posted values.
        /// </summary>
        [HttpPost, AjaxOnly, ValidateAntiForgeryToken]
        public IActionResult CreateOrUpdate(ShopViewmodel viewmodel)
        {
           
            return View("_RenderShop");
        }
        /// <summary>
        /// Lists the location's documents with their location and detail rows loaded for the view.
        /// </summary>
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Indexold()
        {
            var plid = GetParentLocationIdFromSession();
            var portalDbContext = _Context.AssetsDocuments.Include(a => a.Locations).Include(a => a.AssetsDocumentsDetails).Where(m => m.LocationID == plid);
            return View(await portalDbContext.ToListAsync());
        }

        /// <summary>
        /// Shows one document with its location and detail rows; a null id or a document outside
        /// the current location gives NotFound.
        /// </summary>
        public async Task<IActionResult> Details(long? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var plid = GetParentLocationIdFromSession();
            var assetsDocuments = await _Context.AssetsDocuments.Include(a => a.Locations).Include(a => a.AssetsDocumentsDetails)
                .FirstOrDefaultAsync(m => m.AssetsDocumentsID == id && m.LocationID == plid);
            if (assetsDocuments == null)
            {
                return NotFound();
            }

            return View(assetsDocuments);
        }

        /// <summary>
        /// Fills the shop dropdown with the current location's shops only.
        /// </summary>
        public async Task<IActionResult> Create()
        {
            var plid = GetParentLocationIdFromSession();
            ViewData["ShopID"] = new SelectList(await _Context.Shops.Where(w=>w.LocationID==plid).ToListAsync(), "ShopID", "ShopName");
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create(AssetsDocumentsViewmodel viewmodel)
        {
            var plid = GetParentLocationIdFromSession();
            if (ModelState.IsValid)
            {
                // The kind is fixed to InCome and LocationID comes from the session, not the form,
                // so a posted value cannot move the document to another location.
                AssetsDocuments doc = new AssetsDocuments()
                {
                    DocDate = viewmodel.DocDate.ConvertShamsiToMiladi().Value,
                    DocNo = viewmodel.DocNo,
                    Description = viewmodel.Description,
                    AssetsDocumentKind=Entities.AssetsEntities.AssetsDocumentKind.InCome,
                    AssetsDocumentType = viewmodel.AssetsDocumentType,
                    LocationID = plid,
                    ShopID = viewmodel.ShopID
                };
                _Context.Add(doc);
                await _Context.SaveChangesAsync();
                return RedirectToAction(nameof(Index));
            }
            // ViewData does not survive the post, so the dropdown is rebuilt before the form is
            // shown again with validation errors.
            ViewData["ShopID"] = new SelectList(await _Context.Shops.Where(w => w.LocationID == plid).ToListAsync(), "ShopID", "ShopName");
            return View();
        }

        public async Task<IActionResult> Edit(long? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var plid = GetParentLocationIdFromSession();
            // Looks up by id alone, and the next line rejects a document from another location.
            var model = await _Context.AssetsDocuments.Include(i => i.Shops).FirstOrDefaultAsync(m => m.AssetsDocumentsID == id);

            if (model == null || model.LocationID != plid) return NotFound();
            AssetsDocumentsViewmodel vm = new AssetsDocumentsViewmodel()
            {
                LocationID = model.LocationID,
                ShopID = model.ShopID,
                Shops=model.Shops?.ShopName,
                AssetsDocumentType=model.AssetsDocumentType,
                DocDate = model.DocDate.ConvertMiladiToShamsi(),
                DocNo = model.DocNo,
                Description = model.Description,
                IsActive = model.IsActive,

            };
            // The current ShopID is passed as the selected value so the dropdown opens on the
            // saved shop.
            ViewData["ShopID"] = new SelectList(await _Context.Shops.Where(w => w.LocationID == plid).ToListAsync(), "ShopID", "ShopName",model.ShopID);
            return View(model);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(long id, AssetsDocumentsViewmodel viewmodel)
        {
            var plid = GetParentLocationIdFromSession();
            // The route id must match the posted AssetsDocumentsID; a mismatch gives NotFound.
            if (id != viewmodel.AssetsDocumentsID)
            {
                return NotFound();
            }

            if (ModelState.IsValid)
            {
                try
                {
                    // Reloads the tracked entity scoped to the location, then copies only the
                    // editable fields, so LocationID and the kind keep their stored values.
                    var doc = await _Context.AssetsDocuments.FirstOrDefaultAsync(m => m.AssetsDocumentsID == id && m.LocationID == plid);
                    if (doc == null) return NotFound();
                    doc.DocDate = viewmodel.DocDate.ConvertShamsiToMiladi().Value;
                    doc.DocNo = viewmodel.DocNo;
                    doc.Description = viewmodel.Description;
                    doc.AssetsDocumentType = viewmodel.AssetsDocumentType;
                    doc.ShopID = viewmodel.ShopID;
                    await _Context.SaveChangesAsync();
                }
                catch (DbUpdateConcurrencyException)
                {
                    
                }
                return RedirectToAction(nameof(Index));
            }
            ViewData["ShopID"] = new SelectList(await _Context.Shops.Where(w => w.LocationID == plid).ToListAsync(), "ShopID", "ShopName", viewmodel.ShopID);
            return View(viewmodel);
        }

        /// <summary>
        /// Loads the document with its location and detail rows for the delete confirmation page.
        /// </summary>
        public async Task<IActionResult> Delete(long? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var plid = GetParentLocationIdFromSession();
            var assetsDocuments = await _Context.AssetsDocuments.Include(a => a.Locations).Include(a => a.AssetsDocumentsDetails)
                .FirstOrDefaultAsync(m => m.AssetsDocumentsID == id && m.LocationID == plid);
            if (assetsDocuments == null)
            {
                return NotFound();
            }

            return View(assetsDocuments);
        }

        /// <summary>
        /// Bound to the Delete action name for POST; the lookup is scoped to the location again, so
        /// a forged id from another location gives NotFound.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(long id)
        {
            var plid = GetParentLocationIdFromSession();
            var assetsDocuments = await _Context.AssetsDocuments.FirstOrDefaultAsync(m => m.AssetsDocumentsID == id && m.LocationID == plid);
            if (assetsDocuments == null)
            {
                return NotFound();
            }
            _Context.AssetsDocuments.Remove(assetsDocuments);
            await _Context.SaveChangesAsync();
            return RedirectToAction(nameof(Index));
        }

        /// <summary>
        /// Checks for a document by id across all locations, without the session location filter.
        /// </summary>
        private bool AssetsDocumentsExists(long id)
        {
          return _Context.AssetsDocuments.Any(e => e.AssetsDocumentsID == id);
        }
    }

}

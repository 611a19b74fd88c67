/*
 * Serves the pages and JSON for asset documents of the current centre, where the centre is the
 * parent location id each action reads through the base controller. Most reads match documents
 * whose location is that id or one of its direct children. Edit and Delete match only documents
 * whose location is the id itself. Create saves just a document header. AddGoods saves one goods
 * line, creating the header first when no matching document exists, then redirects to IndexDoc.
 * IndexDoc reloads the document's lines into the same CreateDocs view, so goods are added one
 * request at a time. All actions share the injected PortalDbContext, which is also passed to the
 * base controller.
 */
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.AssetsEntities;
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using System.ComponentModel;
using ViewModels.Assets;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.Assets.Controllers
{
    /// <summary>
    /// MVC controller in the Assets area whose actions are gated by the attributes shown on each
    /// one; only Index carries the DynamicPermission policy here.
    /// </summary>
    [Area("Assets")]
    [DisplayName("مدیریت کنترل اموال|ثبت سند خروجی")]
    public class IssuedAssetsDocumentsController : BaseVELTEVEXController
    {
        /// <summary>
        /// Injected context used for every query and save in this controller.
        /// </summary>
        private readonly PortalDbContext _Context;
        /// <summary>
        /// Repository used only by the Create form to supply the full location list.
        /// </summary>
        private readonly ILocationsRepository _locationsRepository;

        public IssuedAssetsDocumentsController(PortalDbContext context,
            IApplicationUserManager usermanager
,            ILocationsRepository locationsRepository) : base(usermanager, context)
        {
            _Context = context;
            _Context.CheckArgumentIsNull(nameof(_Context));
            _locationsRepository = locationsRepository;
            _locationsRepository.CheckArgumentIsNull(nameof(_locationsRepository));
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Microsoft.AspNetCore.Authorization.Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            int plid = GetParentLocationIdFromSession(); // بر اساس پرچم در سشن
            return View();
        }

        /// <summary>
        /// Feeds a paged table: it returns JSON with total and rows, filtering on DocNo and paging
        /// with offset and limit; order, sort and locationid are accepted but not read.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationid)
        {
            int plid = GetParentLocationIdFromSession(); // بر اساس پرچم در سشن
            // First counts every document in scope, before the search filter; when a search is
            // given this total is recomputed further down.
            var total = await _Context.AssetsDocuments.CountAsync(w => w.LocationID == plid || w.Locations.ParentLocationID == plid); // سندهای مرکز و قسمت های آن
            if (String.IsNullOrWhiteSpace(search))
                search = "";
            // A limit of 0 means no paging, so Take uses the whole count; for example 37 documents
            // in scope and limit 0 gives Take(37).
            if (limit == 0)
                limit = total;
            // An empty search makes Contains("") match every DocNo. Rows come oldest first by
            // DocDate, and the date is sent as a Shamsi string.
            var model = await _Context.AssetsDocuments
                .Where(w => w.LocationID == plid || w.Locations.ParentLocationID == plid)
                .Where(w => w.DocNo.Contains(search))
                .OrderBy(o => o.DocDate)
                .Skip(offset).Take(limit)
                .Select(s => new AssetsDocumentsViewmodel
                {
                    AssetsDocumentsID = s.AssetsDocumentsID,
                    LocationID = (int)s.LocationID,
                    AssetsDocumentKinds = s.AssetsDocumentKind.GetEnumDisplayName(),
                    AssetsDocumentType = s.AssetsDocumentType,
                    AssetsDocumentTypes = s.AssetsDocumentType.GetEnumDisplayName(),
                    DocDate = Common.Utilities.DateTimeExtensions.ConvertMiladiToShamsi(s.DocDate, ""),
                    DocNo = s.DocNo,
                    LocationName = s.Locations.LocationName,
                    TotalInPrice = s.TotalInPrice,
                    TotalOutPrice = s.TotalOutPrice,
                    UserFullName = s.User.FirstName + " " + s.User.LastName,
                    Description = s.Description,
                    ShopID = s.ShopID,
                    IsActive = s.IsActive,
                })
                .ToListAsync();
            List<AssetsDocumentsViewmodel> items = model;
            // With a search, the total is recounted with the same scope plus the DocNo filter, so
            // the pager counts only matching rows.
            if (search != "")
                total = await _Context.AssetsDocuments.Where(w => w.LocationID == plid || w.Locations.ParentLocationID == plid).CountAsync(w => w.DocNo.Contains(search));
            // Row numbers continue from the offset, so offset 20 numbers the page 21, 22, 23 and
            // so on.
            foreach (AssetsDocumentsViewmodel item in items)
            {
                item.Row = ++offset;
            }
            return Json(new { total = total, rows = items });
        }

        /// <summary>
        /// Returns 404 both for a missing id and for a document outside the centre or its children.
        /// </summary>
        public async Task<IActionResult> Details(long? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            int plid = GetParentLocationIdFromSession(); // بر اساس پرچم در سشن
            var assetsDocuments = await _Context.AssetsDocuments
                .Include(a => a.Locations).Include(a => a.AssetsDocumentsDetails)
                .FirstOrDefaultAsync(m => m.AssetsDocumentsID == id && (m.LocationID == plid || m.Locations.ParentLocationID == plid));
            if (assetsDocuments == null)
            {
                return NotFound();
            }
            return View(assetsDocuments);
        }

        /// <summary>
        /// Builds the empty CreateDocs form. It fills three lookups: child locations sorted by
        /// name, users linked to the centre or a child location, and the repository's location list
        /// for this centre.
        /// </summary>
        public async Task<IActionResult> Create()
        {
            int plid = GetParentLocationIdFromSession(); // بر اساس پرچم در سشن
            ViewData["LocationID"] = new SelectList(await _Context.Locations.Where(w => w.ParentLocationID == plid).OrderBy(o => o.LocationName).ToListAsync(), "Id", "LocationName");
            ViewData["UserID"] = new SelectList(await _Context.LocationsProviderUsers.Include(i => i.User).Where(w => w.LocationId == plid || w.Locations.ParentLocationID == plid)
                .Select(s => new { UserID = s.UserID, FullName = s.User.FirstName + " " + s.User.LastName }).ToListAsync(), "UserID", "FullName");
            ViewData["Locations"] = (await _locationsRepository.GetAllLocationsAsync(true, plid));
            AssetsDocumentsViewmodel vm = new AssetsDocumentsViewmodel();
            // An empty Details list lets the view loop over lines for a document that has none
            // yet.
            vm.Details = new List<AssetsDocumentsDetailsViewmodel>();
            return View("CreateDocs", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create(AssetsDocumentsViewmodel viewmodel)
        {
            int plid = GetParentLocationIdFromSession(); // بر اساس پرچم در سشن
            // Saves a header of kind Issued with no lines. Its location is always the session
            // centre, whatever LocationID was posted. The .Value on the converted date throws if
            // the Shamsi text does not convert.
            if (ModelState.IsValid)
            {   //فقط مستر سند، بدون دتیل سند
                AssetsDocuments document = new AssetsDocuments
                {
                    DocDate = viewmodel.DocDate.ConvertShamsiToMiladi().Value,
                    DocNo = viewmodel.DocNo,
                    Description = viewmodel.Description,
                    AssetsDocumentKind = AssetsDocumentKind.Issued,
                    AssetsDocumentType = viewmodel.AssetsDocumentType,
                    LocationID = plid,
                    UserID = viewmodel.UserID,
                };
                _Context.Add(document);
                await _Context.SaveChangesAsync();
                return RedirectToAction(nameof(Index));
            }
            // When the model is invalid, the location and user lists are rebuilt, with the posted
            // location preselected, and the same form is shown again.
            ViewData["LocationID"] = new SelectList(await _Context.Locations.Where(w => w.ParentLocationID == plid).ToListAsync(), "Id", "LocationName", viewmodel.LocationID);
            ViewData["UserID"] = new SelectList(await _Context.LocationsProviderUsers.Include(i => i.User).Where(w => w.LocationId == plid || w.Locations.ParentLocationID == plid)
                .Select(s => new { UserID = s.UserID, FullName = s.User.FirstName + " " + s.User.LastName }).ToListAsync(), "UserID", "FullName");
            return View("CreateDocs", viewmodel);
        }

        /// <summary>
        /// Returns the partial form for one goods line. A null or non-positive documentid fails the
        /// comparison and leaves AssetsDocumentID unset, which the POST treats as a new document.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> AddGoods(int? documentid)
        {
            AssetsDocumentsDetailsViewmodel vm = new AssetsDocumentsDetailsViewmodel();
            vm.DetailID = 0;
            if (documentid > 0)
                vm.AssetsDocumentID = (long)documentid;

            ViewBag.Goods = new SelectList(await _Context.Goods.OrderBy(o => o.Name).ToListAsync(), "GoodsID", "Name");
            return PartialView("_AddGoods", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public async Task<IActionResult> AddGoods(CreateAssetsDocumentsViewmodel viewmodel)
        {
            int plid = GetParentLocationIdFromSession(); // بر اساس پرچم در سشن

            if (ModelState.IsValid)
            {
                // The list always holds exactly one line, built from the posted goods, quantity,
                // prices and converted dates.
                List<AssetsDocumentsDetails> docDetail = new List<AssetsDocumentsDetails>();
                docDetail.Add(new AssetsDocumentsDetails
                {
                    AssetsDocumentID = viewmodel.AssetsDocumentID,
                    GoodsID = viewmodel.GoodsID,
                    Qty = viewmodel.Qty,
                    InPrice = viewmodel.InPrice,
                    OutPrice = viewmodel.OutPrice,
                    ManufactureDate = viewmodel.persianManufactureDate.ConvertShamsiToMiladi(),
                    ExpirationDate = viewmodel.ExpirationDate.ConvertShamsiToMiladi(),
                });
                long retreiveInsertedDocID = 0;
                // The lookup is limited to the centre and its children. An unknown id, an id of 0
                // or a document of another centre all take the create branch below.
                var document = await _Context.AssetsDocuments.FirstOrDefaultAsync(m => m.AssetsDocumentsID == viewmodel.AssetsDocumentID && (m.LocationID == plid || m.Locations.ParentLocationID == plid));
                if (document == null)
                {
                    //مستر سند خروجی
                    AssetsDocuments doc = new AssetsDocuments
                    {
                        AssetsDocumentKind = AssetsDocumentKind.Issued,
                        DocDate = viewmodel.DocDate.ConvertShamsiToMiladi().Value,
                        DocNo = viewmodel.DocNo,
                        AssetsDocumentType = viewmodel.AssetsDocumentType,
                        Description = viewmodel.DocDescription,
                        LocationID = await _Context.Locations.AnyAsync(l => l.Id == viewmodel.LocationID && l.ParentLocationID == plid) ? viewmodel.LocationID : plid,
                        UserID = viewmodel.UserID,
                        AssetsDocumentsDetails = docDetail
                    };
                    _Context.AssetsDocuments.Add(doc);
                    await _Context.SaveChangesAsync();
                    // The key is read after SaveChangesAsync, once the database has assigned it,
                    // so the redirect can target the new document.
                    retreiveInsertedDocID = doc.AssetsDocumentsID;
                }
                else
                {
                    // The document was loaded without its lines, so the assigned list carries only
                    // the new line, and that line is saved against this document.
                    document.AssetsDocumentsDetails = docDetail;
                    await _Context.SaveChangesAsync();
                    retreiveInsertedDocID = document.AssetsDocumentsID;
                }

                // Redirecting, not rendering, makes IndexDoc reload every saved line of the
                // document together with its header.
                return RedirectToAction(nameof(IndexDoc), new { docId = retreiveInsertedDocID }); // به عملیات سند مراجعه می کند
            }

            // On invalid input, the goods list is rebuilt with the posted goods preselected, and
            // the partial is returned with the posted values.
            ViewBag.Goods = new SelectList(await _Context.Goods.OrderBy(o => o.Name).ToListAsync(), "GoodsID", "Name", viewmodel.GoodsID);
            return PartialView("_AddGoods", viewmodel);
        }

        public async Task<IActionResult> IndexDoc(long docId) // آماده سازی برای عملیات یک سند
        {
            // Lines are read untracked with their Goods included, because they are only displayed.
            var model = await _Context.AssetsDocumentsDetails.Include(i => i.Goods).Where(w => w.AssetsDocumentID == docId).AsNoTracking().ToListAsync();
            CreateAssetsDocumentsViewmodel vm = new CreateAssetsDocumentsViewmodel();
            vm.AssetsDocumentID = docId;
            // The header is fetched by primary key alone; if it is not found, DocNo and DocDate
            // stay null and the form still opens.
            var document = await _Context.AssetsDocuments.FindAsync(docId); // سربرگ سند برای افزودن کالای بعدی
            vm.DocNo = document?.DocNo;
            vm.DocDate = document?.DocDate.ConvertMiladiToShamsi();
            if (model == null || model.Count == 0)
                vm.Details = new List<AssetsDocumentsDetails>();
            else
                vm.Details = model;
            return View("CreateDocs", vm);
        }

        // The table's row buttons: edit opens the document's page, where goods are added; its
        // lines and its print show the document with its goods in the modal.
        public IActionResult Render(long id) => RedirectToAction(nameof(IndexDoc), new { docId = id });

        /// <summary>
        /// Returns the partial with the header, its location and each line with its goods. A
        /// document outside the centre or its children gives 404.
        /// </summary>
        public async Task<IActionResult> RenderDeatils(long assetsDocumentsID)
        {
            int plid = GetParentLocationIdFromSession(); // بر اساس پرچم در سشن
            var document = await _Context.AssetsDocuments
                .Include(a => a.Locations).Include(a => a.AssetsDocumentsDetails).ThenInclude(d => d.Goods)
                .FirstOrDefaultAsync(m => m.AssetsDocumentsID == assetsDocumentsID && (m.LocationID == plid || m.Locations.ParentLocationID == plid));
            if (document == null)
                return NotFound();
            return PartialView("_RenderDeatils", document);
        }

        /// <summary>
        /// Printing reuses the same partial and the same scope rules as the lines view.
        /// </summary>
        public Task<IActionResult> PrintMenu(long assetsDocumentsID) => RenderDeatils(assetsDocumentsID);

        /// <summary>
        /// Only documents whose own location is the centre are editable; a document of a child
        /// location returns 404.
        /// </summary>
        public async Task<IActionResult> Edit(long? id)
        {
            if (id == null)
            {
                return NotFound();
            }
            int plid = GetParentLocationIdFromSession(); // بر اساس پرچم در سشن
            var model = await _Context.AssetsDocuments
                .FirstOrDefaultAsync(m => m.AssetsDocumentsID == id && m.LocationID == plid);
            if (model == null)
                return NotFound();
            AssetsDocumentsViewmodel vm = new AssetsDocumentsViewmodel
            {
                LocationID = model.LocationID,
                ShopID = model.ShopID,
                Shops = model.Shops.ShopName,
                AssetsDocumentType = model.AssetsDocumentType,
                DocDate = model.DocDate.ConvertMiladiToShamsi(""),
                DocNo = model.DocNo,
                Description = model.Description,
                IsActive = model.IsActive,
            };
            // The shop list covers shops of the centre only, with the document's current shop
            // preselected.
            ViewData["ShopID"] = new SelectList(await _Context.Shops.Where(w => w.LocationID == plid).ToListAsync(), "ShopID", "ShopName", model.ShopID);

            return View(model);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(long id, AssetsDocumentsViewmodel viewmodel)
        {
            int plid = GetParentLocationIdFromSession(); // بر اساس پرچم در سشن
            if (id != viewmodel.AssetsDocumentsID)
            {
                return NotFound();
            }

            if (ModelState.IsValid)
            {
                try
                {
                }
                catch (DbUpdateConcurrencyException)
                {
                }
                return RedirectToAction(nameof(Index));
            }
            // On invalid input, the shop list is rebuilt with the posted shop preselected before
            // the form is shown again.
            ViewData["ShopID"] = new SelectList(await _Context.Shops.Where(w => w.LocationID == plid).ToListAsync(), "ShopID", "ShopName", viewmodel.ShopID);
            return View(viewmodel);
        }

        /// <summary>
        /// Shows the confirmation page with the document's location and lines, again only for
        /// documents whose own location is the centre.
        /// </summary>
        public async Task<IActionResult> Delete(long? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            int plid = GetParentLocationIdFromSession(); // بر اساس پرچم در سشن
            var assetsDocuments = await _Context.AssetsDocuments
                .Include(a => a.Locations).Include(a => a.AssetsDocumentsDetails)
                .FirstOrDefaultAsync(m => m.AssetsDocumentsID == id && m.LocationID == plid);
            if (assetsDocuments == null)
            {
                return NotFound();
            }

            return View(assetsDocuments);
        }

        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(long id)
        {
            int plid = GetParentLocationIdFromSession(); // بر اساس پرچم در سشن
            var assetsDocuments = await _Context.AssetsDocuments
                .FirstOrDefaultAsync(m => m.AssetsDocumentsID == id && m.LocationID == plid);
            if (assetsDocuments == null)
            {
                return NotFound();
            }
            _Context.AssetsDocuments.Remove(assetsDocuments);
            await _Context.SaveChangesAsync();
            return RedirectToAction(nameof(Index));
        }

        private bool AssetsDocumentsExists(long id)
        {
            return _Context.AssetsDocuments.Any(e => e.AssetsDocumentsID == id);
        }
    }
}

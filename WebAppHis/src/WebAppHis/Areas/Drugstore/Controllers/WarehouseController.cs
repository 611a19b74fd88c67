/*
 * Serves the drugstore warehouse screens: it lists the drugstore locations the current user may
 * reach, pages their stock documents as JSON for a table, and creates documents and their line
 * items. Several actions check location access through the base class's
 * GetHasAccessLocationsDrugstores, and all writes go straight through the shared PortalDbContext.
 * The POST CreateInDoc first inserts a document and hands its key to the submit view. CommitDrug
 * and RemoveDocItem then add or remove one item at a time, keep the document's TotalBuyAmount and
 * TotalSaleAmount in step, and return the refreshed item list as a partial view.
 */
using Common;
using Entities.Drugstores;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using ViewModels.CommonViewModels;
using ViewModels.Drugstore;
using System.ComponentModel;
using Service;
using Common.Utilities;
using Entities.HIS;
using ViewModels.ReportRequiermentsViewModels;
using System.Data;
using System.Linq.Expressions;

namespace WebAppHis.Areas.Drugstore.Controllers
{
    [Area("Drugstore")]

    public class WarehouseController : BaseDrugController
    {
        /// <summary>
        /// The same context instance is also given to the base controller; this field is used for
        /// the queries in this class.
        /// </summary>
        private readonly Data.PortalDbContext _context;
        public WarehouseController(IApplicationUserManager userManager, Data.PortalDbContext context) : base(userManager, context)
        {
            _context = context;
        }
        [HttpGet]
        [DisplayName("+ انبار دراویی ")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // With no reachable drugstore, the user is sent to the user panel's work table with a
            // message instead of an empty page.
            var location = await GetHasAccessLocationsDrugstores();
            if (location == null || location.Count == 0)
                return RedirectToAction("Index", controllerName: "WorkTable", new { area = "UserPanel", Message = "داروخانه تعریف نشده و یا دسترسی شما خوانده نشده است" });

            ViewBag.Locations = location;
            var areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();
            // The shared IndexPublic1 view is driven by this model; the id argument is 0 because
            // no single location is chosen yet, and the reachable locations are passed along as
            // FieldObject.
            TableFieldsViewModel vm = new(areaName, controllerName, "داروخانه ", 0, "", "", "Drugstores", "") { FieldObject = location };
            ViewBag.TableFieldsViewModel = vm;
            return View("IndexPublic1");
        }

        [HttpGet]
        [DisplayName("اسناد ورودی")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> InDocIndex(int id)
        {
            // Here id is a location id, and 0 means none was given.
            if (id == 0)
                return NotFound();
            var location = await GetHasAccessLocationsDrugstores();
            if (location == null || location.Count == 0)
                return RedirectToAction("Index", controllerName: "WorkTable", new { area = "UserPanel", Message = "داروخانه تعریف نشده و یا دسترسی شما خوانده نشده است" });
            // Despite its name, the flag is true when id is not in the reachable list: with
            // locations {3, 5} and id 4 the count is 0, so the flag is true and the user is
            // redirected.
            var hasAccess = location?.Where(w => w.Id == id)?.Count() == 0;
            if (hasAccess)
                return RedirectToAction("Index", controllerName: "WorkTable", new { area = "UserPanel", Message = "داروخانه تعریف نشده و یا دسترسی شما خوانده نشده است" });
            var areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();
            // The table name comes from the DrugCompany class description, not from a literal.
            var tableName = typeof(DrugCompany).GetClassDescription();
            ViewBag.AreaName = areaName;
            ViewBag.ControllerName = controllerName;
            ViewBag.TableName = tableName;
            ViewBag.TableIndex = "_Table";
            // The location id is carried into the table model together with the _TableInDocIndex
            // partial name.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "اسناد ورودی", id, "", "", "_TableInDocIndex", "");
            return View("IndexPublic1");
        }
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationId, int docType)
        {
            // A location of 0 or one outside the user's access yields an empty JSON string rather
            // than the usual total and rows object.
            if(locationId == 0 || !(await GetHasAccessLocationsDrugstores(locationId)).Any())
            {
                return Json("");
            }
            // An empty string here means "no text filter" in both queries below.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            // The condition is evaluated inside the query: with no search text the w.Id > 0 branch
            // keeps every document of the location, otherwise it matches on company name or
            // document number. The total is counted with the same filter before paging.
            int totalRow = await _context.DrugDoc.Where(w => w.LocationId == locationId).Include(i => i.DrugCompany).Include(i => i.Locations).Where(w => search != "" ? w.DrugCompany.Name.Contains(search) || w.No.Contains(search) : w.Id > 0).CountAsync();
            // A limit of 0 means the whole result: with 37 matching documents, Take(37) returns
            // all of them.
            if (limit == 0)
                limit = totalRow;
            // The enum display name and the Shamsi date string are built inside the projection,
            // and the page is cut after the projection.
            var list = await _context.DrugDoc.Where(w => w.LocationId == locationId).Include(i => i.DrugCompany).Include(i => i.Locations).Where(w => search != "" ? w.DrugCompany.Name.Contains(search) || w.No.Contains(search) : w.Id > 0)
                .Select(s => new DrugDocViewmodel
                {
                    Id = s.Id,
                    IsActive = s.IsActive,
                    DrugCompanyName = s.DrugCompany.Name,
                    No = s.No,
                    DrugDocType = (int)s.DrugDocType,
                    DrugDocStatusTypeName = EnumExtensions.GetEnumDisplayName(s.DrugDocStatusType),
                    TotalBuyAmount = s.TotalBuyAmount,
                    TotalSaleAmount = s.TotalSaleAmount,
                    PersianDocDate = DateTimeExtensions.ConvertMiladiToShamsi(s.DocDate, "yyyy/MM/dd"),
                    Description = s.Description
                }).Skip(offset).Take(limit).ToListAsync();
            // Row numbers continue from the offset: offset 20 numbers the page's rows 21, 22 and
            // so on.
            foreach (var item in list)
                item.Row = ++offset;
            return Json(new { total = totalRow, rows = list });
        }
        [HttpGet]
        public async Task<IActionResult> CreateInDoc([Bind(Prefix = "id")] int locationId,int docType, CancellationToken cancellationToken)
        {
            // The location arrives as the route "id" through the Bind prefix.
            if (locationId == 0)
                return NotFound();
            // A new document form always starts in the Initial status for the given location and
            // type.
            ViewModels.Drugstore.DrugDocCreateEditViewmodel vm = new(locationId, (DrugDocType)docType) { DrugDocStatusType = DrugDocStatusType.Initial };
            var companies = await _context.DrugCompany.Where(w => w.IsActive).Select(s => new { s.Id, s.Name }).ToListAsync();
            ViewBag.DrugCompanyId = new SelectList(companies, "Id", "Name");
            // Only InDoc and BillIn get the form; any other docType goes back to the document list
            // of that location.
            if (docType == (int)DrugDocType.InDoc || docType == (int)DrugDocType.BillIn)
                return View("CreateIndoc", vm);
            else
                return RedirectToAction(nameof(InDocIndex), new { id = locationId });
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateInDoc(DrugDocCreateEditViewmodel vm,CancellationToken cancellationToken)
        {
            // Errors are recorded but the view is still rendered with the lists below. A document
            // is inserted only when the model is valid and DocId is 0, so posting again with DocId
            // set inserts nothing.
            if (vm.LocationId == 0)
            {
                ModelState.AddModelError("", "خطا در خواندن داده های مرکز");
            }
            if (vm.DrugCompanyId == 0)
                ModelState.AddModelError("", "شرکت را انتخاب نمایید");
            if (ModelState.IsValid)
            {
                if (vm.DocId == 0)
                {
                    // If the Shamsi date cannot be converted and gives null, today's date is
                    // stored. Totals start at their defaults and grow as items are committed.
                    var newEntity = new DrugDoc() { LocationId = vm.LocationId,DrugCompanyId = vm.DrugCompanyId,DocDate = vm.PersianDocDate.ConvertShamsiToMiladi() ?? DateTime.Today ,DrugDocType= vm.DrugDocType ,No = vm.No };
                    await _context.AddAsync(newEntity, cancellationToken);
                    await _context.SaveChangesAsync(cancellationToken);
                    // Both Id and DocId get the generated key, so the submit view works with the
                    // stored document.
                    vm.Id = newEntity.Id;
                    vm.DocId = newEntity.Id;
                }
            }
            // The item list holds master services whose group category is a drug group, labelled
            // as service name plus display name and sorted by that label.
            var master = await _context.MasterServices.Include(i => i.GroupCategory).Where(w => w.GroupCategory.IsDrugGroup == true)
            .Select(s => new { s.Id, Name = s.ServiceName + " " + s.DisplayServiceName}).OrderBy(o => o.Name).ToListAsync(cancellationToken);
            ViewBag.DrugId = new SelectList(master, "Id", "Name");
            var companies = await _context.DrugCompany.Where(w => w.IsActive).Select(s => new { s.Id, s.Name }).ToListAsync(cancellationToken);
            ViewBag.DrugCompanyId = new SelectList(companies, "Id", "Name");
            // The same type gate as the GET action decides between the submit view and the
            // document list.
            if (vm.DrugDocType == DrugDocType.InDoc || vm.DrugDocType == DrugDocType.BillIn)
                return View("CreateIndocSubmit", vm);
            else
                return RedirectToAction(nameof(InDocIndex), new { id = vm.LocationId });
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CommitDrug(long id,long msId,decimal qty,decimal buyPrice,decimal salePrice,string mfDate,string expDate)
        {
            // Here id is the document id; 0 gives a 400 response.
            if (id == 0)
                return BadRequest();
            if (msId == 0)
            {
                ModelState.AddModelError("", "نام کالا را انتخاب نمایید");
            }
            if (qty == 0)
            {
                ModelState.AddModelError("", "تعداد کالا معتبر نیست");
            }
            if (ModelState.IsValid)
            {
                // Both the converted Gregorian dates and the Persian strings as typed are stored.
                var newEntity = new DrugDocDetails() { DrugDocId = id, MasterServiceId = msId, Qty = qty, BuyPrice = buyPrice, SalePrice = salePrice,ManufactureDate = mfDate.ConvertShamsiToMiladi(), ExpireDate = expDate.ConvertShamsiToMiladi(), PersianManufactureDate = mfDate , PersianExpireDate = expDate };
                await _context.AddAsync(newEntity);
                var doc = await _context.DrugDoc.FindAsync(id);
                // Each item adds price times quantity: qty 3 at a buy price of 1200 adds 3600. The
                // new item and the updated totals are saved in one SaveChangesAsync.
                doc.TotalBuyAmount += buyPrice * qty;
                doc.TotalSaleAmount += salePrice * qty;
                await _context.SaveChangesAsync();
            }
            // This runs whether or not an item was added, so the partial shows the items currently
            // stored for the document.
            var model = await _context.DrugDocDetails.Where(w => w.DrugDocId == id).Include(i => i.MasterService)
            .Select(s => new DrugDocDetailsViewmodel()
            {
                Id = s.Id,
                MasterServiceName = s.MasterService.ServiceName,
                Qty = s.Qty,
                BuyPrice = s.BuyPrice,
                SalePrice = s.SalePrice,
                ManufactureDate = s.ManufactureDate,
                PersianManufactureDate = s.PersianManufactureDate,
                ExpireDate = s.ExpireDate,
                PersianExpireDate = s.PersianExpireDate
            }).ToListAsync();
            return PartialView("_DocListItems", model);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [DisplayName("حذف قلم سند")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> RemoveDocItem(long id,long detailId)
        {
            // Both ids are required. The document must exist and its location must be reachable by
            // the user.
            if (id == 0 || detailId==0)
                return NotFound();
            var doc = await _context.DrugDoc.Where(w => w.Id == id).FirstOrDefaultAsync();
            if (doc == null || !(await GetHasAccessLocationsDrugstores(doc.LocationId)).Any())
                return NotFound();
            // The item must belong to the given document, so a detail id from another document
            // gives 404.
            var docItem = await _context.DrugDocDetails.Where(w => w.DrugDocId == id && w.Id == detailId).FirstOrDefaultAsync();
            if (docItem == null)
                return NotFound();

            // This mirrors the addition in CommitDrug: qty 3 at 1200 subtracts 3600 from the buy
            // total.
            var removeBuyPrice = docItem?.BuyPrice * docItem.Qty ?? 0;
            var removeSalePrice = docItem?.SalePrice * docItem.Qty ?? 0;
            // The removal and the reduced totals are committed by the same SaveChangesAsync.
            _context.Remove(docItem);
            doc.TotalBuyAmount -= removeBuyPrice;
            doc.TotalSaleAmount -= removeSalePrice;
            _context.Update(doc);
            await _context.SaveChangesAsync();
            // The remaining items go to the same partial that CommitDrug uses, so the page can
            // replace its list the same way.
            var vm = await _context.DrugDocDetails.Where(w => w.DrugDocId == id).Select(s => new DrugDocDetailsViewmodel()
            {
                Id = s.Id,
                MasterServiceName = s.MasterService.ServiceName,
                Qty = s.Qty,
                BuyPrice = s.BuyPrice,
                SalePrice = s.SalePrice,
                ManufactureDate = s.ManufactureDate,
                PersianManufactureDate = s.PersianManufactureDate,
                ExpireDate = s.ExpireDate,
                PersianExpireDate = s.PersianExpireDate
            }).ToListAsync();
            return PartialView("_DocListItems", vm);
        }
    }
}

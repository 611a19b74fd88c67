/*
 * Serves the drugstore area pages. Index and Reception each ask the base controller for the
 * drugstore locations the current user may access. When none apply, they redirect to the user work
 * table with an error; otherwise they render the shared IndexPublic1 view, driven by a
 * TableFieldsViewModel placed in ViewBag. GetDataMatabPresc is the JSON data source for such a
 * table, paging a prescription view filtered by date, search text, status and the same accessible
 * locations.
 */
using System.ComponentModel;
using Common.Utilities;
using Data;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Service.Contracts;
using ViewModels.Drugstore.View;
using ViewModels.ReportRequiermentsViewModels;


namespace WebAppHis.Areas.Drugstore.Controllers
{
    [Area("Drugstore"), DisplayName("مدیریت داروخانه|مدیریت دارو و لوازم")]
    public class DrugstoresController : BaseDrugController
    {
        /// <summary>
        /// Same context instance that is handed to the base constructor; used here only to query
        /// PatientHasDrugView.
        /// </summary>
        private readonly PortalDbContext _context;

        public DrugstoresController(IApplicationUserManager userManager, PortalDbContext context) : base(userManager,
            context)
        {
            _context = context;
        }

        [HttpGet, DisplayName("+ داروخانه "), Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // Without an id the helper is asked for every accessible drugstore location; a null or
            // empty list ends the request with a redirect.
            var location = await GetHasAccessLocationsDrugstores();
            if (location == null || location.Count == 0)
                return RedirectToAction("Index", "WorkTable",
                    new { area = "UserPanel", Err = "داروخانه تعریف نشده و یا دسترسی شما خوانده نشده است" });
            ViewBag.Locations = location;
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

            // An id of 0 and empty title fields leave the table unbound to one location; the whole
            // location list travels as FieldObject instead.
            var vm = new TableFieldsViewModel(areaName, controllerName, "داروخانه ", 0, "", "", "_Table", "");
            vm.FieldObject = location;
            ViewBag.TableFieldsViewModel = vm;
            return View("IndexPublic1");
        }

        [HttpGet, DisplayName("پذیرش نسخ"), Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Reception(int id)
        {
            // A zero id is treated as a missing route value.
            if (id == 0)
                return NotFound();
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            var location = await GetHasAccessLocationsDrugstores(id);
            if (location == null || location.Count == 0)
                return RedirectToAction("Index", "WorkTable",
                    new
                    {
                        area = "UserPanel", Err = "بخش تعریف نشده و یا دسترسی شما خوانده نشده است !"
                    });


            // Only locations whose reception type lies, by enum order, from DrugstoreWard through
            // DrugWarehouse inclusive get past this check.
            if (location.FirstOrDefault(w => w.Id == id)?.LocationReceptionType < LocationReceptionType.DrugstoreWard ||
                location.FirstOrDefault(w => w.Id == id)?.LocationReceptionType > LocationReceptionType.DrugWarehouse)
                return RedirectToAction("Index", "WorkTable",
                    new
                    {
                        area = "UserPanel", Err = "بخش تعریف نشده و یا دسترسی شما خوانده نشده است !"
                    });


            // The name of the matching location becomes the table title, and FieldObject stays
            // null for this page.
            var vm = new TableFieldsViewModel(areaName, controllerName, "پذیرش نسخ", id,
                location.FirstOrDefault(f => f.Id == id)?.LocationName, "", "_Table", "")
            {
                FieldObject = null
            };
            ViewBag.TableFieldsViewModel = vm;

            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetDataMatabPresc(string search, string order, int offset, int limit,
            string sort, string date, int drugStatusType, int locationId)
        {
            // Search text is normalised so the Contains filters below always receive a string,
            // empty when nothing was typed.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            var location = await GetHasAccessLocationsDrugstores(locationId);
            if (!location.Any())
                return Json("");
            var locationIds = location.Select(s => s.Id).ToList();
            // No date gives a window starting two days before today; a Shamsi date that does not
            // convert falls back to today.
            DateTime insertDate = date == null ? DateTime.Today.AddDays(-2) : (date.ConvertShamsiToMiladi() ?? DateTime.Today).Date;
            // A drugStatusType of 100 swaps the status equality for an Id > 0 condition; results
            // are ordered newest first, then by full name.
            var model = _context.PatientHasDrugView.Where(w => w.DateIn.Date >= insertDate).Where(w => w.FullName.Contains(search) || w.NationalCode.Contains(search) || w.Id.ToString().Contains(search)).Where(w => drugStatusType == 100 ? w.Id > 0 : w.DrugStatusType == drugStatusType).Where(w => locationIds.Contains(w.LocationID)).OrderByDescending(o => o.DateIn).ThenBy(u => u.FullName);
            var total = await model.CountAsync();

            // A limit of 0 returns every matching row as one page.
            if (limit == 0) limit = total;
            var list = await model.Skip(offset).Take(limit).ToListAsync();
            // Row numbers continue from the offset: with offset 20 the page is numbered 21, 22 and
            // onward.
            foreach (var add in list) add.Row = ++offset;
            return Json(new { total, rows = list });
        }
    }
}

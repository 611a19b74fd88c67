/*
 * Lists patients with drug records for the drugstore wards the current user can access. Index
 * checks that at least one such ward is accessible, otherwise redirecting to the user panel with a
 * message, and renders a shared table view configured from route values. The table then calls
 * GetData, which filters the drug view by date, search text, status and accessible locations,
 * pages it, and returns a total plus numbered rows as JSON.
 */
using Common.Utilities;
using Data;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using ViewModels.Drugstore;
using ViewModels.Drugstore.View;
using ViewModels.Location;
using ViewModels.ReportRequiermentsViewModels;


namespace WebAppHis.Areas.Drugstore.Controllers
{
    [Area("Drugstore")]
    [DisplayName("مدیریت داروخانه|مدیریت نسخ")]
    public class PrescriptionManagementController : BaseDrugController
    {
        private readonly PortalDbContext _context;
        public PrescriptionManagementController(IApplicationUserManager userManager, PortalDbContext context) : base(userManager, context)
        {
            _context = context;
        }



        #region مشاهده
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            var areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();
            var location = await GetHasAccessLocationsWithReceptionType(LocationReceptionType.DrugstoreWard);
            // A null or empty location list sends the user to the work table instead of showing
            // the page.
            if (location == null || location.Count == 0)
                return RedirectToAction("Index", "WorkTable", new { area = "UserPanel", message = "داروخانه تعریف نشده و یا دسترسی شما خوانده نشده است" });
            List<int> locationIds = location.Select(s => s.Id).ToList();
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "", 0, "", "", "Wards", "");
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, string date, int statusType)
        {
            // An empty search string matches every row in the Contains filters below.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            var location = await GetHasAccessLocationsWithReceptionType(LocationReceptionType.DrugstoreWard);
            List<int> locationIds = location.Select(s => s.Id).ToList();
            // With no date, rows from two days before today onward are shown; a date that fails
            // Shamsi conversion falls back to today.
            DateTime insertDate = date is null ? DateTime.Today.AddDays(-2) : (date.ConvertShamsiToMiladi() ?? DateTime.Today).Date;

            // Status 100 means every status, since every Id is positive; any other value must
            // equal AccountStatusType.
            var model = _context.PatientHasDrugView.Where(w => w.DateIn.Date >= insertDate).Where(w => (w.FullName.Contains(search) || w.NationalCode.Contains(search) || w.Id.ToString().Contains(search))).Where(w => (statusType == 100) ? w.Id > 0 : w.AccountStatusType == statusType).Where(w => locationIds.Contains(w.LocationID)
            ).OrderByDescending(o => o.DateIn)
                    .ThenBy(u => u.FullName);
            var q = await model.CountAsync();
            int total = q;
            if (search != "")
                total = model.Count();
            // A limit of zero returns every matching row in one page.
            if (limit == 0)
                limit = total;
            List<PatientHasDrugView> list = await model.Skip(offset).Take(limit).ToListAsync();
            foreach (PatientHasDrugView vm in list)
            {
                // Row numbers continue from the offset, so offset 20 numbers the page's rows 21,
                // 22 and onward.
                vm.Row = ++offset;
            }
            var rows = new
            {
                total,
                rows = list
            };
            return Json(rows);
        }
        #endregion 
    }
}

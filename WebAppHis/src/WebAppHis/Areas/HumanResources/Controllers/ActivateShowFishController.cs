/*
 * Lists, edits and creates ActivateFishSalary records, each tied to the parent location id read
 * from the session. Index prepares a table descriptor for a shared view, and that table loads rows
 * from GetData, which sorts and pages them through GetPaginateActivateShowFishAsync. Render fills
 * the _Render form, and CreateOrUpdate posts the form back. Every read and update here filters by
 * the session location.
 */
using System.ComponentModel;
using Data;
using Entities.Hr;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using ViewModels.ReportRequiermentsViewModels;
using System.Linq.Dynamic.Core;
using Common;
using Common.Utilities;

namespace WebAppHis.Areas.HumanResources.Controllers
{
    [Area("HumanResources")]
    [DisplayName("مدیریت منابع انسانی|فعال سازی فیش حقوقی")]
    public class ActivateShowFishController : BaseHumanResourceController
    {
        private readonly PortalDbContext _context;

        public ActivateShowFishController(PortalDbContext context, IApplicationUserManager userManager) : base(userManager, context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(context));
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            // Route values are read so that the table descriptor points back at this area and
            // controller; a missing key yields null rather than throwing.
            string area = this.ControllerContext.RouteData.Values["area"]?.ToString();
            string action = this.ControllerContext.RouteData.Values["action"]?.ToString();
            string ctrl = this.ControllerContext.RouteData.Values["controller"]?.ToString();
            // The shared IndexPublic1 view reads this descriptor from ViewBag to build its table,
            // using the entity's class description as the title.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(
                area, ctrl, typeof(ActivateFishSalary).GetClassDescription(), 0,
                "", "", "_Table", "");
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
        {
            // A blank search is normalised to an empty string.
            if (string.IsNullOrWhiteSpace(search))
                search = "";
            List<ActivateFishSalary> t;
            // sort arrives as the column header text; the two matched headers map to Year_ or
            // PersianMonth, "asc" sorts ascending and any other order descending. Example: the
            // month header with order "desc" gives "PersianMonth desc". An unmatched sort falls
            // back to newest year, then newest month.
            if (sort == "سال")
            {
                if (order == "asc")
                    t = await GetPaginateActivateShowFishAsync(offset, limit, "Year_", search);
                else
                    t = await GetPaginateActivateShowFishAsync(offset, limit, "Year_ desc", search);
            }
            else if (sort == "ماه")
            {
                if (order == "asc")
                    t = await GetPaginateActivateShowFishAsync(offset, limit, "PersianMonth", search);
                else
                    t = await GetPaginateActivateShowFishAsync(offset, limit, "PersianMonth desc", search);
            }
            else
                t = await GetPaginateActivateShowFishAsync(offset, limit, "Year_ desc , PersianMonth desc", search);
            var locationId = GetParentLocationIdFromSession();
            // total counts every row of the location regardless of paging, so the client pager can
            // size itself: 45 rows with limit 10 gives 5 pages.
            int total = await _context.ActivateFishSalary.AsNoTracking().CountAsync(w => w.LocationId == locationId);
            if (limit == 0) limit = total;
            return Json(new { total = total, rows = t });
        }

        private async Task<List<ActivateFishSalary>> GetPaginateActivateShowFishAsync(int offset, int limit, string orderBy, string searchText)
        {
            var getDateTimesForSearch = DateTimeExtensions.GetDateTimeForSearch(searchText);
            // System.Linq.Dynamic.Core parses orderBy at runtime, so it must name real properties;
            // Skip and Take come after ordering so pages follow the chosen sort.
            var ActivateShowFishs = await _context.ActivateFishSalary
                .AsNoTracking().Where(w => w.LocationId == GetParentLocationIdFromSession())
                .OrderBy(orderBy).Skip(offset).Take(limit).ToListAsync();

            foreach (var item in ActivateShowFishs)
            {
                // Row numbers continue from the offset: offset 20 numbers the page 21, 22 and so
                // on.
                item.Row = ++offset;
            }

            return ActivateShowFishs;
        }

        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            ActivateFishSalary vm = new ActivateFishSalary();
            // An id of zero or less returns an empty form for creating a record.
            if (id > 0)
            {
                var locationId = GetParentLocationIdFromSession();
                var activefish = await _context.ActivateFishSalary
                    .FirstOrDefaultAsync(w => w.Id == id && w.LocationId == locationId);
                // Because of the location filter, an id belonging to another location returns 404.
                if (activefish == null) return NotFound();
                vm.Id = activefish.Id;
                vm.Year_ = activefish.Year_;
                vm.PersianMonth = activefish.PersianMonth!;
                vm.IsActive = activefish.IsActive;
                vm.Description = activefish.Description;
            }

            return PartialView("_Render", vm);
        }

        [HttpPost]
        public async Task<IActionResult> CreateOrUpdate(ActivateFishSalary viewModel)
        {
            if (ModelState.IsValid)
            {
                // A non-zero Id means update, and only a record of the current location can be
                // found and changed.
                if (viewModel.Id != 0)
                {
                    var locationId = GetParentLocationIdFromSession();
                    var model = await _context.ActivateFishSalary
                        .FirstOrDefaultAsync(w => w.Id == viewModel.Id && w.LocationId == locationId);
                    if (model == null) return NotFound();
                    model.Year_ = viewModel.Year_;
                    model.PersianMonth = viewModel.PersianMonth;
                    model.Description = viewModel.Description;
                    model.IsActive = viewModel.IsActive;
                    await _context.UpdateAsync(model);
                    TempData["notification"] = EditSuccess;
                }
                else
                {
                    // The location comes from the session, not from the posted model.
                    ActivateFishSalary fish = new ActivateFishSalary()
                    {
                        Year_ = viewModel.Year_,
                        PersianMonth = viewModel.PersianMonth,
                        Description = viewModel.Description,
                        LocationId = GetParentLocationIdFromSession(),
                    };

                    await _context.ActivateFishSalary.AddAsync(fish);
                    await _context.SaveChangesAsync();

                    TempData["notification"] = OperationSuccess;
                }
            }

            // The form partial is returned in both branches and also when validation fails, so any
            // validation errors render in the form.
            return PartialView("_Render", viewModel);
        }

        private bool ActivateShowFishExists(int year_ , DateCoordinatorForReport.PersianMonthEnum monthEnum)
        {
            // Matches year and month across all locations, comparing the month as its integer
            // value.
            return _context.ActivateFishSalary.Any(e => e.Year_ == year_ && (int)e.PersianMonth == (int)monthEnum);
        }
    }
}

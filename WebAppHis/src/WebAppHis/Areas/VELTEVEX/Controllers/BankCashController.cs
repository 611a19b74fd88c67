/*
 * Records and lists daily balances (cash, uncommitted and transfer amounts) for bank branch
 * accounts, with the location taken from the session. Index logs a dashboard visit and returns the
 * page view, and GetData returns paged JSON rows for one Shamsi date and an optional search text.
 * Render lists the location's branches that have no entry dated today or later, and CreateOrUpdate
 * inserts one row per posted branch, dated today. The two Edit actions load one entry and then
 * overwrite its three amounts.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.PublicEntities;
using Entities.UserLogEntities;
using Microsoft.Extensions.Logging;
using Service.Contracts;
using ViewModels.VELTEVEX;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.VELTEVEX.Controllers
{
    [Area("VELTEVEX")]
    [DisplayName("سامانه مدیریت |تعیین موجود حسابها")]
    public class BankCashController : BaseVELTEVEXController
    {
        private readonly PortalDbContext _context;
        private readonly ILogger<BankCashController> _logger;

        /// <summary>
        /// The same context goes to the base controller and is kept here for the actions' own
        /// queries and saves.
        /// </summary>
        public BankCashController(IApplicationUserManager usermanager, PortalDbContext Context, ILogger<BankCashController> logger)
            : base(usermanager, Context)
        {
            _context = Context;
            _logger = logger;
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            var plid = GetParentLocationIdFromSession();

            // A parent location id of 0 means the session holds no location, so the user is sent
            // to sign-in instead of seeing the page.
            if (plid is 0)
                return RedirectToAction(actionName: "SignIn", controllerName: "User", new { Area = "Admin" });

            string? areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string? actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string? controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // Table settings come from the current route's area and controller and the BankCash
            // class description, scoped to the session location.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, typeof(BankCash).GetClassDescription(), plid, "", "", "_Table", "");
            try
            {
                // The visit log is saved before the view is returned; if saving throws, the
                // exception is written to the console and rethrown, so the page does not render.
                DashboardViewLog newLog = new DashboardViewLog()
                {
                    ReportName = "ورود از داشبورد مدیریتی",
                    FormName = "تعیین موجود حسابها"
                };
                await _context.AddAsync(newLog);
                await _context.SaveChangesAsync();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, string date)
        {
            // Null or blank search becomes "", which the query below tests to decide whether to
            // filter at all.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            var plid = GetParentLocationIdFromSession();

            if (plid is 0)
                return Json("");

            // If the date text cannot be converted, the method falls back to today's rows.
            var reportDate = date.ConvertShamsiToMiladi() ?? DateTime.Today;

            // With no search text the w.Id > 0 branch lets every row of that date through;
            // otherwise the account number or bank name must contain the text.
            var models = _context.BankCash.Include(i => i.Locations).Include(i => i.BankBranch).ThenInclude(t => t.Banks).Where(w => w.ReportDate == reportDate).Where(w => search != "" ? (w.BankBranch.AccountNo.Contains(search) || w.BankBranch.Banks.BankName.Contains(search)) : w.Id > 0);

            int Total = await models.CountAsync();
            // A limit of 0 means "all rows", for example Total 37 gives Take(37).
            if (limit == 0) limit = Total;

            // The transfer amount is shown negated, so a stored 500 is listed as -500; Skip and
            // Take apply the paging after projection.
            var models1 = await models.Select(s => new BankCashViewmodel
            {
                Id = s.Id,
                BankBranchName = s.BankBranch.Banks.BankName + " - " + s.BankBranch.AccountNo,
                CashAmount = s.CashAmount,
                UnCommitAmount = s.UnCommitAmount,
                TransferAmount = s.TransferAmount * -1,
                PersianReportDate = s.ReportDate.ConvertMiladiToShamsi(),
                LocationName = s.Locations.LocationName,
                LocationId = s.LocationId
            }).Skip(offset).Take(limit).ToListAsync();

            if (search != "") Total = await models.CountAsync();

            // Row numbers continue from the offset, so offset 20 numbers the page 21, 22 and
            // onward.
            foreach (var item in models1) item.Row = ++offset;

            return Json(new { total = Total, rows = models1 });
        }

        [HttpGet]
        [DisplayName("افزودن / ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render()
        {
            var vm = new BankCashCreateViewmodel();
            var plid = GetParentLocationIdFromSession();
            var DateToday = DateTime.Today;
            // These are the branch ids that already have an entry dated today or later, including
            // entries from any location.
            var bankCash = await _context.BankCash.Where(w=>w.ReportDate.Date>=DateToday).Select(s => s.BankBranchId).ToListAsync();

            // Only branches of the session location without such an entry are offered, each
            // labelled "bank - branch : account".
            var bankBranches = await _context.BankBranch.Where(w => w.LocationId == plid).Include(i => i.Banks).Where(w => !bankCash.Contains(w.Id)).Select(s => new BankCashCreateViewmodel()
            {
                BankBranchId = s.Id,
                BankBranchName = s.Banks.BankName + " - " + s.BranchName + " : " + s.AccountNo,
            }).ToListAsync();

            vm.BankCashCreateViewmodels = bankBranches;
            vm.LocationId = plid;

            return PartialView("_Render", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public async Task<IActionResult> CreateOrUpdate(BankCashCreateViewmodel vm)
        {
            if (ModelState.IsValid)
            {
                try
                {
                    List<BankCash> bankCash = new List<BankCash>();
                    var plid = GetParentLocationIdFromSession();

                    // BankBranchIds and the three amount arrays are read by the same index, so
                    // each amount array must be at least as long as BankBranchIds, or indexing
                    // throws and is logged below.
                    for (var i = 0; i < vm.BankBranchIds.Length; i++)
                    {
                        BankCash bank = new ()
                        {
                            LocationId = plid,
                            BankBranchId = vm.BankBranchIds[i],
                            CashAmount = vm.CashAmount[i],
                            TransferAmount = vm.TransferAmount[i],
                            UnCommitAmount = vm.UnCommitAmount[i],
                            ReportDate = DateTime.Today
                        };

                        bankCash.Add(bank);
                    }

                    // All new rows are added together and written in a single SaveChangesAsync.
                    await _context.AddRangeAsync(bankCash);
                    await _context.SaveChangesAsync();
                }
                catch (Exception e)
                {
                    var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
                    var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
                    // The error is logged with the controller and action names and then rethrown
                    // to the caller.
                    _logger.LogError(e.Message, " ذخیره سازی انجام نشد" + controllerName + " : " + actionName);
                    throw;
                }
            }

            // The submitted model is returned whether or not it was valid; an invalid model saves
            // nothing.
            return PartialView("_Render", vm);
        }

        [HttpGet]
        [DisplayName("افزودن / ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Edit(int id)
        {
            // Id 0 is treated as no record and shows the form empty with an error.
            if (id == 0)
            {
                ModelState.AddModelError("", "داده معتبری یافت نشد");
                return PartialView("_Edit", new BankCashEditViewmodel());
            }

            // The transfer amount is loaded as stored, not negated as in GetData; an unknown id
            // yields null for the view.
            BankCashEditViewmodel? bankCash = await _context.BankCash.Include(i => i.BankBranch).ThenInclude(t => t.Banks).Select(s => new BankCashEditViewmodel()
            {
                Id = s.Id,
                BankBranchId = s.BankBranch.Id,
                BankBranchName = s.BankBranch.Banks.BankName + " - " + s.BankBranch.BranchName + " : " + s.BankBranch.AccountNo,
                CashAmount = s.CashAmount,
                UnCommitAmount = s.UnCommitAmount,
                TransferAmount = s.TransferAmount,
            }).FirstOrDefaultAsync(w => w.Id == id);

            return PartialView("_Edit", bankCash);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public async Task<IActionResult> Edit(BankCashEditViewmodel vm)
        {
            if (ModelState.IsValid)
            {
                if (vm.Id == 0)
                {
                    ModelState.AddModelError("", "داده معتبری یافت نشد");
                    return PartialView("_Edit", new BankCashEditViewmodel());
                }

                // The entity is loaded by primary key so it can be modified in place.
                BankCash? model = await _context.BankCash.FindAsync(vm.Id);

                if (model == null)
                {
                    ModelState.AddModelError("", "داده معتبری یافت نشد");
                    return PartialView("_Edit", new BankCashEditViewmodel());
                }

                // Only the three amounts change; the branch, location and report date stay as
                // first saved.
                model.CashAmount = vm.CashAmount;
                model.TransferAmount = vm.TransferAmount;
                model.UnCommitAmount = vm.UnCommitAmount;

                await _context.UpdateAsync(model);
            }
            return PartialView("_Edit", vm);
        }
    }
}

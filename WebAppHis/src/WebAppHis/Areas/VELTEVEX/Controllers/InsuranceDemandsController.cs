/*
 * Serves the pages, table data and edit form for insurance demand records, which are amounts sent
 * to, accepted, rejected and paid by an insurance box for one location, financial year and Persian
 * month. The page actions put a TableFieldsViewModel in ViewBag and render IndexPublic1. The JSON
 * actions GetData and GetDataGroup return an object of total and rows for a paged table. Render
 * and CreateOrUpdate fill and save the `_Render` partial. Access to a location is decided by
 * checking its id against the list from GetPermitListLocationsAsync, and the session's parent
 * location id comes from GetParentLocationIdFromSession. All queries, saves and the
 * DashboardViewLog activity rows go through the shared PortalDbContext.
 */
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.VELTEVEXDashboard;
using Entities.UserLogEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Services.Contracts;
using System.ComponentModel;
using ViewModels.Location;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.VELTEVEX.Controllers
{
    [Area("VELTEVEX")]
    [DisplayName("سامانه مدیریت |ثبت مطالبات از بیمه ")]
    public class InsuranceDemandsController : BaseVELTEVEXController
    {
        /// <summary>
        /// This is the same context passed to the base class, so reads, saves and activity log
        /// inserts in one request all share one change tracker.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly IApplicationUserManager _userManager;
        private readonly ISecurityTrimmingService _security;

        public InsuranceDemandsController(PortalDbContext context,
            IApplicationUserManager userManager, ISecurityTrimmingService security) : base(userManager, context)
        {
            _context = context;
            _userManager = userManager;
            // The null check runs after the field is assigned, so a missing user manager throws
            // here before any action runs.
            _userManager.CheckArgumentIsNull(nameof(_userManager));
            _security = security;
        }
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            // A value of 0 means the session holds no parent location, and the page then answers
            // with NotFound instead of an empty table.
            var locationid = GetParentLocationIdFromSession();
            if (locationid == 0)
                return NotFound();
            //گرفتن نام منوی انتخابی کاربر برای نمایش دکمه های مورد نظر در صفحه
            string area = ControllerContext.RouteData.Values["area"]?.ToString();
            string action = ControllerContext.RouteData.Values["action"]?.ToString();
            string controll = ControllerContext.RouteData.Values["controller"]?.ToString();

            // The arguments carry the route area, the controller, the class description of
            // InsuranceDemand, the session location id, two empty strings and the table partial
            // name `_Table`.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controll, typeof(InsuranceDemand).GetClassDescription(), locationid, "", "", "_Table");

            return View("IndexPublic1");
        }
        /// <summary>
        /// Here id is a location id. The table model uses the description of the Locations class
        /// rather than InsuranceDemand, and an activity row is written before `_Details` is
        /// returned.
        /// </summary>
        public async Task<IActionResult> Indexed(int id)
        {
            if (id == 0)
                return NotFound();

            string area = ControllerContext.RouteData.Values["area"]?.ToString();
            string action = ControllerContext.RouteData.Values["action"]?.ToString();
            string controll = ControllerContext.RouteData.Values["controller"]?.ToString();
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controll, typeof(Entities.LocationsEntities.Locations).GetClassDescription(), id, "", "", "_Table");
            try
            {
                // ثبت فعالیت
                var newLog = new DashboardViewLog()
                {

                    LocationId = id,
                    ReportName = "نمایش جزئیات بیمه ای مرکز",
                    FormName = "گزارش مطالبات بیمه ای مرکز",
                };
                // The log row is added and saved immediately. If saving throws, the exception is
                // printed and rethrown, so the details view is never returned without its log row.
                await _context.AddAsync(newLog);
                await _context.SaveChangesAsync();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
            return View("_Details");
        }
        public async Task<IActionResult> IndexList(int id)
        {
            // لیست بیمارستان ها
            if (id == 0)
                return NotFound();
            // The location id comes from the route, so it is accepted only when it appears in the
            // permitted list for the current user.
            var validlocation = await GetPermitListLocationsAsync();
            if (!validlocation.Any(w => w.Id == id))
                return NotFound();

            string area = ControllerContext.RouteData.Values["area"]?.ToString();
            string action = ControllerContext.RouteData.Values["action"]?.ToString();
            string controll = ControllerContext.RouteData.Values["controller"]?.ToString();

            // First cannot come up empty here because the Any check above already found a match.
            // The location name is passed as the fifth argument, where Index passes an empty
            // string.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controll, typeof(InsuranceDemand).GetClassDescription(), id, validlocation.Where(w => w.Id == id).First().LocationName, "", "_Table");

            return View("IndexPublic1");
        }


        /// <summary>
        /// The method returns null instead of JSON when either the requested location or the
        /// session location is 0, or when the requested location is not permitted. The total is
        /// first counted over the whole location, before any search is applied.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationid)
        {


            List<InsuranceDemandsViewModel> ins = new List<InsuranceDemandsViewModel>();
            int total = 0;

            if (locationid == 0 || GetParentLocationIdFromSession() == 0)
            {
                return null;
            }
            else
            {
                var validlocation = await GetPermitListLocationsAsync();
                if (!validlocation.Any(w => w.Id == locationid))
                    return null;
                total = await _context.InsuranceDemands.Where(w => w.LocationID == locationid).CountAsync();
            }
            if (string.IsNullOrWhiteSpace(search)) search = "";
            // A limit of 0 means every row of the location is returned. For example, a total of 40
            // gives Take(40), and a total of 0 gives an empty page.
            if (limit == 0) limit = total;

            // Only this exact sort value orders by insurer name, ascending when order is "asc" and
            // descending otherwise. Every other sort value passes "InsertDate desc", which
            // GetPaginateDataAsync does not match by name, so it falls through to the default
            // year, month and name order.
            if (sort == "بیمه گر")
            {
                if (order == "asc")
                    ins = await GetPaginateDataAsync(offset, limit, "Name", search, locationid);
                else
                    ins = await GetPaginateDataAsync(offset, limit, "Name desc", search, locationid);
            }
            else
            {
                // جدید ترین
                ins = await GetPaginateDataAsync(offset, limit, "InsertDate desc", search, locationid);
            }

            // The count is taken again with the search filter so that total matches the filtered
            // rows. For example, 40 rows in the location with 5 insurer names containing the text
            // gives a total of 5.
            if (search != "")
                total = await _context.InsuranceDemands.Where(w => w.LocationID == locationid && w.InsuranceBoxes.Name.Contains(search)).CountAsync();

            return Json(new { total, rows = ins });
        }

        /// <summary>
        /// The method filters by location and by insurer name, picks an ordering from the exact
        /// orderBy string, projects to view models inside the query, and then applies Skip and
        /// Take. It returns null when the location is 0.
        /// </summary>
        private async Task<List<InsuranceDemandsViewModel>> GetPaginateDataAsync(int offset, int limit, string orderBy, string searchText, int locationid = 0)
        {
            if (locationid == 0)
                return null;
            // تبدیل کردن مدل ورودی به مدل مورد نظر در بریگننگ سامانه مطالبات
            var query = _context.InsuranceDemands.Include(i => i.InsuranceBoxes).Include(i => i.FinancialYear).Include(i => i.Locations)
                .Where(w => w.LocationID == locationid)
                .Where(w => searchText == "" || w.InsuranceBoxes.Name.Contains(searchText));
            // "Name" and "Name desc" are the only strings that are matched. Any other value orders
            // by financial year descending, then Persian month, then insurer name.
            var ordered = orderBy == "Name" ? query.OrderBy(o => o.InsuranceBoxes.Name)
                : orderBy == "Name desc" ? query.OrderByDescending(o => o.InsuranceBoxes.Name)
                : query.OrderByDescending(o => o.FinancialYear.Year_).ThenBy(o => o.PersianMonth).ThenBy(o => o.InsuranceBoxes.Name);
            // PersianLastChange shows UpdateDate when it is set and InsertDate otherwise, both
            // converted to Shamsi. PersianLastChangedByUser follows the same choice. A null
            // InsuranceBoxId becomes 1, and month 0 gets an empty display name.
            var models =await ordered
                .Select(s => new InsuranceDemandsViewModel()
                {
                    Acceptance = s.Acceptance,
                    Deficitions = s.Deficitions,
                    FinancialYearID = s.FinancialYearID,
                    InsuranceDemandId = s.InsuranceDemandId,
                    Description = s.Description,
                    LocationID = s.LocationID,
                    LocationName = s.Locations.LocationName,
                    Payment = s.Payment,
                    PersianSettleDate = s.PersianSettleDate,
                    Prepayment = s.Prepayment,
                    Progressing = s.Progressing,
                    Rejected = s.Rejected,
                    Remaining = s.Remaining,
                    Sent = s.Sent,
                    SettleDate = s.SettleDate,
                    InsuranceBoxName = s.InsuranceBoxes.Name ?? "",
                    PersianMonth = s.PersianMonth,
                    persianMonth = s.PersianMonth != 0 ? s.PersianMonth.GetEnumDisplayName() : "",
                    PersianYear = s.FinancialYear.Year_,
                    PersianLastChange = s.UpdateDate == null ? s.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm") : s.UpdateDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                    PersianLastChangedByUser = (s.UpdateBy.IsNullOrEmpty() ? s.InsertBy : s.UpdateBy),
                    InsuranceBoxId = s.InsuranceBoxId ?? 1,
                })
                .AsNoTracking()
                .Skip(offset)
                .
                Take(limit)
                .ToListAsync();

            //set row number
            foreach (var item in models)
            {
                // Row numbers continue from the page start. For example, offset 20 gives the
                // returned rows the numbers 21, 22 and so on, so numbering keeps going across
                // pages.
                item.Row = ++offset;
            }
            return models;
        }
        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            // The form is opened for the session's parent location, and that location must be in
            // the permitted list before any record is read.
            string area = ControllerContext.RouteData.Values["area"]?.ToString();
            string action = ControllerContext.RouteData.Values["action"]?.ToString();
            string controll = ControllerContext.RouteData.Values["controller"]?.ToString();
            int locationid = GetParentLocationIdFromSession();
            var validlocation = await GetPermitListLocationsAsync();
            if (!validlocation.Any(w => w.Id == locationid))
                return NotFound();

            // When id is 0 or less, an empty model is made for a new record. When id is greater
            // than 0, the stored record is loaded and copied into the model.
            var model = new InsuranceDemandsViewModel();
            if (id > 0)
            {
                var demand = await _context.InsuranceDemands.Include(i => i.InsuranceBoxes).FirstOrDefaultAsync(w => w.InsuranceDemandId == id);
                // A record belonging to a location the user may not access gives NotFound. A
                // record that does not exist falls through to the model error below.
                if (demand != null && !validlocation.Any(w => w.Id == demand.LocationID))
                    return NotFound();
                if (demand != null)
                {
                    model = new InsuranceDemandsViewModel()
                    {
                        InsuranceDemandId = demand.InsuranceDemandId,
                        Acceptance = demand.Acceptance,
                        Deficitions = demand.Deficitions,
                        Description = demand.Description,
                        LocationID = demand.LocationID,
                        Payment = demand.Payment,
                        PersianSettleDate = demand.PersianSettleDate,
                        Prepayment = demand.Prepayment,
                        Progressing = demand.Progressing,
                        Rejected = demand.Rejected,
                        Remaining = demand.Remaining,
                        Sent = demand.Sent,
                        SettleDate = demand.PersianSettleDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                        FinancialYearID = demand?.FinancialYearID ?? 1400
                    };

                    model.InsuranceBoxName = demand?.InsuranceBoxes.Name ?? "";
                    model.PersianMonth = demand?.PersianMonth ?? 0;
                    model.InsuranceBoxId = demand?.InsuranceBoxId ?? 1;

                    // Both select lists preselect the record's current insurer and financial year.
                    // Only active financial years are offered.
                    ViewData["InsuranceBoxId"] = new SelectList(await _context.InsuranceBox.OrderBy(o => o.Name).ToListAsync(), "Id", "Name", demand?.InsuranceBoxId ?? 1);
                    ViewData["FinancialYear"] = new SelectList(await _context.FinancialYears.Where(w => w.IsActive == true).ToListAsync(), "FinancialYearId", "Year_", demand?.FinancialYearID ?? 1400);
                }
                else
                {
                    // اگر اطلاعات خالی باشد امکان ثبت وجود ندارد
                    ModelState.AddModelError(string.Empty, "اطلاعات یافت نشد");
                }

            }
            else
            {
                // افزودن
                ViewData["InsuranceBoxId"] = new SelectList(await _context.InsuranceBox.OrderBy(o => o.Name).ToListAsync(), "Id", "Name");
                ViewData["FinancialYear"] = new SelectList(await _context.FinancialYears.Where(w => w.IsActive == true).ToListAsync(), "FinancialYearId", "Year_");
                // A new record is tied to the session's parent location, and CreateOrUpdate later
                // checks this id again.
                model.LocationID = locationid;
            }
            return PartialView("_Render", model);
        }

        /// <summary>
        /// CreateOrUpdate always returns the `_Render` partial, whether the save succeeded or the
        /// model was invalid. The notification in TempData is the only sign of success.
        /// </summary>
        [HttpPost]
        [AjaxOnly]
        public async Task<IActionResult> CreateOrUpdate(InsuranceDemandsViewModel viewmodel)
        {
            if (viewmodel.LocationID == 0)
                return NotFound();
            var validlocation = await GetPermitListLocationsAsync();
            // The posted LocationID must be in the permitted list. On edit, the stored record's
            // location is checked as well.
            if (!validlocation.Any(w => w.Id == viewmodel.LocationID))
                return NotFound();

            if (ModelState.IsValid)
            {
                if (viewmodel.InsuranceDemandId > 0)
                {
                    //edit 
                    var demand = await _context.InsuranceDemands.FindAsync(viewmodel.InsuranceDemandId);
                    // FindAsync loads a tracked entity. If it is missing or belongs to a location
                    // outside the permitted list, the result is NotFound.
                    if (demand == null || !validlocation.Any(w => w.Id == demand.LocationID))
                        return NotFound();
                    // All editable fields are copied, but LocationID is not, so an edit never
                    // moves a record to another location.
                    demand.Sent = viewmodel.Sent;
                    demand.Progressing = viewmodel.Progressing;
                    demand.Payment = viewmodel.Payment;
                    demand.PersianSettleDate = viewmodel.PersianSettleDate;
                    // SettleDate is always derived from the Persian settle date and never taken
                    // from the posted SettleDate. A failed conversion gives today's date.
                    demand.SettleDate = viewmodel?.PersianSettleDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                    demand.Prepayment = viewmodel?.Prepayment ?? 0;
                    demand.Rejected = viewmodel?.Rejected ?? 0;
                    demand.Acceptance = viewmodel?.Acceptance ?? 0;
                    demand.Deficitions = viewmodel?.Deficitions ?? 0;
                    demand.Description = viewmodel?.Description ?? "";
                    demand.FinancialYearID = viewmodel?.FinancialYearID ?? 1400;
                    demand.Remaining = viewmodel?.Remaining ?? 0;
                    demand.PersianMonth = viewmodel?.PersianMonth ?? 0;
                    demand.InsuranceBoxId = viewmodel.InsuranceBoxId;


                    // Update marks the whole entity as modified, so every column is written on
                    // save.
                    _context.InsuranceDemands.Update(demand);
                    await _context.SaveChangesAsync();
                    TempData["notification"] = "ویرایش اطلاعات با موفقیت انجام شد.";
                }
                else
                {
                    // create
                    var model = new InsuranceDemand()
                    {
                        LocationID = viewmodel.LocationID,
                        Acceptance = viewmodel.Acceptance,
                        Deficitions = viewmodel.Deficitions,
                        Description = viewmodel.Description,
                        InsuranceBoxId = viewmodel.InsuranceBoxId,
                        Payment = viewmodel.Payment,
                        PersianSettleDate = viewmodel.PersianSettleDate,
                        Prepayment = viewmodel.Prepayment,
                        Progressing = viewmodel.Progressing,
                        Rejected = viewmodel.Rejected,
                        Remaining = viewmodel.Remaining,
                        Sent = viewmodel.Sent,
                        SettleDate = viewmodel?.PersianSettleDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                        FinancialYearID = viewmodel?.FinancialYearID ?? 1400,
                        PersianMonth = viewmodel?.PersianMonth ?? 0,
                    };
                    await _context.InsuranceDemands.AddAsync(model);
                    await _context.SaveChangesAsync();
                    TempData["notification"] = "عملیات با موفقیت انجام شد.";

                }
            }

            // بارگزاری مجدد مدل در صورت بروز خطا
            ViewData["InsuranceBoxId"] = new SelectList(await _context.InsuranceBox.OrderBy(o => o.Name).ToListAsync(), "Id", "Name", viewmodel?.InsuranceBoxId ?? 1);
            ViewData["FinancialYear"] = new SelectList(await _context.FinancialYears.Where(w => w.IsActive == true).ToListAsync(), "FinancialYearId", "Year_", viewmodel?.FinancialYearID);
            return PartialView("_Render", viewmodel);
        }



        private bool InsuranceDamandExists(int id)
        {
            return _context.InsuranceDemands.Any(e => e.InsuranceDemandId == id);
        }

        #region گزارش گروه بندی شده

        [HttpGet]
        [DisplayName("گزارش مطالبات بیمه")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> IndexShowAll()
        {
            // ثبت فعالیت
            try
            {
                // This activity row has no LocationId because the grouped report covers every
                // location.
                var newLog = new DashboardViewLog()
                {
                    ReportName = "گزارش مطالبات بیمه ای مرکز",
                    FormName = "گزارش مطالبات بیمه ای مرکز",
                };
                await _context.AddAsync(newLog);
                await _context.SaveChangesAsync();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            //گرفتن نام منوی انتخابی کاربر برای نمایش دکمه های مورد نظر در صفحه
            string area = ControllerContext.RouteData.Values["area"]?.ToString();
            string action = ControllerContext.RouteData.Values["action"]?.ToString();
            string controll = ControllerContext.RouteData.Values["controller"]?.ToString();

            // Location 0 and the `_TableGroup` partial select the grouped, cross-location table
            // instead of the per-location one.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controll, typeof(InsuranceDemand).GetClassDescription(), 0, "", "", "_TableGroup");

            return View("IndexPublic1");
        }

        [HttpGet]
        [DisplayName("داده های گزارش مراکز")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<JsonResult> GetDataGroup(string search, string order, int offset, int limit, string sort, int grouping, int year_)
        {

            List<InsuranceDemandsViewModel> ins = new List<InsuranceDemandsViewModel>();
            int total = 0;

            if (string.IsNullOrWhiteSpace(search)) search = "";
            else
                search = search.CleanString();
            // Because total is still 0 at this point, a limit of 0 stays 0. The Take below treats
            // 0 as meaning all groups.
            if (limit == 0) limit = total;

            // All groups for the year are built first, and paging then happens in memory.
            ins = await GetGroupListDataAsync(search, grouping, year_);

            // Total counts groups, not raw demand rows.
            total = ins.Count();
            // For example, 12 groups with offset 0 and limit 0 returns all 12. With offset 10 and
            // limit 5, it returns the last 2.
            ins = ins.Skip(offset).Take(limit == 0 ? total : limit).ToList();

            return Json(new { total, rows = ins });
        }

        // لیست داده های گزارش قبل ساز مطالبات بیمه ای مرکز
        [NonAction]
        public async Task<List<InsuranceDemandsViewModel>> GetGroupListDataAsync(string searchText, int grouping, int year_)
        {
            // شماره سطر
            int offset = 0; //0 => convert row 1


            // A year of 0 means the previous Shamsi year: the current Shamsi year is taken as
            // text, cleaned, parsed and reduced by 1.
            if (year_ == 0)
                year_ = int.Parse(DateTime.Now.ConvertMiladiToShamsi("yyyy").CleanString()) - 1;
            // Every demand row matching the location name and financial year is loaded untracked
            // into memory, and the grouping below runs on that list.
            var models = await _context.InsuranceDemands.Include(i => i.Locations).Include(i => i.InsuranceBoxes)
                .Where(t => t.Locations.LocationName.Contains(searchText))
                .Where(w => w.FinancialYear.Year_ == year_)
                .AsNoTracking()
                .ToListAsync();

            List<InsuranceDemandsViewModel> list = new List<InsuranceDemandsViewModel>();
            // With grouping 1, there is one row per location whose amounts are summed over all its
            // insurers, with a fixed insurer label and InsuranceBoxId 1. Any other value gives one
            // row per location and insurer pair. For example, a location with three insurers and
            // two rows each gives one row summing six rows, or three rows summing two each.
            if (grouping == 1)
            {
                list = models.GroupBy(g => new { g.LocationID }).Select(s => new InsuranceDemandsViewModel
                {
                    Acceptance = s.Sum(c => c.Acceptance),
                    Deficitions = s.Sum(c => c.Deficitions),
                    Payment = s.Sum(c => c.Payment),
                    Prepayment = s.Sum(c => c.Prepayment),
                    Progressing = s.Sum(c => c.Progressing),
                    Rejected = s.Sum(c => c.Rejected),
                    Remaining = s.Sum(c => c.Remaining),
                    Sent = s.Sum(c => c.Sent),
                    LocationName = s?.FirstOrDefault()?.Locations.LocationName,
                    LocationID = s?.FirstOrDefault()?.LocationID ?? 1,
                    InsuranceBoxName = "تجمیع شده",
                    InsuranceBoxId = 1,

                })
                    .OrderBy(o => o.LocationName)
                    .ToList();
            }
            else
            {
                // Name, location and insurer fields are taken from the first row of each group.
                // Every row in a group shares the grouping keys, so these values match for the
                // whole group.
                list = models.GroupBy(g => new { g.LocationID, g?.InsuranceBoxId }).Select(s => new InsuranceDemandsViewModel
                {
                    Acceptance = s.Sum(c => c.Acceptance),
                    Deficitions = s.Sum(c => c.Deficitions),
                    Payment = s.Sum(c => c.Payment),
                    Prepayment = s.Sum(c => c.Prepayment),
                    Progressing = s.Sum(c => c.Progressing),
                    Rejected = s.Sum(c => c.Rejected),
                    Remaining = s.Sum(c => c.Remaining),
                    Sent = s.Sum(c => c.Sent),
                    LocationName = s?.FirstOrDefault()?.Locations.LocationName,
                    LocationID = s?.FirstOrDefault()?.LocationID ?? 1,
                    InsuranceBoxName = s?.FirstOrDefault()?.InsuranceBoxes.Name,
                    InsuranceBoxId = s?.FirstOrDefault()?.InsuranceBoxId ?? 1
                }).OrderBy(o => o.LocationName)
               .ToList();
            }

            // Numbers start at 1 across the whole list before GetDataGroup pages it, so rows on
            // later pages keep their overall position.
            foreach (var item in list)
            {
                item.Row = ++offset;
            }

            return list;
        }

        #endregion

    }
}

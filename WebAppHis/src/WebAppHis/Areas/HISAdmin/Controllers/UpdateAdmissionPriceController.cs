/*
 * Recomputes the stored price, insurer-share and patient-payment fields of service events for
 * active admissions, and serves a paged, searchable JSON list of master services. The GET actions
 * fill a filter form through GetReportFormDataAsync, which loads location, insurer, doctor, group
 * and subcategory lists from the injected repositories. The POST UpdateServicesPrice narrows
 * admissions by location, visit dates, primary and secondary insurer, and service group or
 * subcategory. It loads every service event of those admissions, fetches one combined price list
 * from the insurer repository, prices each event in memory, and saves them all in one
 * SaveChangesAsync call before redirecting to Index with a message. UpdateServicesPrice1 filters
 * the same way but hands pricing to UpdateInsurerAndServiceEventPrices1, which fetches a price
 * list for each admission. All of them share one PortalDbContext, so entities loaded earlier in a
 * request stay tracked and are saved together.
 */
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using WebAppHis.Areas.VELTEVEX.Controllers;
using System.ComponentModel;
using System.Linq.Dynamic.Core;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;

namespace WebAppHis.Areas.HISAdmin.Controllers
{

    /// <summary>
    /// Lives in the HISAdmin area and derives from BaseVELTEVEXController, whose constructor
    /// receives the same user manager and context. GetHasAccessParentLocations and
    /// GetParentLocationIdFromSession are called here without a local definition. The DisplayName
    /// attributes on the class and on the actions carry Persian labels, and the class label splits
    /// into two parts at a pipe.
    /// </summary>
    [Area("HISAdmin")]
    [DisplayName("تنظیمات HIS|به روز رسانی هزینه های بیماران")]
    public class UpdateAdmissionPriceController : BaseVELTEVEXController
    {
        /// <summary>
        /// Shared Entity Framework context for every query and save in this controller. Admissions
        /// and service events loaded through it are tracked, so changes made in the pricing loops
        /// are written by SaveChangesAsync.
        /// </summary>
        private readonly PortalDbContext _context;
        /// <summary>
        /// Used for two things: the primary and secondary insurer lists on the form, and the price
        /// rows (GetMasterServicePriceIntegrated, GetMasterServicePrice) that drive all amount
        /// calculations.
        /// </summary>
        private readonly Service.HisRepository.Interfaces.IInsurerRepository _insurer;
        /// <summary>
        /// Builds the location tree for the form from the parent locations the current user can
        /// access.
        /// </summary>
        private readonly Service.HisRepository.Interfaces.ILocationsRepository _locations;
        private readonly Service.HisRepository.Interfaces.IMasterServiceGroupRepository _groups;
        private readonly Service.HisRepository.Interfaces.IMasterServiceSubGroupRepository _subCategory;
        /// <summary>
        /// Supplies the doctor list for the form, scoped to the parent location kept in session.
        /// </summary>
        private readonly Service.HisRepository.Interfaces.IDoctorsRepository _doctors;
        /// <summary>
        /// Each dependency is stored in its field and then passed to CheckArgumentIsNull with the
        /// field's name. The same context also goes to the base controller.
        /// </summary>
        public UpdateAdmissionPriceController(IApplicationUserManager usermanager
                                             , PortalDbContext context
                                             , Service.HisRepository.Interfaces.IInsurerRepository insurer
                                             , Service.HisRepository.Interfaces.ILocationsRepository locations
                                             , Service.HisRepository.Interfaces.IDoctorsRepository doctors
                                             , Service.HisRepository.Interfaces.IMasterServiceGroupRepository groups
                                             , Service.HisRepository.Interfaces.IMasterServiceSubGroupRepository subCategory) : base(usermanager, context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));
            _insurer = insurer;
            _insurer.CheckArgumentIsNull(nameof(_insurer));
            _doctors = doctors;
            _doctors.CheckArgumentIsNull(nameof(_doctors));
            _locations = locations;
            _locations.CheckArgumentIsNull(nameof(_locations));
            _groups = groups;
            _groups.CheckArgumentIsNull(nameof(_groups));
            _subCategory = subCategory;
            _subCategory.CheckArgumentIsNull(nameof(_subCategory));
        }

        /// <summary>
        /// Requires the DynamicPermission policy. msg carries the result text that the POST actions
        /// put into the redirect route values, and it reaches the view through ViewBag.msg. If the
        /// user can access no parent location, GetReportFormDataAsync returns null, and the view
        /// gets a null model.
        /// </summary>
        [Authorize(Policy = "DynamicPermission")]
        [HttpGet, DisplayName("بروز رسانی قیمت")]
        public async Task<IActionResult> Index(string msg = null)
        {
            // The null-conditional chain yields null instead of throwing when the route data or
            // its "action" value is absent.
            var viewmodel = await GetReportFormDataAsync(ControllerContext?.RouteData?.Values["action"]?.ToString());
            ViewBag.msg = msg;
            return View(viewmodel);
        }
        /// <summary>
        /// JSON endpoint for a client-side table. offset and limit page the rows, sort names a
        /// column by its Persian header text, order is "asc" or anything else, and GroupCategoryId
        /// selects a group, with 0 meaning any. The reply has the shape { total, rows }.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int GroupCategoryId)
        {
            // Counts active master services with global query filters ignored. When search is
            // empty this value is returned as total unchanged, so it spans every group whatever
            // GroupCategoryId is.
            var total = _context.MasterServices.IgnoreQueryFilters().Where(w => w.IsActive).Count();
            // A null or blank search becomes "", and Contains("") matches every row, so the text
            // filter in GetPaginateAsync then passes everything through. Any other text is first
            // passed through CleanString.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            // A limit of 0 means "all rows": with 120 active services, Take(120) returns the whole
            // filtered set.
            if (limit == 0) limit = total;
            // Dynamic LINQ ordering text, later handed to OrderBy(string) from
            // System.Linq.Dynamic.Core, for example "ServiceName desc".
            string filter;
            // Only the exact value "asc" sorts ascending. Any other order value, null included,
            // gives the "desc" form.
            if (sort == "نام نمایشی")
            {
                if (order == "asc") filter = "DisplayServiceName ";
                else filter = "DisplayServiceName desc";
            }
            else if (sort == "نام")
            {
                if (order == "asc") filter = "ServiceName ";
                else filter = "ServiceName desc";
            }
            else
            {
                // An unknown or missing sort value falls back to NationalCode ascending, and order
                // is ignored in that case.
                filter = "NationalCode ";
            }
            // Fetches only the requested page. The search and group predicates are applied inside
            // GetPaginateAsync.
            var list = await GetPaginateAsync(offset, limit, filter, search, GroupCategoryId);
            // With a search term, total is recounted using the same group and four-column text
            // predicates as the page query, so the client can page through the matching rows only.
            // Example: 7 matches with limit 5 gives total 7 and two pages.
            if (search != "") total = await _context.MasterServices.Where(w => GroupCategoryId == 0 ? w.GroupCategoryId != 0 : w.GroupCategoryId == GroupCategoryId)
                .Where(w => w.NationalCode.Contains(search) || w.UserCode.Contains(search) || w.ServiceName.Contains(search) || w.DisplayServiceName.Contains(search)).CountAsync();
            // Anonymous object serialized as { total, rows }. rows holds MasterServiceViewmodel
            // items with Row numbers already set.
            return Json(new { total, rows = list });
        }

        /// <summary>
        /// Public but marked NonAction, so MVC does not route to it. GroupCategoryId 0 keeps
        /// services of any group except 0; any other value keeps only that group. The search text
        /// is matched against national code, user code, service name and display name, the Dynamic
        /// LINQ order is applied before Skip/Take, and the projection is read without tracking.
        /// </summary>
        [NonAction]
        public async Task<List<MasterServiceViewmodel>> GetPaginateAsync(int offset, int limit, string orderBy, string searchText, int GroupCategoryId)
        {
            // The projection runs in the database. DisplayServiceName is cut to its first 80
            // characters, and " ... " is appended to every name, whatever its length.
            var model = await _context.MasterServices
                .Include(i => i.GroupCategory)
                .Include(i => i.SubCategory)
                .Where(w => GroupCategoryId == 0 ? w.GroupCategoryId != 0 : w.GroupCategoryId == GroupCategoryId)
                .Where(w => w.NationalCode.Contains(searchText)
                || w.UserCode.Contains(searchText)
                || w.ServiceName.Contains(searchText)
                || w.DisplayServiceName.Contains(searchText))
                .OrderBy(orderBy).Skip(offset).Take(limit)
                .Select(s => new MasterServiceViewmodel
                {
                    MasterServiceId = s.Id,
                    Id = s.Id,
                    IsGlobal = s.IsGlobal,
                    NationalCode = s.NationalCode,
                    DisplayServiceName = s.DisplayServiceName.Substring(0,80) + " ... ",
                    ServiceName = s.ServiceName,
                    GroupCategoryID = s.GroupCategoryId,
                    GroupCategory = s.GroupCategory.GroupCategoryName,
                    SubCategoryID = s.SubCategoryId,
                    SubCategory = s.SubCategory.SubCategoryName,
                    UserCode = s.UserCode,
                    IsActive = s.IsActive
                }).AsNoTracking().ToListAsync();
            // Row numbers continue from the page offset, so offset 20 numbers the rows 21, 22, 23
            // and so on. Only the local copy of offset changes.
            foreach (var item in model)
            {
                item.Row = ++offset;
            }

            return model;
        }
        /// <summary>
        /// GET form for the price update. Requires the DynamicPermission policy, and renders the
        /// UpdateServicesPrice view with freshly built filter lists.
        /// </summary>
        [Authorize(Policy = "DynamicPermission")]
        [HttpGet, DisplayName("بروز رسانی")]
        public async Task<IActionResult> UpdateServicesPrice(CancellationToken cancellationToken)
        {
            var viewmodel = await GetReportFormDataAsync(ControllerContext?.RouteData?.Values["action"]?.ToString(), cancellationToken);
            return View("UpdateServicesPrice", viewmodel);
        }

        /// <summary>
        /// Main pricing action. It filters active admissions, loads all their service events,
        /// prices every event from one combined price list, marks the whole list for update and
        /// saves it once. Early exits redirect to Index with a message and save nothing. Validation
        /// failures instead re-render the Index view.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> UpdateServicesPrice(AdmissionParamsViewModel vm, string submitButton, CancellationToken cancellationToken)
        {
            // On invalid input the posted values are dropped. The form lists are rebuilt and the
            // Index view is shown with the model error.
            if (!ModelState.IsValid)
            {
                ModelState.AddModelError("", "لطفا اطلاعات ورودی را بررسی فرمایید");
                vm = await GetReportFormDataAsync("", cancellationToken);
                return View("Index", vm);
            }
            // With a null LocationIds, the lifted comparison null < 1 is false. This branch
            // therefore fires only for an empty array, and null falls through to the
            // accessible-locations branch below.
            if (vm.LocationIds?.Length < 1)
            {
                ModelState.AddModelError("", "لطفا یک بخش را انتخاب نمایید");
                vm = await GetReportFormDataAsync("", cancellationToken);
                return View("Index", vm);
            }


            // Collected into a List<int> so the Contains calls in the queries below can be
            // translated into SQL IN lists.
            var locationsIds = new List<int>();
            if (vm.LocationIds != null)
            {
                foreach (int item in vm.LocationIds)
                {
                    locationsIds.Add(item);
                }
            }
            else
            {
                // With no locations selected, every parent location the user can access is used
                // instead. If there are none, the action returns null.
                var location = await GetHasAccessParentLocations(null);
                if (!location.Any()) return null;
                foreach (var item in location)
                {
                    locationsIds.Add(item.LocationId);
                }
            }

            // Base query: active admissions at the chosen locations, with the location and both
            // insurer navigations loaded. Each later Where adds an AND condition, and nothing runs
            // until ToListAsync.
            IQueryable<Entities.HIS.Admission> model = _context.Admissions
               .Where(w => w.IsActive)
               .Include(i => i.Locations)
               .Include(i => i.Insurers)
               .Include(i => i.Insurers2)
               .Where(w => locationsIds.Contains(w.LocationID));
            // Dates arrive as Persian calendar strings and are converted by ConvertShamsiToMiladi.
            // The lower bound is inclusive from the start of that converted value.
            if (!string.IsNullOrEmpty(vm.PersianVisitDateFrom))
                model = model.Where(w => w.VisitDate >= vm.PersianVisitDateFrom.ConvertShamsiToMiladi());
            // The upper bound is pushed to 23:59 of the converted day, so visits earlier that
            // evening still match. If the conversion yields null, today's date is used as the
            // bound.
            if (!string.IsNullOrEmpty(vm.PersianVisitDateTo))
                model = model.Where(w => w.VisitDate <= (vm.PersianVisitDateTo.ConvertShamsiToMiladi() ?? DateTime.Today).AddHours(23).AddMinutes(59));

            var insurerIds = new List<int>();
            if (vm.InsurerIds != null)
            {
                foreach (int item in vm.InsurerIds)
                {
                    insurerIds.Add(item);
                }
                // Admissions with no primary insurer are compared as insurer 1, so selecting
                // insurer 1 also picks up admissions whose InsurerID is null.
                model = model.Where(w => insurerIds.Contains(w.InsurerID ?? 1));
            }
            var insurerIds2 = new List<int>();
            if (vm.InsurerIds2 != null)
            {
                foreach (int item in vm.InsurerIds2)
                {
                    insurerIds2.Add(item);
                }
                // Same rule for the secondary insurer: a null InsurerID2 is treated as 1 when
                // matching.
                model = model.Where(w => insurerIds2.Contains(w.InsurerID2 ?? 1));
            }

            var groupIds = new List<int>();
            if (vm.GroupIds != null)
            {
                foreach (int item in vm.GroupIds)
                {
                    groupIds.Add(item);
                }
                // Keeps an admission if at least one of its service events belongs to a selected
                // group. All events of that admission are still loaded and repriced later, not
                // only the matching ones.
                model = model.Where(w => w.ServiceEvents.Any(a => groupIds.Contains(a.MasterService.GroupCategoryId)));
            }

            var subCategoryIds = new List<int>();
            if (vm.SubCategoryIds != null)
            {
                foreach (int item in vm.SubCategoryIds)
                {
                    subCategoryIds.Add(item);
                }
                // Combined with a group filter, both conditions must hold, but they may be met by
                // different service events of the same admission.
                model = model.Where(w => w.ServiceEvents.Any(a => subCategoryIds.Contains(a.MasterService.SubCategoryId)));
            }
            // The admission query executes here. The admissions stay tracked, which matters
            // because the service events loaded next refer to them.
            var admissions = await model.ToListAsync(cancellationToken);

            // A redirect starts a new request, so the message reaches the page only through the
            // msg route value.
            if (!admissions.Any())
            {
                ModelState.AddModelError("", "داده ای یافت نشد. ورودی ها را کنترل نمایید");
                return RedirectToAction("Index", new { msg = "داده ای یافت نشد. ورودی ها را کنترل نمایید" });
            }
            var admissionIds = admissions.Select(s => s.Id).Distinct().ToList();
            // Includes Admission because the pricing loop reads visit date, insurers, credit
            // limits and visit family type from it. The events are tracked so that changes made to
            // them are saved.
            var serviceEvents = await _context.ServiceEvents
                                        .Include(a => a.Admission)
                                        .Where(w => admissionIds.Contains(w.AdmissionId))
                                        .ToListAsync(cancellationToken);
            if (!serviceEvents.Any())
            {
                ModelState.AddModelError("", "داده ای یافت نشد. ورودی ها را کنترل نمایید");
                return RedirectToAction("Index", new { msg = "داده ای یافت نشد. ورودی ها را کنترل نمایید" });
            }
            // One entry per event, so a service used twice appears twice. It is passed as is to
            // the repository.
            var serviceIds = serviceEvents.Select(s => s.MasterServiceId).ToList();
            // These totals are declared once outside the loop, and each is reassigned in the
            // branch that uses it before it is read.
            decimal amount = default;
            decimal payAmount = default;
            decimal totalAmount = default;
            decimal insurer1Amount = default;
            decimal insurer1TotalAmount = default;
            decimal insurer1ShareAmount = default;
            decimal insurer2Amount = default;
            decimal insurer2TotalAmount = default;
            decimal insurer2ShareAmount = default;
            // Distinct primary and secondary insurer ids across all selected admissions, with a
            // missing id mapped to 1. The price list then covers every insurer any admission
            // refers to.
            var insurer1Ids = admissions.Select(s => s.InsurerID.GetValueOrDefault(1)).Distinct().ToList();
            var insurer2Ids = admissions.Select(s => s.InsurerID2.GetValueOrDefault(1)).Distinct().ToList();
            // Only the first admission's parent location is used, with 0 when it has none. The
            // list is known to be non-empty here, and every event is priced with the tariffs
            // returned for that one parent location.
            var parentlocationIds = admissions.Select(s => s.Locations.ParentLocationID.GetValueOrDefault()).FirstOrDefault();
            // One repository call for all services and insurers. Each row carries InsurerId,
            // MasterServiceId, ApplyDate, TotalAmount, InsurerHistoryDetailId and the flags read
            // below.
            var priceList = await _insurer.GetMasterServicePriceIntegrated(serviceIds, insurer1Ids, insurer2Ids, parentlocationIds, cancellationToken);

            // Aborts before any event is changed when there are no rows for insurer 1, because the
            // insurer-1 price is the base used for uninsured admissions and in one of the
            // difference cases below.
            if (priceList == null || !priceList.Any(w => w.InsurerId == 1))
            {
                ModelState.AddModelError("", "تعرفه ها به صورت صحیح وارد نشده و یا غیر فعال شده اند");
                return RedirectToAction("Index", new { msg = "تعرفه ها به صورت صحیح وارد نشده و یا غیر فعال شده اند" });
            }
            // Declared outside the loop but overwritten for each insured event before use.
            int insurer1Percent = 0, insurer2Percent = 0;
            foreach (var item in serviceEvents)
            {
                // Reset for each event so that a price-history link from the previous event is
                // never carried over.
                int? historyDetailId1 = null;
                int? historyDetailId2 = null;
                // Inactive events are zeroed rather than skipped. Amounts become 0, insurer fields
                // become null and the first percent becomes 0, and these events are still in the
                // list passed to UpdateRange.
                if (!((Entities.BaseEntities.BaseEntity)item).IsActive)
                {
                    item.Amount = 0;
                    item.TotalAmount = 0;
                    item.PayAmount = 0;
                    item.PatientAmount = 0;
                    item.Insurer1Amount = null;
                    item.Insurer1TotalAmount = null;
                    item.Insurer1ShareAmount = null;
                    item.Insurer1Percent = 0;
                    item.Insurer2Amount = null;
                    item.Insurer2TotalAmount = null;
                    item.Insurer2ShareAmount = null;
                    item.Insurer2Percent = null;
                    item.InsurerHistoryDetailId1 = historyDetailId1;
                    item.InsurerHistoryDetailId2 = null;
                }
                else
                {
                    // Per-admission credit limits. When they are null, every comparison below is
                    // false and no cap is applied.
                    decimal? maxCredit1 = item.Admission.MaxCreditInsurer1;
                    decimal? maxCredit2 = item.Admission.MaxCreditInsurer2;
                    int insurerId1 = item.Admission.InsurerID ?? 1;
                    int insurerId2 = item.Admission.InsurerID2 ?? 1;
                    // usedCredit starts at zero for each event. Example: with MaxCreditInsurer1 =
                    // 500, remainCredit1 is 500 and maxCredit1 stays 500, so the cap is checked
                    // against a single event's share.
                    decimal usedCredit1 = 0, usedCredit2 = 0;
                    if (maxCredit1 > 0)
                    {
                        decimal? remainCredit1 = maxCredit1 - usedCredit1;
                        if (remainCredit1 > 0)
                            maxCredit1 = maxCredit1 - usedCredit1;
                        if (remainCredit1 < 0)
                            maxCredit1 = item.Admission.MaxCreditInsurer1.GetValueOrDefault() - usedCredit1;
                    }
                    if (maxCredit2 > 0)
                    {
                        decimal? remainCredit2 = maxCredit2 - usedCredit2;
                        if (remainCredit2 > 0)
                            maxCredit2 = maxCredit2 - usedCredit2;
                        if (remainCredit2 < 0)
                            maxCredit2 = item.Admission.MaxCreditInsurer2.GetValueOrDefault() - usedCredit2;
                    }
                    decimal qty = item.Qty;
                    // An Even visit family halves every price below, and any other type uses the
                    // full price. The event's VisitFamilyType is set to the enum member whose
                    // numeric value is 2 or 1.
                    int visitFamily = item.Admission.VisitFamilyType == VisitFamilyType.Even ? 2 : 1;
                    item.VisitFamilyType = (VisitFamilyType)visitFamily;
                    // Takes the first row, in the repository's order, for insurer 1 and this
                    // service whose ApplyDate is on or before the visit. It is not necessarily the
                    // latest such row.
                    decimal azadPrice = priceList?.FirstOrDefault(f => f.InsurerId == 1
                                                                            && f.MasterServiceId == item.MasterServiceId
                                                                            && f.ApplyDate <= item.Admission.VisitDate)?.TotalAmount ?? 0;
                    // When no dated row matches, or its price is 0, falls back to the insurer-1
                    // row with the newest ApplyDate regardless of the visit date.
                    if (azadPrice == 0)
                        azadPrice = priceList?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == 1
                                                                            && f.MasterServiceId == item.MasterServiceId)?.TotalAmount ?? 0;
                    // Primary insurer price found by the same dated lookup. The next statement
                    // repeats that lookup, so the history detail id always belongs to the row that
                    // gave the price.
                    decimal ins1Price = priceList?.FirstOrDefault(f => f.InsurerId == insurerId1
                                                                        && f.MasterServiceId == item.MasterServiceId
                                                                        && f.ApplyDate <= item.Admission.VisitDate)?.TotalAmount ?? 0;
                    historyDetailId1 = priceList?.FirstOrDefault(f => f.InsurerId == insurerId1
                                                                        && f.MasterServiceId == item.MasterServiceId
                                                                        && f.ApplyDate <= item.Admission.VisitDate)?.InsurerHistoryDetailId;
                    // Same fallback as for insurer 1: the newest row for this insurer and service,
                    // paired with its history detail id.
                    if (ins1Price == 0)
                    {
                        ins1Price = priceList?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == insurerId1
                                                                        && f.MasterServiceId == item.MasterServiceId)?.TotalAmount ?? 0;
                        historyDetailId1 = priceList?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == insurerId1
                                                                        && f.MasterServiceId == item.MasterServiceId)?.InsurerHistoryDetailId;
                    }
                    // A secondary price is looked up only when the admission has a real secondary
                    // insurer, meaning an id other than 1. Otherwise the price is 0 and the
                    // history id is 0, which is stored as null further down.
                    decimal ins2Price = insurerId2 != 1 ? priceList?.FirstOrDefault(f => f.InsurerId == insurerId2
                                                                        && f.MasterServiceId == item.MasterServiceId
                                                                        && f.ApplyDate <= item.Admission.VisitDate)?.TotalAmount ?? 0 : 0;
                    historyDetailId2 = insurerId2 != 1 ? priceList?.FirstOrDefault(f => f.InsurerId == insurerId2
                                                                        && f.MasterServiceId == item.MasterServiceId
                                                                        && f.ApplyDate <= item.Admission.VisitDate)?.InsurerHistoryDetailId : 0;
                    // Unlike the primary fallback, this one keeps the ApplyDate-on-or-before-visit
                    // condition and takes the newest such row, so a secondary tariff dated after
                    // the visit is never used.
                    if (ins2Price == 0)
                    {
                        ins2Price = insurerId2 != 1 ? priceList?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == insurerId2
                                                                        && f.MasterServiceId == item.MasterServiceId
                                                                        && f.ApplyDate <= item.Admission.VisitDate)?.TotalAmount ?? 0 : 0;
                        historyDetailId2 = insurerId2 != 1 ? priceList?.OrderByDescending(o => o.ApplyDate).FirstOrDefault(f => f.InsurerId == insurerId2
                                                                        && f.MasterServiceId == item.MasterServiceId
                                                                        && f.ApplyDate <= item.Admission.VisitDate)?.InsurerHistoryDetailId : 0;
                    }

                    // The difference flags come from the first row of each insurer in the list,
                    // regardless of which service is being priced.
                    bool ins1Diffrence = priceList?.FirstOrDefault(f => f.InsurerId == insurerId1)?.HasDiffrence ?? false;
                    bool ins2Diffrence = priceList?.FirstOrDefault(f => f.InsurerId == insurerId2)?.HasDiffrence ?? false;
                    // With no real insurer on either side, the patient pays the full rounded
                    // price. Example: an insurer-1 price of 1001 on an Even visit gives 500.5,
                    // which rounds away from zero to 501. With qty 3, TotalAmount, PayAmount and
                    // PatientAmount are all 1503.
                    if (insurerId1 == 1 && insurerId2 == 1)
                    {
                        amount = Math.Round(azadPrice / visitFamily, MidpointRounding.AwayFromZero);
                        totalAmount = amount * qty;
                        item.Amount = amount;
                        item.TotalAmount = totalAmount;
                        item.PayAmount = totalAmount;
                        item.PatientAmount = totalAmount;
                        item.Insurer1Amount = null;
                        item.Insurer1TotalAmount = null;
                        item.Insurer1ShareAmount = null;
                        item.Insurer1Percent = 0;
                        item.Insurer2Amount = null;
                        item.Insurer2TotalAmount = null;
                        item.Insurer2ShareAmount = null;
                        item.Insurer2Percent = null;
                        item.InsurerHistoryDetailId1 = historyDetailId1;
                        item.InsurerHistoryDetailId2 = null;
                    }
                    else
                    {
                        // Picks the base unit price. With both flags set, the base is the
                        // insurer-1 price and the secondary uses its own price. With only the
                        // primary flag, both use the secondary price. In every other case the base
                        // is the primary price and the secondary amount is 0.
                        if (ins1Diffrence & ins2Diffrence)
                        {
                            amount = azadPrice;
                            insurer2Amount = ins2Price;
                        }
                        else if (ins1Diffrence && !ins2Diffrence)
                        {
                            amount = ins2Price;
                            insurer2Amount = ins2Price;
                        }
                        else
                        {
                            amount = ins1Price;
                            insurer2Amount = 0;
                        }
                        // The base is halved for Even visits and rounded before it is multiplied
                        // by the quantity. Example: 7001 becomes 3501, and with qty 2 the total is
                        // 7002.
                        amount = Math.Round(amount / visitFamily, MidpointRounding.AwayFromZero);
                        totalAmount = amount * qty;

                        // When this service's primary-insurer row has HasStar set and that
                        // insurer's first row has box id 3, 4 or 5, the insurer pays nothing per
                        // unit. Otherwise its unit amount is the primary price, halved for Even
                        // visits and rounded.
                        int[] boxIdList = new int[] { 3, 4, 5 };
                        bool hasStar = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1 && w.MasterServiceId == item.MasterServiceId)?.HasStar ?? false;
                        int insuranceBoxId = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1)?.InsuranceBoxId ?? 1;
                        if (hasStar && boxIdList.Contains(insuranceBoxId)) insurer1Amount = 0; else insurer1Amount = Math.Round(ins1Price / visitFamily, MidpointRounding.AwayFromZero);

                        // The percent is not recalculated here. The value already stored on the
                        // event decides the primary insurer's share.
                        insurer1Percent = item.Insurer1Percent;
                        // Both the primary total and the primary share are 0 when the primary
                        // insurer is 1. Example: a unit amount of 400, qty 2 and 70 percent give a
                        // total of 800 and a share of 560.
                        insurer1TotalAmount = insurerId1 == 1 ? 0 : Math.Round(insurer1Amount * qty, MidpointRounding.AwayFromZero);
                        insurer1ShareAmount = insurerId1 == 1 ? 0 : Math.Round(insurer1TotalAmount * insurer1Percent / 100, MidpointRounding.AwayFromZero);
                        // The uncapped share is kept because the secondary share and its ceiling
                        // are worked out from it, even when the credit limit lowers the primary
                        // share below.
                        decimal insurer1ShareBeforeCredit = insurer1ShareAmount;
                        // Caps the primary share at the remaining credit. Example: a share of 560
                        // against a limit of 500 becomes 500, and the remaining credit is set to
                        // 0.
                        if (maxCredit1.HasValue && insurer1ShareAmount >= maxCredit1)
                        {
                            insurer1ShareAmount = maxCredit1.GetValueOrDefault();
                            maxCredit1 = 0;
                        }
                        insurer2Amount = Math.Round(insurer2Amount / visitFamily, MidpointRounding.AwayFromZero);
                        insurer2TotalAmount = Math.Round(insurer2Amount * qty, MidpointRounding.AwayFromZero);
                        // The secondary percent is 0 without a real secondary insurer. Otherwise
                        // it is the event's stored Insurer2Percent, or 0 when that is null.
                        if (insurerId2 == 1) insurer2Percent = 0;
                        else insurer2Percent = item.Insurer2Percent ?? 0;
                        // When the secondary insurer has a price, its share is a percentage of
                        // what remains after the uncapped primary share. Example: a total of 1000,
                        // a primary share of 560 and 50 percent give 220. Without a price it is a
                        // percentage of the secondary's own total. Negative results become 0.
                        if (ins2Price > 0)
                            insurer2ShareAmount = Math.Round((totalAmount - insurer1ShareBeforeCredit) * insurer2Percent / 100 < 0 ? 0 : (totalAmount - insurer1ShareBeforeCredit) * insurer2Percent / 100, MidpointRounding.AwayFromZero);
                        else
                            insurer2ShareAmount = Math.Round(insurer2TotalAmount * insurer2Percent / 100 < 0 ? 0 : insurer2TotalAmount * insurer2Percent / 100, MidpointRounding.AwayFromZero);
                        // Ceiling for the secondary share: the amount left after the uncapped
                        // primary share, never below 0. Example: with 440 left, a computed 660 is
                        // cut to 440.
                        decimal naKhaleshBimeh2 = totalAmount - insurer1ShareBeforeCredit < 0 ? 0 : totalAmount - insurer1ShareBeforeCredit;
                        insurer2ShareAmount = insurer2ShareAmount >= naKhaleshBimeh2 ? naKhaleshBimeh2 : insurer2ShareAmount;
                        // Secondary credit cap, applied in the same way as the primary cap above.
                        if (maxCredit2.HasValue && insurer2ShareAmount >= maxCredit2)
                        {
                            insurer2ShareAmount = maxCredit2.GetValueOrDefault();
                            maxCredit2 = 0;
                        }

                        // The patient payment is the total minus both final shares, with a floor
                        // of 0. Example: 1000 - (500 + 220) = 280.
                        payAmount = Math.Round(totalAmount - (insurer1ShareAmount + insurer2ShareAmount) < 0 ? 0 : totalAmount - (insurer1ShareAmount + insurer2ShareAmount), MidpointRounding.AwayFromZero);
                        usedCredit1 += insurer1ShareAmount;
                        usedCredit2 += insurer2ShareAmount;
                        item.TotalAmount = totalAmount;
                        item.Amount = amount;
                        // A zero insurer amount or share is stored as null rather than 0.
                        item.Insurer1Amount = insurer1Amount == 0 ? null : insurer1Amount;
                        item.Insurer1TotalAmount = insurer1TotalAmount == 0 ? null : insurer1TotalAmount;
                        item.Insurer1ShareAmount = insurer1ShareAmount == 0 ? null : insurer1ShareAmount;
                        // PatientAmount is the primary total minus the capped primary share, which
                        // is not the same as PayAmount. Example: 800 - 500 gives 300, while
                        // PayAmount is 280.
                        item.PatientAmount = (insurer1TotalAmount - insurer1ShareAmount);
                        item.Insurer2Amount = insurer2Amount == 0 ? null : insurer2Amount;
                        item.Insurer2TotalAmount = insurer2TotalAmount == 0 ? null : insurer2TotalAmount;
                        item.Insurer2ShareAmount = insurer2ShareAmount == 0 ? null : insurer2ShareAmount;
                        item.InsurerHistoryDetailId1 = historyDetailId1;
                        // The 0 placeholder used when there is no secondary insurer becomes null.
                        item.InsurerHistoryDetailId2 = historyDetailId2 == 0 ? null : historyDetailId2;
                        item.PayAmount = payAmount;
                    }
                }
            }
            if (!serviceEvents.Any())
                return RedirectToAction("Index", new { msg = "سیستم با خطا مواجه شد !!!" });
            // Marks every loaded event as modified, inactive ones included, and writes them all in
            // a single SaveChangesAsync call.
            _context.ServiceEvents.UpdateRange(serviceEvents);
            await _context.SaveChangesAsync(cancellationToken);
            // The success message travels in the msg route value to the Index GET.
            return RedirectToAction("Index", new { msg = "با موفقیت انجام شد" });
        }

        /// <summary>
        /// Private, so MVC routing does not expose it even though it is marked [HttpPost]. It
        /// prices events admission by admission without rounding and without credit caps, and takes
        /// the primary percent from the price rows or from the admission.
        /// </summary>
        [HttpPost]
        private async Task<IActionResult> UpdateServicesPrice_Old(AdmissionParamsViewModel vm, string submitButton, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                ModelState.AddModelError("", "لطفا اطلاعات ورودی را بررسی فرمایید");
                vm = await GetReportFormDataAsync("", cancellationToken);
                return View("Index", vm);
            }
            // As in the main action, only an empty array triggers this error. A null LocationIds
            // uses all accessible parent locations.
            if (vm.LocationIds?.Length < 1)
            {
                ModelState.AddModelError("", "لطفا یک بخش را انتخاب نمایید");
                vm = await GetReportFormDataAsync("", cancellationToken);
                return View("Index", vm);
            }


            var locationsIds = new List<int>();
            if (vm.LocationIds != null)
            {
                foreach (int item in vm.LocationIds)
                {
                    locationsIds.Add(item);
                }
            }
            else
            {
                var location = await GetHasAccessParentLocations(null);
                if (!location.Any()) return null;
                foreach (var item in location)
                {
                    locationsIds.Add(item.LocationId);
                }
            }

            // Same base admission query as the main action: active admissions at the chosen
            // locations, with both insurer navigations loaded.
            IQueryable<Entities.HIS.Admission> model = _context.Admissions
               .Where(w => w.IsActive)
               .Include(i => i.Locations)
               .Include(i => i.Insurers)
               .Include(i => i.Insurers2)
               .Where(w => locationsIds.Contains(w.LocationID));
            if (!string.IsNullOrEmpty(vm.PersianVisitDateFrom))
                model = model.Where(w => w.VisitDate >= vm.PersianVisitDateFrom.ConvertShamsiToMiladi());
            if (!string.IsNullOrEmpty(vm.PersianVisitDateTo))
                model = model.Where(w => w.VisitDate <= (vm.PersianVisitDateTo.ConvertShamsiToMiladi() ?? DateTime.Today).AddHours(23).AddMinutes(59));

            var insurerIds = new List<int>();
            if (vm.InsurerIds != null)
            {
                foreach (int item in vm.InsurerIds)
                {
                    insurerIds.Add(item);
                }
                model = model.Where(w => insurerIds.Contains(w.InsurerID ?? 1));
            }
            var insurerIds2 = new List<int>();
            if (vm.InsurerIds2 != null)
            {
                foreach (int item in vm.InsurerIds2)
                {
                    insurerIds2.Add(item);
                }
                model = model.Where(w => insurerIds2.Contains(w.InsurerID2 ?? 1));
            }

            var groupIds = new List<int>();
            if (vm.GroupIds != null)
            {
                foreach (int item in vm.GroupIds)
                {
                    groupIds.Add(item);
                }
                model = model.Include(i => i.ServiceEvents).ThenInclude(i => groupIds.Contains(i.MasterService.GroupCategoryId));
            }

            var subCategoryIds = new List<int>();
            if (vm.SubCategoryIds != null)
            {
                foreach (int item in vm.SubCategoryIds)
                {
                    subCategoryIds.Add(item);
                }
                model = model.Include(i => i.ServiceEvents).ThenInclude(i => subCategoryIds.Contains(i.MasterService.SubCategoryId));
            }
            // These redirects carry no msg, so the Index page receives no message text.
            var admissions = await model.ToListAsync(cancellationToken);

            if (!admissions.Any())
            {
                ModelState.AddModelError("", "داده ای یافت نشد. ورودی ها را کنترل نمایید");
                return RedirectToAction("Index");
            }
            var admissionIds = admissions.Select(s => s.Id).Distinct().ToList();
            var serviceEvents = await _context.ServiceEvents
                                        .Include(a => a.Admission)
                                        .Where(w => admissionIds.Contains(w.AdmissionId))
                                        .ToListAsync(cancellationToken);
            if (!serviceEvents.Any())
            {
                ModelState.AddModelError("", "داده ای یافت نشد. ورودی ها را کنترل نمایید");
                return RedirectToAction("Index");
            }
            var serviceIds = serviceEvents.Select(s => s.MasterServiceId).ToList();
            decimal insurer1Amount = default;
            decimal insurer2Amount = default;
            var insurer1Ids = admissions.Select(s => s.InsurerID.GetValueOrDefault(1)).Distinct().ToList();
            var insurer2Ids = admissions.Select(s => s.InsurerID2.GetValueOrDefault(1)).Distinct().ToList();
            // As in the main action, the parent location of the first admission decides which
            // tariffs are fetched for every event.
            var parentlocationIds = admissions.Select(s => s.Locations.ParentLocationID.GetValueOrDefault()).FirstOrDefault();
            var priceList = await _insurer.GetMasterServicePriceIntegrated(serviceIds, insurer1Ids, insurer2Ids, parentlocationIds, cancellationToken);

            if (priceList == null || !priceList.Any(w => w.InsurerId == 1))
            {
                ModelState.AddModelError("", "تعرفه ها به صورت صحیح وارد نشده و یا غیر فعال شده اند");
                return RedirectToAction("Index");
            }
            // Loops over admissions and then over each admission's events. The event list is
            // scanned once per admission to find them.
            foreach (var admit in admissions)
            {
                int insurerId1 = admit.InsurerID ?? 1;
                int insurerId2 = admit.InsurerID2 ?? 1;
                // The percents are reset for each admission, and each event then overwrites them.
                int insurer1Percent = 0, insurer2Percent = 0;
                foreach (var item in serviceEvents.Where(w => w.AdmissionId == admit.Id))
                {
                    decimal qty = item.Qty;
                    int visitFamily = item.Admission.VisitFamilyType == VisitFamilyType.Even ? 2 : 1;
                    item.VisitFamilyType = (VisitFamilyType)visitFamily;
                    decimal azadPrice = priceList?.FirstOrDefault(f => f.InsurerId == 1
                                                                            && f.MasterServiceId == item.MasterServiceId
                                                                            && f.ApplyDate <= item.Admission.VisitDate)?.TotalAmount ?? 0;
                    if (azadPrice == 0)
                        azadPrice = priceList?.OrderByDescending(o => o.ApplyDate)?.FirstOrDefault(f => f.InsurerId == 1
                                                                            && f.MasterServiceId == item.MasterServiceId)?.TotalAmount ?? 0;
                    decimal ins1Price = priceList?.FirstOrDefault(f => f.InsurerId == insurerId1
                                                                        && f.MasterServiceId == item.MasterServiceId
                                                                        && f.ApplyDate <= item.Admission.VisitDate)?.TotalAmount ?? 0;
                    if (ins1Price == 0)
                        ins1Price = priceList?.OrderByDescending(o => o.ApplyDate)?.FirstOrDefault(f => f.InsurerId == insurerId1
                                                                        && f.MasterServiceId == item.MasterServiceId)?.TotalAmount ?? 0;
                    // Checks the admission's raw InsurerID2 rather than the mapped insurerId2. A
                    // null InsurerID2 therefore passes the != 1 test, but insurerId2 is 1 in that
                    // case.
                    decimal ins2Price = item.Admission.InsurerID2 != 1 ? priceList?.FirstOrDefault(f => f.InsurerId == insurerId2
                                                                        && f.MasterServiceId == item.MasterServiceId
                                                                        && f.ApplyDate <= item.Admission.VisitDate)?.TotalAmount ?? 0 : 0;
                    if (ins2Price == 0)
                        ins2Price = item.Admission.InsurerID2 != 1 ? priceList?.OrderByDescending(o => o.ApplyDate)?.FirstOrDefault(f => f.InsurerId == insurerId2
                                                                        && f.MasterServiceId == item.MasterServiceId)?.TotalAmount ?? 0 : 0;

                    bool ins1Diffrence = priceList?.FirstOrDefault(f => f.InsurerId == insurerId1)?.HasDiffrence ?? false;
                    bool ins2Diffrence = priceList?.FirstOrDefault(f => f.InsurerId == insurerId2)?.HasDiffrence ?? false;
                    decimal amount, totalAmount;
                    if (insurerId1 == 1 && insurerId2 == 1)
                    {
                        // No rounding in this method. An insurer-1 price of 1001 on an Even visit
                        // stores 500.5 as the unit amount.
                        amount = azadPrice / visitFamily;
                        totalAmount = amount * qty;
                        item.Amount = amount;
                        item.TotalAmount = totalAmount;
                        item.PayAmount = totalAmount;
                        item.PatientAmount = totalAmount;
                        item.Insurer1Amount = null;
                        item.Insurer1TotalAmount = null;
                        item.Insurer1ShareAmount = null;
                        item.Insurer1Percent = 0;
                        item.Insurer2Amount = null;
                        item.Insurer2TotalAmount = null;
                        item.Insurer2ShareAmount = null;
                        item.Insurer2Percent = null;
                    }
                    else
                    {
                        if (ins1Diffrence & ins2Diffrence)
                        {
                            amount = azadPrice;
                            insurer2Amount = ins2Price;
                        }
                        else if (ins1Diffrence && !ins2Diffrence)
                        {
                            amount = ins2Price;
                            insurer2Amount = ins2Price;
                        }
                        else
                        {
                            amount = ins1Price;
                            insurer2Amount = 0;
                        }
                        // The unit amount is halved for Even visits without rounding, then
                        // multiplied by the quantity.
                        amount /= visitFamily;
                        totalAmount = amount * qty;

                        // Here HasStar is read from the primary insurer's first row, whatever
                        // service it belongs to.
                        bool hasStar = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1)?.HasStar ?? false;
                        int insuranceBoxId = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1)?.InsuranceBoxId ?? 1;
                        if (hasStar && (insuranceBoxId == 3 || insuranceBoxId == 4 || insuranceBoxId == 5)) insurer1Amount = 0; else insurer1Amount = ins1Price / visitFamily;

                        // Percent precedence: first a service-specific percent on the matching
                        // row, then the admission's own Insurer1Percent when the primary insurer's
                        // type is SocialInsurerPrice or NoneInsurer, then the row's
                        // OutPatientPercentage, with 0 when nothing is found.
                        if (priceList?.FirstOrDefault(w => w.InsurerId == insurerId1 && w.MasterServiceId == item.MasterServiceId)?.IsDiffrentInsurerPercent ?? false)
                        {
                            insurer1Percent = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1 && w.MasterServiceId == item.MasterServiceId)?.DiffrentInsurerPercent ?? 0;
                        }
                        else if (item.Admission.Insurers.InsurerType == InsurerType.SocialInsurerPrice || item.Admission.Insurers.InsurerType == InsurerType.NoneInsurer)
                        {
                            insurer1Percent = admit.Insurer1Percent ?? 0;
                        }
                        else
                            insurer1Percent = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1 && w.MasterServiceId == item.MasterServiceId)?.OutPatientPercentage ?? 0;

                        decimal insurer1TotalAmount = insurer1Amount * qty;
                        decimal insurer1ShareAmount = (insurer1TotalAmount * insurer1Percent) / 100;
                        insurer2Amount /= visitFamily;
                        decimal insurer2TotalAmount = insurer2Amount * qty;
                        insurer2Percent = insurerId2 != 1 ? admit.Insurer2Percent ?? 0 : 0;
                        // When a secondary price exists, the secondary share is the whole
                        // remainder after the primary share, and the percent is not applied.
                        // Example: 1000 - 560 gives 440. Otherwise it is the percent of the
                        // secondary's own total.
                        decimal insurer2ShareAmount = ins2Price > 0 ? (totalAmount - insurer1ShareAmount) : (insurer2TotalAmount * insurer2Percent) / 100;
                        decimal naKhaleshBimeh2 = totalAmount - insurer1ShareAmount;
                        insurer2ShareAmount = insurer2ShareAmount >= naKhaleshBimeh2 ? naKhaleshBimeh2 : insurer2ShareAmount;


                        // No floor and no credit cap are applied to the payment here. Both
                        // percents are written back, and a zero secondary percent is stored as
                        // null.
                        decimal payAmount = totalAmount - (insurer1ShareAmount + insurer2ShareAmount);
                        item.TotalAmount = totalAmount;
                        item.Amount = amount;
                        item.Insurer1Amount = insurer1Amount == 0 ? null : insurer1Amount;
                        item.Insurer1TotalAmount = insurer1TotalAmount == 0 ? null : insurer1TotalAmount;
                        item.Insurer1ShareAmount = insurer1ShareAmount == 0 ? null : insurer1ShareAmount;
                        item.Insurer1Percent = insurer1Percent;
                        item.PatientAmount = (insurer1TotalAmount - insurer1ShareAmount);
                        item.Insurer2Amount = insurer2Amount == 0 ? null : insurer2Amount;
                        item.Insurer2TotalAmount = insurer2TotalAmount == 0 ? null : insurer2TotalAmount;
                        item.Insurer2ShareAmount = insurer2ShareAmount == 0 ? null : insurer2ShareAmount;
                        item.Insurer2Percent = insurer2Percent == 0 ? null : insurer2Percent;
                        item.PayAmount = payAmount;
                    }
                }
                _context.ServiceEvents.UpdateRange(serviceEvents);
            }
            await _context.SaveChangesAsync(cancellationToken);
            return RedirectToAction("Index");

        }
        /// <summary>
        /// Public POST action that selects admissions with the same filters as UpdateServicesPrice
        /// but does not load the secondary insurer navigation. Pricing is done by
        /// UpdateInsurerAndServiceEventPrices1. Whatever the outcome, it redirects to Index without
        /// a message.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> UpdateServicesPrice1(AdmissionParamsViewModel vm, string submitButton, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                ModelState.AddModelError("", "لطفا اطلاعات ورودی را بررسی فرمایید");
                vm = await GetReportFormDataAsync("", cancellationToken);
                return View("Index", vm);
            }
            if (vm.LocationIds?.Length < 1)
            {
                ModelState.AddModelError("", "لطفا یک بخش را انتخاب نمایید");
                vm = await GetReportFormDataAsync("", cancellationToken);
                return View("Index", vm);
            }


            var locationsIds = new List<int>();
            if (vm.LocationIds != null)
            {
                foreach (int item in vm.LocationIds)
                {
                    locationsIds.Add(item);
                }
            }
            else
            {
                var location = await GetHasAccessParentLocations(null);
                if (!location.Any()) return null;
                foreach (var item in location)
                {
                    locationsIds.Add(item.LocationId);
                }
            }

            // The primary insurer navigation is included because the pricing helper reads its
            // InsurerType.
            IQueryable<Entities.HIS.Admission> model = _context.Admissions
               .Where(w => w.IsActive)
               .Include(i => i.Locations)
               .Include(i => i.Insurers)
               .Where(w => locationsIds.Contains(w.LocationID));
            if (!string.IsNullOrEmpty(vm.PersianVisitDateFrom))
                model = model.Where(w => w.VisitDate >= vm.PersianVisitDateFrom.ConvertShamsiToMiladi());
            if (!string.IsNullOrEmpty(vm.PersianVisitDateTo))
                model = model.Where(w => w.VisitDate <= (vm.PersianVisitDateTo.ConvertShamsiToMiladi() ?? DateTime.Today).AddHours(23).AddMinutes(59));

            var insurerIds = new List<int>();
            if (vm.InsurerIds != null)
            {
                foreach (int item in vm.InsurerIds)
                {
                    insurerIds.Add(item);
                }
                model = model.Where(w => insurerIds.Contains(w.InsurerID ?? 1));
            }
            var insurerIds2 = new List<int>();
            if (vm.InsurerIds2 != null)
            {
                foreach (int item in vm.InsurerIds2)
                {
                    insurerIds2.Add(item);
                }
                model = model.Where(w => insurerIds2.Contains(w.InsurerID2 ?? 1));
            }

            var groupIds = new List<int>();
            if (vm.GroupIds != null)
            {
                foreach (int item in vm.GroupIds)
                {
                    groupIds.Add(item);
                }
                model = model.Include(i => i.ServiceEvents).ThenInclude(i => groupIds.Contains(i.MasterService.GroupCategoryId));
            }

            var subCategoryIds = new List<int>();
            if (vm.SubCategoryIds != null)
            {
                foreach (int item in vm.SubCategoryIds)
                {
                    subCategoryIds.Add(item);
                }
                model = model.Include(i => i.ServiceEvents).ThenInclude(i => subCategoryIds.Contains(i.MasterService.SubCategoryId));
            }
            // Runs without the cancellation token. The admissions are loaded tracked, which the
            // helper relies on when it reads event.Admission.
            var admissionList = await model.ToListAsync();

            // A false result means no admissions, no events, or a missing price list somewhere.
            // Only then is the error added, and it is lost in the redirect that follows.
            bool data = await UpdateInsurerAndServiceEventPrices1(admissionList, cancellationToken);
            if (!data)
                ModelState.AddModelError("", "به روز رسانی انجام نشد. عملیات با خطا مواجه شد");

            return RedirectToAction("Index");

        }
        /// <summary>
        /// Loads the events without Include. item.Admission is filled only because the admissions
        /// are already tracked by this same context, so they must be passed in tracked. It returns
        /// false without saving when the list is empty, when there are no events, or when any
        /// admission's price list lacks its primary insurer.
        /// </summary>
        private async Task<bool> UpdateInsurerAndServiceEventPrices1(List<Entities.HIS.Admission> admissions, CancellationToken cancellationToken)
        {
            if (!admissions.Any()) return false;
            var admissionIds = admissions.Select(s => s.Id).Distinct().ToList();
            var serviceEvents = await _context.ServiceEvents.Where(w => admissionIds.Contains(w.AdmissionId)).ToListAsync(cancellationToken);
            if (!serviceEvents.Any()) return false;
            var serviceIds = serviceEvents.Select(s => s.MasterServiceId).ToList();
            decimal insurer1Amount = default;
            decimal insurer2Amount = default;
            foreach (var admit in admissions)
            {
                int insurerId1 = admit.InsurerID ?? 1;
                int insurerId2 = admit.InsurerID2 ?? 1;
                // A separate price list is fetched for each admission, using that admission's two
                // insurers and its parent location, or 1 when it has none. serviceIds still covers
                // the events of every admission.
                var priceList = await _insurer.GetMasterServicePrice(serviceIds, insurerId1, insurerId2, admit.Locations.ParentLocationID ?? 1);
                // An early return here skips SaveChangesAsync for the whole call, although events
                // of admissions already handled were changed in memory.
                if (priceList == null || !priceList.Any(w => w.InsurerId == insurerId1)) return false;
                int insurer1Percent = 0, insurer2Percent = 0;
                foreach (var item in serviceEvents.Where(w => w.AdmissionId == admit.Id))
                {
                    decimal qty = item.Qty;
                    int visitFamily = item.Admission.VisitFamilyType == VisitFamilyType.Even ? 2 : 1;
                    item.VisitFamilyType = (VisitFamilyType)visitFamily;
                    decimal azadPrice = priceList?.FirstOrDefault(f => f.InsurerId == 1
                                                                            && f.MasterServiceId == item.MasterServiceId
                                                                            && f.ApplyDate <= item.Admission.VisitDate)?.TotalAmount ?? 0;
                    if (azadPrice == 0)
                        azadPrice = priceList?.OrderByDescending(o => o.ApplyDate)?.FirstOrDefault(f => f.InsurerId == 1
                                                                            && f.MasterServiceId == item.MasterServiceId)?.TotalAmount ?? 0;
                    decimal ins1Price = priceList?.FirstOrDefault(f => f.InsurerId == insurerId1
                                                                        && f.MasterServiceId == item.MasterServiceId
                                                                        && f.ApplyDate <= item.Admission.VisitDate)?.TotalAmount ?? 0;
                    if (ins1Price == 0)
                        ins1Price = priceList?.OrderByDescending(o => o.ApplyDate)?.FirstOrDefault(f => f.InsurerId == insurerId1
                                                                        && f.MasterServiceId == item.MasterServiceId)?.TotalAmount ?? 0;
                    decimal ins2Price = item.Admission.InsurerID2 != 1 ? priceList?.FirstOrDefault(f => f.InsurerId == insurerId2
                                                                        && f.MasterServiceId == item.MasterServiceId
                                                                        && f.ApplyDate <= item.Admission.VisitDate)?.TotalAmount ?? 0 : 0;
                    if (ins2Price == 0)
                        ins2Price = item.Admission.InsurerID2 != 1 ? priceList?.OrderByDescending(o => o.ApplyDate)?.FirstOrDefault(f => f.InsurerId == insurerId2
                                                                        && f.MasterServiceId == item.MasterServiceId)?.TotalAmount ?? 0 : 0;

                    bool ins1Diffrence = priceList?.FirstOrDefault(f => f.InsurerId == insurerId1)?.HasDiffrence ?? false;
                    bool ins2Diffrence = priceList?.FirstOrDefault(f => f.InsurerId == insurerId2)?.HasDiffrence ?? false;
                    decimal amount, totalAmount;
                    // Both insurers absent: the unrounded price, halved for Even visits, is
                    // charged entirely to the patient.
                    if (insurerId1 == 1 && insurerId2 == 1)
                    {
                        amount = azadPrice / visitFamily;
                        totalAmount = amount * qty;
                        item.Amount = amount;
                        item.TotalAmount = totalAmount;
                        item.PayAmount = totalAmount;
                        item.PatientAmount = totalAmount;
                        item.Insurer1Amount = null;
                        item.Insurer1TotalAmount = null;
                        item.Insurer1ShareAmount = null;
                        item.Insurer1Percent = 0;
                        item.Insurer2Amount = null;
                        item.Insurer2TotalAmount = null;
                        item.Insurer2ShareAmount = null;
                        item.Insurer2Percent = null;
                    }
                    else
                    {
                        if (ins1Diffrence & ins2Diffrence)
                        {
                            amount = azadPrice;
                            insurer2Amount = ins2Price;
                        }
                        else if (ins1Diffrence && !ins2Diffrence)
                        {
                            amount = ins2Price;
                            insurer2Amount = ins2Price;
                        }
                        else
                        {
                            amount = ins1Price;
                            insurer2Amount = 0;
                        }
                        amount /= visitFamily;
                        totalAmount = amount * qty;
                        bool hasStar = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1)?.HasStar ?? false;
                        int insuranceBoxId = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1)?.InsuranceBoxId ?? 1;
                        if (hasStar && (insuranceBoxId == 3 || insuranceBoxId == 4 || insuranceBoxId == 5)) insurer1Amount = 0; else insurer1Amount = ins1Price / visitFamily;

                        // Same percent precedence as in the private method above: a
                        // service-specific percent, then the admission's percent for
                        // SocialInsurerPrice or NoneInsurer types, then OutPatientPercentage.
                        if (priceList?.FirstOrDefault(w => w.InsurerId == insurerId1 && w.MasterServiceId == item.MasterServiceId)?.IsDiffrentInsurerPercent ?? false)
                        {
                            insurer1Percent = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1 && w.MasterServiceId == item.MasterServiceId)?.DiffrentInsurerPercent ?? 0;
                        }
                        else if (item.Admission.Insurers.InsurerType == InsurerType.SocialInsurerPrice || item.Admission.Insurers.InsurerType == InsurerType.NoneInsurer)
                        {
                            insurer1Percent = admit.Insurer1Percent ?? 0;
                        }
                        else
                            insurer1Percent = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1 && w.MasterServiceId == item.MasterServiceId)?.OutPatientPercentage ?? 0;

                        decimal insurer1TotalAmount = insurer1Amount * qty;
                        decimal insurer1ShareAmount = (insurer1TotalAmount * insurer1Percent) / 100;
                        insurer2Amount /= visitFamily;
                        decimal insurer2TotalAmount = insurer2Amount * qty;
                        insurer2Percent = insurerId2 != 1 ? admit.Insurer2Percent ?? 0 : 0;
                        // A secondary price makes the secondary cover the whole remainder after
                        // the primary share. Without one, its percent of its own total applies,
                        // and the result is then capped at that remainder.
                        decimal insurer2ShareAmount = ins2Price > 0 ? (totalAmount - insurer1ShareAmount) : (insurer2TotalAmount * insurer2Percent) / 100;
                        decimal naKhaleshBimeh2 = totalAmount - insurer1ShareAmount;
                        insurer2ShareAmount = insurer2ShareAmount >= naKhaleshBimeh2 ? naKhaleshBimeh2 : insurer2ShareAmount;


                        decimal payAmount = totalAmount - (insurer1ShareAmount + insurer2ShareAmount);
                        item.TotalAmount = totalAmount;
                        item.Amount = amount;
                        item.Insurer1Amount = insurer1Amount == 0 ? null : insurer1Amount;
                        item.Insurer1TotalAmount = insurer1TotalAmount == 0 ? null : insurer1TotalAmount;
                        item.Insurer1ShareAmount = insurer1ShareAmount == 0 ? null : insurer1ShareAmount;
                        item.Insurer1Percent = insurer1Percent;
                        item.PatientAmount = (insurer1TotalAmount - insurer1ShareAmount);
                        item.Insurer2Amount = insurer2Amount == 0 ? null : insurer2Amount;
                        item.Insurer2TotalAmount = insurer2TotalAmount == 0 ? null : insurer2TotalAmount;
                        item.Insurer2ShareAmount = insurer2ShareAmount == 0 ? null : insurer2ShareAmount;
                        item.Insurer2Percent = insurer2Percent == 0 ? null : insurer2Percent;
                        item.PayAmount = payAmount;
                    }
                }
                _context.ServiceEvents.UpdateRange(serviceEvents);
            }
            // Saves every event once all admissions are priced. No cancellation token is passed to
            // this save.
            await _context.SaveChangesAsync();
            return true;
        }
        /// <summary>
        /// Returns false for an empty list and true otherwise. It reads and changes no data.
        /// </summary>
        private async Task<bool> UpdateFirstServiceEventPrices(List<Entities.HIS.Admission> admissions)
        {
            if (!admissions.Any()) return false;


            return true;
        }
        /// <summary>
        /// Same pricing as UpdateInsurerAndServiceEventPrices1 except for the dated price lookups.
        /// It first reloads the admissions, with insurers and locations, only to confirm that at
        /// least one still exists.
        /// </summary>
        private async Task<bool> UpdateInsurerAndServiceEventPrices11(List<Entities.HIS.Admission> admissions, CancellationToken cancellationToken)
        {
            if (!admissions.Any()) return false;
            var admissionIds = admissions.Select(s => s.Id).ToList();
            // Returns false when none of the given ids is found. The loaded list is not used
            // afterwards.
            var model = await _context.Admissions
                                        .Include(i => i.Insurers)
                                        .Include(i => i.Locations)
                                        .Where(w => admissionIds.Contains(w.Id))
                                        .ToListAsync(cancellationToken);
            if (!model.Any()) return false;
            var serviceEvents = await _context.ServiceEvents.Where(w => admissionIds.Contains(w.AdmissionId)).ToListAsync(cancellationToken);
            if (!serviceEvents.Any()) return false;
            var serviceIds = serviceEvents.Select(s => s.MasterServiceId).ToList();
            decimal insurer1Amount = default;
            decimal insurer2Amount = default;
            foreach (var admit in admissions)
            {
                int insurerId1 = admit.InsurerID ?? 1;
                int insurerId2 = admit.InsurerID2 ?? 1;
                var priceList = await _insurer.GetMasterServicePrice(serviceIds, insurerId1, insurerId2, admit.Locations.ParentLocationID ?? 1);
                if (priceList == null || !priceList.Any(w => w.InsurerId == insurerId1)) return false;
                int insurer1Percent = 0, insurer2Percent = 0;
                foreach (var item in serviceEvents.Where(w => w.AdmissionId == admit.Id))
                {
                    decimal qty = item.Qty;
                    int visitFamily = item.Admission.VisitFamilyType == VisitFamilyType.Even ? 2 : 1;
                    item.VisitFamilyType = (VisitFamilyType)visitFamily;
                    // Here the dated lookup takes rows whose ApplyDate is on or after the visit
                    // date. The fallback is again the newest row for the insurer and service.
                    decimal azadPrice = priceList?.FirstOrDefault(f => f.InsurerId == 1
                                                                            && f.MasterServiceId == item.MasterServiceId
                                                                            && f.ApplyDate >= item.Admission.VisitDate)?.TotalAmount ?? 0;
                    if (azadPrice == 0)
                        azadPrice = priceList?.OrderByDescending(o => o.ApplyDate)?.FirstOrDefault(f => f.InsurerId == 1
                                                                            && f.MasterServiceId == item.MasterServiceId)?.TotalAmount ?? 0;
                    decimal ins1Price = priceList?.FirstOrDefault(f => f.InsurerId == insurerId1
                                                                        && f.MasterServiceId == item.MasterServiceId
                                                                        && f.ApplyDate >= item.Admission.VisitDate)?.TotalAmount ?? 0;
                    if (ins1Price == 0)
                        ins1Price = priceList?.OrderByDescending(o => o.ApplyDate)?.FirstOrDefault(f => f.InsurerId == insurerId1
                                                                        && f.MasterServiceId == item.MasterServiceId)?.TotalAmount ?? 0;
                    // As in the other helpers, the raw InsurerID2 is compared with 1, while the
                    // lookup uses the mapped insurerId2.
                    decimal ins2Price = item.Admission.InsurerID2 != 1 ? priceList?.FirstOrDefault(f => f.InsurerId == insurerId2
                                                                        && f.MasterServiceId == item.MasterServiceId
                                                                        && f.ApplyDate >= item.Admission.VisitDate)?.TotalAmount ?? 0 : 0;
                    if (ins2Price == 0)
                        ins2Price = item.Admission.InsurerID2 != 1 ? priceList?.OrderByDescending(o => o.ApplyDate)?.FirstOrDefault(f => f.InsurerId == insurerId2
                                                                        && f.MasterServiceId == item.MasterServiceId)?.TotalAmount ?? 0 : 0;

                    bool ins1Diffrence = priceList?.FirstOrDefault(f => f.InsurerId == insurerId1)?.HasDiffrence ?? false;
                    bool ins2Diffrence = priceList?.FirstOrDefault(f => f.InsurerId == insurerId2)?.HasDiffrence ?? false;
                    decimal amount, totalAmount;
                    if (insurerId1 == 1 && insurerId2 == 1)
                    {
                        amount = azadPrice / visitFamily;
                        totalAmount = amount * qty;
                        item.Amount = amount;
                        item.TotalAmount = totalAmount;
                        item.PayAmount = totalAmount;
                        item.PatientAmount = totalAmount;
                        item.Insurer1Amount = null;
                        item.Insurer1TotalAmount = null;
                        item.Insurer1ShareAmount = null;
                        item.Insurer1Percent = 0;
                        item.Insurer2Amount = null;
                        item.Insurer2TotalAmount = null;
                        item.Insurer2ShareAmount = null;
                        item.Insurer2Percent = null;
                    }
                    else
                    {
                        if (ins1Diffrence & ins2Diffrence)
                        {
                            amount = azadPrice;
                            insurer2Amount = ins2Price;
                        }
                        else if (ins1Diffrence && !ins2Diffrence)
                        {
                            amount = ins2Price;
                            insurer2Amount = ins2Price;
                        }
                        else
                        {
                            amount = ins1Price;
                            insurer2Amount = 0;
                        }
                        // Unrounded halving for Even visits, followed by multiplication by the
                        // quantity.
                        amount /= visitFamily;
                        totalAmount = amount * qty;

                        bool hasStar = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1)?.HasStar ?? false;
                        int insuranceBoxId = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1)?.InsuranceBoxId ?? 1;
                        if (hasStar && (insuranceBoxId == 3 || insuranceBoxId == 4 || insuranceBoxId == 5)) insurer1Amount = 0; else insurer1Amount = ins1Price / visitFamily;

                        if (priceList?.FirstOrDefault(w => w.InsurerId == insurerId1 && w.MasterServiceId == item.MasterServiceId)?.IsDiffrentInsurerPercent ?? false)
                        {
                            insurer1Percent = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1 && w.MasterServiceId == item.MasterServiceId)?.DiffrentInsurerPercent ?? 0;
                        }
                        else if (item.Admission.Insurers.InsurerType == InsurerType.SocialInsurerPrice || item.Admission.Insurers.InsurerType == InsurerType.NoneInsurer)
                        {
                            insurer1Percent = admit.Insurer1Percent ?? 0;
                        }
                        else
                            insurer1Percent = priceList?.FirstOrDefault(w => w.InsurerId == insurerId1 && w.MasterServiceId == item.MasterServiceId)?.OutPatientPercentage ?? 0;

                        decimal insurer1TotalAmount = insurer1Amount * qty;
                        decimal insurer1ShareAmount = (insurer1TotalAmount * insurer1Percent) / 100;
                        insurer2Amount /= visitFamily;
                        decimal insurer2TotalAmount = insurer2Amount * qty;
                        insurer2Percent = insurerId2 != 1 ? admit.Insurer2Percent ?? 0 : 0;
                        // When a secondary price exists, the secondary takes the whole remainder
                        // after the primary share. Otherwise it takes its percent of its own
                        // total. The next lines cap it at that remainder.
                        decimal insurer2ShareAmount = ins2Price > 0 ? (totalAmount - insurer1ShareAmount) : (insurer2TotalAmount * insurer2Percent) / 100;
                        decimal naKhaleshBimeh2 = totalAmount - insurer1ShareAmount;
                        insurer2ShareAmount = insurer2ShareAmount >= naKhaleshBimeh2 ? naKhaleshBimeh2 : insurer2ShareAmount;


                        decimal payAmount = totalAmount - (insurer1ShareAmount + insurer2ShareAmount);
                        item.TotalAmount = totalAmount;
                        item.Amount = amount;
                        item.Insurer1Amount = insurer1Amount == 0 ? null : insurer1Amount;
                        item.Insurer1TotalAmount = insurer1TotalAmount == 0 ? null : insurer1TotalAmount;
                        item.Insurer1ShareAmount = insurer1ShareAmount == 0 ? null : insurer1ShareAmount;
                        item.Insurer1Percent = insurer1Percent;
                        item.PatientAmount = (insurer1TotalAmount - insurer1ShareAmount);
                        item.Insurer2Amount = insurer2Amount == 0 ? null : insurer2Amount;
                        item.Insurer2TotalAmount = insurer2TotalAmount == 0 ? null : insurer2TotalAmount;
                        item.Insurer2ShareAmount = insurer2ShareAmount == 0 ? null : insurer2ShareAmount;
                        item.Insurer2Percent = insurer2Percent == 0 ? null : insurer2Percent;
                        item.PayAmount = payAmount;
                    }
                }
                _context.ServiceEvents.UpdateRange(serviceEvents);
            }
            // A single save after the loop. An early return above means nothing is written.
            await _context.SaveChangesAsync();
            return true;
        }

        /// <summary>
        /// Public and marked [HttpGet], and also used by the actions above to build the form. It
        /// returns null when the user can access no parent location. Otherwise it fills six tree
        /// lists: locations from the accessible set, primary and secondary insurers and doctors for
        /// the session's parent location, and every group and subgroup.
        /// </summary>
        [HttpGet]
        public async Task<AdmissionParamsViewModel> GetReportFormDataAsync(string viewname, CancellationToken cancellationToken = default)
        {
            var vm = new AdmissionParamsViewModel();
            var location = await GetHasAccessParentLocations(null);
            if (!location.Any()) return null;

            vm.LocationsList = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _locations.GetAllLocationsAsync(location));
            // Insurers and doctors are scoped to the parent location kept in session, while the
            // location list comes from the user's access list. The cancellation token goes only to
            // the insurer calls.
            int plid = GetParentLocationIdFromSession();
            vm.InsurerList = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _insurer.GetLocationInsurersLocationAsync(plid, InsurerType.Primary, cancellationToken));
            vm.InsurerList2 = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _insurer.GetLocationInsurersLocationAsync(plid, InsurerType.Secondary, cancellationToken));
            vm.DoctorsList = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _doctors.GetDoctorsByParentLocation(plid));
            vm.GroupCategoriesList = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _groups.GetMasterServiceGroupCategoriesAsync());
            vm.SubCategoriesList = new ViewModels.ReportRequiermentsViewModels.TreeViewmodel<int>(await _subCategory.GetSubGroupCategoriesAsync());
            return vm;
        }
        /// <summary>
        /// Nested plain class with an admission id (long), two insurer ids, a parent location id,
        /// two integer percents and a visit family type. All its members are auto-properties with
        /// no logic.
        /// </summary>
        public class AdmissionsUpdatePrice
        {
            public long Id { get; set; }
            public int InsurerId1 { get; set; }
            public int InsurerId2 { get; set; }
            public int ParentLocationId { get; set; }
            public int Insurer1Percent { get; set; }
            public int Insurer2Percent { get; set; }
            public VisitFamilyType VisitFamilyType { get; set; }
        }
    }




}

/*
 * Serves the cashier discount screens of the HIS area: a table page, a JSON feed that sorts and
 * pages discount billing rows, and forms that add or change a discount on an admission. GetData
 * maps a column label to a sort expression, then both GetPaginateAsync and the row count build on
 * DiscountBillings, which keeps rows under the session's parent location, of the Discount
 * operation type and inside a date window. CreateDiscount rereads the admission's totals through
 * the billing repository and saves a new billing row with its attached discount record only when
 * the posted balance still matches. The Edit pair loads one discount billing row by id and
 * rewrites its amounts and type.
 */
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using System.ComponentModel;
using System.Linq.Dynamic.Core;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.HIS.Controllers
{
    /// <summary>
    /// The area, controller and action names here are the same ones CreateDiscount passes to the
    /// security service when it checks Edit access.
    /// </summary>
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|تخفیف های صندوق")]
    public class CashDiscountsController : BaseVELTEVEXController
    {
        PortalDbContext _Context;
        IApplicationUserManager _usermanager;
        IBillingAccountRepository _billing;
        private readonly Services.Contracts.ISecurityTrimmingService _security;
        /// <summary>
        /// The user manager and context also go to the base controller; all four services are kept
        /// in fields for the actions below.
        /// </summary>
        public CashDiscountsController(IApplicationUserManager usermanager, PortalDbContext context, IBillingAccountRepository billing, Services.Contracts.ISecurityTrimmingService security) : base(usermanager, context)
        {
            _Context = context;
            _usermanager = usermanager;
            _billing = billing;
            _security = security;

        }
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {

            // Area and controller come from the route and go into the table view model that the
            // shared IndexPublic1 view renders.
            string area = ControllerContext.RouteData.Values["area"]?.ToString();
            string action = ControllerContext.RouteData.Values["action"]?.ToString();
            string controller = ControllerContext.RouteData.Values["controller"]?.ToString();
            var msg = "تخفیفات : پیش فرض تخفیفات از یک هفته قبل را نمایش میدهد";
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, "تخفیفات صندوق", 0, "", "", "_Table", msg);
            return View("IndexPublic1");
        }


        /// <summary>
        /// Start and end dates arrive as Shamsi strings; discountTypeId is handed on to
        /// GetPaginateAsync.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit,
                                     string sort, int locationid, string startdate, string enddate, int discountTypeId)
        {
            int total = 0;

            List<ViewModels.HIS.CashierDiscountViewmodel> cash = new List<ViewModels.HIS.CashierDiscountViewmodel>();

            // A null or blank search becomes an empty string, so CleanString only runs on real
            // text.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();


            // The sort value is a column label from the table; each known label maps to an entity
            // property for Dynamic LINQ, and any order other than asc means descending. An unknown
            // or missing label falls back to newest insert date first.
            if (sort == "نام")
                if (order == "asc")
                    cash = await GetPaginateAsync(offset, limit, "FirstName", search, locationid, startdate, enddate, discountTypeId);
                else
                    cash = await GetPaginateAsync(offset, limit, "FirstName desc", search, locationid, startdate, enddate, discountTypeId);
            else if (sort == "نام خانوادگی")
                if (order == "asc")
                    cash = await GetPaginateAsync(offset, limit, "LastName", search, locationid, startdate, enddate, discountTypeId);
                else
                    cash = await GetPaginateAsync(offset, limit, "LastName desc", search, locationid, startdate, enddate, discountTypeId);
            else if (sort == "کد ملی")
                if (order == "asc")
                    cash = await GetPaginateAsync(offset, limit, "NationalCode", search, locationid, startdate, enddate, discountTypeId);
                else
                    cash = await GetPaginateAsync(offset, limit, "NationalCode desc", search, locationid, startdate, enddate, discountTypeId);

            else
                cash = await GetPaginateAsync(offset, limit, "InsertDate desc", search, locationid, startdate, enddate, discountTypeId);

            // The total comes from running DiscountBillings again with the same location and dates
            // but no ordering, skip or take.
            total = await DiscountBillings(locationid, startdate, enddate).CountAsync();

            // A zero limit means no paging; GetPaginateAsync has already taken int.MaxValue rows
            // for it.
            if (limit == 0)
                limit = total;
            var retVal = new { total, rows = cash };
            return Json(retVal);

        }
        // The centre's discounts in the chosen ward and dates (by default the last ten days), as
        // the list pages and counts them.
        private IQueryable<BillingAccount> DiscountBillings(int locationid, string startdate, string enddate)
        {
           // The parent location comes from the session, so only wards under that parent are ever
           // listed.
           int plid= GetParentLocationIdFromSession();
           
            // With no dates given the window runs from midnight ten days ago to 23:59:59 today; on
            // a day D that is D-10 00:00 to D 23:59:59.
            var longToday = System.DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
            var lastDay = System.DateTime.Today.AddDays(-10);

            // The converted end date is moved to 23:59:59 of that day so the whole last day is
            // included; if conversion yields null, endDate stays null.
            var endDate = enddate.ConvertShamsiToMiladi()?.Date.AddHours(23).AddMinutes(59).AddSeconds(59);

            // The includes load the admission, ward, patient and inserter and updater users that
            // the projection reads.
            var billings = _Context.BillingAccounts.Include(i => i.CashDiscounts).Include(t=>t.Admission)
                .Include(i=>i.Admission.Locations).Include(i=>i.Admission.Patients)
                .Include(i=>i.InserterUser).Include(i=>i.UpdaterUser)
                .Where(w=>w.Admission.Locations.ParentLocationID == plid)
                .Where(w => w.CashOperationType == CashOperationType.Discount);
             
           // A ward id of zero keeps every ward under the parent.
           if(locationid != 0)
            {
                billings = billings.Where(w => w.Admission.LocationID == locationid);
            }
            if (startdate != null)
            {
                // The start date gets no time adjustment; it is compared directly after conversion
                // from Shamsi.
                billings = billings.Where(w =>w.InsertDate >=startdate.ConvertShamsiToMiladi());

            }
            else
            {
                billings = billings.Where(w => w.InsertDate >= lastDay );
            }
            if (enddate != null)
            {
                billings = billings.Where(w => w.InsertDate <= endDate);
            }
            else
            {
                billings = billings.Where(w => w.InsertDate <=  longToday );
            }

            // The query is returned unexecuted; each caller's Any, Count or ToList runs its own
            // database query.
            return billings;
        }
        /// <summary>
        /// NonAction stops this public method from being routed as an endpoint.
        /// </summary>
        [NonAction]
        public async Task<List<ViewModels.HIS.CashierDiscountViewmodel>> GetPaginateAsync(int offset, int limit, string orderBy,
            string searchText, int locationid, string startdate, string enddate, int discountTypeId)
        {
            var billings = DiscountBillings(locationid, startdate, enddate);
            // Any() is a separate query; an empty result returns an empty list before ordering or
            // projection.
            if (!billings.Any())
            {
                return new List<ViewModels.HIS.CashierDiscountViewmodel>();
            }

            // orderBy is a Dynamic LINQ string such as "LastName desc" built in GetData. With
            // offset 20 and limit 10 the page holds rows 21 to 30; a zero limit takes everything
            // after the offset.
            var data = billings.OrderBy(orderBy).Skip(offset).Take(limit == 0 ? int.MaxValue : limit);
            // The projection runs in the query. When the patient's national code equals the
            // literal tested here, the name shown is the admission's unknown-patient name behind a
            // masked prefix; otherwise it is last name then first name. PayAmounts sums PayAmount
            // over the admission's service events.
            var sortqury = await data.Select(s => new ViewModels.HIS.CashierDiscountViewmodel
            {
                Id= s.Id,
                AdmissionId = s.AdmissionId,
                NationalCode = s.Admission.Patients.NationalCode,
                FullName = s.Admission.Patients.NationalCode == "0000000000" ? "  ***  / " + s.Admission.UnknownPatientName : s.Admission.Patients.LastName + " - " + s.Admission.Patients.FirstName,
                DiscountAmounts = s.Amount,
                PayAmounts = s.Admission.ServiceEvents.Sum(c => c.PayAmount),
                LocationName = s.Admission.Locations.LocationName,
                CashDiscountTypeId =s.CashDiscounts.CashDiscountTypeId,
                InsertBy= s.InserterUser.LastName,
                UpdateBy= s.UpdaterUser.LastName,
                PersianDateIn =s.Admission.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                PersianInsertDate = s.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                PersianUpdateDate = s.UpdateDate != null ? s.UpdateDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm") : ""
            }).AsNoTracking().ToListAsync();


            // Row numbers continue from the offset: with offset 20 the first row gets 21.
            foreach (var people in sortqury)
            {
                people.Row = ++offset;
            }

            return sortqury;
        }
        [HttpGet]
        [DisplayName("درج تخفیف")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Create(long admissionid)
        {
            // A zero admission id returns 404 before any lookup.
            if (admissionid == 0)
            {
                return NotFound();
            }

            // The repository returns summed totals for the admission, which fill the form.
            var billing = await _billing.GetSumBillingAccountByAdmissionId(admissionid);
            if (billing == null) return NotFound();
            var vm = new ViewModels.HIS.CashierDiscountViewmodel 
            { AdmissionId = billing.AdmissionId,
                PayAmounts = billing.PayAmounts, 
                PaidAmounts = billing.PaidAmounts,
                DiscountAmounts = billing.DiscountAmounts,
                FullName = billing.FullName,
                LocationName= billing.LocationName,
                LocationId=billing.LocationId
                
            };
            // Remaining balance is charges minus payments minus existing discounts, e.g. 1,000,000
            // − 600,000 − 100,000 = 300,000. CreateDiscount compares this posted value with a
            // fresh one.
            vm.Mandeh =vm.PayAmounts - vm.PaidAmounts - vm.DiscountAmounts;
           // Discount types are listed by title for the type dropdown.
           ViewBag.CashDiscountTypeId = new SelectList(await _Context.CashDiscountType.AsNoTracking().OrderBy(o => o.Title).ToListAsync(), "Id", "Title");
            return View("_RenderDiscount", vm);
        }
        /// <summary>
        /// Accepts Ajax posts with an antiforgery token; every path except a zero admission id
        /// returns the _RenderDiscount partial, with any problems in ModelState.
        /// </summary>
        [HttpPost]
        [Common.Attributes.AjaxOnlyAttribute]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateDiscount(ViewModels.HIS.CashierDiscountViewmodel viewmodel)
        {
            if (viewmodel.AdmissionId == 0)
            {
                return NotFound();
            }
            // A zero discount redisplays the form with no error and no save.
            if(viewmodel.DiscountAmounts==0)
                return View("_RenderDiscount", viewmodel);
           
            if (ModelState.IsValid)
            {
                // When the form flags an earlier discount, this branch checks the Edit permission
                // and then redisplays the form.
                if (viewmodel.HasLastDiscount)
                {
                    if (!_security.CanCurrentUserAccess("HIS", "CashDiscounts", "Edit"))
                    {
                        ModelState.AddModelError("", @"شما دسترسی به ویرایش تخفیف ندارید");
                        return View("_RenderDiscount", viewmodel);
                    }
                }
                else
                {
                    // Totals are reread so the posted Mandeh can be checked against the database.
                    var billingAccounts = await _billing.GetSumBillingAccountByAdmissionId(viewmodel.AdmissionId);
                    if (billingAccounts == null)
                        ModelState.AddModelError("", "خطا در خواندن داده های مالی بیمار");
                    else
                    {
                        // If the balance changed since the form loaded, the fresh Mandeh is copied
                        // into the returned model alongside the error.
                        if (viewmodel.Mandeh != billingAccounts.Mandeh)
                        {
                            ModelState.AddModelError("", @"اطلاعات مالی بیمار تغییر کرده است");
                            viewmodel.Mandeh = billingAccounts.Mandeh;
                        }
                        else if (viewmodel.DiscountAmounts > viewmodel.Mandeh)
                        {

                            // Reached when the discount exceeds the balance, e.g. 350,000 against
                            // a Mandeh of 300,000; an equal amount passes.
                            ModelState.AddModelError("", @"مبلغ تخفیف از حساب بیمار بیشتر است");
                        }
                        else
                        {
                            // The discount record hangs off a new billing row of type Discount
                            // with the same amount; adding the billing row also tracks the
                            // attached CashDiscount, so one SaveChanges writes both.
                            var cashDiscount = new Entities.HIS.CashDiscount
                            {
                                Amount = viewmodel.DiscountAmounts,
                                CashDiscountTypeId = viewmodel.CashDiscountTypeId
                            };
                            var billing = new Entities.HIS.BillingAccount
                            {
                                AdmissionId = viewmodel.AdmissionId,
                                Amount = viewmodel.DiscountAmounts,
                                CashOperationType = CashOperationType.Discount,
                                CashDiscounts = cashDiscount
                            };
                            await _Context.AddAsync(billing);
                            await _Context.SaveChangesAsync();
                        }

                    }
                }
            }
            else
            {
                // When validation fails the type list is rebuilt with the posted type selected.
                ViewBag.CashDiscountTypeId = new SelectList(await _Context.CashDiscountType.AsNoTracking().OrderBy(o => o.Title).ToListAsync(), "Id", "Title", viewmodel.CashDiscountTypeId);
            }
            return View("_RenderDiscount", viewmodel);
        }

        [HttpGet]
        [DisplayName("ویرایش تخفیف")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Edit (long id)
        {
            if (id==0)
                return NotFound();
            // The row is loaded untracked with its discount record; a missing row or a
            // non-discount billing row both show an empty edit form with an error.
            var model = await _Context.BillingAccounts.AsNoTracking().Include(i => i.CashDiscounts).FirstOrDefaultAsync(w => w.Id == id);
            if (model == null)
            {
                ModelState.AddModelError("", "داده ها معتبر نیستند");
                return View("_EditDiscount",new ViewModels.HIS.CashierDiscountViewmodel());
            }
            if (model.CashOperationType != CashOperationType.Discount)
            {
                ModelState.AddModelError("", "داده ها معتبر نیستند");
                return View("_EditDiscount", new ViewModels.HIS.CashierDiscountViewmodel());
            }
            var vm = new ViewModels.HIS.CashierDiscountViewmodel
            {
                AdmissionId = model.AdmissionId,
                DiscountAmounts = model.Amount,
                CashDiscountTypeId = model.CashDiscounts.CashDiscountTypeId,
                Id = model.Id
            };
            vm.Mandeh = vm.PayAmounts - vm.PaidAmounts - vm.DiscountAmounts;
            ViewBag.CashDiscountTypeId = new SelectList(await _Context.CashDiscountType.AsNoTracking().OrderBy(o => o.Title).ToListAsync(), "Id", "Title");
            return View("_EditDiscount", vm);

        }
        /// <summary>
        /// Repeats the GET's lookup and type check before applying the posted amount and type;
        /// changes go through the context's UpdateAsync.
        /// </summary>
        [HttpPost]
        [Common.Attributes.AjaxOnlyAttribute]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(ViewModels.HIS.CashierDiscountViewmodel viewmodel)
        {
            if (viewmodel.Id == 0)
                return NotFound();
            var model = await _Context.BillingAccounts.AsNoTracking().Include(i=>i.CashDiscounts).FirstOrDefaultAsync(w=>w.Id==viewmodel.Id);
            if (model == null)
            {
                ModelState.AddModelError("", "داده ها معتبر نیستند");
                return View("_EditDiscount", new ViewModels.HIS.CashierDiscountViewmodel());
            }
            if (model.CashOperationType != CashOperationType.Discount)
            {
                ModelState.AddModelError("", "داده ها معتبر نیستند");
                return View("_EditDiscount", new ViewModels.HIS.CashierDiscountViewmodel());
            }
            if (ModelState.IsValid)
            {
                // LastAmount toggles: when empty it takes the discount record's current amount,
                // otherwise it is cleared. The record then takes the billing row's previous amount
                // and the billing row takes the posted one. Example: billing 200,000, record
                // 200,000, LastAmount null, post 150,000 gives LastAmount 200,000, record 200,000,
                // billing 150,000.
                model.CashDiscounts.LastAmount = model.CashDiscounts.LastAmount == null ? model.CashDiscounts.Amount : null;
                model.CashDiscounts.Amount = model.Amount;
                model.Amount = viewmodel.DiscountAmounts;
                model.CashDiscounts.CashDiscountTypeId = viewmodel.CashDiscountTypeId;
              await _Context.UpdateAsync(model);

            }
            // The type dropdown is rebuilt for the redisplayed form whether or not the update ran.
            ViewBag.CashDiscountTypeId = new SelectList(await _Context.CashDiscountType.AsNoTracking().OrderBy(o => o.Title).ToListAsync(), "Id", "Title");

           
            return View("_EditDiscount",viewmodel);

        }
    }



}

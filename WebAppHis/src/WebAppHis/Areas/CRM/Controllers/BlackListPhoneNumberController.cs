/*
 * Manages a CRM list of blocked phone numbers through an index page, a JSON feed for its table, a
 * popup form and a save action. Index gives the shared IndexPublic1 view a TableFieldsViewModel
 * built from the route and the session's parent location, and the table then pages through
 * GetData. Render fills the popup form, empty for a new entry or loaded from a stored row.
 * CreateOrUpdate posts that form back, inserting when Id is 0 and editing otherwise, and returns
 * the same partial.
 */
using Common.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using WebAppHis.Controllers;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using ViewModels.Crm;
using ViewModels.ReportRequiermentsViewModels;

using System.ComponentModel;

using Data;


namespace WebAppHis.Areas.CRM.Controllers
{
    /// <summary>
    /// Index and CreateOrUpdate require the DynamicPermission policy, and their DisplayName labels
    /// together with the class's name them in the permission list.
    /// </summary>
    [Area("CRM")]

    [DisplayName("روابط عمومی|++ شماره های نا مجاز / لیست سیاه")]
    public class BlackListPhoneNumberController : BaseCrmController
    {

        /// <summary>
        /// The same PortalDbContext instance is also passed to the base controller.
        /// </summary>
        private readonly PortalDbContext _context;
        public BlackListPhoneNumberController(IApplicationUserManager userManager, PortalDbContext context) : base(userManager, context)
        {
            _context = context;
        }

        #region displayName // --------------------------------------------------------

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            // The parent location id from the session goes into the table model, and area and
            // controller come from the current route, so the shared view knows which controller it
            // serves.
            int PlId = GetParentLocationIdFromSession();
            var plName = GetParentLocationNameFromSession();

            var area = ControllerContext.RouteData.Values["area"]?.ToString();
            var action = ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = ControllerContext.RouteData.Values["controller"]?.ToString();
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, typeof(Entities.CRM.BlackListPhoneNumber).GetClassDescription(),
                PlId, "", "", "_Table", "");
            return View("IndexPublic1");
        }

        #endregion

        #region DataBound fix on Update
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort)
        {
            // A null or blank search becomes "", which the filter below treats as no filter; any
            // other input first goes through CleanString.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            int plid = GetParentLocationIdFromSession();

            // Filters on a substring of PhoneNumber, projects to the view model with the insert
            // date shown in Shamsi, and orders by phone number. The query runs only at CountAsync
            // and again at ToListAsync below.
            var model = _context.BlackListPhoneNumber.Where(s => search == "" || s.PhoneNumber.Contains(search)).Select(s => new BlackListPhoneNumberViewmodel
            {
                Id = s.Id,
                PhoneNumber = s.PhoneNumber,
                PersianInsertDate = s.InsertDate.ConvertMiladiToShamsi()
            })
                .OrderBy(o => o.PhoneNumber);


            var total = await model.CountAsync();

            if (string.IsNullOrWhiteSpace(search)) search = "";
            // A limit of 0 means all rows, so 57 matches give Take(57). Otherwise, offset 20 with
            // limit 10 returns the 21st to 30th numbers in order.
            if (limit == 0) limit = total;

            var list = await model.Skip(offset).Take(limit).ToListAsync();

            // total is the count before paging, so the table can size its pager.
            return Json(new { total = total, rows = list });
        }

        #endregion


        #region Render
        /// <summary>
        /// این فانکشن برای رفرش جی کوئری استفاده میشود و برای لود اطلاعات مدل در پاپ اپ مورد استفاده قرار می گیرد
        /// </summary>

        public async Task<IActionResult> Render(int id)
        {
            // Id 0 asks for an empty form to add a new number.
            if (id == 0) // رکورد جدید
            {
                var model = new BlackListPhoneNumberViewmodel();

                return PartialView("_Render", model);
            }
            else
            {
                BlackListPhoneNumberViewmodel? model = await _context.BlackListPhoneNumber
                    .Select(s => new BlackListPhoneNumberViewmodel
                    {
                        Id = s.Id,
                        PhoneNumber = s.PhoneNumber,

                    })
                    .FirstOrDefaultAsync(f => f.Id == id);

                // An unknown id gives an empty form with a model-level error rather than an error
                // status.
                if (model != null) //رکورد موجود
                    return PartialView("_Render", model);

                // بازگشت در صورت نا موفق بودن
                ModelState.AddModelError("", "خطا در خواندن داده ها");
                return PartialView("_Render", new BlackListPhoneNumberViewmodel());
            }

        }
        #endregion

        #region CreateOrUpdate


        [HttpPost]
        [ValidateAntiForgeryToken]
        [DisplayName("ذخیره")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> CreateOrUpdate(BlackListPhoneNumberViewmodel vm)
        {

            // A blank or missing number is rejected before model validation is checked.
            if (vm.PhoneNumber.IsNullOrWhitespace())
            {
                ModelState.AddModelError("", "شماره صحیح را وارد نمایید.");
                return PartialView("_Render", vm);
            }

            if (!ModelState.IsValid) return PartialView("_Render", vm);   // برگشت با نمایش خطا


            if (vm.Id == 0) // ذخیره اطلاعات جدید
            {
                var newEntity = new Entities.CRM.BlackListPhoneNumber
                {
                    PhoneNumber = vm.PhoneNumber,
                };
                await _context.AddAsync(newEntity);
                await _context.SaveChangesAsync();


            }
            else  // ویرایش اطلاعات موجود
            {
                // Editing loads the row by key, changes only PhoneNumber and hands the row to the
                // context's UpdateAsync; an unknown id only adds a model error.
                var model = await _context.BlackListPhoneNumber.FindAsync(vm.Id);
                if (model != null)
                {
                    model.PhoneNumber = vm.PhoneNumber;
                    await _context.UpdateAsync(model);


                }
                else
                {
                    ModelState.AddModelError("", "ویرایش انجام نشد. خطا در خواندن و ثبت داده ها");
                }

            }

            // Every path returns the submitted view model unchanged, so after an insert its Id is
            // still 0.
            return PartialView("_Render", vm);

        }

        #endregion
    }
}

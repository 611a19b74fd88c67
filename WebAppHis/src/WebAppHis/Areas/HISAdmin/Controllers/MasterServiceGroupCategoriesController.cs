/*
 * Provides an admin screen for listing, creating and editing service group categories stored in
 * PortalDbContext. Index returns the shared table page, which pages through rows via GetData.
 * Render fills the edit form, and CreateOrUpdate saves that form through the same partial view.
 * Names are kept unique by checking MasterServiceGroupCategoryNameExists before every insert, and
 * before any update that changes the name.
 */
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.BaseEntities;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System.ComponentModel;
using ViewModels.CommonViewModels;
using ViewModels.HIS.HisAdmin;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HISAdmin.Controllers
{
    [Area("HISAdmin")]

    [DisplayName("تنظیمات HIS|تعریف گروه خدمات")]
    public class MasterServiceGroupCategoriesController : WebAppHis.Areas.VELTEVEX.Controllers.BaseVELTEVEXController

    {
        /// <summary>
        /// The same context instance is also handed to the base controller, so both share one
        /// change tracker for the request.
        /// </summary>
        private readonly PortalDbContext _context;

        public MasterServiceGroupCategoriesController(PortalDbContext context, IApplicationUserManager usermanager) : base(usermanager, context)
        {
            this._context = context;
        }



        // GET: HISAdmin/MasterServiceGroupCategories

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()

        {
            // Route values can be absent, so each of these may be null rather than throwing.
            var area = this.ControllerContext.RouteData.Values["area"]?.ToString();
            var action = this.ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = this.ControllerContext.RouteData.Values["controller"]?.ToString();

            // Tells the shared IndexPublic1 view which area and controller to call back and which
            // partial ("_Table") to draw, with a title taken from the entity's class description.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, typeof(MasterServiceGroupCategory).GetClassDescription(), 0, "", "", "_Table", "");
            return View("IndexPublic1");

        }




        /// <summary>
        /// Returns a JSON object with total and rows for a paged table; sort, order and locationid
        /// do not affect the query.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetData(
            string search,
            string order,
            int offset,
            int limit,
            string sort,
            int locationid)
        {
            // Starts as the unfiltered count and is replaced by the filtered count further down
            // only when a search term was given.
            var total = await _context.MasterServiceGroupCategory.CountAsync();
            if (string.IsNullOrWhiteSpace(search)) search = "";
            else search = search.CleanString();

            // A limit of 0 means every row, e.g. 57 stored rows gives Take(57).
            if (limit == 0) limit = total;


            // An empty search makes Contains("") match every row, so one query serves both the
            // filtered and the unfiltered case; rows are always ordered by name before paging.
            var model = await _context.MasterServiceGroupCategory
                .Where(w => w.GroupCategoryName.Contains(search))
                .OrderBy(o => o.GroupCategoryName)
                .Skip(offset).Take(limit).Select(s => new MasterServiceGroupCategoryViewmodel()
                {
                    GroupCategoryName = s.GroupCategoryName
                    ,
                    GroupCategoryId = s.Id
                    ,
                    IsActive = s.IsActive
                    ,
                    ServiceType = s.ServiceType
                    ,
                    Description = s.Description
                    , IsDrugGroup = s.IsDrugGroup ?? false
                }).ToListAsync();
            // Recounting with the same filter keeps total in step with the rows shown, so the
            // client computes the right number of pages.
            if (search != "")
            {
                total = await _context.MasterServiceGroupCategory.CountAsync(w => w.GroupCategoryName.Contains(search));
            }

            // Numbers rows continuing from the offset, e.g. offset 20 gives Row 21, 22, and so on.
            foreach (var item in model) { item.Row = ++offset; }

            return Json(new
            {
                total = total,
                rows = model
            });

        }


        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            var vm = new MasterServiceGroupCategoryViewmodel();
            vm.GroupCategoryId = id;
            if (id > 0)
            {


                var model = await _context.MasterServiceGroupCategory.FindAsync(id);
                if (model != null)
                {
                    vm.IsActive = model.IsActive;
                    vm.GroupCategoryName = model.GroupCategoryName;
                    vm.GroupCategoryId = model.Id;
                    vm.ServiceType = model.ServiceType;
                    vm.Description = model.Description;
                    // A null IsDrugGroup in the database shows as unchecked.
                    vm.IsDrugGroup = model.IsDrugGroup ?? false;
                }
            }
            return View("_RenderGroup", vm);
        }

        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(MasterServiceGroupCategoryViewmodel vm)
        {


            if (ModelState.IsValid)
            {

                // A positive GroupCategoryId selects the update path, and any other value inserts
                // a new row.
                if (vm.GroupCategoryId > 0)
                {


                    var model = await _context.MasterServiceGroupCategory.FindAsync(vm.GroupCategoryId);

                    if (model == null) return NotFound();

                    // The duplicate check runs only when the name actually changed, so saving a
                    // row under its own name is not rejected.
                    if (model.GroupCategoryName != vm.GroupCategoryName && MasterServiceGroupCategoryNameExists(vm.GroupCategoryName))
                    {
                        this.ModelState.AddModelError("", "نام تکراری است");
                    }
                    else
                    {
                        try
                        {

                            model.GroupCategoryName = vm.GroupCategoryName;
                            model.ServiceType = vm.ServiceType;
                            model.Description = vm.Description;
                            model.IsActive = vm.IsActive;
                            model.IsDrugGroup = vm.IsDrugGroup;
                            await _context.SaveChangesAsync();
                            TempData["notification"] = EditSuccess;
                        }
                        catch (DbUpdateConcurrencyException ex)
                        {
                            var exceptionMessage = ex.Message;
                            var ss = ex.Data;
                            // Single assumes the failed save involved exactly this one tracked
                            // entity.
                            var entry = ex.Entries.Single();
                            var datavalue = await entry.GetDatabaseValuesAsync();
                            // No database values means the row was deleted after it was loaded;
                            // otherwise another user changed it first.
                            if (datavalue == null)
                            {
                                string message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                                this.ModelState.AddModelError(string.Empty, message);
                                // Only the deletion case sets the notification; the other case
                                // reports its error through ModelState alone.
                                TempData["notification"] = message;

                            }
                            else
                            {
                                string message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                                this.ModelState.AddModelError(string.Empty, message);
                                model.RowVersion = model.RowVersion;
                                ModelState.Remove("RowVersion");
                            }
                        }

                    }

                }
                else if (MasterServiceGroupCategoryNameExists(vm.GroupCategoryName))
                {
                    this.ModelState.AddModelError("", "نام تکراری است");
                }
                else
                {
                    // A new row is saved without concurrency handling; a failing SaveChangesAsync
                    // here is not caught.
                    var service = new MasterServiceGroupCategory
                    {
                        IsActive = vm.IsActive, GroupCategoryName = vm.GroupCategoryName
                        , ServiceType = vm.ServiceType, Description = vm.Description, IsDrugGroup =
                            vm.IsDrugGroup
                    };
                    _context.MasterServiceGroupCategory.Add(service);
                    await _context.SaveChangesAsync();
                    TempData["notification"] = InsertSuccess;
                }

            }

            // The same partial is returned whether the save succeeded or failed, so the client
            // reads the outcome from the model errors and the notification.
            return View("_RenderGroup", vm);
        }



 


        /// <summary>
        /// Runs a synchronous exact-equality query; whether case matters depends on the database
        /// collation.
        /// </summary>
        private bool MasterServiceGroupCategoryNameExists(string groupCategoryName)
        {
            return _context.MasterServiceGroupCategory.Any(e => e.GroupCategoryName == groupCategoryName);
        }
    }
}

/*
 * Lets admin users list, create and edit service sub-categories stored through PortalDbContext.
 * Index renders a shared table view, and that table pulls filtered, paged rows from GetData as
 * JSON shaped as total plus rows. Render builds the create/edit form partial with a group-category
 * dropdown, and the form posts back by AJAX to CreateOrUpdate. CreateOrUpdate inserts or updates,
 * rejects a name already used by another record, handles concurrency failures, and returns the
 * same partial with any errors and a TempData notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc.Rendering;
using ViewModels.HIS.HisAdmin;
using WebAppHis.Areas.VELTEVEX.Controllers;
using Common.Attributes;
using Service.Contracts;
using Common.Utilities;
using ViewModels.ReportRequiermentsViewModels;
using Data;

namespace WebAppHis.Areas.HISAdmin.Controllers
{

    /// <summary>
    /// The DisplayName text on the class and its actions, together with the DynamicPermission
    /// policy, feeds the permission system used by the base controller setup.
    /// </summary>
    [Area("HISAdmin")]
    [DisplayName("تنظیمات HIS" + "|" + "تعریف دسته خدمات")]
    public class MasterServiceSubCategoriesController : BaseVELTEVEXController
    {
        private readonly PortalDbContext _context;

        /// <summary>
        /// The same context instance goes to the base controller and to the local field, so both
        /// work against one unit of work per request.
        /// </summary>
        public MasterServiceSubCategoriesController(PortalDbContext context, IApplicationUserManager usermanager) : base(usermanager, context)
        {
            _context = context;
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {
            // The route values are read rather than hard-coded, so the shared table view can work
            // out which area and controller to call back for data.
            var area = ControllerContext.RouteData.Values["area"]?.ToString();
            var action = ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = ControllerContext.RouteData.Values["controller"]?.ToString();
            // The field layout comes from the description on the MasterServiceSubCategory type,
            // and the rendered table is the generic view named IndexPublic1.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, typeof(MasterServiceSubCategory).GetClassDescription(), 0);
            return View("IndexPublic1");
        }
        /// <summary>
        /// Returns one page for the table. locationid and sort are accepted but never read, and the
        /// page is always chosen in sub-category name order.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationid)
        {
            // This is the unfiltered row count, and it is replaced further down only when a search
            // term is present.
            var total = await _context.MasterServiceSubCategory.CountAsync();
            if (string.IsNullOrWhiteSpace(search))
                search = "";
            else
                search = search.CleanString();
            // A limit of zero means "all rows", so with 57 records it becomes Take(57).
            if (limit == 0)
            {
                limit = total;
            }

            // Skip and Take pick the page in name order, and the group-then-name ordering that
            // follows is applied only inside that page. A null GroupCategoryId is reported as 1.
            var model = await _context.MasterServiceSubCategory.Include(i => i.MasterServiceGroupCategories)
                .Where(w => w.SubCategoryName.Contains(search))
                .OrderBy(o => o.SubCategoryName)
                .Skip(offset).Take(limit)
                .Select(s => new MasterServiceSubCategoryViewmodel()
                {
                    SubCategoryName = s.SubCategoryName,
                    SubCategoryID = s.Id,
                    Id = s.Id,
                    Description = s.Description,
                    GroupCategoryID = s.GroupCategoryId ?? 1,
                      GroupCategoryName = s.MasterServiceGroupCategories.GroupCategoryName,
                    IsActive = s.IsActive,
                })
                .OrderBy(o => o.GroupCategoryName).ThenBy(o => o.SubCategoryName)
                .ToListAsync();

            // With a search term, total is recounted using the same Contains filter so the pager
            // matches the filtered set.
            if (search != "")
                total = await _context.MasterServiceSubCategory.CountAsync(w => w.SubCategoryName.Contains(search));

            // Row numbers go on from the offset, so offset 20 with three rows gives 21, 22 and 23.
            foreach (var item in model)
                item.Row = ++offset;

            return Json(new { total = total, rows = model });
        }

        /// <summary>
        /// Serves the form for both creating (id zero or less) and editing (positive id).
        /// </summary>
        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int id)
        {
            var vm = new MasterServiceSubCategoryViewmodel();
            vm.SubCategoryID = id;
            if (id > 0)
            {
                var model = await _context.MasterServiceSubCategory.FindAsync(id);
                // If no record has that id, the view model keeps the requested id with default
                // fields, and the dropdown below gets a null selection.
                if (model != null)
                {
                    vm.IsActive = model.IsActive;
                    vm.SubCategoryName = model.SubCategoryName;
                    vm.SubCategoryID = model.Id;
                    vm.Id = model.Id;
                    vm.Description = model.Description;
                    vm.GroupCategoryID = model.GroupCategoryId ?? 1;
                }
                // The dropdown preselects the entity's stored group id, which can be null even
                // when the view model shows 1.
                ViewBag.GroupCategoryID = new SelectList(await GetGroupCategory(), "Id", "GroupCategoryName", model?.GroupCategoryId);
            }
            else
            {
                // For a new record, the dropdown is built with no selection.
                ViewBag.GroupCategoryID = new SelectList(await GetGroupCategory(), "Id", "GroupCategoryName");
            }
            return View("_RenderCategory", vm);
        }

        /// <summary>
        /// Accepts only AJAX posts that carry a valid anti-forgery token, and always answers with
        /// the form partial so the client can swap it in.
        /// </summary>
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(MasterServiceSubCategoryViewmodel viewmodel)
        {
            if (ModelState.IsValid)
            {
                // A positive SubCategoryID means an update. Anything else goes to the duplicate
                // check and then to an insert.
                if (viewmodel.SubCategoryID > 0)
                {
                    var model = await _context.MasterServiceSubCategory.FindAsync(viewmodel.SubCategoryID);
                    if (model == null)
                        return NotFound();
                    // The duplicate check runs only when the name changes, because otherwise the
                    // record would match its own unchanged name.
                    if (model.SubCategoryName != viewmodel.SubCategoryName)
                    {
                        if (MasterServiceSubCategoriesExists(viewmodel.SubCategoryName))
                            ModelState.AddModelError("", "نام تکراری است");
                        else
                        {
                            try
                            {
                                model.SubCategoryName = viewmodel.SubCategoryName;
                                model.GroupCategoryId = viewmodel.GroupCategoryID;
                                model.Description = viewmodel.Description;
                                model.IsActive = viewmodel.IsActive;
                                await _context.SaveChangesAsync();
                                TempData["notification"] = EditSuccess;
                            }
                            catch (DbUpdateConcurrencyException ex)
                            {
                                // On a concurrency conflict, the current database values tell the
                                // two cases apart: null means the row was deleted, and otherwise
                                // someone else changed it.
                                var message = ex.Message;
                                var data = ex.Data;
                                var databaseEntry = ex.Entries.Single();
                                var datavalue = await databaseEntry.GetDatabaseValuesAsync();
                                if (datavalue == null)
                                {
                                    message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                                    ModelState.AddModelError(string.Empty, message);
                                    TempData["notification"] = message;
                                }
                                else
                                {
                                    // In the changed-by-someone-else case, the error goes only to
                                    // ModelState and no TempData notification is set.
                                    message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                                    ModelState.AddModelError(string.Empty, message);
                                    model.RowVersion = model.RowVersion;
                                    ModelState.Remove("RowVersion");
                                }
                            }
                        }
                    }
                    else
                    {
                        // The name is unchanged, so the update runs without a duplicate check and
                        // handles conflicts the same way as the branch above.
                        try
                        {
                            model.SubCategoryName = viewmodel.SubCategoryName;
                            model.GroupCategoryId = viewmodel.GroupCategoryID;
                            model.Description = viewmodel.Description;
                            model.IsActive = viewmodel.IsActive;
                            await _context.SaveChangesAsync();
                            TempData["notification"] = EditSuccess;
                        }
                        catch (DbUpdateConcurrencyException ex)
                        {
                            var message = ex.Message;
                            var data = ex.Data;
                            var databaseEntry = ex.Entries.Single();
                            var datavalue = await databaseEntry.GetDatabaseValuesAsync();
                            if (datavalue == null)
                            {
                                message = "ذخیره سازی انجام نشد . داده ها توسط کاربر دیگری حذف شده است.";
                                ModelState.AddModelError(string.Empty, message);
                                TempData["notification"] = message;
                            }
                            else
                            {
                                message = "ذخیره سازی انجام نشد. داده ها توسط کاربر دیگری در حال ویرایش است.";
                                ModelState.AddModelError(string.Empty, message);
                                model.RowVersion = model.RowVersion;
                                ModelState.Remove("RowVersion");
                            }
                        }
                    }
                }
                else if (MasterServiceSubCategoriesExists(viewmodel.SubCategoryName))
                {
                    // The error is model-level (empty key), so it appears in the form's summary
                    // and not next to a field.
                    ModelState.AddModelError("", "نام تکراری است");
                }
                else
                {
                    // Id is left unset for the database to generate, and no RowVersion is supplied
                    // on insert.
                    var service = new MasterServiceSubCategory()
                    {
                        IsActive = viewmodel.IsActive,
                        SubCategoryName = viewmodel.SubCategoryName,
                        GroupCategoryId = viewmodel.GroupCategoryID,
                        Description = viewmodel.Description
                    };
                    _context.MasterServiceSubCategory.Add(service);
                    // No concurrency handling is needed here because the insert is a new row that
                    // no one else can have changed.
                    await _context.SaveChangesAsync();
                    TempData["notification"] = InsertSuccess;
                }
            }
            else
            {
                // The group list is rebuilt only for an invalid post, so the re-rendered form
                // still has its dropdown options.
                ViewBag.GroupCategoryID = new SelectList(await GetGroupCategory(), "Id", "GroupCategoryName", viewmodel.GroupCategoryID);
            }
            return View("_RenderCategory", viewmodel);
        }
        /// <summary>
        /// An exact, synchronous match on the name across all sub-categories. Its case rules follow
        /// the database collation.
        /// </summary>
        private bool MasterServiceSubCategoriesExists(string SubCategoryName)
        {
            return _context.MasterServiceSubCategory.Any(e => e.SubCategoryName == SubCategoryName);
        }

        /// <summary>
        /// Loaded without tracking, since the list only fills dropdowns and is never saved. It is
        /// sorted by name so the options appear in that order.
        /// </summary>
        private async Task<List<MasterServiceGroupCategory>> GetGroupCategory()
        {
            return await _context.MasterServiceGroupCategory.OrderBy(o => o.GroupCategoryName).AsNoTracking().ToListAsync();
        }
    }
}

/*
 * Assigns service subcategories to provider users per location, storing one ProviderFieldService
 * row for each location, user and subcategory. Index renders a table whose rows come from GetData,
 * which lists location and user pairs within the session's parent location. The Create and Edit
 * forms use a subcategory tree loaded through _subCategory for that parent location. POST Create
 * inserts one row per chosen subcategory, and POST Edit replaces a pair's rows. GetProviders
 * supplies candidate users for a location, and Delete removes every row of a pair.
 */
using Common.Utilities;
using Entities;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Text.Json;
using ViewModels.HIS;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Areas.VELTEVEX.Controllers;
using Data;

namespace WebAppHis.Areas.HISAdmin.Controllers
{
    [Area("HISAdmin")]
    [DisplayName("تنظیمات HIS|اختصاص خدمات به کارشناسان")]
    public class ProviderFieldServiceController : BaseVELTEVEXController
    {
        /// <summary>
        /// The same context instance is also handed to the base controller, so both work on one
        /// unit of work.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly IMasterServiceSubGroupRepository _subCategory;
        public ProviderFieldServiceController(
            IApplicationUserManager usermanager,
            PortalDbContext Context,
            ILocationsRepository locationsRepository,
            IMasterServiceSubGroupRepository subCategory
        ) : base(usermanager, Context)
        {
            _context = Context;
            _context.CheckArgumentIsNull(nameof(_context));
            _subCategory = subCategory;
             _subCategory.CheckArgumentIsNull(nameof(_subCategory));
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {

            // Route values are read with null-conditional access, so a missing key yields null
            // rather than throwing.
            string currentAreaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string currentActionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string currentControllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

            // The table layout metadata reaches the shared IndexPublic1 view through ViewBag
            // rather than through a model.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(currentAreaName, currentControllerName, typeof(ProviderFieldService).GetClassDescription());
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, int offset, int limit, string sort, int locationid)
        {
            int plid = GetParentLocationIdFromSession();
            // A blank search becomes the empty string, and Contains("") matches every name, so no
            // name filter applies.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            var model = _context.ProviderFieldService.Include(l => l.Locations).Include(i => i.User).Where(w => w.Locations.ParentLocationID == plid).Where(w => w.User.LastName.Contains(search) || w.User.FirstName.Contains(search));
            // Total counts distinct location and user pairs, because a pair owns one row per
            // subcategory.
            int total = await model.Select(s =>new ProviderFieldServiceViewmodel{ LocationId = s.LocationId, UserId = s.UserId }).Distinct().CountAsync();

            // A limit of 0 takes int.MaxValue rows and so returns everything after offset; rows
            // are ordered by location name, then user full name, before paging.
            var curr = await model.Select(s => new ProviderFieldServiceViewmodel
            {
                LocationId = s.LocationId,
                InsertBy = s.InsertBy,
                PersianInsertDate = s.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"),
                UpdateBy = s.UpdateBy,
                PersianUpdateDate = s.UpdateDate != null ?s.UpdateDate.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm"):"",
                IsActive = s.IsActive,
                ParentLocationId = s.Locations.ParentLocationID,
                LocationName = s.Locations.LocationName,
                UserId = s.UserId,
                UserFullName = s.User.FirstName + " " + s.User.LastName
            }).Distinct().OrderBy(o => o.LocationName).ThenBy(o => o.UserFullName).Skip(offset).Take(limit == 0 ? int.MaxValue : limit).ToListAsync();
            
            // Row numbers continue from the page start: with offset 20, the rows get 21, 22, 23
            // and onward.
            foreach (var pw in curr) pw.Row = ++offset;
            return Json(new { total, rows = curr });


        }

        [HttpGet]
        [DisplayName("ایجاد")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Create()
        {
            var vm = new ProviderFieldServiceViewmodel();
            vm.SubCategoriesList = new TreeViewmodel<int>();
            var plid = GetParentLocationIdFromSession();

            // Only locations directly under the session's parent location are offered in the
            // dropdown.
            var loc = await _context.Locations.AsNoTracking()
                .Where(w => w.ParentLocationID == plid).Select(s =>
            new { s.Id, s.LocationName })
                    .ToListAsync();
            // With no locations, the form is returned with a model error and an empty tree, and no
            // dropdown is set.
            if (!loc.Any())
            {
                ModelState.AddModelError("", "لیست قسمتها خوانده نشد");
                return PartialView("_Create", vm);
            }
            ViewBag.LocationId = new SelectList(loc, "Id", "LocationName");
            vm.SubCategoriesList = new TreeViewmodel<int>(await _subCategory.GetSubGroupCategoriesActiveInLocationsAsync(plid,false));
            
            return PartialView("_Create", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create(ProviderFieldServiceViewmodel vm)
        {
          
            if (ModelState.IsValid)
            {
                // A null selection is rejected before any row is built.
                if (vm.SubCategoryIds == null)
                {
                    ModelState.AddModelError("", "دسته خدمات را انتخاب نمایید");
                    return PartialView("_Create", vm);
                }
                List<ProviderFieldService> providerFieldServices = new List<ProviderFieldService>();
                // Each selected subcategory id becomes its own row sharing the posted location and
                // user.
                foreach (var item in vm.SubCategoryIds)
                {
                    var dfs = new ProviderFieldService()
                    {
                        LocationId = vm.LocationId,
                        SubCategoryId = item,
                        UserId = vm.UserId
                    };
                    providerFieldServices.Add(dfs);
                }
            
                // All new rows are staged first and then written by one SaveChangesAsync call.
                await _context.AddRangeAsync(providerFieldServices);
                await _context.SaveChangesAsync();

                TempData["notification"] = InsertSuccess;
            }
            // Both the success path and the invalid path fall through to here. The tree is rebuilt
            // with the posted ids checked so the same partial re-renders with the user's
            // selection. Success is signalled only through TempData.
            int plid = GetParentLocationIdFromSession();
            vm.SubCategoriesList = new TreeViewmodel<int>(await _subCategory.GetSubGroupCategoriesActiveInLocationsAsync(plid, false), vm.SubCategoryIds?.ToArray());
            return PartialView("_Create", vm);
        }

        [HttpGet]
        [DisplayName("ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Edit(int LocationId, string userId)
        {
            var plid = GetParentLocationIdFromSession();
            var vm = new ProviderFieldServiceViewmodel();
            
            // A null or empty user id returns the empty edit form with a model error.
            if (userId == "" || userId.IsNullOrEmpty())
            {
                ModelState.AddModelError("", "خطا در خواند اطلاعات");
                return PartialView("_Edit", vm);

            }

            var model = await _context.ProviderFieldService
              .Where(f => f.LocationId == LocationId&&f.UserId==userId)
              .Include(i => i.Locations)
              .Include(i=>i.User).AsNoTracking().ToListAsync();
            // No rows for the pair means nothing to edit, so an error is shown instead of a blank
            // form.
            if (!model.Any())
            {
                ModelState.AddModelError("", "خطا در خواند اطلاعات");
                return PartialView("_Edit", vm);
            }
          
            // Every row of the pair shares location and user, so the first row supplies the header
            // fields.
            vm.LocationId = model.FirstOrDefault()?.LocationId ?? 1;
            vm.LocationName = model.FirstOrDefault()?.Locations?.LocationName;
            vm.UserId= model.FirstOrDefault()?.UserId;
            vm.UserFullName = model.FirstOrDefault().User.FirstName +" "+ model.FirstOrDefault()?.User.LastName;
            // The pair's current subcategory ids become the checked nodes of the tree.
            var categoryId = model?.Select(s => s.SubCategoryId).ToList();
            vm.SubCategoriesList = new TreeViewmodel<int>(await _subCategory.GetSubGroupCategoriesActiveInLocationsAsync(plid, false), categoryId?.ToArray());
            return PartialView("_Edit", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(ProviderFieldServiceViewmodel vm)
        {
            var plid = GetParentLocationIdFromSession();
            // The tree is rebuilt before any check, so every return path renders the form with the
            // posted selection.
            vm.SubCategoriesList = new TreeViewmodel<int>(await _subCategory.GetSubGroupCategoriesActiveInLocationsAsync(plid, false), vm.SubCategoryIds?.ToArray());

            // A LocationId of 0, an empty user id or a missing selection is treated as a missing
            // key.
            if (vm.LocationId == 0 || vm.UserId.IsNullOrEmpty() || vm.SubCategoryIds == null)
            {
                ModelState.AddModelError("", "خطا در خواند اطلاعات");
                return PartialView("_Edit", vm);
            }
            if (ModelState.IsValid)
            {
                
                var model = await _context.ProviderFieldService
                    .Where(w => w.LocationId == vm.LocationId && w.UserId == vm.UserId)
                    .ToListAsync();
                // Editing requires the pair to already exist; an unknown pair is reported rather
                // than created.
                if (!model.Any())
                {
                    ModelState.AddModelError("", "خطا در خواند اطلاعات");
                    return PartialView("_Edit", vm);
                
                }
                List<ProviderFieldService> providerFieldService = new List<ProviderFieldService>();
                foreach (var item in vm.SubCategoryIds)
                {
                    var dfs = new ProviderFieldService()
                    {
                        LocationId = vm.LocationId,
                        UserId = vm.UserId,
                        SubCategoryId=item
                    };
                    providerFieldService.Add(dfs);
                }
                // Editing replaces rather than diffs. The old rows are marked for removal and the
                // new ones added, and both are persisted by the single SaveChangesAsync that
                // follows.
                _context.RemoveRange(model);
                await _context.ProviderFieldService.AddRangeAsync(providerFieldService);
                await _context.SaveChangesAsync();
            
            }

            // The edit partial is returned whether or not anything was saved.
            return PartialView("_Edit", vm); ;
        }
        /// <summary>
        /// Returns a JSON string of id and name objects for a location's provider users. For id 0,
        /// or when no user qualifies, it returns a serialized empty string instead of an array.
        /// </summary>
        public async Task<string> GetProviders(int id)
        {
            if (id==0)
            {
               return JsonSerializer.Serialize("");
            }
            // Users with any existing row at this location are collected first and then excluded.
            // A user stays hidden until all of their rows there are deleted.
            var existUser = await _context.ProviderFieldService.Where(w => w.LocationId == id).Select(s=>s.UserId).ToListAsync();
            var data = await _context.LocationsProviderUsers.AsNoTracking().Where(w => w.LocationId == id).Where(w => !existUser.Contains(w.UserID))
                .Include(i => i.User).Select(s=>new{Id = s.UserID,Name= s.User.FirstName+" "+ s.User.LastName }).ToListAsync();

            if (!data.Any())
            {
                return JsonSerializer.Serialize("");
            }
         
            return JsonSerializer.Serialize(data);
        }
        [HttpGet]
        [DisplayName("حذف")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Delete(int LocationId,string UserId)
        {
            var vm = new ProviderFieldServiceViewmodel { LocationId = LocationId, UserId = UserId };
            // A LocationId of 0 or an empty user id stops before the confirmation view is shown.
            if (LocationId == 0 || UserId.IsNullOrEmpty())
            {
                ModelState.AddModelError("", "خطا در خواند اطلاعات");
                return PartialView("_Edit", vm);

            }

            var model = await _context.ProviderFieldService.ToListAsync();

            return PartialView("_DeleteConfirmation", vm);
        }
        /// <summary>
        /// ActionName maps this POST onto the Delete route, because its signature cannot reuse the
        /// GET method's name.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(ProviderFieldServiceViewmodel vm)
        {
            if (vm.LocationId == 0 || vm.UserId.IsNullOrEmpty())
            {
                ModelState.AddModelError("", "خطا در خواند اطلاعات");
                return PartialView("_DeleteConfirmation", vm);
            }

            // Deletion covers every subcategory row of the location and user pair, not a single
            // row.
            var model = await _context.ProviderFieldService
              .Where(w => w.LocationId == vm.LocationId && w.UserId == vm.UserId)
              .ToListAsync();
            // An already deleted or unknown pair is reported as an error instead of silently
            // succeeding.
            if (!model.Any())
            {
                ModelState.AddModelError("", "خطا در خواند اطلاعات");
                return PartialView("_DeleteConfirmation", vm);
            }

            _context.RemoveRange(model);
            await _context.SaveChangesAsync();

            // The confirmation partial is returned after a successful delete as well, with no
            // notification set.
            return PartialView("_DeleteConfirmation", vm);
        }
    }
}

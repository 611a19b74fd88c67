/*
 * Manages which service sub-group categories are assigned to each location under the parent
 * location held in session. Assignments are stored as one PrescriptionSetting row per location and
 * category pair. The listing shows one line per location. Create adds rows for a chosen location.
 * Edit swaps a location's whole set by removing its rows and adding the submitted ones in one
 * save. Delete removes all of a location's rows. Reads and writes filter on the session parent, so
 * a location outside it yields an error message instead of data.
 */
using System.ComponentModel;
using System.Text.Json;
using Common.Utilities;
using Data;
using Entities;
using Entities.Drugstores;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using ViewModels.HIS.HisAdmin;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HISAdmin.Controllers
{
    [Area("HISAdmin")]
    [DisplayName("تنظیمات HIS|اختصاص خدمات به سرویسهای بخش")]

    public class PrescriptionSettingController : Areas.VELTEVEX.Controllers.BaseVELTEVEXController
    {
        private readonly PortalDbContext _context;
        /// <summary>
        /// Supplies the sub-group categories active in the parent's locations; create and edit use
        /// it to fill the category picker each time they render.
        /// </summary>
        private readonly IMasterServiceSubGroupRepository _subCategory;

        public PrescriptionSettingController(IApplicationUserManager usermanager, PortalDbContext Context
            , ILocationsRepository locationsRepository, IMasterServiceSubGroupRepository subCategory) : base(usermanager, Context)
        {
            _context = Context;
            _context.CheckArgumentIsNull(nameof(_context));
            _subCategory = subCategory;
            _subCategory.CheckArgumentIsNull(nameof(_subCategory));
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(policy: "DynamicPermission")]

        public IActionResult Index()
        {
            // RouteValueDictionary returns null for a missing key, and the null-conditional then
            // keeps the string null instead of throwing.
            string? area = ControllerContext.RouteData.Values["area"]?.ToString();
            string? action = ControllerContext.RouteData.Values["action"]?.ToString();
            string? controller = ControllerContext.RouteData.Values["controller"]?.ToString();

            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, typeof(PrescriptionSetting).GetClassDescription(),
                0, "", "", "_Table", "");
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, int offset, int limit, string sort, int locationid)
        {
            var plid = GetParentLocationIdFromSession();
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();

            // Only rows whose location belongs to the session's parent location are listed.
            var model = _context.PrescriptionSetting.Include(l => l.Locations)
                .Where(w => w.Locations.ParentLocationID == plid);

            // The total counts distinct location ids, so a location with three category rows
            // counts as one.
            int total = await model.Select(s => new PrescriptionSettingViewmodel()
            {
                LocationId = s.LocationId
            }).Distinct().CountAsync();

            // The projection leaves out GroupCategoryId, so Distinct folds a location's rows into
            // one line when their audit fields and dates match. The lines are then ordered by name
            // and paged. A limit of 0 means no cap; offset 20 with limit 10 returns the 21st to
            // 30th lines.
            var list = await model.Select(s => new PrescriptionSettingViewmodel()
            {
                LocationId = s.LocationId,
                InsertBy = s.InsertBy,
                UpdateBy = s.UpdateBy,
                IsActive = s.IsActive,
                ParentLocationId = s.Locations.ParentLocationID,
                LocationName = s.Locations.LocationName,
                PersianUpdateDate = s.UpdateDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                PersianInsertDate = s.InsertDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
            }).Distinct().OrderBy(o => o.LocationName).Skip(offset).Take(limit == 0 ? int.MaxValue : limit).ToListAsync();

            foreach (var item in list)
            {
                // Row numbers continue from the page offset: offset 20 numbers the page 21, 22, 23
                // and so on.
                item.Row = ++offset;
            }

            // The total and the current page go back together so the client table can page on the
            // server side.
            return Json(new
            {
                total = total,
                rows = list
            });
        }

        [HttpGet]
        [DisplayName("ایجاد")]
        [Authorize(policy: "DynamicPermission")]

        public async Task<IActionResult> Create()
        {
            PrescriptionSettingViewmodel vm = new PrescriptionSettingViewmodel();
            vm.SubCategoriesList = new();
            var plid = GetParentLocationIdFromSession();
            // Only locations under the session parent are offered in the dropdown.
            var locationsName = await _context.Locations.AsNoTracking().Where(w => w.ParentLocationID == plid)
                .Select(s => new { s.Id, s.LocationName })
                .ToListAsync();
            // With no locations, the form comes back with an error and an empty picker, and
            // ViewBag.LocationId is never set.
            if (!locationsName.Any())
            {
                ModelState.AddModelError("", "لیست قسمتها خوانده نشد");
                return PartialView("_Create", vm);
            }
            ViewBag.LocationId = new SelectList(locationsName, "Id", "LocationName");
            vm.SubCategoriesList = new(await _subCategory.GetSubGroupCategoriesActiveInLocationsAsync(plid));
            return PartialView("_Create", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create(PrescriptionSettingViewmodel vm)
        {
            var plid = GetParentLocationIdFromSession();
            // An invalid model skips saving but still falls through to rebuild the picker and
            // return the form with its errors.
            if (ModelState.IsValid)
            {
                if (vm.SubCategoryIds == null)
                {
                    ModelState.AddModelError("", "دسته خدمات را انتخاب نمایید");
                    return PartialView("_Create", vm);
                }

                // Confirms that the posted location belongs to the session parent before anything
                // is inserted.
                if (!await _context.Locations.AsNoTracking()
                        .AnyAsync(w => w.Id == vm.LocationId && w.ParentLocationID == plid))
                {
                    ModelState.AddModelError("", "خطا در خواند اطلاعات");
                    return PartialView("_Create", vm);
                }

                var ps = new List<PrescriptionSetting>();
                // Each selected category id becomes its own row for the chosen location.
                foreach (var item in vm.SubCategoryIds)
                {
                    var dfs = new PrescriptionSetting()
                    {
                        LocationId = vm.LocationId,
                        GroupCategoryId = item,
                    };
                    ps.Add(dfs);
                }

                await _context.AddRangeAsync(ps);
                await _context.SaveChangesAsync();

                TempData["notification"] = InsertSuccess;
            }
            // The picker is rebuilt with the submitted ids preselected; ?. leaves the selection
            // null when nothing was chosen.
            vm.SubCategoriesList = new(await _subCategory.GetSubGroupCategoriesActiveInLocationsAsync(plid), vm.SubCategoryIds?.ToArray());
            return PartialView("_Create", vm);
        }

        [HttpGet]
        [DisplayName("ویرایش")]
        [Authorize(policy: "DynamicPermission")]

        public async Task<IActionResult> Edit(int LocationId, int DoctorFieldId)
        {
            var plid = GetParentLocationIdFromSession();
            PrescriptionSettingViewmodel vm = new PrescriptionSettingViewmodel();
            // A LocationId of 0 is treated as no location given.
            if (LocationId == 0)
            {
                ModelState.AddModelError("", "خطا در خواند اطلاعات");
                return PartialView("_Edit", vm);
            }

            // Loads every category row of the location, checked against the session parent, with
            // the location and category included.
            var model = await _context.PrescriptionSetting.Where(f => f.LocationId == LocationId && f.Locations.ParentLocationID == plid).Include(i=>i.Locations)
                .Include(i=>i.GroupCategory).AsNoTracking()
                .ToListAsync();
            if (!model.Any())
            {
                ModelState.AddModelError("", "خطا در خواند اطلاعات");
                return PartialView("_Edit", vm);
            }

            // All loaded rows share one location, so the first row supplies its id and name.
            vm.LocationId = model?.FirstOrDefault()?.LocationId ?? 1;
            vm.LocationName = model?.FirstOrDefault()?.Locations?.LocationName;
            // The categories already assigned become the preselected entries of the picker.
            var categoryId = model?.Select(s => s.GroupCategoryId).ToList();
            vm.SubCategoriesList = new(await _subCategory.GetSubGroupCategoriesActiveInLocationsAsync(plid), categoryId?.ToArray());
            return PartialView("_Edit", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(PrescriptionSettingViewmodel vm)
        {
            var plid = GetParentLocationIdFromSession();
            // The picker is built before any check so that every return path renders with it.
            vm.SubCategoriesList = new(await _subCategory.GetSubGroupCategoriesActiveInLocationsAsync(plid), vm.SubCategoryIds?.ToArray());

            // A zero location or an empty selection is rejected before model validation runs.
            if (vm.LocationId == 0 || vm.SubCategoryIds == null)
            {
                ModelState.AddModelError("", "خطا در خواند اطلاعات");

                return PartialView("_Edit", vm);
            }
            if (ModelState.IsValid)
            {
                // Existing rows are required, so edit only replaces an assignment set that already
                // exists under this parent.
                var model = await _context.PrescriptionSetting
                    .Where(w => w.LocationId == vm.LocationId && w.Locations.ParentLocationID == plid).ToListAsync();
                if (!model.Any())
                {
                    ModelState.AddModelError("", "خطا در خواند اطلاعات");
                    return PartialView("_Edit", vm);
                }
                // New rows carry the current time and user name as their update stamp.
                var prescriptionSettings = new List<PrescriptionSetting>();
                foreach (var item in vm.SubCategoryIds)
                {
                    var dfs = new PrescriptionSetting()
                    {
                        LocationId = vm.LocationId,
                        GroupCategoryId = item,
                        UpdateDate = DateTime.Now,
                        UpdateBy = User?.Identity?.Name
                    };
                    prescriptionSettings.Add(dfs);
                }

                // Removal and insertion are both tracked and then saved together. Existing
                // categories {3,5} with posted {5,7} end as rows 5 and 7 only, and row 5 is
                // recreated with a fresh stamp.
                _context.RemoveRange(model);
                await _context.AddRangeAsync(prescriptionSettings);
                await _context.SaveChangesAsync();
            }
            return PartialView("_Edit", vm);
        }

        /// <summary>
        /// Returns the category ids already assigned to a location as a JSON array string, filtered
        /// by the session parent.
        /// </summary>
        public async Task<string> GetSubCategory(int id)
        {
            if (id == 0)
            {
                // An id of 0 yields a serialized JSON string value rather than an array, so
                // callers get a different shape.
                return JsonSerializer.Serialize("");
            }
            var plid = GetParentLocationIdFromSession();
            var existFields = await _context.PrescriptionSetting.AsNoTracking().Where(w => w.LocationId == id && w.Locations.ParentLocationID == plid).Select(s => s.GroupCategoryId).ToListAsync();
            return JsonSerializer.Serialize(existFields);
        }


        [HttpGet]
        [DisplayName("حذف")]
        [Authorize(policy: "DynamicPermission")]

        public async Task<IActionResult> Delete(int LocationId)
        {
            PrescriptionSettingViewmodel vm = new PrescriptionSettingViewmodel { LocationId = LocationId };
            // A LocationId of 0 returns the _Edit partial with an error instead of the
            // confirmation view.
            if (LocationId == 0)
            {
                ModelState.AddModelError("", "خطا در خواند اطلاعات");
                return PartialView("_Edit", vm);
            }
            var model = await _context.PrescriptionSetting.Where(w => w.LocationId == LocationId).ToListAsync();

            // The confirmation view receives only the location id, which the post action then
            // uses.
            return PartialView("_DeleteConfirmation", vm);
        }

        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(PrescriptionSettingViewmodel vm)
        {
            if (vm.LocationId == 0)
            {
                ModelState.AddModelError("", "خطا در خواند اطلاعات");
                return PartialView("_DeleteConfirmation", vm);
            }
            var plid = GetParentLocationIdFromSession();
            // Deletion is limited to rows of this location under the session parent; finding none
            // returns an error.
            var model = await _context.PrescriptionSetting.Where(w => w.LocationId == vm.LocationId && w.Locations.ParentLocationID == plid).ToListAsync();
            if (!model.Any())
            {
                ModelState.AddModelError("", "خطا در خواند اطلاعات");
                return PartialView("_DeleteConfirmation", vm);
            }
            // Every category row of the location is removed in a single save.
            _context.RemoveRange(model);
            await _context.SaveChangesAsync();
            return PartialView("_DeleteConfirmation", vm);
        }
    }
}

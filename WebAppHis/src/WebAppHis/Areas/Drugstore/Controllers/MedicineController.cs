/*
 * An MVC controller in the Drugstore area that lists, shows and saves drug records kept in the
 * MasterServices table. Index passes the page title and route parts to the work table repository,
 * fills the drug group dropdown and returns the shared list view. That view's table calls GetData,
 * which counts matching rows and fetches one sorted page through GetPaginateAsync. Render builds
 * the create or edit form with group and subgroup dropdowns. CreateOrUpdate saves the posted form,
 * rejecting duplicate names found by MasterServiceExists. Every query written in this controller
 * uses the one injected PortalDbContext.
 */
using Common.Attributes;
using Common.Utilities;
using Data;
using ViewModels.HIS.HisAdmin;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service;
using Service.Contracts;
using Service.CustomServices;
using System.ComponentModel;
using WebAppHis.Areas.VELTEVEX.Controllers;
using Entities.HIS;
using Entities.Drugstores;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace WebAppHis.Areas.Drugstore.Controllers
{
    [Area("Drugstore")]
    [DisplayName("مدیریت داروخانه|دارو و تجهیزات")]
    public class MedicineController : BaseVELTEVEXController
    {

        #region constructor

        /// <summary>
        /// Shared by every action in this controller, and also handed to the base controller's
        /// constructor.
        /// </summary>
        private readonly PortalDbContext _Context;

        /// <summary>
        /// Only Index uses this repository.
        /// </summary>
        private readonly IWorkTableRepository _workTable;

        public MedicineController(PortalDbContext context, Service.Contracts.IApplicationUserManager usermanager, IWorkTableRepository workTable) : base(usermanager, context)
        {
            _Context = context;

            _workTable = workTable;
            _workTable.CheckArgumentIsNull(nameof(_workTable));


        }
        #endregion
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // Route values come from the current request; the null-conditional call yields null
            // when a key is missing, rather than throwing.
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();

            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();

            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

            // Passes the Persian page title and the three route parts to the work table repository
            // before the page is built.
            var work = await _workTable.CreateUserPageHistory("دارو و تجهیزات", areaName, controllerName, actionName);

            // Only groups flagged as drug groups are offered, sorted by name; the selected value 1
            // preselects the group whose Id is 1, if that group is in the list.
            ViewBag.GroupCategoryId = new SelectList(await _Context.MasterServiceGroupCategory.AsNoTracking().Where(w => w.IsDrugGroup == true).OrderBy(o => o.GroupCategoryName).ToListAsync(), "Id", "GroupCategoryName", 1);

            // Supplies the route parts and a title, built from MasterService's class description
            // plus a fixed suffix, to the shared table view.
            ViewBag.TableFieldsViewModel = new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel(
                 areaName,
                 controllerName,
                 EnumExtensions.GetClassDescription(typeof(MasterService)) + " دارو تجهیزات",
                 0,
                 "",
                 "", "_Table", ""
               );
            // Renders the shared view IndexPublic1 instead of the default Index view.
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int GroupCategoryId)
        {

            // An empty search string makes every Contains test below match, so a blank search
            // returns all rows in the chosen group.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();

            // GroupCategoryId 0 means all groups, matched as any group Id other than 0. The search
            // text may match any of four columns. This count also requires IsActive and bypasses
            // the model's global query filters.
            var total = await _Context.MasterServices.Include(i => i.SubCategory).Where(w => w.IsDrug == true).Where(w => GroupCategoryId == 0 ? w.GroupCategoryId != 0 : w.GroupCategoryId == GroupCategoryId).Where(w => w.NationalCode.Contains(search) || w.UserCode.Contains(search) || w.ServiceName.Contains(search) || w.DisplayServiceName.Contains(search)).Where(w => w.IsActive).IgnoreQueryFilters().CountAsync();

            // A limit of 0 means the whole result on one page: with 42 matching rows, Take(42) is
            // used.
            if (limit == 0)
                limit = total;
            List<MasterServiceMedicineViewmodel> entites;

            // Sort values are Persian column titles sent by the table. Any other value falls back
            // to NationalCode ascending, whatever the order. The strings are Dynamic LINQ order
            // clauses, where "desc" reverses the order.
            if (sort == "نام نمایشی")
            {
                if (order == "asc")
                {
                    entites = await GetPaginateAsync(offset, limit, "DisplayServiceName ", search, GroupCategoryId);
                }

                else
                {
                    entites = await GetPaginateAsync(offset, limit, "DisplayServiceName desc", search, GroupCategoryId);
                }
            }
            else if (sort == "نام")
            {
                if (order == "asc")
                {
                    entites = await GetPaginateAsync(offset, limit, "ServiceName ", search, GroupCategoryId);
                }
                else
                {
                    entites = await GetPaginateAsync(offset, limit, "ServiceName desc", search, GroupCategoryId);
                }
            }
            else
            {
                entites = await GetPaginateAsync(offset, limit, "NationalCode ", search, GroupCategoryId);
            }

            // The client table reads the total for paging and the rows for the current page.
            return Json(new
            {
                total,
                rows = entites
            });
        }

        /// <summary>
        /// NonAction keeps this public method from being reachable as a routed action.
        /// </summary>
        [NonAction]
        public async Task<List<MasterServiceMedicineViewmodel>> GetPaginateAsync(int offset, int limit, string orderBy, string searchText, int GroupCategoryId)
        {

            // The query is built in full before it runs. The filters repeat those of the count in
            // GetData, and ordering comes before Skip and Take so that each page is a stable
            // slice. DisplayServiceName is cut to 80 characters plus " ... " for the grid. A null
            // DrugForm is treated as 0 before its display name is read from the enum.
            var query = _Context.MasterServices.Include(i => i.GroupCategory).Include(i => i.SubCategory).Where(w => w.IsDrug == true).Where(w => GroupCategoryId == 0 ? w.GroupCategoryId != 0 : w.GroupCategoryId == GroupCategoryId).Where(w => w.NationalCode.Contains(searchText) || w.UserCode.Contains(searchText) || w.ServiceName.Contains(searchText) || w.DisplayServiceName.Contains(searchText)).OrderBy(orderBy).Skip(offset).Take(limit).Select(s => new MasterServiceMedicineViewmodel
            {
                Id = s.Id,
                MasterServiceId = s.Id,
                IsGlobal = s.IsGlobal,
                NationalCode = s.NationalCode,
                DisplayServiceName = s.DisplayServiceName.Length > 80 ? s.DisplayServiceName.Substring(0, 80) + " ... " : s.DisplayServiceName,
                ServiceName = s.ServiceName,
                GroupCategoryId = s.GroupCategoryId,
                GroupCategory = s.GroupCategory.GroupCategoryName,
                SubCategoryId = s.SubCategoryId,
                SubCategory = s.SubCategory.SubCategoryName,
                UserCode = s.UserCode,
                IranCode = s.IranCode,
                GenericCode = s.GenericCode,
                BehdashtCode = s.BehdashtCode,
                TitakCode = s.TitakCode,
                BmiServiceCode = s.BmiServiceCode,
                LatinName = s.LatinName,
                Description = s.Description,
                IsActive = s.IsActive,
                RasaServiceCode = s.RasaServiceCode,

                DrugFormName = Common.Utilities.EnumExtensions.GetEnumDisplayName((Entities.Drugstores.DrugForm)(s.DrugForm ?? 0))


            });


            // Runs the query once without change tracking, since the rows are only read.
            var entites = await query.AsNoTracking().ToListAsync();
            // Row numbers continue across pages: with offset 20, the first item gets Row 21.
            int row = offset;
            foreach (var item in entites)
            {
                item.Row = ++row;
            }
            return entites;
        }

        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(long id)
        {
            // Loaded once and used by both the edit branch and the new-record branch.
            List<MasterServiceGroupCategory> groupCategoryId = await _Context.MasterServiceGroupCategory.AsNoTracking().Where(w => w.IsDrugGroup == true).OrderBy(o => o.GroupCategoryName).ToListAsync();

            // A positive id opens an existing record; 0 or a negative id opens an empty form.
            if (id > 0)
            {
                // Unlike the grid, DisplayServiceName is not shortened here. No IsDrug filter is
                // applied, so any service row with this Id is loaded; FirstOrDefaultAsync yields
                // null if none exists.
                var model = await _Context.MasterServices.Include(i => i.GroupCategory).Include(i => i.SubCategory).Where(w => w.Id == id)
                       .Select(s => new MasterServiceMedicineViewmodel
                       {

                           MasterServiceId = s.Id,
                           Id = s.Id,
                           IsGlobal = s.IsGlobal,
                           NationalCode = s.NationalCode,

                           DisplayServiceName = s.DisplayServiceName,
                           ServiceName = s.ServiceName,
                           GroupCategoryId = s.GroupCategoryId,
                           GroupCategory = s.GroupCategory.GroupCategoryName,
                           SubCategoryId = s.SubCategoryId,
                           SubCategory = s.SubCategory.SubCategoryName,
                           UserCode = s.UserCode,
                           IranCode = s.IranCode,
                           GenericCode = s.GenericCode,
                           BehdashtCode = s.BehdashtCode,
                           TitakCode = s.TitakCode,
                           BmiServiceCode = s.BmiServiceCode,
                           LatinName = s.LatinName,
                           Description = s.Description,
                           IsActive = s.IsActive,
                           RasaServiceCode = s.RasaServiceCode,

                           DrugForm = s.DrugForm ?? 0


                       }).FirstOrDefaultAsync();

                // This path returns an empty model with an error message and sets no dropdown
                // lists.
                if (model == null)
                {
                    ModelState.AddModelError("", "خطا در خواندن داده ها !");
                    return View("_Render", new MasterServiceMedicineViewmodel());
                }
                ViewBag.GroupCategoryID = new SelectList(groupCategoryId, "Id", "GroupCategoryName", model.GroupCategoryId);
                // Only subgroups of the record's own group are listed, with its current subgroup
                // preselected.
                ViewBag.SubCategoryID = new SelectList(await _Context.MasterServiceSubCategory.AsNoTracking().Where(w => w.GroupCategoryId == model.GroupCategoryId).OrderBy(o => o.SubCategoryName).ToListAsync(), "Id", "SubCategoryName", model.SubCategoryId);

                return View("_Render", model);

            }
            else
            {
                // No group is preselected for a new record.
                ViewBag.GroupCategoryID = new SelectList(groupCategoryId, "Id", "GroupCategoryName");
                // Subgroups are taken from the first group in name order, which is the group the
                // dropdown shows first. When no drug group exists, SubCategoryID is left unset.
                if (groupCategoryId.Any())
                    ViewBag.SubCategoryID = new SelectList(await _Context.MasterServiceSubCategory.AsNoTracking().Where(w => w.GroupCategoryId == groupCategoryId.FirstOrDefault().Id).OrderBy(o => o.SubCategoryName).ToListAsync(), "Id", "SubCategoryName");
                return View("_Render", new MasterServiceMedicineViewmodel());
            }

        }
        /// <summary>
        /// Accepts only AJAX posts that carry a valid antiforgery token.
        /// </summary>
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(MasterServiceMedicineViewmodel vm)
        {

            // An invalid model skips every save and falls through to rebuild the dropdowns for the
            // returned form.
            if (ModelState.IsValid)
            {

                // The branch is chosen by Id, but the row is looked up by MasterServiceId; Render
                // fills both with the same key.
                if (vm.Id > 0)
                {
                    var model = await _Context.MasterServices.FindAsync(vm.MasterServiceId);

                    // Returns a 404 when the record was deleted after the form was opened.
                    if (model == null)
                        return NotFound();



                    // The duplicate check runs only when the name changes, so saving a record with
                    // its own name does not collide with itself.
                    if (model.ServiceName != vm.ServiceName)
                    {
                        //نام کالا تکراری است
                        if (MasterServiceExists(vm.ServiceName))
                        {
                            ModelState.AddModelError("", "نام تکراری است");
                            return View("_Render", vm);
                        }
                    }

                    // Copies the form onto the tracked entity; IsDrug is left as it is.
                    model.ServiceName = vm.ServiceName;
                    model.DisplayServiceName = vm.DisplayServiceName;
                    model.LatinName = vm.LatinName;
                    model.AbstractName = vm.AbstractName;
                    model.Description = vm.Description;
                    model.GroupCategoryId = vm.GroupCategoryId;
                    model.SubCategoryId = vm.SubCategoryId;
                    model.UserCode = vm.UserCode;
                    model.IsGlobal = vm.IsGlobal;
                    model.IsActive = vm.IsActive;
                    model.NationalCode = vm.NationalCode;
                    model.UserCode = vm.UserCode;
                    model.RasaServiceCode = vm.RasaServiceCode;
                    model.BmiServiceCode = vm.BmiServiceCode;
                    model.GenericCode = vm.GenericCode;
                    model.IranCode = vm.IranCode;
                    model.BehdashtCode = vm.BehdashtCode;
                    model.TitakCode = vm.TitakCode;

                    model.DrugForm = vm.DrugForm;

                    await _Context.UpdateAsync(model);

                    // EditSuccess comes from the base controller and is shown after the response
                    // is rendered.
                    TempData["notification"] = EditSuccess;
                }

                else
                {
                    // Duplicates are searched across all services, not only drugs.
                    if (MasterServiceExists(vm.ServiceName))
                    {
                        ModelState.AddModelError("", "نام تکراری است");

                        // The returned form needs its dropdowns again, rebuilt with the posted
                        // group and subgroup selected.
                        List<MasterServiceGroupCategory> groupCategoryId = await _Context.MasterServiceGroupCategory.AsNoTracking().Where(w => w.IsDrugGroup == true).OrderBy(o => o.GroupCategoryName).ToListAsync();
                        ViewBag.GroupCategoryID = new SelectList(groupCategoryId, "Id", "GroupCategoryName", vm.GroupCategoryId);
                        List<MasterServiceSubCategory> subCategoryId = _Context.MasterServiceSubCategory.AsNoTracking().Where(w => w.GroupCategoryId == vm.GroupCategoryId).ToList();
                        ViewBag.SubCategoryID = new SelectList(subCategoryId, "Id", "SubCategoryName", vm.SubCategoryId);
                        return View("_Render", vm);
                    }

                    // IsDrug is forced to true so the new row appears in this controller's list.
                    // Unlike the edit branch, AbstractName and Description are not copied here.
                    var service = new MasterService
                    {
                        IsActive = vm.IsActive,
                        IsGlobal = vm.IsGlobal,
                        DisplayServiceName = vm.DisplayServiceName,
                        ServiceName = vm.ServiceName,
                        LatinName = vm.LatinName,
                        GroupCategoryId = vm.GroupCategoryId,
                        SubCategoryId = vm.SubCategoryId,
                        NationalCode = vm.NationalCode,
                        UserCode = vm.UserCode,
                        RasaServiceCode = vm.RasaServiceCode,
                        BmiServiceCode = vm.BmiServiceCode,
                        GenericCode = vm.GenericCode,
                        IranCode = vm.IranCode,
                        BehdashtCode = vm.BehdashtCode,
                        TitakCode = vm.TitakCode,
                        IsDrug = true,

                        DrugForm = vm.DrugForm,


                    };
                    _Context.MasterServices.Add(service);
                    await _Context.SaveChangesAsync();
                    TempData["notification"] = InsertSuccess;

                }

            }
            else
            {
                List<MasterServiceGroupCategory> groupCategoryId = await _Context.MasterServiceGroupCategory.AsNoTracking().Where(w => w.IsDrugGroup == true).OrderBy(o => o.GroupCategoryName).ToListAsync();
                ViewBag.GroupCategoryID = new SelectList(groupCategoryId, "Id", "GroupCategoryName", vm.GroupCategoryId);
                List<MasterServiceSubCategory> subCategoryId = _Context.MasterServiceSubCategory.AsNoTracking().Where(w => w.GroupCategoryId == vm.GroupCategoryId).ToList();
                ViewBag.SubCategoryID = new SelectList(subCategoryId, "Id", "SubCategoryName", vm.SubCategoryId);
            }
            // The success paths also return the form partial, with the notification kept in
            // TempData.
            return View("_Render", vm);


        }

        private bool MasterServiceExists(string serviceName)
        {
            // Spaces are stripped from both sides before comparing, so "Vitamin C" matches
            // "VitaminC". serviceName must not be null, since Replace is called on it before the
            // query runs.
            return _Context.MasterServices.Any(e => e.ServiceName.Replace(" ", "") == serviceName.Replace(" ", ""));
        }
    }

}

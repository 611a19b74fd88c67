/*
 * Serves an admin page for maintaining disease-history entries, where an entry may point to a
 * parent entry by ParentId. Index renders a shared table view, and its rows come from GetData,
 * which turns the requested sort column and direction into an ordering string and hands paging to
 * GetPaginateAsync. Render fills the edit partial for a new or existing entry, and CreateOrUpdate
 * receives that form, resolves the parent from its name, rejects duplicate names through
 * IsExistDisease and saves. Queries go through the injected PortalDbContext, while the disease
 * repository only supplies the list stored in ViewBag.Diseases.
 */
using Common;
using Common.Utilities;
using Entities.HIS;
using Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Authorization;
using ViewModels.HIS.HisAdmin;
using Service.HisRepository;

using Service.HisRepository.Interfaces;
using Service.Contracts;
using WebAppHis.Areas.Admin.Controllers;
using WebAppHis.Areas.VELTEVEX.Controllers;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HISAdmin.Controllers
{
    [Area("HISAdmin")]
    [DisplayName("تنظیمات HIS|تعریف گروه / سابقه بیماریها")]
    public class DiseaseHistoriesController : BaseVELTEVEXController
    {
      readonly PortalDbContext _Context;
        private readonly IDiseaseRepository _diseaseRepository;
        /// <summary>
        /// The same context instance is handed to the base controller and kept here for direct
        /// queries.
        /// </summary>
        public DiseaseHistoriesController(IApplicationUserManager usermanager, PortalDbContext Context, IDiseaseRepository diseaseRepository) : base(usermanager, Context)
        {
            _Context = Context;
            _diseaseRepository = diseaseRepository;
        }
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult Index()
        {

            // Route values are read with null-conditional access, so a missing key yields null
            // rather than throwing.
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName,
                typeof(DiseaseHistory).GetClassDescription(),0, "", "", "_Table", ""); ;

            return View("IndexPublic1");

        }
        [HttpGet]
        public async Task<IActionResult> GetData(string search, string order, int offset, int limit, string sort)
        {
            // The unfiltered count is taken first because a limit of zero means return every row,
            // for example 40 rows gives Take(40).
            int total = await _Context.DiseaseHistory.CountAsync();
            if (!search.HasValue()) search = "";
            if (limit==0) limit = total;
            List<DiseaseHistoryViewmodel> list = new List<DiseaseHistoryViewmodel>();
            // Only "Id" and the header text in the next branch select a column; any other sort
            // value, including null, falls back to DiseaseName ascending whatever the order.
            if (sort == "Id")
            {
                if (order == "asc")
                    list = await GetPaginateAsync(offset, limit, "Id", search);
                else
                    list = await GetPaginateAsync(offset, limit, "Id desc ", search);
            }
            else if (sort == "مدیریت")
            {
                if (order == "asc")
                    list = await GetPaginateAsync(offset, limit, "ParentName", search);
                else
                    list = await GetPaginateAsync(offset, limit, "ParentName desc", search);
            }
            else
                list = await GetPaginateAsync(offset, limit, "DiseaseName ", search);

            // When a search is given, total is replaced by the number of matching rows.
            if (search != "") total = await _Context.DiseaseHistory.CountAsync(w => w.DiseaseName.Contains(search));

            // The JSON carries the total alongside the current page of rows.
            var tm = new { total = total, rows = list };
            return Json(tm);
        }
        [NonAction]
        public async Task<List<DiseaseHistoryViewmodel>> GetPaginateAsync(int offset, int limit, string orderBy, string searchText)
        {
            // Rows are always ordered by the parent's name first, and the requested column is
            // applied through the dynamic string ThenBy, so the chosen sort only orders entries
            // within each parent group.
            List<DiseaseHistoryViewmodel> model = await _Context.DiseaseHistory.Where(w => w.DiseaseName.Contains(searchText))
                .OrderBy(o=>o.Parent.DiseaseName).ThenBy(orderBy)
                .AsNoTracking().Skip(offset).Take(limit).Select
                (s => new DiseaseHistoryViewmodel
                {
                    DiseaseName = s.DiseaseName,
                    Id = s.Id,
                    ParentId = s.ParentId,
                    ParentName = s.Parent.DiseaseName,
                  IsActive=s.IsActive,
                })
                .ToListAsync();
            foreach (var item in model)
            {
                // Row numbers continue from the page offset, so offset 20 numbers the page 21, 22
                // and onward.
                item.Row = ++offset;
            }
            return model;
        }
        [HttpGet]
        public async Task<IActionResult> Render(int id)
        {
            DiseaseHistoryViewmodel viewmodel = new DiseaseHistoryViewmodel();
            // The list is loaded before the id check so the create form gets it too.
            ViewBag.Diseases = await _diseaseRepository.GetAllDiseasesAsync();
            // An id of zero or less returns an empty view model, which the partial uses for a new
            // entry.
            if (id > 0)
            {
                DiseaseHistory model = await _Context.DiseaseHistory.FindAsync(id);
               
                if (model == null)
                    ModelState.AddModelError(string.Empty, "داده ای برای نمایش پیدا نشد");
                else
                {
                    // FindAsync does not load the Parent navigation, so it is loaded explicitly
                    // before its name is read.
                    await _Context.Entry(model).Reference(c => c.Parent).LoadAsync();
                    if (model.Parent != null)
                    {
                        viewmodel.ParentName = model.Parent.DiseaseName;
                        viewmodel.ParentId = model.ParentId;
                    }
                    viewmodel.DiseaseName = model.DiseaseName;
                    viewmodel.Id = model.Id;

                }
            }
            return PartialView("_Render", viewmodel);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(DiseaseHistoryViewmodel vm)
        {
            if (ModelState.IsValid)
            {
                // The parent is found by exact name; when nothing matches, ParentId keeps whatever
                // value the form posted.
                var parent = await _Context.DiseaseHistory.Where(w => w.DiseaseName == vm.ParentName).FirstOrDefaultAsync();
                if (parent != null)
                    vm.ParentId = parent.Id;
                if (vm.Id > 0)
                {
                    DiseaseHistory model = await _Context.DiseaseHistory.FindAsync(vm.Id);
                    if (model == null)
                        ModelState.AddModelError("", "داده ها معتبر نیستند. مجددا تلاش نمایید");
                    else if (model.DiseaseName != vm.DiseaseName && IsExistDisease(vm.DiseaseName))
                        ModelState.AddModelError("", "نام وارد شده تکراری است");
                    else
                    {
                        model.DiseaseName = vm.DiseaseName;
                        model.ParentId = vm.ParentId;
                        await _Context.UpdateAsync(model);
                    }
                }
                else
                {
                    if (IsExistDisease(vm.DiseaseName))
                        ModelState.AddModelError("", "نام وارد شده تکراری است");
                    else
                    {
                        var dh = new DiseaseHistory { DiseaseName = vm.DiseaseName, ParentId = vm.ParentId };
                        await _Context.AddAsync(dh);
                        await _Context.SaveChangesAsync();
                    }
                }
            }
            else
                ViewBag.Diseases = await _diseaseRepository.GetAllDiseasesAsync();
            // Every path returns the same partial, so ModelState errors added above appear in the
            // form.
            return PartialView("_Render", vm);
        }

        bool IsExistDisease(string diseaseName)
        {
            // Spaces are removed on both sides before comparing, so "Heart Disease" and
            // "HeartDisease" count as the same name; the input is also passed through CleanString.
            return _Context.DiseaseHistory.Any(a => a.DiseaseName.Trim().Replace(" ", "") == diseaseName.Trim().CleanString().Replace(" ", ""));
        }

    }
}

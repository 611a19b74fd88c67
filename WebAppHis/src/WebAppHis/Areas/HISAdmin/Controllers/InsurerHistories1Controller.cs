/*
 * Manages insurer history records that belong to one insurer-location pair, together with each
 * history's detail rows (date ranges, cost values and an optional insurer percent). IndexHistory
 * resolves the location and insurer and passes their ids to a shared table view through ViewBag;
 * GetDataHistory returns paged rows as JSON. RenderHistory and CreateOrUpdateHistory show and save
 * the history form. RenderDetails, CreateDetails, EditDetails and UpdateDetails work on detail
 * rows, and each reloads the full detail list through GetHistoryDetail before returning its
 * partial view. Every action reads and writes through the one injected PortalDbContext, which is
 * also handed to the base controller.
 */
using Common;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using System.ComponentModel;
using ViewModels.CommonViewModels;
using ViewModels.HIS.HisAdmin;
using WebAppHis.Areas.HISAdmin.Controllers;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HISAdmin.Controllers
{
    [Area("HISAdmin")]
    [DisplayName("تنظیمات HIS|تاریخچه بیمه")]
    public class InsurerHistories1Controller : BaseHisAdminController
    {
        /// <summary>
        /// Database context used by every action; the same instance is also passed to the base
        /// controller.
        /// </summary>
        private readonly PortalDbContext _context;
        public InsurerHistories1Controller(PortalDbContext context, IApplicationUserManager userManager) : base(userManager, context)
        {
            _context = context;
            _context.CheckArgumentIsNull(nameof(context));
        }
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> IndexHistory(int insurerLocationId, int insurerId)
        {
            // Route values name the area and controller for the table metadata, so the shared view
            // can address this controller.
            string? areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string? actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string? controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // Zero stands for a missing id, because absent int parameters bind as 0.
            if (insurerLocationId == 0 || insurerId == 0)
                return NotFound();

            // Both navigations are included because Locations supplies the location name and
            // Insurers supplies the insurer name below.
            var model = await _context.InsurersLocations.Include(i => i.Locations).Include(i => i.Insurers).FirstOrDefaultAsync(f => f.Id == insurerLocationId);

            if (model == null)
                return NotFound();

            // A null LocationId becomes 0 through GetValueOrDefault. Field1 and Field2 carry the
            // two ids into the view and Field3 carries the insurer name.
            var tableFieldsView = new TableFieldsViewModel(areaName, controllerName, typeof(InsurerHistory).GetClassDescription(), model.LocationId.GetValueOrDefault(), model.Locations?.LocationName
            , tableViewName: "_Table")
            {
                Field1 = insurerLocationId.ToString(),
                Field2 = insurerId.ToString(),
                Field3 = model.Insurers.InsurerName
            };
            ViewBag.TableFieldsViewModel = tableFieldsView;

            // Renders the shared view by name instead of a view named after this action.
            return View("IndexPublic1");
        }

        /// <summary>
        /// Gives server-side paging for the history table, returning a total and the rows of one
        /// page, filtered by both parent ids and by name.
        /// </summary>
        public async Task<IActionResult> GetDataHistory(int offset, int limit, string sort, string order, string search, int insurerLocationId, int insurerId)
        {
            if (insurerLocationId == 0 || insurerId == 0)
                return NotFound();
            // A blank or null search becomes an empty string, and Contains("") matches every name,
            // so no name filter applies.
            if (string.IsNullOrWhiteSpace(search))
                search = "";
            else
                search = search.CleanString();

            // Rows are ordered by name, skip offset rows and take limit rows, with limit 0 meaning
            // no cap. Date and percent columns come from whichever detail row FirstOrDefault
            // returns. A history with no details gets empty date strings, false and 0. The percent
            // is reported only when that row's flag is true. For example, flag null with percent 5
            // yields 0.
            var model = await _context.InsurerHistories.Where(w=>w.InsurersLocationsId == insurerLocationId && w.InsurerId==insurerId).Where(w => w.HistoryName.Contains(search)).OrderBy(o => o.HistoryName).Skip(offset).Take(limit == 0 ? int.MaxValue : limit).Select(s => new InsurerHistoriesViewModel
            {
                InsurerHistoryID = s.Id,
                HistoryName = s.HistoryName,
                Description = s.Description,
                IsActive = s.IsActive,                
                InsurerId = s.InsurersLocations.InsurerId ?? 0,
                InsurersLocationsId = s.InsurersLocationsId,
                StartDate = s.InsurerHistoryDetails.Any()
                    ? s.InsurerHistoryDetails.FirstOrDefault()!.StartDate.ConvertMiladiToShamsi("yyyy/MM/dd")
                    : "",
                EndDate = s.InsurerHistoryDetails.Any()
                    ? s.InsurerHistoryDetails.FirstOrDefault()!.EndDate.ConvertMiladiToShamsi("yyyy/MM/dd")
                    : "",
                ApplyDate = s.InsurerHistoryDetails.Any()
                    ? s.InsurerHistoryDetails.FirstOrDefault()!.ApplyDate.ConvertMiladiToShamsi("yyyy/MM/dd")
                    : "",
                IsDiffrentInsurerPercent = s.InsurerHistoryDetails.Any() && (s.InsurerHistoryDetails.FirstOrDefault()!.IsDiffrentInsurerPercent ?? false),
                DiffrentInsurerPercent = s.InsurerHistoryDetails.Any()
                    ? (s.InsurerHistoryDetails.FirstOrDefault()!.IsDiffrentInsurerPercent ?? false) ? (s.InsurerHistoryDetails.FirstOrDefault()!.DiffrentInsurerPercent ?? 0) : 0
                    : 0
            }).ToListAsync();
            // Counts every matching row without paging, so the client can work out the page count.
            int total = await _context.InsurerHistories.Where(w => w.InsurersLocationsId == insurerLocationId && w.InsurerId == insurerId).Where(w => w.HistoryName.Contains(search)).CountAsync();

            if (limit == 0)
                limit = total;
            // Row numbers continue from the offset. With offset 20 and three rows, they become 21,
            // 22 and 23.
            foreach (var item in model)
            {
                item.Row = ++offset;
            }
            if (search != "")
                total = await _context.InsurerHistories.Where(w => w.InsurersLocationsId == insurerLocationId && w.InsurerId == insurerId).Where(w => w.HistoryName.Contains(search)).CountAsync();
            // Anonymous object serialized as { total, rows }.
            return Json(new { total, rows = model });
        }
        /// <summary>
        /// A positive id opens an existing history for editing. Otherwise a blank form is returned,
        /// which needs both parent ids.
        /// </summary>
        [HttpGet]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> RenderHistory(int id, int insurersLocationsID, int insurerid)
        {
            InsurerHistoriesViewModel vm = new InsurerHistoriesViewModel(id);
            // The parent ids from the query are preset so that a new record is linked to them. For
            // an existing record they are replaced by the stored values below.
            vm.InsurersLocationsId = insurersLocationsID;
            vm.InsurerId = insurerid;
            if (id > 0)
            {
                var model = await _context.InsurerHistories.Where(w => w.Id == id).FirstOrDefaultAsync();

                // A missing record does not end the request. The error is added and the form is
                // still returned, carrying only the query values.
                if (model == null)
                    ModelState.AddModelError(string.Empty, "اطلاعات یافت نشد");
                else
                {
                    vm.InsurerHistoryID = model.Id;
                    vm.Description = model.Description;
                    vm.IsActive = model.IsActive;
                    vm.HistoryName = model.HistoryName;
                    vm.InsurersLocationsId = model.InsurersLocationsId;
                    vm.InsurerId = model.InsurerId;
                }
            }
            else if (insurersLocationsID == 0 || insurerid == 0)
                return NotFound();


            return PartialView("_RenderInsureHistory", vm);
        }
        /// <summary>
        /// Only accepts AJAX posts with an anti-forgery token. An id above 0 updates the history
        /// and an id of 0 inserts one.
        /// </summary>
        [HttpPost]
        [AjaxOnlyAttribute]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdateHistory(InsurerHistoriesViewModel viewmodel, CancellationToken cancellationToken)
        {
            if (ModelState.IsValid)
            {
                if (viewmodel.InsurerHistoryID > 0)
                {
                    var model = await _context.InsurerHistories.FindAsync(viewmodel.InsurerHistoryID);
                    if (model == null)
                        ModelState.AddModelError(string.Empty, "اطلاعات مورد نظر یافت نشد");
                    else
                    {
                        // An update changes only the description, the active flag and the name;
                        // the parent ids of an existing history stay as stored.
                        model.Description = viewmodel.Description;
                        model.IsActive = viewmodel.IsActive;
                        model.HistoryName = viewmodel.HistoryName;
                        await _context.UpdateAsync(model, cancellationToken);
                        TempData["notification"] = EditSuccess;
                    }
                }
                else
                {
                    // A new history takes its parent ids from the posted form, which RenderHistory
                    // filled from the query.
                    InsurerHistory ins = new()
                    {
                        Description = viewmodel.Description,
                        IsActive = viewmodel.IsActive,
                        HistoryName = viewmodel.HistoryName,
                        InsurersLocationsId = viewmodel.InsurersLocationsId,
                        InsurerId = viewmodel.InsurerId,
                    };
                    await _context.InsurerHistories.AddAsync(ins);
                    await _context.SaveChangesAsync();
                    // The notification is set only after a save, so an invalid post shows the form
                    // with its errors and no message.
                    TempData["notification"] = InsertSuccess;
                }
            }
            // The posted view model is returned in every case, so the form keeps the user's input.
            return PartialView("_RenderInsureHistory", viewmodel);
        }
        /// <summary>
        /// Compares names exactly and runs synchronously across all histories, whatever their
        /// insurer or location.
        /// </summary>
        private bool InsurerHistoryExists(string historyName)
        {
            return _context.InsurerHistories.Any(e => e.HistoryName == historyName);
        }
        //Details History
        [HttpGet]
        public async Task<IActionResult> RenderDetails(int id, int historyid)
        {
            if (historyid == 0)
                return NotFound();
            var model = await _context.InsurerHistories.Where(w => w.Id == historyid)
                .Select(s => new InsurerHistoriesDetailViewModel(id, historyid)
                {
                    IsActive = s.IsActive,
                    Description = s.Description,
                    HistoryName = s.HistoryName
                }).FirstOrDefaultAsync();
            if (model == null)
                return NotFound();
            // Attaches every detail row of the history so that the partial can list them under the
            // form.
            var historyDetails = await GetHistoryDetail(historyid);
            if (historyDetails != null)
            {
                model.DetailViewModels = historyDetails;
            }
            else
            {
                model.DetailViewModels = new List<InsurerHistoriesDetailViewModel>();
            }
            return PartialView("_RenderDetails", model);
        }
        /// <summary>
        /// Adds a detail row to a history and returns the refreshed list.
        /// </summary>
        [HttpPost]        
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateDetails(InsurerHistoriesDetailViewModel viewmodel)
        {
            if (viewmodel.InsurerHistoryId == 0)
                return NotFound();
            if (ModelState.IsValid)
            {
                //اگر قبلا ادیت شده باشد // "امکان خروج بدون ثبت" هم آماده ادیت شود
                if (viewmodel.InsurerHistoryDetailId > 0)
                {                    
                    // A form posted for an existing detail is sent to the edit partial without
                    // saving anything.
                    return PartialView("_EditDetails", viewmodel);
                }
                // A Shamsi date that does not convert falls back to today. An unchecked flag is
                // stored as null and a percent of 0 is stored as null. Readers map these back with
                // ?? false and ?? 0.
                var detail = new InsurerHistoryDetail
                {
                    InsurerHistoryId = viewmodel.InsurerHistoryId,
                    AnesthesiaValue = viewmodel.AnesthesiaValue,
                    ProfessionalValue = viewmodel.ProfessionalValue,
                    TechnicalValue = viewmodel.TechnicalValue,
                    ApplyDate = viewmodel.ApplyDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                    StartDate = viewmodel.StartDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                    EndDate = viewmodel.EndDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                    IsFixedCost = viewmodel.IsFixedCost,
                    FixedCostValue = viewmodel.FixedCostValue,
                    IsDiffrentInsurerPercent = viewmodel.IsDiffrentInsurerPercent ? viewmodel.IsDiffrentInsurerPercent : null,
                    DiffrentInsurerPercent = viewmodel.DiffrentInsurerPercent == 0
                        ? null
                        : viewmodel.DiffrentInsurerPercent,
                        Description = viewmodel.Description
                };
                // Saves before the list is reloaded, so the new row appears in the list returned
                // below.
                await _context.AddAsync(detail);
                await _context.SaveChangesAsync();

                
            }
            // This runs both after an insert and after failed validation, so the list is always
            // current and the posted values stay in the form.
            var historyDetails = await GetHistoryDetail(viewmodel.InsurerHistoryId);
            if (historyDetails != null)
            {
                viewmodel.DetailViewModels = historyDetails;                
            }
            else
            {
                viewmodel.DetailViewModels = new List<InsurerHistoriesDetailViewModel>();
            }
            return PartialView("_RenderDetails", viewmodel);
        }
        /// <summary>
        /// Loads one detail row for the edit partial. Both ids must be non-zero.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> EditDetails(int id, int historyid)
        {
            if (historyid == 0 || id == 0)
                return NotFound();
            // HistoryName comes through the InsurerHistory navigation inside the projection.
            // Stored dates are formatted as Shamsi yyyy/MM/dd strings so they round-trip through
            // ConvertShamsiToMiladi.
            var model = await _context.InsurerHistoryDetails.Include(i => i.InsurerHistory).Where(w => w.Id == id)
                .Select(s => new InsurerHistoriesDetailViewModel(id, historyid)
                {
                    InsurerHistoryDetailId = s.Id,
                    InsurerHistoryId = s.InsurerHistoryId,
                    IsActive = s.IsActive,
                    StartDate = s.StartDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                    EndDate = s.EndDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                    ApplyDate = s.ApplyDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                    AnesthesiaValue = s.AnesthesiaValue,
                    ProfessionalValue = s.ProfessionalValue,
                    TechnicalValue = s.TechnicalValue,
                    Description = s.Description,
                    HistoryName = s.InsurerHistory.HistoryName,
                    IsFixedCost = s.IsFixedCost,
                    FixedCostValue = s.FixedCostValue,
                    IsDiffrentInsurerPercent = s.IsDiffrentInsurerPercent ?? false,
                    DiffrentInsurerPercent = s.DiffrentInsurerPercent ?? 0
                }).FirstOrDefaultAsync();
            if (model == null)
                return NotFound();
            var historyDetails = await GetHistoryDetail(historyid);
            if (historyDetails != null)
            {
                model.DetailViewModels = historyDetails;
            }
            else
            {
                model.DetailViewModels = new List<InsurerHistoriesDetailViewModel>();
            }
            return PartialView("_EditDetails", model);
        }

        /// <summary>
        /// Saves edits to an existing detail row and returns the edit partial with the refreshed
        /// list.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> UpdateDetails(InsurerHistoriesDetailViewModel viewmodel)
        {
            if (viewmodel.InsurerHistoryId == 0)
                return NotFound();
            if (ModelState.IsValid)
            {
                if (viewmodel.InsurerHistoryDetailId > 0)
                {
                    var model = await _context.InsurerHistoryDetails.FindAsync(viewmodel.InsurerHistoryDetailId);
                    if (model == null)
                    {
                        // On this path the partial is returned at once, so DetailViewModels keeps
                        // whatever was posted instead of a reloaded list.
                        ModelState.AddModelError("", "خطا در خواندن داده ها. مجددا تلاش نمایید.");
                        return PartialView("_RenderDetails", viewmodel);
                    }
                    else
                    {
                        // The same conversions as in CreateDetails apply: an unconvertible date
                        // becomes today, a false flag becomes null and a percent of 0 becomes
                        // null.
                        model.StartDate = viewmodel.StartDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                        model.EndDate = viewmodel.EndDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                        model.ApplyDate = viewmodel.ApplyDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                        model.IsActive = viewmodel.IsActive;
                        model.ProfessionalValue = viewmodel.ProfessionalValue;
                        model.TechnicalValue = viewmodel.TechnicalValue;
                        model.AnesthesiaValue = viewmodel.AnesthesiaValue;
                        model.IsFixedCost = viewmodel.IsFixedCost;
                        model.FixedCostValue = viewmodel.FixedCostValue;
                        model.IsDiffrentInsurerPercent = viewmodel.IsDiffrentInsurerPercent ? viewmodel.IsDiffrentInsurerPercent : null;
                        model.DiffrentInsurerPercent = viewmodel.DiffrentInsurerPercent == 0
                            ? null
                            : viewmodel.DiffrentInsurerPercent;
                            model.Description = viewmodel.Description;
                            _context.InsurerHistoryDetails.Update(model);
                        await _context.SaveChangesAsync();
                    }
                }
                else
                {
                    // A post without a detail id is sent back to the add partial and nothing is
                    // saved.
                    return PartialView("_RenderDetails", viewmodel);
                }
            }
            // Reloads the list after the save, or after failed validation, so the edit partial
            // shows current rows.
            var historyDetails = await GetHistoryDetail(viewmodel.InsurerHistoryId);
            if (historyDetails != null)
            {
                viewmodel.DetailViewModels = historyDetails;
            }
            else
            {
                viewmodel.DetailViewModels = new List<InsurerHistoriesDetailViewModel>();
            }
            return PartialView("_EditDetails", viewmodel);
        }
        /// <summary>
        /// Projects every detail row of one history into view models, with no ordering applied.
        /// Dates are Shamsi yyyy/MM/dd strings and null flags and percents become false and 0.
        /// HistoryName is left unset.
        /// </summary>
        private async Task<List<InsurerHistoriesDetailViewModel>?> GetHistoryDetail(int insurerHistoryId)
        {
            var historyDetails = await _context.InsurerHistoryDetails.Where(w=>w.InsurerHistoryId==insurerHistoryId)
              .Select(s => new InsurerHistoriesDetailViewModel
              {
                  InsurerHistoryDetailId = s.Id,
                  InsurerHistoryId = s.InsurerHistoryId,
                  IsActive = s.IsActive,
                  StartDate = s.StartDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                  EndDate = s.EndDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                  ApplyDate = s.ApplyDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                  AnesthesiaValue = s.AnesthesiaValue,
                  ProfessionalValue = s.ProfessionalValue,
                  TechnicalValue = s.TechnicalValue,
                  IsFixedCost = s.IsFixedCost,
                  FixedCostValue = s.FixedCostValue,
                  IsDiffrentInsurerPercent = s.IsDiffrentInsurerPercent ?? false,
                  DiffrentInsurerPercent = s.DiffrentInsurerPercent ?? 0,
                  Description = s.Description
              })
              .ToListAsync();
            return historyDetails;
        }
    }
}

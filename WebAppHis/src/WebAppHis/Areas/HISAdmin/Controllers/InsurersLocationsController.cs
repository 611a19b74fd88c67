/*
 * Runs the HIS admin screens that assign insurers to locations as InsurersLocations rows, keep
 * named histories under each assignment, and keep dated tariff periods (InsurerHistoryDetail)
 * under each history. Index and IndexHistory render the shared IndexPublic1 view with a
 * TableFieldsViewModel, and GetData and GetDataHistory return paged JSON objects with total and
 * rows for those tables. The Render, Create, Edit and Update actions return form partials and take
 * their posted form back, re-rendering the same partial so errors and TempData notifications reach
 * the dialog. All the EF queries run on the one PortalDbContext shared with the base controller.
 * After each assignment insert or update, the insurer repository is told the location id.
 */
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.CustomServices;
using Service.HisRepository.Interfaces;
using System.ComponentModel;
using ViewModels.HIS.HisAdmin;
using Microsoft.Extensions.Caching.Memory;
using Service.HisRepository;
using ViewModels.ReportRequiermentsViewModels;

namespace WebAppHis.Areas.HISAdmin.Controllers
{
    /// <summary>
    /// The HISAdmin area value is read back from RouteData by Index and IndexHistory to fill the
    /// page-history record and the table settings.
    /// </summary>
    [Area("HISAdmin")]
    [DisplayName("تنظیمات HIS|اختصاص بیمه به مراکز / تعرفه و بیمه ها")]
    public class InsurersLocationsController : BaseHisAdminController
    {
        /// <summary>
        /// The base controller receives this same context instance, and every EF query and write in
        /// this controller goes through it.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly IMemoryCache _cache;
        /// <summary>
        /// Used only when the duplication form fails validation, to rebuild its location tree.
        /// </summary>
        private readonly ILocationsRepository _locationsRepository;

        /// <summary>
        /// Its only use is recording visits to Index through CreateUserPageHistory.
        /// </summary>
        private readonly IWorkTableRepository _workTable;
        /// <summary>
        /// RemoveListInsurerListOfCurrentLocation is called on it with the posted location id after
        /// each insert or update of an assignment row.
        /// </summary>
        private readonly IInsurerRepository _insurer;

        /// <summary>
        /// userManager and context are handed to the base controller, then the work-table, context,
        /// cache and location dependencies are each passed to CheckArgumentIsNull with their field
        /// names.
        /// </summary>
        public InsurersLocationsController(PortalDbContext context, IApplicationUserManager userManager, IMemoryCache cache,
             ILocationsRepository locationsRepository, IWorkTableRepository workTable, IInsurerRepository insurer)
            : base(userManager, context)
        {
            _workTable = workTable;
            _workTable.CheckArgumentIsNull(nameof(_workTable));

            _context = context;
            _context.CheckArgumentIsNull(nameof(_context));

            _cache = cache;
            _cache.CheckArgumentIsNull(nameof(_cache));

            _locationsRepository = locationsRepository;
            _locationsRepository.CheckArgumentIsNull(nameof(_locationsRepository));

            _insurer = insurer;


        }

        /// <summary>
        /// Shows the insurer-assignment table for one location, after checking the user's permitted
        /// locations.
        /// </summary>
        [HttpGet]
        [DisplayName("مشاهده")]

        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index(int id)
        {
            // An id of 0 means no location was requested, so the location id kept in the session
            // is used instead.
            if (id == 0)
            {
                id = GetParentLocationIdFromSession();
            }
            // A user with no permitted locations is redirected to the WorkTable index with a
            // message in the UserPanel route value instead of seeing an empty page.
            var validLocations = await GetPermitListLocationsAsync();
            if (!validLocations.Any()) return RedirectToAction("Index", "WorkTable", new { UserPanel = " شما به این قسمت دسترسی ندارید و یا دسترسی شما خوانده نشده است" });
            // The dropdown holds only permitted locations and preselects id, whether it was
            // requested or came from the session.
            ViewBag.locationId = new SelectList(validLocations, "Id", "LocationName", id);

            // Any of these route values may be null; they feed both the page-history record and
            // TableFieldsViewModel.
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            var work = await _workTable.CreateUserPageHistory(typeof(InsurersLocations).GetClassDescription(), areaName, controllerName, actionName);
            // The location name is looked up among the permitted locations only, so an id outside
            // that list gives a null name while the table still uses the id. The shared view shows
            // the _Table partial.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "اختصاص بیمه به مراکز", id,
                validLocations.FirstOrDefault(f=>f.Id== id)?.LocationName,"","_Table","");
            return View("IndexPublic1");
        }
        /// <summary>
        /// Answers the assignment table's paging request for one location. A locationID of 0 gives
        /// 404.
        /// </summary>
        public async Task<IActionResult> GetData(string search, string order, int offset, int limit, string sort, int locationID)
        {
            if (locationID == 0) return NotFound();

            // This first count takes every assignment of the location, ignoring the search term.
            var total = await _context.InsurersLocations.Include(i => i.Insurers).Where(w => w.LocationId == locationID).CountAsync();

            // Blank or whitespace search becomes the empty string, and the Contains filter then
            // matches every name.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            // A limit of 0 means all rows, so it becomes the unfiltered total, for example 30.
            // That is enough even with a search, because filtering can only shrink the set.
            if (limit == 0)
                limit = total;

            // The "InsurerName" argument matches the helper's sort, which is by insurer name.
            var insurer = await GetPaginateInsurersLocationsAsync(offset, limit, "InsurerName", search, locationID);

            // With a search term the total is recounted under the same name filter, so the pager
            // matches the filtered rows: 30 assignments of which 4 match gives a total of 4.
            if (search != "") total = await _context.InsurersLocations.Where(w => w.LocationId == locationID && w.Insurers.InsurerName.Contains(search)).CountAsync();

            return Json(new { total, rows = insurer });
        }
        /// <summary>
        /// Loads one page of a location's assignments, with location, insurer and histories
        /// included, filtered by insurer name, sorted by it, then skipped and taken by offset and
        /// limit. The rows are mapped to view models afterwards in memory.
        /// </summary>
        private async Task<List<InsurersLocationsCompleteViewModel>> GetPaginateInsurersLocationsAsync(int offset,
            int limit,
            string orderBy,
            string searchText,
            int locationID)
        {
            var model = await _context.InsurersLocations
               .Where(l => l.LocationId == locationID)
               .Include(i => i.Locations)
               .Include(j => j.Insurers)
               .Include(h => h.InsurerHistories)
               .DefaultIfEmpty()
               .Where(c => c.Insurers.InsurerName.Contains(searchText))
               .OrderBy(o => o.Insurers.InsurerName)
               .Skip(offset)
               .Take(limit)
               .ToListAsync();

            var hasHistory = model.Select(s => s.Id).ToList();
            // The mapping runs in memory, so a missing insurer or location yields a null name.
            // Null ids fall back to 1 and null flags to false.
            var list = model.Select(s => new InsurersLocationsCompleteViewModel()
            {
                InsurerName = s.Insurers?.InsurerName,
                LocationName = s.Locations?.LocationName,
                Description = s.Description,
                IsActive = s.IsActive,
                InsurerID = s.InsurerId.GetValueOrDefault(1),
                InsurersLocationsID = s.Id,
                LocationID = s.LocationId.GetValueOrDefault(1),
                HasDiffrence = s.HasDiffrence.GetValueOrDefault(),
                IsMultiValue = s.MultiValue.GetValueOrDefault(),
                WebServiceIsActive = s.WebServiceIsActive.GetValueOrDefault(),
            }).ToList();

            // Row numbers continue from the page offset: offset 20 numbers the rows 21, 22 and so
            // on, so numbering carries across pages.
            foreach (var by in list)
                by.Row = ++offset;

            return list;
        }
        [HttpGet]
        [AjaxOnly]
        [DisplayName("درج و ویرایش")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Render(int locationid, int id)
        {
            // The location must exist, otherwise the result is 404.
            var location = await _context.Locations.FindAsync(locationid);
            if (location == null)
            {
                ViewBag.Alert = "درخواست معتبر نیست";
                return NotFound();
            }
            // An id of 0 leaves this form empty for a new assignment.
            var vm = new InsurersLocationsViewModel(locationid, null);
            if (id != 0)
            {
                // When editing, the row is loaded with its insurer and location. A missing row
                // adds a model error but the form is still rendered.
                var model = await _context.InsurersLocations.Where(w => w.Id == id).Include(i => i.Insurers).Include(l => l.Locations).FirstOrDefaultAsync();
                if (model == null)
                    ModelState.AddModelError(string.Empty, "اطلاعات یافت نشد");
                else
                {
                    // A null InsurerId or LocationId shows as 1, and a null flag shows as false.
                    vm.InsurerID = model.InsurerId.GetValueOrDefault(1);
                    vm.InsurerName = model.Insurers?.InsurerName;
                    vm.LocationID = model.LocationId.GetValueOrDefault(1);
                    vm.LocationName = model.Locations?.LocationName;
                    vm.InsurersLocationsID = model.Id;
                    vm.IsActive = model.IsActive;
                    vm.HasDiffrence = model.HasDiffrence.GetValueOrDefault();
                    vm.MultiValue = model.MultiValue.GetValueOrDefault();
                    vm.WebServiceEconomicCode = model.WebServiceEconomicCode;
                    vm.WebServiceIsActive = model.WebServiceIsActive.GetValueOrDefault();
                    vm.WebServicePassword = model.WebServicePassword;
                    vm.WebServiceUserName = model.WebServiceUserName;
                    // When no insurer is loaded, the web-service type falls back to the
                    // AsanbimeService enum member.
                    vm.InsuranceWebServiceType = model.Insurers?.InsuranceWebServiceType ?? InsuranceWebServiceType.AsanbimeService;
                    vm.BankMelliSenderCode = model.BankMelliSenderCode;
                    vm.Description = model.Description;
                    vm.IsRegisteredOnline = model.IsRegisteredOnline;
                }

                // When editing, the row's own insurer is passed in so it stays in the list beside
                // the unassigned insurers and is preselected. Without it, the filter would drop it
                // as already assigned.
                ViewBag.Insurers = new SelectList(await GetNotDefinedInsurerAsync(locationid, model?.InsurerId), "Id", "InsurerName", model?.InsurerId);
            }
            else
            {
                // A new assignment can only pick an insurer that has no row for this location yet.
                ViewBag.Insurers = new SelectList(await GetNotDefinedInsurerAsync(locationid), "Id", "InsurerName");
            }


            return PartialView("_Render", vm);
        }

        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(InsurersLocationsViewModel vm)
        {
            if (ModelState.IsValid)
            {
                if (vm.InsurersLocationsID > 0)
                {
                    // A missing row only adds a model error. Nothing is saved and the repository
                    // is not called.
                    var model = await _context.InsurersLocations.FindAsync(vm.InsurersLocationsID);
                    if (model == null)
                        ModelState.AddModelError(string.Empty, "اطلاعات مورد نظر یافت نشد");
                    else
                    {
                        // Only the settings change on update. LocationId and InsurerId keep their
                        // stored values, so moving an assignment needs a new row.
                        model.IsActive = vm.IsActive;
                        model.Description = vm.Description;
                        // An unchecked box is stored as null, not false, and readers turn it back
                        // with GetValueOrDefault. For example, false goes in as null and reads
                        // back as false.
                        model.HasDiffrence = vm.HasDiffrence ? true : null;
                        model.MultiValue = vm.MultiValue ? true : null;
                        model.IsRegisteredOnline = vm.IsRegisteredOnline;
                        model.WebServiceEconomicCode = vm.WebServiceEconomicCode;
                        model.WebServiceIsActive = vm.WebServiceIsActive;
                        model.WebServicePassword = vm.WebServicePassword;
                        model.WebServiceUserName = vm.WebServiceUserName;
                        model.BankMelliSenderCode = vm.BankMelliSenderCode;

                        // UpdateAsync is the context helper used for edits, whereas the insert
                        // path below calls SaveChangesAsync itself.
                        await _context.UpdateAsync(model);
                        TempData["notification"] = EditSuccess;
                        // Reached only on a successful update, not when the row was missing or
                        // ModelState was invalid.
                        _insurer.RemoveListInsurerListOfCurrentLocation(vm.LocationID);
                    }
                }
                else
                {
                    // A new row always starts active, whatever the form sent. The web-service
                    // fields are not set here; only the update path writes them.
                    var ins = new InsurersLocations
                    {
                        LocationId = vm.LocationID,
                        InsurerId = vm.InsurerID,
                        Description = vm.Description,
                        IsActive = true,
                        HasDiffrence = vm.HasDiffrence ? true : null,
                        MultiValue = vm.MultiValue ? true : null,
                        BankMelliSenderCode = vm.BankMelliSenderCode,
                        IsRegisteredOnline = vm.IsRegisteredOnline
                    };
                    // AddAsync only tracks the new row; SaveChangesAsync on the next line writes
                    // it.
                    await _context.InsurersLocations.AddAsync(ins);
                    await _context.SaveChangesAsync();
                    TempData["notification"] = InsertSuccess;
                    _insurer.RemoveListInsurerListOfCurrentLocation(vm.LocationID);
                }
            }

            return PartialView("_Render", vm);
        }
        private bool InsurersLocationsExists(int id)
        {
            return _context.InsurersLocations.Any(e => e.Id == id);
        }
        /// <summary>
        /// Returns insurers, ordered by name, that have no assignment row for this location, plus
        /// the insurer whose id is insurerid. For example, if the location has rows for insurers 3
        /// and 5 and insurerid is 5, every insurer except 3 is returned. With insurerid null the
        /// equality never matches, so only unassigned insurers come back.
        /// </summary>
        private async Task<List<Insurer>> GetNotDefinedInsurerAsync(int locationid, int? insurerid = null)
        {
            // The location's rows are loaded in full. Their InsurerId values, which may be null,
            // become the exclusion list used in the second query.
            var listexistInsurer = await _context.InsurersLocations.Where(w => w.LocationId == locationid).ToListAsync();
            var existID = listexistInsurer.Select(s => s.InsurerId);

            var notDefinedReport = await _context.Insurers.Where(w => w.Id == insurerid || (!existID.Contains(w.Id)))
                                               .OrderBy(o => o.InsurerName).ToListAsync();

            return notDefinedReport.ToList();
        }


        #region DuplicatationInsurerLocation
        [HttpGet]
        public async Task<IActionResult> DuplicatationInsurers(int id)
        {
            // An id of 0 returns the view with no model and a model error.
            if (id == 0)
            {
                ModelState.AddModelError("", "یک بیمه را انتخاب نمایید");
                return View();
            }
            // The insurer is included because its name is shown on the form.
            var model = await _context.InsurersLocations.Include(i => i.Insurers)
                                     .FirstOrDefaultAsync(f => f.Id == id);
            if (model == null)
            {
                ModelState.AddModelError("", "یک بیمه را انتخاب نمایید");

                return View();
            }
            // Only the source row id and insurer name are filled in; the target is chosen on the
            // form.
            var vm = new InsurersLocationsDuplicationviewmodel()
            {
                InsurersLocationsID = model.Id,
                InsurerName = model.Insurers.InsurerName
            };

            return View(vm);
        }

        [HttpPost]
        public async Task<IActionResult> DuplicatationInsurers(InsurersLocationsDuplicationviewmodel vm)
        {
            // Both ids must be non-zero before ModelState is even checked.
            if (vm.InsurersLocationsID == 0 || vm.DupblicationInsurerId == 0)
            {
                ModelState.AddModelError("", "داده های ورودی را بررسی نمایید");
                return View();
            }
            if (ModelState.IsValid)
            {

                // The source has to exist and have contracts, histories and history details. Each
                // gap returns the view with the same error before anything on the target is
                // touched.
                var insurerLocations = await _context.InsurersLocations.Where(w => w.Id == vm.InsurersLocationsID).ToListAsync();
                if (!insurerLocations.Any())
                {
                    ModelState.AddModelError("", "بیمه اصلی داده ای برای کپی کردن ندارد");
                    return View();
                }
                var servicesContracts = await _context.MasterServiceInsuranceContract.Where(w => w.InsurerlocationId == vm.InsurersLocationsID).ToListAsync();
                if (!servicesContracts.Any())
                {
                    ModelState.AddModelError("", "بیمه اصلی داده ای برای کپی کردن ندارد");
                    return View();
                }
                var firstInsurerHistories = await _context.InsurerHistories.Where(w => w.InsurersLocationsId == vm.InsurersLocationsID).ToListAsync();
                if (!firstInsurerHistories.Any())
                {
                    ModelState.AddModelError("", "بیمه اصلی داده ای برای کپی کردن ندارد");
                    return View();
                }
                var firstInsurerHistoriesIds = firstInsurerHistories.Select(s => s.Id).ToList();
                // The details are gathered for all of the source histories at once, through their
                // ids.
                var firstInsurerHistoryDetails = await _context.InsurerHistoryDetails.Where(w => firstInsurerHistoriesIds.Contains(w.InsurerHistoryId)).ToListAsync();
                if (!firstInsurerHistoryDetails.Any())
                {
                    ModelState.AddModelError("", "بیمه اصلی داده ای برای کپی کردن ندارد");
                    return View();
                }
                // The target's existing contracts are marked for removal on the context.
                var servicesOfContract = await _context.MasterServiceInsuranceContract.Where(w => w.InsurerlocationId == vm.DupblicationInsurerId).ToListAsync();
                if (servicesOfContract.Any())
                {
                    _context.MasterServiceInsuranceContract.RemoveRange(servicesOfContract);
                }
                // For the target's histories, the details are marked for removal first, then the
                // histories, so children go before their parents.
                var secondInsurerHistories = await _context.InsurerHistories.Where(w => w.InsurersLocationsId == vm.DupblicationInsurerId).ToListAsync();
                if (secondInsurerHistories.Any())
                {
                    var historyIds = secondInsurerHistories.Select(s => s.Id).ToList();
                    var historyDetails = await _context.InsurerHistoryDetails.Where(w => historyIds.Contains(w.InsurerHistoryId)).ToListAsync();
                    if (historyDetails.Any())
                    {
                        _context.InsurerHistoryDetails.RemoveRange(historyDetails);
                    }
                    _context.InsurerHistories.RemoveRange(secondInsurerHistories);
                }

                #region Set New Entity
                var newInsurerLocation = new InsurersLocations();
                var newHistories = new List<InsurerHistory>();
                foreach (var item in firstInsurerHistories)
                {
                    var history = new InsurerHistory()
                    {
                        Description = item.Description,
                        IsActive = item.IsActive,
                        HistoryName = item.HistoryName,
                        InsurersLocationsId = item.InsurersLocationsId,
                        InsurerId = item.InsurerId
                    };
                    var newDetails = new List<InsurerHistoryDetail>();
                    foreach (var detailItem in firstInsurerHistoryDetails)
                    {
                        var detail = new InsurerHistoryDetail()
                        {
                            StartDate = detailItem.StartDate,
                            EndDate = detailItem.EndDate,
                            ApplyDate = detailItem.ApplyDate,
                            AnesthesiaValue = detailItem.AnesthesiaValue,
                            ProfessionalValue = detailItem.ProfessionalValue,
                            TechnicalValue = detailItem.TechnicalValue,
                            IsFixedCost = detailItem.IsFixedCost,
                            FixedCostValue = detailItem.FixedCostValue,
                            IsDiffrentInsurerPercent = detailItem.IsDiffrentInsurerPercent
                        };
                        newDetails.Add(detail);
                    }
                    newHistories.Add(history);
                }

                var newServicesContracts = new List<MasterServiceInsuranceContract>();
                foreach (var item in servicesContracts)
                {
                }
                newInsurerLocation.InsurerHistories = newHistories;
                newInsurerLocation.Contracts = newServicesContracts;
                #endregion

            }
            else
            {
                // When validation fails, the form's location tree is rebuilt from all locations,
                // with vm.Ids as the selected ones.
                vm.TreeViewWithIds = new TreeviewWithIdsViewmodel(await _locationsRepository.GetAllLocationsAsync(false), vm.Ids);
            }

            return View();
        }
        #endregion

        #region InsurerHistories Data

        [HttpGet]
        [DisplayName("مشاهده")]

        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> IndexHistory(int insurerLocationId, int insurerId)
        {
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // Both ids are required, and the assignment must exist, otherwise the result is 404.
            if (insurerLocationId == 0 || insurerId == 0) return NotFound();

            // The location and insurer are included because their names go into the table header.
            var model = await _context.InsurersLocations.Include(i => i.Locations).Include(i => i.Insurers).FirstOrDefaultAsync(f => f.Id == insurerLocationId);
            if (model == null) return NotFound();

            // The location id and name come from the loaded row. Field1 to Field3 carry the two
            // ids and the insurer name into the _TableHistory partial, and insurerId is passed on
            // as sent.
            var tableFieldsView = new TableFieldsViewModel(areaName, controllerName, typeof(InsurerHistory).GetClassDescription(), model.LocationId.GetValueOrDefault(),
                model.Locations?.LocationName,"","_TableHistory","")
            {
                Field1 = insurerLocationId.ToString(),
                Field2 = insurerId.ToString(),
                Field3 = model.Insurers.InsurerName
            };

            ViewBag.TableFieldsViewModel = tableFieldsView;
            return View("IndexPublic1");
        }
        /// <summary>
        /// Returns one page of histories as JSON for an assignment and insurer pair. Either id
        /// being 0 gives 404.
        /// </summary>
        public async Task<IActionResult> GetDataHistory(int offset, int limit, string sort, string order, string search, int insurerLocationId, int insurerId)
        {
            if (insurerLocationId == 0 || insurerId == 0)
                return NotFound();

            // An empty search makes the HistoryName filter match every history.
            if (string.IsNullOrWhiteSpace(search))
                search = "";
            else
                search = search.CleanString();

            // Sorted and paged by history name, and a limit of 0 takes everything through
            // int.MaxValue. Each row shows dates from whichever detail FirstOrDefault yields,
            // formatted yyyy/MM/dd by ConvertMiladiToShamsi. With no details the dates are empty
            // strings, and the percent is 0 unless the flag is true.
            var model = await _context.InsurerHistories
                       .Where(w => w.InsurersLocationsId == insurerLocationId && w.InsurerId == insurerId)
                       .Where(w => w.HistoryName.Contains(search))
                       .OrderBy(o => o.HistoryName)
                       .Skip(offset)
                       .Take(limit == 0 ? int.MaxValue : limit)
                       .Select(s => new InsurerHistoriesViewModel()
                       {
                           InsurerHistoryID = s.Id,
                           HistoryName = s.HistoryName,
                           Description = s.Description,
                           IsActive = s.IsActive,
                           InsurerId = s.InsurersLocations.InsurerId.GetValueOrDefault(),
                           InsurersLocationsId = s.InsurersLocationsId,
                           StartDate = s.InsurerHistoryDetails.Any()
                           ? s.InsurerHistoryDetails.FirstOrDefault().StartDate.ConvertMiladiToShamsi("yyyy/MM/dd")
                           : "",
                           EndDate = s.InsurerHistoryDetails.Any()
                           ? s.InsurerHistoryDetails.FirstOrDefault().EndDate.ConvertMiladiToShamsi("yyyy/MM/dd")
                           : "",
                           ApplyDate = s.InsurerHistoryDetails.Any()
                           ? s.InsurerHistoryDetails.FirstOrDefault().ApplyDate.ConvertMiladiToShamsi("yyyy/MM/dd")
                           : "",
                           IsDiffrentInsurerPercent = s.InsurerHistoryDetails.Any() ?
                           s.InsurerHistoryDetails.FirstOrDefault().IsDiffrentInsurerPercent == true :
                           false,
                           DiffrentInsurerPercent = s.InsurerHistoryDetails.Any()
                           ? s.InsurerHistoryDetails.FirstOrDefault().IsDiffrentInsurerPercent == true
                            ? s.InsurerHistoryDetails.FirstOrDefault().DiffrentInsurerPercent.GetValueOrDefault()
                            : 0
                           : 0
                       })
                       .ToListAsync();
            // This first count ignores the search term; it is recounted with the name filter only
            // when search is non-empty.
            var total = await _context.InsurerHistories.Where(w => w.InsurersLocationsId == insurerLocationId && w.InsurerId == insurerId).CountAsync();

            if (limit == 0)
                limit = total;
            // Numbering starts after offset, so offset 10 gives rows 11, 12 and so on.
            foreach (var item in model)
                item.Row = ++offset;
            if (search != "") total = await _context.InsurerHistories.Where(w => w.InsurersLocationsId == insurerLocationId && w.InsurerId == insurerId && w.HistoryName.Contains(search)).CountAsync();

            return Json(new { total, rows = model });

        }



        [HttpGet]
        [DisplayName("ایجاد تاریخچه بیمه")]

        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> RenderHistory(int id, int insurersLocationsID, int insurerid)
        {
            var vm = new InsurerHistoriesViewModel(id);
            vm.InsurersLocationsId = insurersLocationsID;
            vm.InsurerId = insurerid;
            // When id is above 0, the stored history's parent ids replace those sent in the query.
            // A missing history adds a model error but the form still renders.
            if (id > 0)
            {
                var model = await _context.InsurerHistories.Where(w => w.Id == id)
                              .FirstOrDefaultAsync();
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

        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdateHistory(InsurerHistoriesViewModel viewmodel, CancellationToken cancellationToken)
        {
            if (ModelState.IsValid)
            {
                // An edit changes only the name, description and active flag; the parent ids stay
                // as stored.
                if (viewmodel.InsurerHistoryID > 0)
                {
                    var model = await _context.InsurerHistories.FindAsync(viewmodel.InsurerHistoryID);
                    if (model == null)
                        ModelState.AddModelError(string.Empty, "اطلاعات مورد نظر یافت نشد");
                    else
                    {
                        model.Description = viewmodel.Description;
                        model.IsActive = viewmodel.IsActive;
                        model.HistoryName = viewmodel.HistoryName;

                        await _context.UpdateAsync(model, cancellationToken);
                        TempData["notification"] = EditSuccess;
                    }
                }
                else
                {
                    // A new history takes its parent ids from the posted form.
                    var ins = new InsurerHistory
                    {
                        Description = viewmodel.Description,
                        IsActive = viewmodel.IsActive,
                        HistoryName = viewmodel.HistoryName,
                        InsurersLocationsId = viewmodel.InsurersLocationsId,
                        InsurerId = viewmodel.InsurerId

                    };
                    await _context.InsurerHistories.AddAsync(ins);
                    await _context.SaveChangesAsync();
                    TempData["notification"] = InsertSuccess;
                }

            }

            return PartialView("_RenderInsureHistory", viewmodel);
        }
        private bool InsurerHistoryExists(string historyName)
        {
            return _context.InsurerHistories.Any(e => e.HistoryName == historyName);
        }

        #endregion


        #region Details

        [HttpGet]
        public async Task<IActionResult> RenderDetails(int id, int historyid)
        {
            // A historyid of 0 is 404.
            if (historyid == 0) return NotFound();
            // Both id and historyid must match, so a detail id that belongs to another history is
            // not returned.
            var viewmodel = await _context.InsurerHistoryDetails.Where(w => w.Id == id && w.InsurerHistoryId == historyid)
                  .Select(s => new InsurerHistoriesDetailViewModel()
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
                      InsertBy = s.InsertBy,
                      UpdateBy = s.UpdateBy,
                      PersianInsertDate = s.InsertDate.ConvertMiladiToShamsi(""),
                      PersianUpdateDate = s.UpdateDate.ConvertMiladiToShamsi(""),
                      Description = s.Description,
                      HistoryName = s.InsurerHistory.HistoryName

                  }).FirstOrDefaultAsync();
            // A non-zero id that matched nothing gives 404.
            if (viewmodel == null && id != 0)
                return NotFound();
            viewmodel ??= new InsurerHistoriesDetailViewModel(id, historyid); // id 0: a new period, maybe the history's first
            // A null result becomes an empty list, so the partial always receives a list.
            var historyDetails = await GetHistoryDetail(historyid);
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



        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateDetails(InsurerHistoriesDetailViewModel viewmodel)
        {
            // Without a history id there is nothing to attach the period to, so the result is 404.
            if (viewmodel.InsurerHistoryId == 0)
                return NotFound();
            if (ModelState.IsValid)
            {
                // A posted detail id above 0 is not saved here; the edit partial is returned
                // instead.
                if (viewmodel.InsurerHistoryDetailId > 0)
                {
                    return PartialView("_EditDetails", viewmodel);
                }
                // Any date ConvertShamsiToMiladi returns as null is stored as today. A false flag
                // and a percent of 0 are stored as null, and readers restore them with ?? false
                // and ?? 0. For example, false and 0 go in as null, null and show as false and 0.
                var detail = new InsurerHistoryDetail()
                {
                    InsurerHistoryId = viewmodel.InsurerHistoryId,
                    ApplyDate = viewmodel.ApplyDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                    StartDate = viewmodel.StartDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                    EndDate = viewmodel.EndDate.ConvertShamsiToMiladi() ?? DateTime.Today,
                    AnesthesiaValue = viewmodel.AnesthesiaValue,
                    ProfessionalValue = viewmodel.ProfessionalValue,
                    TechnicalValue = viewmodel.TechnicalValue,
                    IsFixedCost = viewmodel.IsFixedCost,
                    FixedCostValue = viewmodel.FixedCostValue,
                    IsDiffrentInsurerPercent = viewmodel.IsDiffrentInsurerPercent == true ? true : null,
                    DiffrentInsurerPercent = viewmodel.DiffrentInsurerPercent == 0 ? null : viewmodel.DiffrentInsurerPercent,
                    Description = viewmodel.Description
                };
                await _context.AddAsync(detail);
                await _context.SaveChangesAsync();
            }

            // The list is reloaded even when ModelState is invalid, so the form still shows the
            // existing periods.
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
        #region Edit

        [HttpGet]
        public async Task<IActionResult> EditDetails(int id, int historyid)
        {
            // Both ids must be non-zero.
            if (historyid == 0 || id == 0) return NotFound();
            // The detail is found by id alone, while the list beneath it is loaded for historyid
            // as sent.
            var viewmodel = await _context.InsurerHistoryDetails.Include(i => i.InsurerHistory).Where(w => w.Id == id)
                .Select(s => new InsurerHistoriesDetailViewModel()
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
                    Description = s.Description,
                    HistoryName = s.InsurerHistory.HistoryName
                }).FirstOrDefaultAsync();
            // An unknown detail id is 404.
            if (viewmodel == null)
                return NotFound();
            var historyDetails = await GetHistoryDetail(historyid);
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

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> UpdateDetails(InsurerHistoriesDetailViewModel viewmodel)
        {
            // A history id of 0 gives 404 before anything else.
            if (viewmodel.InsurerHistoryId == 0)
                return NotFound();
            if (ModelState.IsValid)
            {
                // A detail id of 0 returns the create partial without saving anything.
                if (viewmodel.InsurerHistoryDetailId > 0)
                {
                    // A detail that no longer exists adds an error and returns the create partial.
                    var model = await _context.InsurerHistoryDetails.FindAsync(viewmodel.InsurerHistoryDetailId);
                    if (model == null)
                    {
                        ModelState.AddModelError("", "خطا در خواندن داده ها. مجددا تلاش نمایید.");
                        return PartialView("_RenderDetails", viewmodel);
                    }
                    // Same conversions as CreateDetails: dates that convert to null become today,
                    // and a false flag or 0 percent becomes null. InsurerHistoryId is never
                    // changed, so a period cannot move to another history here.
                    model.StartDate = viewmodel.StartDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                    model.EndDate = viewmodel.EndDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                    model.ApplyDate = viewmodel.ApplyDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                    model.IsActive = viewmodel.IsActive;
                    model.ProfessionalValue = viewmodel.ProfessionalValue;
                    model.TechnicalValue = viewmodel.TechnicalValue;
                    model.AnesthesiaValue = viewmodel.AnesthesiaValue;
                    model.IsFixedCost = viewmodel.IsFixedCost;
                    model.FixedCostValue = viewmodel.FixedCostValue;
                    model.IsDiffrentInsurerPercent = viewmodel.IsDiffrentInsurerPercent == true ? true : null;
                    model.DiffrentInsurerPercent = viewmodel.DiffrentInsurerPercent == 0 ? null : viewmodel.DiffrentInsurerPercent;
                    model.Description = viewmodel.Description;

                    // Update marks the loaded entity as modified, and SaveChangesAsync then writes
                    // it.
                    _context.InsurerHistoryDetails.Update(model);
                    await _context.SaveChangesAsync();
                }
                else
                {
                    return PartialView("_RenderDetails", viewmodel);
                }
            }

            // Reloaded after the save, so the list shows the new values.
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
        #endregion

        #endregion

        /// <summary>
        /// Projects every detail of one history into view models for the list under the detail
        /// forms, with no ordering applied. The field mapping is the same as RenderDetails except
        /// HistoryName. When the history has no details, the result is the empty list that
        /// ToListAsync returns.
        /// </summary>
        private async Task<List<InsurerHistoriesDetailViewModel>?> GetHistoryDetail(int insurerHistoryId)
        {
            var historyDetails = await _context.InsurerHistoryDetails.Where(w => w.InsurerHistoryId == insurerHistoryId)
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
                                                           InsertBy = s.InsertBy,
                                                           UpdateBy = s.UpdateBy,
                                                           PersianInsertDate = s.InsertDate.ConvertMiladiToShamsi(""),
                                                           PersianUpdateDate = s.UpdateDate.ConvertMiladiToShamsi(""),
                                                           Description = s.Description

                                                       }).ToListAsync();
            return historyDetails;

        }
    }




}

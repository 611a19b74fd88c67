/*
 * An admin MVC controller that manages the tree of locations (top-level centers and the sections
 * beneath them): it lists them, renders an edit form, creates or updates them and deletes them.
 * Each write to a location's settings clears the matching memory-cache entries so cached location
 * settings and insurer lists are rebuilt later. Other actions store a location image, edit SMS
 * fields on top-level locations and import staff users. The import calls a stored procedure on
 * each location's own salary database, then creates, deactivates or back-fills users and links
 * them to a per-location role. Most actions return partial views for the admin page.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using AutoMapper;
using Common.Attributes;
using Common.Utilities;
using Data;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Service.Contracts;
using ViewModels.Location;
using Service.IhioService.IHIO_hrx;
using ViewModels.Settings;
using Microsoft.EntityFrameworkCore;
using System.IO;

namespace WebAppHis.Areas.Admin.Controllers
{
    /// <summary>
    /// Requires the DynamicPermission policy only on Index; the other actions carry no
    /// authorization attribute of their own here.
    /// </summary>
    [Area("Admin")]
    [DisplayName("مدیریت سامانه| مراکز و بخشها")]
    public class LocationsController : BaseAdminController
    {
        /// <summary>
        /// The EF Core context that the actions use directly for Locations, LocationActivityTypes,
        /// LocationRoles and Users.
        /// </summary>
        private readonly PortalDbContext _context;
        /// <summary>
        /// Repository used for list queries, the duplicate-name check and the lookup of a parent
        /// location by name.
        /// </summary>
        private readonly Service.HisRepository.Interfaces.ILocationsRepository _locationsRepository;
        private readonly IApplicationUserManager _userManager;
        private readonly IApplicationRoleManager _roleManager;
        private readonly IMapper _mapper;
        /// <summary>
        /// Shared memory cache; RemoveRequiredCache evicts location-specific keys from it after
        /// inserts and updates.
        /// </summary>
        private readonly Microsoft.Extensions.Caching.Memory.IMemoryCache _cache;
        /// <summary>
        /// Client for the IHIO service; only GetIhioPartnerId uses it.
        /// </summary>
        private readonly Service.IhioService.IHIO_hrx.IIhioRepository _ihio;
        /// <summary>
        /// Error text added to ModelState when a location id does not resolve.
        /// </summary>
        private const string LocationsNotFound = "قسمت درخواستی یافت نشد.";
        /// <summary>
        /// Error text CreateOrUpdate shows when IsExistLocations reports a name clash.
        /// </summary>
        private const string LocationsDuplicate = "نام قسمت تکراری است.";
        private const string LocationsChoose = "مدیریت را انتخاب نمایید";

        /// <summary>
        /// Receives all dependencies by injection and passes the user manager and context on to
        /// BaseAdminController as well.
        /// </summary>
        public LocationsController(PortalDbContext context, IMapper mapper,
            Service.HisRepository.Interfaces.ILocationsRepository locationsRepository, IApplicationRoleManager roleManager, IApplicationUserManager userManager, Microsoft.Extensions.Caching.Memory.IMemoryCache cache, Service.IhioService.IHIO_hrx.IIhioRepository ihio) : base(userManager, context)
        {
            _context = context;
            // Each dependency except the IHIO repository is assigned and then checked with
            // CheckArgumentIsNull, so construction fails early when the container supplies no
            // instance.
            Common.Utilities.ObjectExtensions.CheckArgumentIsNull(_context, nameof(_context));
            _mapper = mapper;
            Common.Utilities.ObjectExtensions.CheckArgumentIsNull(_mapper, nameof(_mapper));
            _locationsRepository = locationsRepository;
            Common.Utilities.ObjectExtensions.CheckArgumentIsNull(_locationsRepository, nameof(_locationsRepository));
            _roleManager = roleManager;
            Common.Utilities.ObjectExtensions.CheckArgumentIsNull(_roleManager, nameof(_roleManager));
            _userManager = userManager;
            Common.Utilities.ObjectExtensions.CheckArgumentIsNull(_userManager, nameof(_userManager));
            _cache = cache;
            Common.Utilities.ObjectExtensions.CheckArgumentIsNull(_cache, nameof(_cache));
            _ihio = ihio;
        }

        /// <summary>
        /// Entry page. It redirects to the user panel's work table when the user may see no
        /// locations; otherwise it renders the table page.
        /// </summary>
        [HttpGet]
        [DisplayName("مشاهده")]
        [Microsoft.AspNetCore.Authorization.Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // The permitted list comes from a helper this class does not define; it feeds both the
            // access check and the dropdown.
            var validLocations = await GetPermitListLocationsAsync();

            if (!validLocations.Any())
                return RedirectToAction("Index", "WorkTable", new
                {
                    area = "UserPanel",
                    message = " شما به این قسمت دسترسی ندارید و یا دسترسی شما خوانده نشده است"
                });
            // The session's parent location is preselected in the dropdown and is also passed to
            // the table model as the current location.
            var plid = GetParentLocationIdFromSession();
            ViewBag.locationId = new SelectList(validLocations, "Id", "LocationName", plid);
            // Area, action and controller are read from route data so the shared table partial can
            // build its URLs. The action value is read here but not passed on.
            var areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();
            // The table caption comes from the Locations entity's class description, not from this
            // controller's DisplayName.
            ViewBag.TableFieldsViewModel = new ViewModels.ReportRequiermentsViewModels.TableFieldsViewModel(areaName,
                controllerName, typeof(Entities.LocationsEntities.Locations).GetClassDescription(),
                plid, "", "", "_Table", "");

            return View("IndexPublic1");
        }
        /// <summary>
        /// JSON source for the client-side table. It returns an object with total and rows, which
        /// is the shape the table script reads.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset,
            int limit, string sort, int locationId)
        {
            var location = new List<ViewModels.Location.LocationViewModelSmall>();
            // A locationId of 0 means none was chosen, so the session's parent location is used
            // instead.
            var parentLocationId = locationId == 0 ? GetParentLocationIdFromSession() : locationId;


            // The total is first the unfiltered count of direct children of the chosen parent. It
            // is replaced by the filtered count when a search term is given.
            var total = await _context.Locations.Where(w => w.ParentLocationID == parentLocationId)
                .CountAsync();
            // Blank or whitespace search becomes an empty string; otherwise the term goes through
            // CleanString before it reaches the repository.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            if (limit == 0)
                limit = total;

            // The repository returns the full result for the parent and search term; offset and
            // limit do not narrow this list.
            location = await _locationsRepository.GetAllLocationsAsync(parentLocationId, search);
            if (search != "")
                total = location.Count();


            // Row numbers continue from the offset. With offset 20 and three items, offset becomes
            // 21, 22 and 23 in turn, and each item gets the new value.
            foreach (var item in location)
                item.Row = offset += 1;

            return Json(new
            {
                total,
                rows = location
            });
        }

        /// <summary>
        /// Returns the edit form. Id 0 gives an empty form for a new location, a known id gives a
        /// filled one, and an unknown id gives an empty form with an error.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> RenderLocations(int locationID)
        {
            // The dropdown sources are loaded before the id check, because every branch returns
            // the same partial and needs them.
            ViewBag.Locations = await _locationsRepository.GetAllLocationsAsync(
                true, GetParentLocationIdFromSession());
            ViewBag.LocationActivityType = await _locationsRepository.GetAllLocationsActivityTypeAsync();
            var vm = new ViewModels.Location.LocationViewModel();
            if (locationID == 0)
                return PartialView("_RenderLocations", vm);
            var model = await _context.Locations.FindAsync(locationID);
            if (model == null)
            {
                ModelState.AddModelError(string.Empty, LocationsNotFound);
                return PartialView("_RenderLocations", vm);
            }

            // Parent and activity type are navigation properties that FindAsync does not load, so
            // they are loaded explicitly before being read below.
            await _context.Entry(model).Reference(c => c.Parent).LoadAsync();
            await _context.Entry(model).Reference(c => c.LocationsActivityType).LoadAsync();

            // Parent name, parent id and both bed counts are copied only when the location has a
            // parent, so top-level locations show blank values for these.
            if (model.Parent != null)
            {
                // The parent field combines name and id with a backtick, for example "Ward A`5",
                // as the form expects.
                vm.ParentLocationName = model.Parent.LocationName + "`" + model.ParentLocationID;
                vm.ParentLocationId = model.ParentLocationID;
                vm.ActiveBeds = model.ActiveBeds;
                vm.ApprovedBeds = model.ApprovedBeds;
            }

            vm.baseLocationTypes = model.baseLocationTypes;
            vm.LocationDisplayName = model.LocationDisplayName;
            vm.ManagerName = model.ManagerName;
            vm.ManagerTitle = model.ManagerTitle;
            vm.TechnicalManagerFirstName = model.TechnicalManagerFirstName;
            // HrMangerName on the view model is filled from TechnicalManagerLastName;
            // CreateOrUpdate writes it back to the same column.
            vm.HrMangerName = model.TechnicalManagerLastName;
            vm.TechnicalManagerNationalCode = model.TechnicalManagerNationalCode;
            vm.TechnicalManagerRegisteration = model.TechnicalManagerRegisteration;
            vm.TechnicalManagerTitle = model.TechnicalManagerTitle;
            vm.ReportsFolder = model.ReportsFolder;
            vm.Id = model.Id;
            vm.LocationName = model.LocationName;
            vm.IconAddress = model.IconAddress;
            // Activity id and name are filled only when the entity has an activity type id; the
            // activity type reference was loaded above.
            if (model.LocationActivityTypeID != null)
            {
                vm.LocationActivityTypeId = model.LocationActivityTypeID.Value;
                vm.LocationActivityType = model.LocationsActivityType.ActivityName;
            }

            // Nullable entity flags map to false when null. CreateOrUpdate stores unchecked flags
            // as null, so null and false both show as unchecked.
            vm.InPatientAdmit = model.InPatientAdmit ?? false;
            vm.OutPatientAdmit = model.OutPatientAdmit ?? false;
            vm.UnderCarePatientAdmit = model.UnderCarePatientAdmit ?? false;
            vm.LocationReceptionType = model.LocationReceptionType ?? 0;
            vm.IsSepratedDocuments = model.IsSepratedDocuments ?? false;
            vm.NextRecordNo = model.NextRecordNo;
            vm.DisableDoctor = model.IsDisableDoctor ?? false;
            vm.EnableSecondProvider = model.EnableSecondProvider ?? false;
            vm.EnableSaveRelatedAdmissionInfo = model.EnableSaveRelatedAdmissionInfo ?? false;
            vm.FishSalaryServerAddress = model.FishSalaryServerAddress;
            vm.FishSalaryDbName = model.FishSalaryDbName;
            vm.FishSalaryPersonSpName = model.FishSalaryPersonSpName;
            vm.FishSalarySpName = model.FishSalarySpName;
            vm.Hokm = model.Hokm;
            vm.NotShowRecordNoOnAdmission = model.NotNeedRecordNo ?? false;
            vm.ShowAddress = model.ShowPatientAddressInServiceList ?? false;
            vm.ShowServiceListOnAdmit = model.ShowServiceListOnAdmit ?? 0;
            // A null MaxPrintCashierFish shows as 1, not 0.
            vm.MaxPrintCashierFish = model.MaxPrintCashierFish ?? 1;
            vm.RasaLocationCode = model.RasaLocationCode;
            vm.BmiLocationCode = model.BmiLocationCode;
            vm.DayToShowServiceList = model.DayToShowServiceList;
            vm.EnableAutomaticServiceOnReception = model.EnableAutomaticServiceOnReception ?? false;
            vm.EnableDoctorVisit = model.EnableDoctorVisit ?? false;
            vm.DefaultGenderType = model.DefaultGenderType;

            return PartialView("_RenderLocations", vm);
        }

        /// <summary>
        /// Saves the edit form. A positive Id updates the existing row, and anything else inserts a
        /// new location. Both paths clear cache entries afterwards and return the form again.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateOrUpdate(ViewModels.Location.LocationViewModel vm)
        {
            // The else below belongs to the inner duplicate check, so an invalid ModelState skips
            // both branches and just redisplays the form.
            if (ModelState.IsValid)
                if (await _locationsRepository.IsExistLocations(vm.LocationName, vm.Id, vm.ParentLocationName, vm.ParentLocationId))
                {
                    ModelState.AddModelError(string.Empty, LocationsDuplicate);
                }
                else
                {
                    // The parent is resolved by name, not by the posted id. If no location has
                    // that name, the record becomes top-level with a null parent.
                    var parentLocations = await _locationsRepository.FindByLocationNameAsync(vm.ParentLocationName);
                    if (parentLocations != null)
                        vm.ParentLocationId = parentLocations.Id;
                    else vm.ParentLocationId = null;

                    if (vm.Id > 0)
                    {
                        // The activity type is matched by its display name from the form; if none
                        // matches, the posted LocationActivityTypeId is kept.
                        var activityTypeid =
                            await _context.LocationActivityTypes.Where(w => w.ActivityName == vm.LocationActivityType)
                                .FirstOrDefaultAsync();
                        if (activityTypeid != null)
                            vm.LocationActivityTypeId = activityTypeid.Id;

                        var model = await _context.Locations.FindAsync(vm.Id);
                        if (model != null)
                        {
                            model.LocationName = vm.LocationName;
                            model.ParentLocationID = vm.ParentLocationId;
                            // The base location type is overwritten only for top-level locations;
                            // for child locations the stored value stays.
                            if (parentLocations == null)
                                model.baseLocationTypes = vm.baseLocationTypes;

                            model.IconAddress = vm.IconAddress;
                            model.ActiveBeds = vm.ActiveBeds;
                            model.ApprovedBeds = vm.ApprovedBeds;
                            // An activity type id of 0 is stored as null on update. The insert
                            // path below maps 0 to 1 instead.
                            model.LocationActivityTypeID = vm.LocationActivityTypeId == 0
                                ? null
                                : vm.LocationActivityTypeId;
                            model.InPatientAdmit = vm.InPatientAdmit;
                            model.OutPatientAdmit = vm.OutPatientAdmit;
                            model.UnderCarePatientAdmit = vm.UnderCarePatientAdmit;
                            model.LocationDisplayName = vm.LocationDisplayName;
                            model.ManagerName = vm.ManagerName;
                            model.ManagerTitle = vm.ManagerTitle;
                            model.TechnicalManagerFirstName = vm.TechnicalManagerFirstName;
                            model.TechnicalManagerLastName = vm.HrMangerName;
                            model.TechnicalManagerNationalCode = vm.TechnicalManagerNationalCode;
                            model.TechnicalManagerRegisteration = vm.TechnicalManagerRegisteration;
                            model.TechnicalManagerTitle = vm.TechnicalManagerTitle;
                            model.ReportsFolder = vm.ReportsFolder;
                            model.NextRecordNo = vm.NextRecordNo;
                            model.IsSepratedDocuments = vm.IsSepratedDocuments;
                            model.LocationReceptionType = vm.LocationReceptionType;
                            // Boolean options are saved as true or null, never false, and
                            // RenderLocations reads null back as false.
                            model.IsDisableDoctor = vm.DisableDoctor == true ? true : null;
                            model.EnableSecondProvider = vm.EnableSecondProvider == true ? true : null;
                            model.EnableSaveRelatedAdmissionInfo = vm.EnableSaveRelatedAdmissionInfo == true ? true : null;
                            model.FishSalaryServerAddress = vm.FishSalaryServerAddress;
                            model.FishSalaryDbName = vm.FishSalaryDbName;
                            model.FishSalaryPersonSpName = vm.FishSalaryPersonSpName;
                            model.FishSalarySpName = vm.FishSalarySpName;
                            model.Hokm = vm.Hokm;
                            model.NotNeedRecordNo = vm.NotShowRecordNoOnAdmission == true ? true : null;
                            model.ShowPatientAddressInServiceList = vm.ShowAddress == true ? true : null;
                            // A ShowServiceListOnAdmit of 0 is stored as null here, but on insert
                            // it is stored as the Empty member.
                            model.ShowServiceListOnAdmit = vm.ShowServiceListOnAdmit == 0 ? null : vm.ShowServiceListOnAdmit;
                            model.MaxPrintCashierFish = vm.MaxPrintCashierFish;
                            model.RasaLocationCode = vm.RasaLocationCode;
                            model.BmiLocationCode = vm.BmiLocationCode;
                            model.DayToShowServiceList = vm.DayToShowServiceList;
                            model.EnableAutomaticServiceOnReception = vm.EnableAutomaticServiceOnReception == true ? true : null;
                            model.EnableDoctorVisit = vm.EnableDoctorVisit == true ? true : null;
                            // An UnDefined gender is stored as null so no default gender applies.
                            model.DefaultGenderType = vm.DefaultGenderType == Entities.Person.GenderType.UnDefined ? null : vm.DefaultGenderType;
                            await _context.UpdateAsync(model);
                            TempData["notification"] = EditSuccess;
                            // Cache keys are cleared after the update; see RemoveRequiredCache for
                            // the keys.
                            RemoveRequiredCache(vm.Id, vm.ParentLocationId);
                        }
                        else
                            ModelState.AddModelError(string.Empty, LocationsNotFound);
                    }
                    else
                    {
                        // LocationTypeID is always 1 for new records, and a missing activity type
                        // becomes 1.
                        var newLocation = new Entities.LocationsEntities.Locations
                        {
                            LocationName = vm.LocationName,
                            ParentLocationID = vm.ParentLocationId,
                            LocationTypeID = 1,
                            LocationActivityTypeID = vm.LocationActivityTypeId == 0 ? 1 : vm.LocationActivityTypeId,
                            IconAddress = vm.IconAddress,

                            ApprovedBeds = vm.ApprovedBeds,
                            ActiveBeds = vm.ActiveBeds,
                            LocationDisplayName = vm.LocationDisplayName,
                            ManagerName = vm.ManagerName,
                            ManagerTitle = vm.ManagerTitle,
                            TechnicalManagerFirstName = vm.TechnicalManagerFirstName,
                            TechnicalManagerLastName = vm.HrMangerName,
                            TechnicalManagerNationalCode = vm.TechnicalManagerNationalCode,
                            TechnicalManagerRegisteration = vm.TechnicalManagerRegisteration,
                            TechnicalManagerTitle = vm.TechnicalManagerTitle,
                            ReportsFolder = vm.ReportsFolder,
                            baseLocationTypes = vm.baseLocationTypes,

                            InPatientAdmit = vm.ParentLocationId == null ? true : vm.InPatientAdmit,
                            OutPatientAdmit = vm.OutPatientAdmit,
                            UnderCarePatientAdmit = vm.UnderCarePatientAdmit,
                            LocationReceptionType = vm.ParentLocationId == null ? Entities.LocationsEntities.LocationReceptionType.GeneralDesk : vm.LocationReceptionType,
                            IsSepratedDocuments = vm.IsSepratedDocuments,
                            NextRecordNo = vm.NextRecordNo,
                            IsDisableDoctor = vm.DisableDoctor == true ? true : null,
                            EnableSecondProvider = vm.EnableSecondProvider == true ? true : null,
                            EnableSaveRelatedAdmissionInfo = vm.EnableSaveRelatedAdmissionInfo == true ? true : null,
                            FishSalaryServerAddress = vm.FishSalaryServerAddress,
                            FishSalaryDbName = vm.FishSalaryDbName,
                            FishSalaryPersonSpName = vm.FishSalaryPersonSpName,
                            FishSalarySpName = vm.FishSalarySpName,
                            Hokm = vm.Hokm,
                            NotNeedRecordNo = vm.NotShowRecordNoOnAdmission == true ? true : null,
                            ShowPatientAddressInServiceList = vm.ShowAddress == true ? true : null,
                            ShowServiceListOnAdmit = vm.ShowServiceListOnAdmit == 0 ? Entities.LocationsEntities.ShowServiceListOnAdmit.Empty : vm.ShowServiceListOnAdmit,
                            RasaLocationCode = vm.RasaLocationCode,
                            BmiLocationCode = vm.BmiLocationCode,
                            MaxPrintCashierFish = vm.MaxPrintCashierFish,
                            DayToShowServiceList = vm.DayToShowServiceList,
                            EnableAutomaticServiceOnReception = vm.EnableAutomaticServiceOnReception == true ? true : null,
                            BedStatusType = vm.LocationReceptionType == Entities.LocationsEntities.LocationReceptionType.ServicesReception ? Entities.LocationsEntities.BedStatusType.Block : vm.LocationReceptionType == Entities.LocationsEntities.LocationReceptionType.Bed ? Entities.LocationsEntities.BedStatusType.Empty : null,
                            EnableDoctorVisit = vm.EnableDoctorVisit == true ? true : null,
                            DefaultGenderType = vm.DefaultGenderType == Entities.Person.GenderType.UnDefined ? null : vm.DefaultGenderType,
                        };

                        await _context.Locations.AddAsync(newLocation);
                        await _context.SaveChangesAsync();
                        TempData["notification"] = InsertSuccess;
                        // vm.Id is still 0 after insert, so the per-id keys removed are the ones
                        // ending in _0, next to the parent's keys.
                        RemoveRequiredCache(vm.Id, vm.ParentLocationId);
                    }
            }

            return PartialView("_RenderLocations", vm);
        }

        /// <summary>
        /// Removes the settings and insurer-list cache entries for both the location and its
        /// parent. A null parent maps to key 1; for example, id 7 with no parent clears
        /// LocationSettings_1, LocationSettings_7, InsurersLocationList_1 and
        /// InsurersLocationList_7.
        /// </summary>
        private void RemoveRequiredCache(int id, int? parentLocationId)
        {
            _cache.Remove($"LocationSettings_{parentLocationId ?? 1}");
            _cache.Remove($"LocationSettings_{id}");
            _cache.Remove($"InsurersLocationList_{parentLocationId ?? 1}");
            _cache.Remove($"InsurersLocationList_{id}");
        }


        /// <summary>
        /// Only top-level locations are accepted: id 0, an unknown id, or a location with a parent
        /// gives 404. The form starts from an empty view model.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> ForeignLocationServices(int id)
        {
            if (id == 0)
                return NotFound();

            var model = await _context.Locations.FindAsync(id);
            if (model == null || model.ParentLocationID.HasValue)
                return NotFound();

            var vm = new ViewModels.Location.LocationForeignServiceViewmodel();

            return PartialView("_RenderLocationsForeignService", vm);
        }

        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> ForeignLocationServices(ViewModels.Location.LocationForeignServiceViewmodel vm)
        {
            // The POST repeats the same top-level check on the posted id before touching the
            // entity.
            if (vm.Id == 0)
                return NotFound();
            if (ModelState.IsValid)
            {
                var model = await _context.Locations.FindAsync(vm.Id);
                if (model == null || model.ParentLocationID.HasValue)
                    return NotFound();
                await _context.UpdateAsync(model);
            }

            return PartialView("_RenderLocationsForeignService", vm);
        }

        /// <summary>
        /// Projects only the id and stored image bytes, so the other columns are not loaded. An
        /// unknown id renders the partial with a null model and an error.
        /// </summary>
        [HttpGet]
        public IActionResult LocationImage(int id)
        {

            var model = _context.Locations
            .Where(b => b.Id == id)
            .Select(b => new ImageLocationViewModel
            {
                LocationID = b.Id,
                ImageByte = b.Image
            }).FirstOrDefault();
            if (model == null)
            {
                ModelState.AddModelError("", "اطلاعات یافت نشد.");
            }
            return PartialView("_InsertOrUpdateLocationImage", model);
        }

        /// <summary>
        /// Stores an uploaded image on the location after checking its content with
        /// FileExtensions.IsValidFile. With no file selected, the image is left as it is and a
        /// notice says so.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> InsertOrUpdateLocationImage(ImageLocationViewModel viewModel)
        {
            if (viewModel.LocationID == 0)
                return NotFound();
            var location = await _context.Locations.FindAsync(viewModel.LocationID);
            // An unknown location redisplays the form without any error message.
            if (location == null)
                return PartialView("_InsertOrUpdateLocationImage", viewModel);
            if (ModelState.IsValid)
            {
                if (viewModel.Image != null)
                {
                    using (var memorySteam = new System.IO.MemoryStream())
                    {
                        // The extension comes from the client file name. Its dot is replaced by a
                        // space (".png" becomes " png") before it goes to the validator with the
                        // bytes.
                        var fileExtension = Path.GetExtension(viewModel.Image.FileName);
                        // The whole upload is buffered in memory, so IsValidFile can inspect the
                        // bytes and the same bytes can then be saved.
                        await viewModel.Image.CopyToAsync(memorySteam);
                        var types = Common.Utilities.FileExtensions.FileType.Image;
                        var result = Common.Utilities.FileExtensions.IsValidFile(
                           memorySteam.ToArray(), types, fileExtension.Replace('.', ' '));
                        if (result)
                        {
                            location.Image = memorySteam.ToArray();
                            await _context.SaveChangesAsync();
                            // The saved bytes are put back on the view model so the redisplayed
                            // partial shows the new image.
                            viewModel.ImageByte = memorySteam.ToArray();
                            TempData["notification"] = "آپلود فایل با موفقیت انجام شد.";
                        }
                        else
                        {
                            ModelState.AddModelError("", "فایل تصویر نامعتبر است.");
                        }
                    }
                }
                else
                {
                    TempData["notification"] = "تصویر تغییری نکرد ...";
                }
            }
            return PartialView("_InsertOrUpdateLocationImage", viewModel);
        }

        /// <summary>
        /// Streams the stored image bytes with an image/png content type, whatever format was
        /// uploaded. An unknown id gives 404.
        /// </summary>
        public async Task<IActionResult> ViewImage(int id)
        {
            var post = await _context.Locations.FindAsync(id);
            if (post == null)
                return NotFound();

            var stream = new MemoryStream(post.Image);
            return new FileStreamResult(stream, "image/png");
        }

        /// <summary>
        /// Shows the delete confirmation. The id arrives as a string and is parsed with int.Parse
        /// once HasValue reports it is non-empty.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> Delete(string categoryId)
        {
            if (!categoryId.HasValue())
                ModelState.AddModelError(string.Empty, LocationsNotFound);
            else
            {
                var category = await _context.Locations.FindAsync(int.Parse(categoryId));
                if (category == null)
                    ModelState.AddModelError(string.Empty, LocationsNotFound);
                else
                    return PartialView("_DeleteConfirmation", category);
            }


            return PartialView("_DeleteConfirmation");
        }

        /// <summary>
        /// Removes the location together with its direct children in one SaveChanges. Only
        /// locations whose ParentLocationID equals this id are loaded; deeper levels are not
        /// queried here.
        /// </summary>
        [HttpPost]
        [ActionName("Delete")]
        public async Task<IActionResult> DeleteConfirmed(Entities.LocationsEntities.Locations model)
        {
            if (model.Id == 0)
                ModelState.AddModelError(string.Empty, LocationsNotFound);
            else
            {
                var category = await _context.Locations.FindAsync(model.Id);
                if (category == null)
                    ModelState.AddModelError(string.Empty, LocationsNotFound);
                else
                {
                    var childLocations = await _context.Locations.Where(c => c.ParentLocationID == category.Id).ToListAsync();
                    if (childLocations.Count != 0)
                    {
                        _context.Locations.RemoveRange(childLocations);
                    }
                    _context.Locations.Remove(category);
                    await _context.SaveChangesAsync();
                    TempData["notification"] = DeleteSuccess;

                    // On success the deleted entity is passed to the partial, so the confirmation
                    // can still show its data.
                    return PartialView("_DeleteConfirmation", category);
                }
            }

            return PartialView("_DeleteConfirmation");
        }

        [HttpGet]
        public IActionResult DeleteGroupX()
        {
            return PartialView("_DeleteGroup");
        }

        /// <summary>
        /// Group delete for the ids checked in the table (the btSelectItem field). Each id's direct
        /// children and the location itself are marked for removal, and one SaveChanges at the end
        /// commits them all together.
        /// </summary>
        [HttpPost]
        [ActionName("DeleteGroupX")]
        public async Task<IActionResult> DeleteGroupConfirmedDisable(int[] btSelectItem)
        {
            // An empty selection adds an error and deletes nothing.
            if (!btSelectItem.Any())
                ModelState.AddModelError(string.Empty, "هیچ دسته بندی برای حذف انتخاب نشده است.");
            else
            {
                foreach (var item in btSelectItem)
                {
                    var childLocations = await _context.Locations.Where(c => c.ParentLocationID == item).ToListAsync();
                    if (childLocations.Count != 0)
                    {
                        _context.Locations.RemoveRange(childLocations);
                    }
                    // Ids that no longer exist are skipped, but their children found above are
                    // still removed.
                    var location = await _context.Locations.FindAsync(item);
                    if (location != null)
                    {
                        _context.Locations.Remove(location);
                    }
                }
                await _context.SaveChangesAsync();
                TempData["notification"] = "حذف گروهی اطلاعات با موفقیت انجام شد.";
            }
            return PartialView("_DeleteGroup");
        }

        /// <summary>
        /// Prepares the import form for a location. It requires a top-level location whose salary
        /// server, database and both procedure names are set.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetPersonsFromForeignDb(int id)
        {
            var vm = new LocationNameIdViewModel();
            if (id == 0)
            {
                ModelState.AddModelError("", "محل مورد نظر را انتخاب نمایید");
                return PartialView("_CreateFromForeignDb", vm);
            }

            var location = await _context.Locations.FirstOrDefaultAsync(f => f.Id == id);
            if (location == null)
            {
                ModelState.AddModelError("", "خطا در خواندن داده های مرکز");
                return PartialView("_CreateFromForeignDb", vm);
            }
            // Each of the four connection settings is compared with the empty string. A location
            // with a parent is rejected too, because only centers hold these settings.
            if (location.FishSalaryServerAddress == "" || location.FishSalarySpName == "" ||
                              location.FishSalaryPersonSpName == "" || location.FishSalaryDbName == "" || location.ParentLocationID != null)
            {
                ModelState.AddModelError("", "خطا در خواندن داده های مرکز. اطلاعات سرور نیروی انسانی را تکمیل نمایید");
                return PartialView("_CreateFromForeignDb", vm);
            }

            vm.LocationName = location.LocationName;
            vm.LocationId = id;

            return PartialView("_CreateFromForeignDb", vm);
        }


        /// <summary>
        /// Imports staff for a location from its salary database for the given YearMonth. It
        /// creates new users, deactivates users reported inactive and fills in missing personnel
        /// codes.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreatePersonsFromForeignDb(LocationNameIdViewModel vm)
        {
            // Location id 0 or YearMonth 0 is rejected up front; Required on an int field does not
            // reject 0.
            if (vm.LocationId == 0 || vm.YearMonth == 0)
            {
                ModelState.AddModelError("", "داده ها کامل نمایید !");
                return PartialView("_CreateFromForeignDb", vm);
            }

            var location = await _context.Locations.FirstOrDefaultAsync(l => l.Id == vm.LocationId);
            if (location == null)
            {
                ModelState.AddModelError("", "داده ها کامل نمایید !!");
                return PartialView("_CreateFromForeignDb", vm);
            }

            //Start Create Locations Group And Role
            var roleName = "کارکنان " + location.LocationName.Trim();
            // The per-location role is named from a fixed prefix plus the trimmed location name.
            // It is created and linked through LocationRoles only the first time, so later imports
            // reuse it.
            var role = await _roleManager.FindByNameAsync(roleName);
            if (role == null)
            {
                // The role is created before ModelState is checked, so it can exist even when the
                // import itself does not run.
                var result = await _roleManager.CreateAsync(new Entities.IdentityEntities.Role(roleName));
                if (result.Succeeded)
                {
                    // The role is read again by name after creation to get its generated Id for
                    // the link row.
                    role = await _roleManager.FindByNameAsync(roleName);
                    var roleLocation = new Entities.LocationsEntities.LocationRoles
                    {
                        RoleID = role.Id,
                        LocationId = vm.LocationId
                    };
                    await _context.AddAsync(roleLocation);
                    await _context.SaveChangesAsync();
                }
            }

            var users = new List<Entities.IdentityEntities.User>();
            if (ModelState.IsValid)
            {
                //Add User New
                var receivedUsers =
                    await ExecuteSPAsync(vm.LocationId, location, vm.YearMonth.ToString());

                // All users are loaded once. Their national codes are the duplicate check for new
                // users, and the same list is used for deactivation and code back-fill.
                var currentUsers = await _context.Users.ToListAsync();
                var currentUserNationalCode = currentUsers.Select(s => s.NationalCode).ToList();
                // Null means the connection settings, the procedure name or the query failed; an
                // empty list means no data for that month.
                if (receivedUsers == null || !receivedUsers.Any())
                {
                    ModelState.AddModelError("", "داده ای برای انتقال وجود ندارد. یا خطا در اتصال پایگاه داده");
                    return PartialView("_CreateFromForeignDb", vm);
                }

                // Only active received users whose national code is not already present are
                // created, so repeating an import does not create duplicates.
                foreach (var user in receivedUsers.Where(w => w.IsActive).Where(w => !currentUserNationalCode.Contains(w.NationalCode)))
                {
                    try
                    {
                        var newUser = new Entities.IdentityEntities.User
                        {
                            UserName = user.NationalCode,
                            FirstName = user.FirstName,
                            LastName = user.LastName,
                            BirthDate = user.BirthDate.Date,
                            MaritalStatus = user.MaritalStatus,
                            EducationLevel = Entities.Person.EducationLevel.Unknown,
                            Gender = user.Gender,
                            AssistType = Entities.Person.AssistType.Sherkati,
                            NationalCode = user.NationalCode,
                            Code = user.Code,
                            PhoneNumber = user.PhoneNumber,
                            IsActive = user.IsActive,
                            Address = user.Address,
                            Description = roleName,
                            HomeTel = user.HomeTel,
                            FatherName = user.FatherName,
                            Email = user.NationalCode + "@staff.example",
                            ParentLocationId = vm.LocationId,
                            IsFirstLogin = true
                        };
                        // The user name is the national code and the initial password is the
                        // received Code repeated twice, for example "42" gives "4242". If creation
                        // fails, the user is skipped and not added to the role.
                        var createPerson = await _userManager.CreateAsync(newUser, user.Code + user.Code);
                        if (createPerson.Succeeded)
                        {
                            users.Add(newUser);
                            await _userManager.AddToRoleAsync(newUser, roleName);
                        }
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine(exception);
                        throw;
                    }
                }

                //Active And DeActive
                var disablereceivedUser =
                    receivedUsers.Where(w => !w.IsActive).Select(s => s.NationalCode);
                var enabledocuments =
                    currentUsers.Where(
                        w => disablereceivedUser.Contains(w.NationalCode) && w.ParentLocationId == vm.LocationId);
                foreach (var item in enabledocuments)
                {
                    item.IsActive = false;
                    await _userManager.UpdateAsync(item);
                }

                //Update Code User
                var disablecode = currentUsers.Where(w => string.IsNullOrEmpty(w.Code)).ToList();
                var receivedUserIds = receivedUsers.Select(s => s.NationalCode).ToList();
                foreach (var item in disablecode.Where(w => receivedUserIds.Contains(w.NationalCode)))
                {
                    item.Code = receivedUsers.Where(w => w.NationalCode == item.NationalCode).FirstOrDefault().Code;

                    if (!string.IsNullOrEmpty(item.Code))
                        await _userManager.UpdateAsync(item);
                }

                TempData["notification"] = "عملیات با موفقیت انجام شد.";
            }

            return PartialView("_CreateFromForeignDb", vm);
        }
        /// <summary>
        /// Runs the location's staff procedure on its salary database and maps each row to a User.
        /// It returns null when the id is 0, the procedure name is empty or not of the allowed
        /// form, or the query throws.
        /// </summary>
        private async Task<List<Entities.IdentityEntities.User>> ExecuteSPAsync(int id, Entities.LocationsEntities.Locations location, string yearMonth)
        {
            if (id == 0)
                return null;
            //روش اول تحت شبکه
            if (string.IsNullOrWhiteSpace(location.FishSalaryPersonSpName) ||
                !Regex.IsMatch(location.FishSalaryPersonSpName, @"^[\w\.\[\]]+$"))
                return null;
            var Sql = $"{location.FishSalaryPersonSpName}" + "  @f1 ";

            // The connection uses the location's database name and server address with the
            // UserName and Password entries of FishSalaryAccount.
            var connection = Data.SqlDataHelper.CreateConnectionString(location.FishSalaryDbName,
                FishSalaryAccount["UserName"],
                FishSalaryAccount["Password"], location.FishSalaryServerAddress);
            IEnumerable<dynamic> result;
            try
            {
                result = await connection.CollectionFromSql(Sql,
               new Dictionary<string, object>
               {
                    { "@f1", yearMonth },
               });
            }
            catch (Exception)
            {
                return null;
            }

            var model = new List<Entities.IdentityEntities.User>();
            try
            {
                // Source codes become enums: MarriedStatus 1 gives Married and anything else
                // UnMarried, GenderType 1 gives Male and anything else Female, and IsActive is
                // true only for 1. Mapping errors are written to the console and rethrown.
                model = result.Select(s => new Entities.IdentityEntities.User
                {

                    UserName = s.NationalCode,
                    FirstName = s.FirstName,
                    LastName = s.LastName,
                    BirthDate = s.BirthDate,
                    PersianBirthDate = s.PersianBirthDate,
                    MaritalStatus = s.MarriedStatus == 1
                     ? Entities.Person.MaritalStatus.Married
                     : Entities.Person.MaritalStatus.UnMarried,
                    Gender = s.GenderType == 1
                     ? Entities.Person.GenderType.Male
                     : Entities.Person.GenderType.Female,
                    AssistType = Entities.Person.AssistType.Sherkati,
                    NationalCode = s.NationalCode,
                    Code = s.Code,
                    PhoneNumber = s.PhoneNumber,
                    IsActive = (bool)(s.IsActive == 1),
                    Address = s.Address,
                    HomeTel = s.HomeTel,
                    FatherName = s.FatherName,
                    PasswordHash = s.PhoneNumber
                }).ToList();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                throw;
            }
            return model;
        }

        /// <summary>
        /// Form model for the staff import: the chosen location, its name for display, and the
        /// year-month number passed to the procedure.
        /// </summary>
        public class LocationNameIdViewModel
        {
            public int LocationId { get; set; }
            public string LocationName { get; set; }
            [Required(ErrorMessage = "ماه رو سال را وارد نمایید")]
            public int YearMonth { get; set; }
        }

        /// <summary>
        /// Returns as JSON the location settings that the GetCurrentLocationSetting helper builds
        /// for the given id.
        /// </summary>
        public async Task<IActionResult> GetThisLocationSetting(int id)
        {
            LocationSetting model = await GetCurrentLocationSetting(id);
            return Json(model);
        }

        /// <summary>
        /// Loads the SMS fields of a top-level location only. A child location or unknown id gives
        /// a null model and an error message.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> RenderSmsService(int id)
        {
            var model = await _context.Locations.Where(w => w.ParentLocationID == null)
                .Where(b => b.Id == id).Select(s => new ViewModels.Location.SmsServiceViewmodel
                {
                    LocationId = s.Id,
                    LocationName = s.LocationName,
                    DefaultServerName = s.DefaultServerName,
                    SmsUserName = s.SmsUserName,
                    SmsPassword = s.SmsPassword,
                    SmsPhoneNumber = s.SmsPhoneNumber
                })
                .FirstOrDefaultAsync();
            if (model == null)
            {
                ModelState.AddModelError("", "اطلاعات یافت نشد.");
            }

            return PartialView("_SmsService", model);
        }

        /// <summary>
        /// Saves the four SMS fields for the posted location id. Unlike the GET, it does not
        /// require the location to be top-level.
        /// </summary>
        [HttpPost]
        [AjaxOnly]
        public async Task<IActionResult> UpdateSmsService(ViewModels.Location.SmsServiceViewmodel vm)
        {
            if (!ModelState.IsValid)
                return PartialView("_SmsService", vm);

            var model = await _context.Locations.Where(b => b.Id == vm.LocationId).FirstOrDefaultAsync();
            if (model == null)
            {
                ModelState.AddModelError("", "اطلاعات یافت نشد.");
                return PartialView("_SmsService", vm);
            }
            model.DefaultServerName = vm.DefaultServerName;
            model.SmsUserName = vm.SmsUserName;
            model.SmsPassword = vm.SmsPassword;
            model.SmsPhoneNumber = vm.SmsPhoneNumber;

            await _context.UpdateAsync(model);
            return PartialView("_SmsService", vm);
        }
        /// <summary>
        /// Returns as JSON whatever the IHIO repository's FetchSubPartner returns.
        /// </summary>
        public async Task<IActionResult> GetIhioPartnerId()
        {
            var model = await _ihio.FetchSubPartner();
            return Json(model);
        }
    }
}

/*
 * Serves the operating-room reception pages of the HIS area. OpAdmission finds the wards of a
 * reception type that the user can reach and opens the shared table view on the first of them.
 * OpReception opens one ward's reception list. It sends cashier and quota wards to their own
 * pages, and it records the page visit before it checks that the ward is an operating room. The
 * GET CreateAngioAdmission builds the procedure form from the ward's settings. Its POST matches
 * the patient by national code, then saves a service event together with a new admission and
 * operating-room stay.
 */
using System.ComponentModel;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Service.Contracts;
using Service.CustomServices;
using Service.HealthCareServices;
using Service.HisRepository.Interfaces;
using ViewModels.HIS;
using ViewModels.ReportRequiermentsViewModels;
namespace WebAppHis.Areas.HIS.Controllers;

/*
پذیرش 
پذیرش اتاق عمل 
 */ 
[Area("HIS")]
[DisplayName("مدیریت بیماران|پذیرش اتاق عمل  ")]
public class OpAdmissionController : BaseHisController
{
    private readonly PortalDbContext _context;
    private readonly IApplicationUserManager _usermanager;
    private readonly IInsurerRepository _insurer;
    private readonly IDoctorsRepository _doctors;
    /// <summary>
    /// The work table repository is not passed to the base constructor, so this field is the
    /// reference these actions use to record page history.
    /// </summary>
    private readonly IWorkTableRepository _worktable;
    private readonly IExpertProviderServiceRepository _provider;


    public OpAdmissionController(IApplicationUserManager userManager,
        PortalDbContext context, IInsurerRepository insurer, IDoctorsRepository doctors,
        IWorkTableRepository worktable, IExpertProviderServiceRepository provider,
        IHealthCareWebServices healthCare, Services.Contracts.ISecurityTrimmingService security,
        ILogger<BaseHisController> logger, ISmsSender smsSender, IServiceEventRepository serviceEvent)
        : base(userManager, context, insurer, doctors, provider, healthCare, security, logger, smsSender,
            serviceEvent)
    {
        _context = context;
        _usermanager = userManager;
        _insurer = insurer;
        _doctors = doctors;
        _worktable = worktable;
        _provider = provider;
    }

    #region OpAdmission

    [Authorize(Policy = "DynamicPermission")]
    [DisplayName("+ پذیرش اتاقهای عمل")]
    [HttpGet]
    public async Task<IActionResult> OpAdmission(
        LocationReceptionType receptionType = LocationReceptionType.OpRoom /*پذیرش اتاق عمل*/)
    {

        // The reception type defaults to OpRoom, so a plain request lists only the operating-room
        // wards the user has access to.
        var location = await GetHasAccessLocationsByReceptionType(receptionType);

        // A null list and an empty list both redirect to the user panel with a message instead of
        // showing an empty table.
        if (location is null || location.Count == 0)
            return RedirectToAction("Index", "WorkTable",
                new { area = "UserPanel", message = "بخش پذیرش تعریف نشده و یا دسترسی شما خوانده نشده است" });


        ViewBag.Locations = location;

        var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
        // The table opens on the first accessible ward. The count check above ensures the list has
        // at least one entry before FirstOrDefault is dereferenced.
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName,
            typeof(Locations).GetClassDescription(), location.FirstOrDefault()!.Id,
            "",
            "", "OPAdmission", "");

        // IndexPublic1 is a shared view driven by ViewBag.TableFieldsViewModel, so the table
        // settings must be set before this return.
        return View("IndexPublic1");


    }



    [Authorize(Policy = "DynamicPermission")]
    [DisplayName("پذیرش آنژیوگرافی")]
    [HttpGet]
    public async Task<IActionResult> OpReception(int id)
    {
        // An id of 0 is what a missing route value binds to, so it is rejected before any lookup.
        if (id == 0) return NotFound();

        List<Locations>? location = await GetHasAccessChildLocations(id);

        // Only a null result redirects here; an empty child list still continues.
        if (location is null)
            return RedirectToAction("Index", "WorkTable",
                new { area = "UserPanel", message = "بخش تعریف نشده و یا دسترسی شما خوانده نشده است" });

        var currentLocation = await GetCurrentLocationSetting(id);


        int dayToShowServiceList = currentLocation.DayToShowServiceList;

        // Cashier and turn-based (quota) wards leave before the page visit is recorded, so their visits
        // are not logged by this action.
        if (currentLocation.LocationReceptionType == LocationReceptionType.Cash)//پذیرش صندوق
        {
            return RedirectToAction("Reception", "Cashier",
                new { thisLid = id });
        }

        if (currentLocation.LocationReceptionType == LocationReceptionType.Quota)//پذیرش با نوبت دهی فعال
        {
            return RedirectToAction("Index", "TurnRatingReception",
                new { area = "TurnRatings", locationId = id });
        }

        // A ward with no reception type set is shown as a clinic (OPD).
        var vm = new AdmisionLocationviewmodel
        {
            AdmissionLocationID = currentLocation.LocationId,
            LocationName = currentLocation.LocationName,
            LocationReceptionType = currentLocation.LocationReceptionType ?? LocationReceptionType.Clinic
        };

        var thisLocationId = new List<int> { id };

        // The dropdown offers the users who can admit at this ward and preselects the signed-in
        // user's id.
        ViewBag.AdmissionUsers = new SelectList(await AdmissionUsers(thisLocationId, "OpAdmission", ""),
            "PersonId", "FullName",
            User.Identity?.GetUserId());

        var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
        var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
        var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

        // The page history is saved with the title "<ward name> پذیرش" and the path built from the
        // route; for id 5 the path is "OpReception/5".
        var work = await _worktable.CreateUserPageHistory(vm.LocationName + " پذیرش", areaName, controllerName,
            $"{actionName}/{id}");

        

        // Any ward that is not an operating room is sent back to the work table, including a ward
        // whose reception type is null. Its history entry above has already been written by this
        // point.
        if (currentLocation.LocationReceptionType != LocationReceptionType.OpRoom)
        {

            return RedirectToAction("Index", "WorkTable",
                new { area = "UserPanel", message = "بخش تعریف نشده و یا دسترسی شما خوانده نشده است" });

        }

        // The list title is the word مراجعین followed by the ward name, and the table is scoped to
        // this ward's id.
        ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "مراجعین " + vm.LocationName,
            id, "",
            "", "IndexOPReception", "");

        return View("IndexPublic1");
    }



    /// <summary>
    /// ایجاد کردن پذیرش پروسیجر های اتاق نه بخشی
    /// </summary>
    [Authorize(Policy = "DynamicPermission")]
    [DisplayName("پذیرش آنژیوگرافی")]
    [HttpGet]
    public async Task<IActionResult> CreateAngioAdmission(int locationid)
    {

        // A missing ward id returns to the operating-room list with a prompt to choose a location.
        if (locationid == 0) return RedirectToAction("OpAdmission", new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

        var location =
            await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);

        if (location is null) return RedirectToAction("OpAdmission", new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

        // The same provider list fills both the first and second provider dropdowns.
        var providers = await GetProviders(locationid);

        ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName");
        ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName");

        var subCategories = await GetSubCategoriesWithOutSelectGroups(locationid);

        ViewData["SubCategoryId"] = new SelectList(subCategories, "Id", "SubCategoryName");

        // Nullable ward flags default to false here. ShowServiceHistoryOnAdmit is false only when
        // the ward's setting equals Today; a null setting is compared as the enum's default value.
        AdmissionWithPatientViewModel vm = new()
        {
            LocationId = locationid,
            EnableSaveRelatedAdmissionInfo = location.EnableSaveRelatedAdmissionInfo ?? false,

            ShowServiceHistoryOnAdmit =
                location.ShowServiceListOnAdmit.GetValueOrDefault() == ShowServiceListOnAdmit.Today ? false : true,

            DisableDoctor = location.IsDisableDoctor ?? false,
            EnableSecondProvider = location.EnableSecondProvider ?? false,
            ParentLocationId = GetParentLocationIdFromSession(),
            LocationReceptionType = location.LocationReceptionType ?? LocationReceptionType.Clinic


        };

        // This is returned as a partial view so the form can be loaded into an existing page.
        return PartialView("_CreateAngioAdmission", vm);
    }

    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreateAngioAdmission(AdmissionWithPatientViewModel vm,
        int locationid)
    {
        // A mismatch only records an error and does not return. The IsValid check further down
        // rejects the post after any other errors have been collected.
        if (vm.LocationId != locationid)
            ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");

        var plid = GetParentLocationIdFromSession();
        // Without a national code there is nothing to look up the patient by, so the form is
        // returned at once.
        if (string.IsNullOrEmpty(vm.NationalCode))
        {
            ModelState.AddModelError("", "کد ملی بیمار را وارد فرمایید");
            return PartialView("_CreateAngioAdmission", vm);
        }

        // Only the first patient with this national code is taken.
        var patient =
            await _context.Patients.Where(w => w.NationalCode == vm.NationalCode).FirstOrDefaultAsync();

        if (patient is null)
        {
            ModelState.AddModelError("", "کد ملی بیمار را وارد فرمایید");
            return PartialView("_CreateAngioAdmission", vm);
        }

        // The patient id posted from the form must match the patient found by national code. On a
        // mismatch the error is recorded and PatientId is reset to 0 before the form is
        // redisplayed.
        if (patient.Id != vm.patientID)
        {
            ModelState.AddModelError("", "شناسه بیمار و کد ملی هم خوانی ندارد. بیمار شناسایی نشد");
            vm.PatientId = 0;
        }

        // The form asks no reason, as the reception with a service (CreateAdmissionWithService).
        ModelState.Remove("ReasonID");

        if (!ModelState.IsValid)
        {
            return PartialView("_CreateAngioAdmission", vm);
        }

        try
        {
            // A date that does not convert falls back to the current time. A DoctorId of 0 is
            // stored as 1, so 7 stays 7 but 0 becomes 1.
            var admit = new OpAdmission()
            {
                DateIn = vm.PersianDateIn.ConvertShamsiToMiladi() ?? DateTime.Now,
                DateOut = vm.PersianDateOut.ConvertShamsiToMiladi() ?? DateTime.Now,
                DoctorId = vm.DoctorId == 0 ? 1 : vm.DoctorId
            };

            // These are the form values that CreateServiceEventEntity needs to price the service.
            var serviceEventViewmodel = new ServiceEventViewmodel()
            {
                AdmissionId = vm.AdmissionID,
                MasterServiceId = vm.MasterServiceId,
                IsDental = vm.IsDental,
                DentalDirection = vm.DentalDirection,
                InsurerId = vm.InsurerID,
                InsurerId2 = vm.InsurerID2,
                Qty = vm.Qty
            };

            // The procedure stay and its priced service are saved with an admission at this ward,
            // which its reception list shows.
            var admission = new Admission
            {
                AdmissionType = AdmissionType.Clinic, PatientID = patient.Id, LocationID = locationid, DoctorID = admit.DoctorId,
                InsurerID = vm.InsurerID == 0 ? 1 : vm.InsurerID, InsurerID2 = vm.InsurerID2 == 0 ? 1 : vm.InsurerID2,
                ProviderID = vm.ProviderId, ProviderID2 = vm.ProviderId2, DateIn = admit.DateIn, VisitDate = admit.DateIn, OpAdmission = [admit]
            };
            // The insurer ids passed here are the admission's values, where 0 has already become
            // 1. They were just assigned, so .Value cannot fail.
            var serviceEvent = await CreateServiceEventEntity(serviceEventViewmodel, new AdmissionForServiceEventviewmodel
            {
                InsurerId = admission.InsurerID.Value, InsurerId2 = admission.InsurerID2.Value, VisitDate = admission.VisitDate
            });
            // Adding the service event also adds the new admission and stay it references, so one
            // SaveChangesAsync writes all three records.
            serviceEvent.Admission = admission;
            serviceEvent.OpAdmission = admit;
            await _context.AddAsync(serviceEvent);
            await _context.SaveChangesAsync();
        }
        catch (Exception)
        {
        }

        // The same partial view is returned whether or not the save ran, carrying back the posted
        // values.
        return PartialView("_CreateAngioAdmission", vm);

    }

    /// <summary>
    /// ایجاد کردن پذیرش پروسیجر های اتاق نه بخشی
    /// </summary>
    [Authorize(Policy = "DynamicPermission")]
    [DisplayName("پذیرش آنژیوپلاستی")]
    [HttpGet]
    public async Task<IActionResult> CreatePCIAdmission(int locationid)
    {

        // This returns the angiography partial without a model, for any location id.
        return PartialView("_CreateAngioAdmission");
    }



    [HttpPost]
    [AjaxOnly]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> CreatePCIAdmission(AdmissionWithPatientViewModel viewmodel,
        int locationid)
    {

        // The posted model is handed back unchanged and nothing is saved.
        return PartialView("_CreateAngioAdmission", viewmodel);
    }

    #endregion
}

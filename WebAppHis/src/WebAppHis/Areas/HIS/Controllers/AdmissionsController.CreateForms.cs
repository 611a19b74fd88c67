/*
 * Three GET actions build the admission forms for a chosen location: a form for a patient who is
 * admitted again, a full form that includes patient details, and a short form. Each action follows
 * the same path. It checks the location id, loads the location row, fills ViewData with dropdown
 * lists for insurers, doctors, providers, admission reasons and JanbazOffice, and copies the
 * location's nullable flags into a view model. It then maps the location's reception type to an
 * admission type and returns a partial view. Nothing is shared between requests except the
 * database context and whatever GetParentLocationIdFromSession reads.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Common;
using Common.Attributes;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionsController : BaseHisController
{
    /// <summary>
    /// Returns the "_Create" partial, which has no patient-detail or family-relation lists.
    /// </summary>
    [HttpGet]
    [DisplayName("پذیرش مجدد")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> Create(int locationid)
    {
        // An id of zero and an id that matches no row both redirect to OutPatientAdmission with
        // the same message. The message is passed as the MessageType route value.
        if (locationid == 0) return RedirectToAction("OutPatientAdmission", new { MessageType = "لطفا مکان مراجعه را انتخاب نمایید" });
        // SingleOrDefaultAsync returns null when no row matches, which the next line handles. It
        // throws if more than one location row has this id.
        var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);
        if (location == null) return RedirectToAction("OutPatientAdmission", new { MessageType = "لطفا مکان مراجعه را انتخاب نمایید" });
        var insurer = await GetInsurersAsync();
        // Insurers marked Both appear in this list and in the secondary list below. The first list
        // is built with a selected value of 1.
        ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", 1);
        ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName");
        // When the location disables doctors, no DoctorID entry is set at all, so the partial must
        // not assume it exists.
        if (!location.IsDisableDoctor.GetValueOrDefault())
            ViewData["DoctorID"] = new SelectList(await GetDoctorsByEducationLevel(locationid), "Id", "FullName");
        var providers = await GetProviders(locationid);
        // The first-provider and second-provider dropdowns are built from the same provider list.
        // The second one is used only when EnableSecondProvider is on.
        ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName");
        ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName");
        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == locationid).ToListAsync(), "Id", "ReasonName");

        ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName");
        var vm = new AdmissionViewModel(locationid);
        vm.EnableSaveRelatedAdmissionInfo = location.EnableSaveRelatedAdmissionInfo.GetValueOrDefault();
        // A null setting becomes the enum's default value through GetValueOrDefault. Any value
        // other than Empty turns the service list on.
        vm.ShowServiceListOnAdmit = location.ShowServiceListOnAdmit.GetValueOrDefault() != ShowServiceListOnAdmit.Empty;
        vm.DisableDoctor = location.IsDisableDoctor.GetValueOrDefault();
        vm.EnableSecondProvider = location.EnableSecondProvider.GetValueOrDefault();
        vm.ParentLocationID = GetParentLocationIdFromSession();
        ((AdmissionInfoViewModel)vm).LocationReceptionType = location.LocationReceptionType.GetValueOrDefault(LocationReceptionType.X);
        // The switch reads the raw nullable value, not the value defaulted to X above. A null type
        // therefore falls to the default branch. Only Ward gives Inpatient; every other value
        // gives Clinic.
        switch (location.LocationReceptionType)
        {
            case LocationReceptionType.Ward:
                vm.AdmissionType = AdmissionType.Inpatient;
                break;
            case Entities.LocationsEntities.LocationReceptionType.Clinic:
                vm.AdmissionType = AdmissionType.Clinic;
                break;
            default:
                vm.AdmissionType=AdmissionType.Clinic;
                break;
        }
        return PartialView("_Create", vm);
    }

    /// <summary>
    /// Same checks and lists as Create, plus family relations, provinces and, for some locations,
    /// cars. It returns the "_CreateWithPatient" partial.
    /// </summary>
    [HttpGet]
    [DisplayName("پذیرش کامل")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> CreateAdmissionWithPatient(int locationid)
    {
        if (locationid == 0) return RedirectToAction("OutPatientAdmission", new { MessageType = "لطفا مکان مراجعه را انتخاب نمایید" });
        var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);
        if (location == null) return RedirectToAction("OutPatientAdmission", new { MessageType = "لطفا مکان مراجعه را انتخاب نمایید" });
        var insurer = await GetInsurersAsync();
        ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", 1);
        ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName");

        if (!location.IsDisableDoctor.GetValueOrDefault())
            ViewData["DoctorID"] = new SelectList(await GetDoctorsByEducationLevel(locationid), "Id", "FullName");

        var providers = await GetProviders(locationid);
        ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName");
        ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName");
        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == locationid).ToListAsync(), "Id", "ReasonName");

        ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName");

        // The family-relation list appears only on the two forms that capture patient details.
        ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName");

        // Unlike the other two actions, LocationReceptionType is set here through the derived view
        // model's own type. If AdmissionWithPatientViewModel hides a base member of that name,
        // this sets a different property than the cast used in CreateInCompleteAdmission.
        var vm = new AdmissionWithPatientViewModel
        {
            LocationId = locationid,
            EnableSaveRelatedAdmissionInfo = location.EnableSaveRelatedAdmissionInfo.GetValueOrDefault(),
            ShowServiceHistoryOnAdmit = location.ShowServiceListOnAdmit.GetValueOrDefault() !=Entities.LocationsEntities.ShowServiceListOnAdmit.Empty,
            DisableDoctor = location.IsDisableDoctor.GetValueOrDefault(),
            EnableSecondProvider = location.EnableSecondProvider.GetValueOrDefault(),
            ParentLocationId = GetParentLocationIdFromSession(),
            LocationReceptionType = location.LocationReceptionType.GetValueOrDefault(LocationReceptionType.X)
        };

        // ViewBag and ViewData share one dictionary, so this entry is read as "ProvinceId".
        // Provinces are ordered by name.
        ViewBag.ProvinceId = new SelectList(await _context.Province.OrderBy(o => o.ProvinceName).ToListAsync(), "Id", "ProvinceName");
        switch (location.LocationReceptionType)
        {
            case LocationReceptionType.Ward:
                vm.AdmissionType = AdmissionType.Inpatient;
                break;
            case LocationReceptionType.Clinic:
                vm.AdmissionType = AdmissionType.Clinic;
                break;
            // Only this branch fills CarId. It runs for any reception type other than Ward or
            // Clinic, including null, so for ward and clinic locations the full form gets no car
            // list.
            default:
                vm.AdmissionType = AdmissionType.Clinic;
                // The cast to IEnumerable picks the SelectList constructor that takes a plain
                // sequence, whatever type GetCarInfo returns.
                ViewData["CarId"] = new SelectList((IEnumerable)await GetCarInfo()
                , "Id", "Name");
                break;
        }

        return PartialView("_CreateWithPatient", vm);
    }

    /// <summary>
    /// Uses the same lists as the full form except provinces. It always adds the car list and
    /// returns the "_CreateInComplete" partial.
    /// </summary>
    [HttpGet]
    [DisplayName("پذیرش کوتاه")]
    [Authorize(Policy = "DynamicPermission")]
    public async Task<IActionResult> CreateInCompleteAdmission(int locationid)
    {
        if (locationid == 0) return RedirectToAction("OutPatientAdmission", new { MessageType = "لطفا مکان مراجعه را انتخاب نمایید" });
        var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);
        if (location == null) return RedirectToAction("OutPatientAdmission", new { MessageType = "لطفا مکان مراجعه را انتخاب نمایید" });
        var insurer = await GetInsurersAsync();
        ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", 1);
        ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName");

        if (!location.IsDisableDoctor.GetValueOrDefault())
            ViewData["DoctorID"] = new SelectList(await GetDoctorsByEducationLevel(locationid), "Id", "FullName");

        var providers = await GetProviders(locationid);
        ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName");
        ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName");
        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == locationid).ToListAsync(), "Id", "ReasonName");

        ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName");

        ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName");

        // Same flag copying as the full form, written as assignments. LocationReceptionType is set
        // through the AdmissionInfoViewModel cast, as in Create.
        var vm = new AdmissionWithPatientViewModel();
        vm.LocationId = locationid;
        vm.EnableSaveRelatedAdmissionInfo = location.EnableSaveRelatedAdmissionInfo.GetValueOrDefault();
        vm.ShowServiceHistoryOnAdmit = location.ShowServiceListOnAdmit.GetValueOrDefault() != ShowServiceListOnAdmit.Empty;
        vm.DisableDoctor = location.IsDisableDoctor.GetValueOrDefault();
        vm.EnableSecondProvider = location.EnableSecondProvider.GetValueOrDefault();
        vm.ParentLocationId = GetParentLocationIdFromSession();
        ((AdmissionInfoViewModel)vm).LocationReceptionType = location.LocationReceptionType.GetValueOrDefault(LocationReceptionType.X);
        // Ward gives Inpatient. Clinic, any other type and null all give Clinic.
        switch (location.LocationReceptionType)
        {
            case LocationReceptionType.Ward:
                vm.AdmissionType = AdmissionType.Inpatient;
                break;
            case LocationReceptionType.Clinic:
                vm.AdmissionType = AdmissionType.Clinic;
                break;
            default:
                vm.AdmissionType = AdmissionType.Clinic;
                break;
        }


        // Unlike the full form, the car list is added here for every location, whatever its
        // reception type.
        ViewData["CarId"] = new SelectList((IEnumerable)await GetCarInfo()
        , "Id", "Name");
        
        return PartialView("_CreateInComplete", vm);
    }
}

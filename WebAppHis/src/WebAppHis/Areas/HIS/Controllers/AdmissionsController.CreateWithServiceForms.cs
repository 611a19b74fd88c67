using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Common;
using Common.Attributes;
using Data;
using Entities;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding.Validation;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;
using Service;
using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Controllers;
using Newtonsoft.Json;
using WebAppHis.TagHelpers;
using Task = System.Threading.Tasks.Task;
using System.Data;
using System.Net.Http.Headers;


namespace WebAppHis.Areas.HIS.Controllers
{
    /// <summary>
    /// کنترلر مدیریت بیماران درمانگاه
    /// </summary>
    public partial class AdmissionsController : BaseHisController
    {

        /// <summary>
        /// ایجاد پذیرش پرداخت نقدی یا با ارجاع(روش بدون ارجاع)
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [DisplayName("پذیرش + خدمت")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> CreateAdmissionWithService(int locationId)
        {


            // Builds the admission form for one visit location. A zero id is rejected before any
            // query, and zero and unknown ids both go back to the outpatient screen with the same
            // message.
            if (locationId == 0)
                return RedirectToAction(nameof(OutPatientAdmission), new { error = "لطفا مکان مراجعه را انتخاب نمایید" });

            // SingleOrDefaultAsync throws if more than one location matches the id, and returns
            // null when none does.
            var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationId);

            if (location == null)
                return RedirectToAction(nameof(OutPatientAdmission), new { error = "لطفا مکان مراجعه را انتخاب نمایید" });

            var insurer = await GetInsurersAsync();

            // Insurers of type Both appear in both the main and the supplementary drop-down. The
            // main list preselects the insurer whose Id is 1 when it exists.
            ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", 1);
            ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName");
            // The doctor list is filled unless the location disables doctors; a null flag (as the
            // Locations screen stores "doctors enabled") counts as false, as DisableDoctor does.
            if (!(location.IsDisableDoctor ?? false))
            {
                ViewData["DoctorID"] = new SelectList(await GetDoctorsByEducationLevel(locationId, DoctorsEducationLevels.General), "Id", "FullName");

            }
            var providers = await GetProviders(locationId);

            // One provider query feeds both provider drop-downs, so the second provider is chosen
            // from the same people, keyed by PersonId.
            ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName");
            ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName");
            ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName");
            // Preselects the relation whose Id is 1 when it exists.
            ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName", 1);
            var subCategories = await GetSubCategoriesWithOutSelectGroups(locationId, 1);
            ViewData["SubCategoryId"] = new SelectList(subCategories, "Id", "SubCategoryName");



            // Null location settings are read as off: no related admission info, no service
            // history, doctor enabled and no second provider.
            var vm = new AdmissionWithPatientViewModel
            {

                LocationId = locationId,
                EnableSaveRelatedAdmissionInfo = location.EnableSaveRelatedAdmissionInfo ?? false,
                ShowServiceHistoryOnAdmit = (location.ShowServiceListOnAdmit ?? ShowServiceListOnAdmit.Empty) != ShowServiceListOnAdmit.Empty,
                DisableDoctor = location.IsDisableDoctor ?? false,
                EnableSecondProvider = location.EnableSecondProvider ?? false,
                ParentLocationId = GetParentLocationIdFromSession(),
                LocationReceptionType = location.LocationReceptionType ?? LocationReceptionType.X,
            };
            // The switch reads the raw nullable value, so a null reception type falls to the
            // default branch. That gives WithOutReference, matching the PatientLength default put
            // on the form.
            switch (location.LocationReceptionType)
            {

                case LocationReceptionType.Bed:
                    vm.AdmissionType = AdmissionType.Emergency;
                    break;

                case LocationReceptionType.Laboratory:
                    vm.AdmissionType = AdmissionType.Clinic;
                    break;
                default:
                    vm.AdmissionType = AdmissionType.Clinic;
                    // The vehicle list is loaded only in this branch, so emergency bed and sample
                    // reception forms get no CarId in ViewData.
                    ViewData["CarId"] = new SelectList(await GetCarInfo(), "Id", "Name");
                    break;
            }

            return PartialView("_CreateWithService", vm);


        }

#if LEGACY_MODEL
        /// <summary>
        /// پذیرش از درب منزل سرپایی
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="locationid"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateAdmissionWithService(AdmissionWithPatientViewModel vm, int locationid,
          CancellationToken cancellationToken)
        {




            if (ModelState.IsValid)
            {
                // Passing false here and true in CreateAdmissionAldavo is the only difference
                // between the two submit actions.
                var result = await Executer.ExecuteCommandAsync(new AdmissionWithPatientCommand(vm, GetCurrentUser(), false), cancellationToken);

                if (result.IsSuccess)
                {
                    return PartialView("_CreateFullServiceResult", result.Value);
                }
                // 406 tells the AJAX caller that no admission was created, while the body still
                // carries the form with its errors.
                Response.StatusCode = 406;

                // Errors go under the empty key, so they appear as model-level errors rather than
                // on a field. An empty DeveloperMessage leaves a trailing space.
                result.Errors.ForEach(f => ModelState.AddModelError("", $"{f.ErrorMessage} {f.DeveloperMessage}"));

            }
            else
            {
                Response.StatusCode = 406;
            }

            // Reached both on invalid input and on a failed command, and the form is re-rendered
            // from the posted model.
            return PartialView("_CreateFullServiceCommit", vm);
        }
#endif

        /// <summary>
        /// ایجاد پذیرش پرداخت نقدی یا با ارجاع(روش بدون ارجاع)
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> CreateFullService(int locationId)
        {


            // Builds the same form as CreateAdmissionWithService but renders it into
            // _CreateFullService.
            if (locationId == 0)
                return RedirectToAction(nameof(OutPatientAdmission), new { error = "لطفا مکان مراجعه را انتخاب نمایید" });

            var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationId);

            if (location == null)
                return RedirectToAction(nameof(OutPatientAdmission), new { error = "لطفا مکان مراجعه را انتخاب نمایید" });

            var insurer = await GetInsurersAsync();

            ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", 1);
            ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName");
            // As in CreateAdmissionWithService, a null IsDisableDoctor fills the doctor list.
            if (!(location.IsDisableDoctor ?? false))
            {
                ViewData["DoctorID"] = new SelectList(await GetDoctorsByEducationLevel(locationId, DoctorsEducationLevels.General), "Id", "FullName");

            }
            var providers = await GetProviders(locationId);

            ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName");
            ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName");
            ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName");
            ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName", 1);
            var subCategories = await GetSubCategoriesWithOutSelectGroups(locationId, 1);
            ViewData["SubCategoryId"] = new SelectList(subCategories, "Id", "SubCategoryName");
 

            var vm = new AdmissionWithPatientViewModel
            {

                LocationId = locationId,
                EnableSaveRelatedAdmissionInfo = location.EnableSaveRelatedAdmissionInfo ?? false,
                ShowServiceHistoryOnAdmit = (location.ShowServiceListOnAdmit ?? ShowServiceListOnAdmit.Empty) != ShowServiceListOnAdmit.Empty,
                DisableDoctor = location.IsDisableDoctor ?? false,
                EnableSecondProvider = location.EnableSecondProvider ?? false,
                ParentLocationId = GetParentLocationIdFromSession(),
                LocationReceptionType = location.LocationReceptionType ?? LocationReceptionType.X,
            };
            switch (location.LocationReceptionType)
            {

                case LocationReceptionType.Bed:
                    vm.AdmissionType = AdmissionType.Emergency;
                    break;

                case LocationReceptionType.Laboratory:
                    vm.AdmissionType = AdmissionType.Clinic;
                    break;
                default:
                    vm.AdmissionType = AdmissionType.Clinic;
                    ViewData["CarId"] = new SelectList(await GetCarInfo(), "Id", "Name");
                    break;
            }

            return PartialView("_CreateFullService", vm);


        }

        /// <summary>
        /// پذیرش از درب منزل سرپایی
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="locationid"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost]
        [AutoValidateAntiforgeryToken]
        public async Task<IActionResult> CreateFullService(AdmissionWithPatientViewModel vm, int locationid,
          CancellationToken cancellationToken)
        {
            // This step only returns the commit view and saves nothing. LocationId comes back from
            // the posted form, so 0 means it was lost and the admission must be started again.
            if (vm.LocationId == 0) ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");
            return PartialView("_CreateFullServiceCommit", vm);
        }

        /// <summary>
        /// ایجاد پذیرش پرداخت نقدی یا با ارجاع(روش بدون ارجاع)
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [DisplayName("پذیرش سرپایی درخشان")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> CreateAdmissionAldavo(int locationid)
        {
            // Builds the same form as CreateAdmissionWithService but renders it into
            // _CreateWithServiceAldavo.
            if (locationid == 0)
                return RedirectToAction(nameof(OutPatientAdmission), new { error = "لطفا مکان مراجعه را انتخاب نمایید" });

            var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);

            if (location == null)
                return RedirectToAction(nameof(OutPatientAdmission), new { error = "لطفا مکان مراجعه را انتخاب نمایید" });

            var insurer = await GetInsurersAsync();

            ViewData["InsurerID"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", 1);
            ViewData["InsurerID2"] = new SelectList(insurer.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName");
            // As in CreateAdmissionWithService, a null IsDisableDoctor fills the doctor list.
            if (!(location.IsDisableDoctor ?? false))
            {
                ViewData["DoctorID"] = new SelectList(await GetDoctorsByEducationLevel(locationid, DoctorsEducationLevels.General), "Id", "FullName");

            }
            var providers = await GetProviders(locationid);

            ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName");
            ViewData["ProviderID2"] = new SelectList(providers, "PersonId", "FullName");
            ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName");
            ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName", 1);
            var subCategories = await GetSubCategoriesWithOutSelectGroups(locationid, 1);
            ViewData["SubCategoryId"] = new SelectList(subCategories, "Id", "SubCategoryName");



            var vm = new AdmissionWithPatientViewModel
            {

                LocationId = locationid,
                EnableSaveRelatedAdmissionInfo = location.EnableSaveRelatedAdmissionInfo ?? false,
                ShowServiceHistoryOnAdmit = (location.ShowServiceListOnAdmit ?? ShowServiceListOnAdmit.Empty) != ShowServiceListOnAdmit.Empty,
                DisableDoctor = location.IsDisableDoctor ?? false,
                EnableSecondProvider = location.EnableSecondProvider ?? false,
                ParentLocationId = GetParentLocationIdFromSession(),
                LocationReceptionType = location.LocationReceptionType ?? LocationReceptionType.X,
            };
            switch (location.LocationReceptionType)
            {

                case LocationReceptionType.Bed:
                    vm.AdmissionType = AdmissionType.Emergency;
                    break;

                case LocationReceptionType.Laboratory:
                    vm.AdmissionType = AdmissionType.Clinic;
                    break;
                default:
                    vm.AdmissionType = AdmissionType.Clinic;
                    ViewData["CarId"] = new SelectList(await GetCarInfo(), "Id", "Name");
                    break;
            }

            return PartialView("_CreateWithServiceAldavo", vm);


        }

#if LEGACY_MODEL
        /// <summary>
        /// پذیرش از درب منزل سرپایی
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="locationid"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateAdmissionAldavo(AdmissionWithPatientViewModel vm, int locationid,
          CancellationToken cancellationToken)
        {




            if (ModelState.IsValid)
            {
                // Same flow as CreateAdmissionWithService, except the command is built with
                // isAldavo set to true.
                var result = await Executer.ExecuteCommandAsync(new AdmissionWithPatientCommand(vm, GetCurrentUser(), isAldavo: true), cancellationToken);

                if (result.IsSuccess)
                {
                    return PartialView("_CreateFullServiceResult", result.Value);
                }
                Response.StatusCode = 406;

                result.Errors.ForEach(f => ModelState.AddModelError("", $"{f.ErrorMessage} {f.DeveloperMessage}"));

            }
            else
            {
                Response.StatusCode = 406;
            }

            return PartialView("_CreateFullServiceCommit", vm);
        }
#endif
    }
}

/*
 * Builds the visit screen for one outpatient admission at a chosen location and returns one of two
 * partial views. It first checks the location and loads the admission with its patient and service
 * events. An admission with no reason yet gets the nursing form, with patient details and active
 * services. An admission that has a reason gets the visit submit form, which also pulls history,
 * today's drugs and services, the previous admission's vitals, and select lists for doctors,
 * providers, drugs, reasons and dosage types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Common.Utilities;
using Entities;
using Entities.Drugstores;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using WebAppHis.Areas.HIS.Models;

namespace WebAppHis.Areas.HIS.Controllers
    {
        public partial class AdmissionsController : BaseHisController
        {
        /// <summary>
        /// Reached by GET under the action name MatabQuanoriaVisit. id is the admission key and
        /// locationId is the visit location. doctorVisit is only copied onto the submit-form view
        /// model.
        /// </summary>
        [HttpGet, ActionName("MatabQuanoriaVisit")]
        public async Task<IActionResult> CreateMatabQuanoria(long id, int locationId,bool doctorVisit=false)
        {
            #region Validation

            // This only records a model error and does not return, so a zero id still reaches the
            // admission lookup below.
            if (id == 0)
                ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");

            // A zero location id sends the user back to outpatient admission with an alert instead
            // of building either form.
            if (locationId == 0)
            {
                return RedirectToAction(nameof(OutPatientAdmission),
                    new AlertModel<string>("لطفا مکان مراجعه را انتخاب نمایید"));
            }


            // SingleOrDefaultAsync returns null when no location matches, which is handled next,
            // and throws if more than one matches.
            var thisLocation =await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationId);
            if (thisLocation == null)
            {
                return RedirectToAction(nameof(OutPatientAdmission),
                    new AlertModel<string>("لطفا مکان مراجعه را انتخاب نمایید"));
            }
            #endregion

            // The patient and each service event's MasterService are loaded eagerly because both
            // view models read names and dates from them. Without these includes, those navigation
            // properties would not be filled.
            var model = await _context.Admissions.Include(i => i.Patients)
                .Include(i => i.ServiceEvents)
                .ThenInclude(t=>t.MasterService)
                .FirstOrDefaultAsync(f => f.Id == id);
            if (model == null)
                return NotFound();

            #region ViewBags

            // Keeps only non-drug subcategories whose group category id is 15. The query is
            // deferred, so it is filtered again each time it is enumerated below.
            var subCategories =
             (await GetSubCategoriesWithOutSelectGroupsAndDoctorField()).Where(w=>!w.IsDrug)
                 .Where(w => w.GroupCategoryID == 15);
            ViewBag.SubCategoryId =
                new SelectList(subCategories, "Id", "SubCategoryName", 1);


            ViewBag.SubCategoryId =
             new SelectList(subCategories.Where(w => !w.IsDrug), "Id", "SubCategoryName", 1);


            // The service list is filled from the first subcategory only, with Id 1 preselected.
            // When there are no subcategories, ViewBag.MasterServiceId is left unset.
            if (subCategories.Any())
            {
                ViewBag.MasterServiceId =
                    new SelectList(await _context.MasterServices.Where(w => w.SubCategoryId == subCategories.FirstOrDefault().Id)
                        .Select(s => new
                        {
                            Id = s.Id,
                            Name = s.ServiceName + " " + s.NationalCode
                        }).ToListAsync(), "Id", "Name", 1);
            }


            // A missing admission reason selects the nursing form. Any set reason selects the full
            // visit form in the else branch.
            if (model.AdmissionReasonID == null)
            {
                var viewModel = new ViewModels.HIS.AdmissionQuanoriaNursingViewModel()
                {
                    AdmissionId = model.Id,
                    PatientId=model.PatientID,
                    FullName = model.Patients.LastName + " - " + model.Patients.FirstName,
                    FirstName=model.Patients.FirstName,
                    LastName=model.Patients.LastName,
                    PersianBirthDate=model.Patients.BirthDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                    Age=model.Patients.BirthDate.GetAge(),
                    PhoneNumber=model.Patients.PhoneNumber,
                    ServicesPerformed=model.ServiceEvents.Any()?model.ServiceEvents.Where(w=>w.IsActive).Select(s=>new ViewModels.HIS.ServicesPerformedCount
                    {
                        MasterServiceId = s.MasterServiceId,
                        Qty = s.Qty,
                        ServiceName=s.MasterService.ServiceName,
                        ServiceEventId=s.Id,
                        PersianServiceDate=s.InsertDate.ConvertMiladiToShamsi(""),
                        
                    }).ToList():new List<ViewModels.HIS.ServicesPerformedCount>(),


                    NationalCode =model.Patients.NationalCode,
                    LocationId = model.LocationID,
                    AdmissionId_V=model.Id
                   
                } ;
                return PartialView("CreateMatabQuanoriaNursingCommit", viewModel);
            }
            else
            {
                var viewModel = new ViewModels.HIS.AdmissionQuanoriaViewModel()
                {
                    AdmissionId =  model.Id,
                    AdmissionId_V = model.Id,
                    NationalCode = model.Patients.NationalCode,
                    FullName = model.Patients.LastName + " - "  + model.Patients.FirstName,
                    FullName_V = model.Patients.LastName + " - " + model.Patients.FirstName,
                    PatientId_V = model.PatientID,
                    PatientId = model.PatientID,
                    DoctorId = model.DoctorID,
                    DoctorId_V = model.DoctorID,
                    ReasonId = model.AdmissionReasonID,
                    ReasonId_V = model.AdmissionReasonID ?? 1,
                    LocationId = model.LocationID,
                    InitialBiography = model.InitialBiography,
                    Age = model.Patients.BirthDate.GetAge(),
                    BS = model.BS,
                    Sys = model.Sys,
                    Dis = model.Dis,
                    PulseRate = model.PulseRate,
                    Fever = model.Fever,
                    DoctorVisit=doctorVisit,
                    FirstName=model.Patients.FirstName,
                    LastName=model.Patients.LastName,
                    PersianBirthDate=model.Patients.BirthDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                    PhoneNumber=model.Patients.PhoneNumber




                };

                // The same helper fills two lists from today's admission. Passing true fills
                // DrugPerformed and passing false fills ServicesPerformed. History and the last
                // admissions are keyed by patient.
                viewModel.HistoryServicePerformed = await GetServicesPerformedData(viewModel.PatientId, viewModel.LocationId,true);
                viewModel.DrugPerformed= await GetServicesPerformedListTodayVisit(viewModel.PatientId, viewModel.AdmissionId,true);
                viewModel.ServicesPerformed =await GetServicesPerformedListTodayVisit(viewModel.PatientId, viewModel.AdmissionId,false);
                viewModel.LastAdmissions = await GetLastAdmissions(viewModel.PatientId);


                // Takes the patient's most recent other admission by InsertDate and leaves out the
                // current one. If the patient has no other admission, the Last* vitals stay unset.
                var lastAdmission =await _context.Admissions.OrderByDescending(o => o.InsertDate).Where(w => w.Id != model.Id)
                    .FirstOrDefaultAsync(f => f.PatientID == model.PatientID);
                if (lastAdmission !=null)
                {
                    viewModel.LastFever = lastAdmission.Fever;
                    viewModel.LastBs = lastAdmission.BS;
                    viewModel.LastDis = lastAdmission.Dis;
                    viewModel.LastSys = lastAdmission.Sys;
                    viewModel.LastPulse = lastAdmission.PulseRate;
                }

                #region ViewBags

                    // Limits the doctor list to doctor records whose UserID matches the signed-in
                    // user. A user with no linked doctor record gets an empty list, and the
                    // admission's DoctorId is preselected when present.
                    var userId = User?.Identity?.GetUserId();
                    var doctors = await _context.Doctors.Select(s => new
                    {
                        Id = s.Id,
                        Name = s.LastName + " " + s.FirstName + " " + s.RegisterationNo,
                        UserId = s.UserID,
                        FieldId = s.DoctorFieldId,

                    }).Where(w => w.UserId == userId).ToListAsync();

                    ViewData["DoctorId"] = new SelectList(doctors, "Id", "Name", viewModel.DoctorId);

                    // Providers come from the locationId argument, not from the admission's own
                    // LocationID.
                    var providers = await GetProviders(locationId);
                    ViewData["ProviderID"] = new SelectList(providers, "PersonId", "FullName");


                    // As with the services, the drug list holds only the first drug subcategory's
                    // services, ordered by display name. ViewData["DrugId"] is left unset when
                    // there are no drug subcategories.
                    var drugsCategory = await GetSubCategoriesWithOutSelectGroupsAndDoctorFieldForDrug();
                    ViewData["DrugCategoryId"] = new SelectList(drugsCategory, "Id", "SubCategoryName", 1);

                    if (drugsCategory.Any())
                    {
                        ViewData["DrugId"] = new SelectList(await _context.MasterServices
                            .Where(w => w.SubCategoryId == drugsCategory.FirstOrDefault().Id)
                            .Select(s => new
                            {
                                Id = s.Id,
                                Name = s.ServiceName + " - " + s.PersianName+ " - " + s.DisplayServiceName
                            })
                            .OrderBy(o => o.Name)
                            .ToListAsync(), "Id", "Name");

                    }

                   


                    // Active reasons are ordered by how many admissions use each, then by name, so
                    // the most used reasons come first. The admission's current reason is
                    // preselected.
                    ViewData["ReasonID"] = new SelectList(
                        await _context.AdmissionReasons.Where(w => w.IsActive).Include(i => i.Admissions).Select(
                            s => new
                            {
                                Id = s.Id,
                                ReasonName = s.ReasonName,
                                Counter = s.Admissions.Any() ? s.Admissions.Count() : 0
                            })
                            .OrderByDescending(o => o.Counter)
                            .ThenBy(o => o.ReasonName)
                            .ToListAsync()
                        , "Id",
                        "ReasonName", model.AdmissionReasonID);

                    // This query runs synchronously with ToList, unlike the awaited queries around
                    // it.
                    ViewData["DrugDosageTypeId"] = new SelectList(
                        _context.DrugDosageType.Where(w => w.IsActive).ToList()
                        , "Id",
                        "Name");


                    // Loads consumer-service data for the admission's doctor, passing 12 as
                    // retrieveRecord.
                    viewModel.ConsumerDrugView = await GetConsumerService(viewModel.DoctorId, retrieveRecord: 12);





                #endregion

                // Returns the submit-form partial with the view model and all the ViewData and
                // ViewBag lists built above.
                return PartialView("CreateMatabQuanoriaSubmit", viewModel);
            }
            #endregion
        }
    }
}

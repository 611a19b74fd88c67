/*
 * Handles the posted outpatient visit form for one location. It either updates an existing
 * admission's vitals and reason, or creates a new admission inside a service event and creates or
 * links the patient by national code. The hidden "_V" fields carry the ids of an admission that is
 * already saved; a positive AdmissionId_V switches the method into edit mode and relaxes
 * validation of the visible fields. After either path the view model gets mirrored ids, the
 * previous visit's vitals and the performed-service lists. The select lists are then loaded into
 * ViewData, and the method returns the entry form when the model is invalid and the visit page
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using AutoMapper;
using Common;
using Common.Utilities;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using RestSharp;
using ViewModels.HIS;
using ViewModels.HIS.Reports;
using ViewModels.HIS.Views;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {

        [HttpPost]
        public async Task<IActionResult> CreateMatabQuanoria(long locationid, AdmissionQuanoriaViewModel vm)
        {

            // A mismatch between the route location and the posted LocationId only marks the model
            // invalid, so the form is re-rendered instead of saved.
            if (vm.LocationId != locationid)
                ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");

            // A zero location id means none was chosen, and the redirect happens before any
            // database work.
            if (locationid == 0)
                return RedirectToAction("OutPatientAdmission", new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

            var location = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);
            if (location == null)
                return RedirectToAction("OutPatientAdmission", new { message = "لطفا مکان مراجعه را انتخاب نمایید" });

            // When the hidden _V copy already holds a patient id, errors on the visible PatientId
            // and NationalCode fields are discarded, so a saved visit can be posted again without
            // entering them.
            if (vm.PatientId_V > 0)
            {
                ModelState.Remove("PatientId");
                ModelState.Remove("NationalCode");
            }

            // The same rule applies to reason and doctor: a positive hidden copy makes the visible
            // field optional.
            if (vm.ReasonId_V > 0)
                ModelState.Remove("ReasonId");

            if (vm.DoctorId_V > 0)
                ModelState.Remove("DoctorId");




            // A PatientId of 0 stands for a patient still to be resolved by national code on the
            // create path, so its required-field error is removed.
            if (vm.PatientId == 0)
            {
                ModelState.Remove("PatientId");
            }


            if (ModelState.IsValid)
            {
                try
                {

                    // A positive AdmissionId_V selects the edit path. Zero or a negative value
                    // creates a new admission.
                    if (vm.AdmissionId_V > 0)
                    {

                        #region Edit

                        var model = await _context.Admissions.FindAsync(vm.AdmissionId_V);

                        if (model == null)
                            return NotFound();

                        // Editing overwrites the reason, provider, initial biography and vitals.
                        // The doctor is always taken from GetCurrentDoctorIdByUserId, not from the
                        // posted DoctorId.
                        model.AdmissionReasonID = vm.ReasonId_V;
                        model.DoctorID = await GetCurrentDoctorIdByUserId();
                        model.ProviderID = vm.ProviderId;
                        model.InitialBiography = vm.InitialBiography;
                        model.BS = vm.BS;
                        model.Sys = vm.Sys;
                        model.Dis = vm.Dis;
                        model.PulseRate = vm.PulseRate;
                        model.Fever = vm.Fever;
                        model.DoctorVisitType = DoctorVisitType.Visited;


                        await _context.UpdateAsync(model);


                        // The _V values are copied back into the visible fields so that the
                        // re-rendered page shows the stored ids.
                        vm.AdmissionId = vm.AdmissionId_V;
                        vm.NationalCode = vm.NationalCode_V;
                        vm.PatientId = vm.PatientId_V;
                        vm.ReasonId = vm.ReasonId_V;
                        vm.DoctorId = vm.DoctorId_V;
                        vm.FullName = vm.FullName_V;
                        // Drugs and other services of this visit come from the same call, split by
                        // the boolean flag (true for DrugPerformed, false for ServicesPerformed).
                        vm.HistoryServicePerformed = await GetServicesPerformedData(model.PatientID, model.LocationID, true);
                        vm.DrugPerformed = await GetServicesPerformedListTodayVisit(model.PatientID, model.Id, true);
                        vm.ServicesPerformed = await GetServicesPerformedListTodayVisit(model.PatientID, model.Id, false);

                        // The latest other admission of the same patient, ordered by InsertDate,
                        // supplies the previous vitals. When the patient has no earlier admission,
                        // the Last* fields keep whatever was posted.
                        var last_Admission = await _context.Admissions
                            .OrderByDescending(o => o.InsertDate).Where(w => w.Id != model.Id)
                            .Where(f => f.PatientID == model.PatientID).FirstOrDefaultAsync();
                        if (last_Admission != null)
                        {
                            vm.LastFever = last_Admission.Fever;
                            vm.LastBs = last_Admission.BS;
                            vm.LastDis = last_Admission.Dis;
                            vm.LastSys = last_Admission.Sys;
                            vm.LastPulse = last_Admission.PulseRate;
                        }
                        #endregion

                    }
                    else
                    {
                        #region Create

                        // The admission is created as the child of a ServiceEvent with quantity 1
                        // and zero amounts. One AddAsync and one SaveChangesAsync therefore insert
                        // the event, the admission and, when new, the patient.
                        var serviceEvent = new ServiceEvent()
                        {
                            MasterServiceId = 1,
                            TotalAmount = 0,
                            Amount = 0,
                            Admission = CreateMatabQuanoriaAdmissionEntity(vm),
                            Qty = 1
                        };

                        #region Patient

                        // With no patient id, the national code is looked up. An existing patient
                        // is linked by id; otherwise a new patient entity is attached and inserted
                        // in the same save, with a missing gender stored as UnDefined.
                        if (vm.PatientId == 0)
                        {
                            var patient =
                                await _context.Patients.FirstOrDefaultAsync(w => w.NationalCode == vm.NationalCode);

                            if (patient == null)
                                serviceEvent.Admission.Patients = _patients.CreatePatientEntity(vm.NationalCode,
                                    vm.FirstName, vm.LastName, vm.PhoneNumber, vm.Gender ?? GenderType.UnDefined,
                                    vm.PersianBirthDate);
                            else
                                serviceEvent.Admission.PatientID = patient.Id;
                        }

                        // For the ten-zero national code literal, the typed name is also stored on
                        // the admission as UnknownPatientName, last name first.
                        if (vm.NationalCode == "0000000000")
                        {
                            serviceEvent.Admission.UnknownPatientName = vm.LastName + " " + vm.FirstName;
                        }
                        #endregion


                        await _context.AddAsync(serviceEvent);

                        // After the save, the generated AdmissionId and PatientID can be read from
                        // the tracked entities, and the following lines rely on that.
                        var result = await _context.SaveChangesAsync();
                        vm.FullName = vm.FirstName + " - " + vm.LastName;

                        // The new admission id is copied into every mirror field and EditMode is
                        // set. The next post of the same page then takes the edit path instead of
                        // inserting a second admission.
                        vm.AdmissionId = serviceEvent.AdmissionId;
                        vm.AdmissionId_S = serviceEvent.AdmissionId;
                        vm.AdmissionId_D = serviceEvent.AdmissionId;
                        vm.AdmissionId_V = serviceEvent.AdmissionId;
                        vm.PatientId = serviceEvent.Admission.PatientID;
                        vm.NationalCode_V = vm.NationalCode;
                        vm.PatientId_V = vm.PatientId;
                        vm.PatientId_D = vm.PatientId;
                        vm.DoctorId_V = vm.DoctorId;
                        // A null reason is mirrored as 1.
                        vm.ReasonId_V = vm.ReasonId ?? 1;
                        vm.EditMode = true;
                        // the visit page shows these ids, not the reception form's posted zeros
                        ModelState.Clear();
                        // Only the create path fills LastAdmissions; both paths fill the service
                        // history.
                        vm.HistoryServicePerformed = await GetServicesPerformedData(vm.PatientId_V, vm.LocationId, true);
                        vm.LastAdmissions = await GetLastAdmissions(vm.PatientId);

                        // This is the same previous-vitals lookup as in edit, with the admission
                        // just inserted excluded.
                        var last_Admission = await _context.Admissions
                            .OrderByDescending(o => o.InsertDate).Where(w => w.Id != serviceEvent.AdmissionId)
                            .Where(f => f.PatientID == vm.PatientId).FirstOrDefaultAsync();

                        if (last_Admission != null)
                        {
                            vm.LastFever = last_Admission.Fever;
                            vm.LastBs = last_Admission.BS;
                            vm.LastDis = last_Admission.Dis;
                            vm.LastSys = last_Admission.Sys;
                            vm.LastPulse = last_Admission.PulseRate;
                        }

                        TempData["notification"] = "عملیات با موفقیت انجام شد.";

                        #endregion

                    }
                }
                catch (Exception e)
                {
                    // A failure on either path becomes a model error, so execution falls through
                    // and the entry form is re-rendered. The exception message is also logged.
                    TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                    ModelState.AddModelError("", e.Message);
                    _logger.LogError(e.Message + " " + e.Data?.ToString());
                }


            }

            // The select lists below are built for every outcome, because both partial views use
            // them.
            var userId = User?.Identity?.GetUserId();

            // Only doctor rows whose UserID matches the signed-in user are listed, so a user with
            // no doctor row gets an empty list. The display text is last name, first name and
            // registration number.
            var doctors =
                await _context.Doctors.Select(s => new
                {
                    Id = s.Id,
                    Name = s.LastName + " " + s.FirstName + " " + s.RegisterationNo,
                    UserId = s.UserID,
                    FieldId = s.DoctorFieldId
                })
                    .Where(w => w.UserId == userId)
                    .ToListAsync();




            ViewData["DoctorId"] = new SelectList(doctors, "Id", "Name", Convert.ToInt32(vm.DoctorId));
            ViewData["ProviderID"] =
                new SelectList((await GetProviders((int)locationid)).ToList(), "PersonId", "FullName");



            // Only non-drug subcategories whose GroupCategoryID is 15 are kept. The filtered
            // sequence is enumerated again by Any and FirstOrDefault below.
            var _subCategories = (await GetSubCategoriesWithOutSelectGroupsAndDoctorField(false)).Where(w => w.IsDrug == false).Where(w => w.GroupCategoryID == 15);

            ViewData["SubCategoryId"] = new SelectList(_subCategories, "Id", "SubCategoryName", 1);

            // Master services are listed only for the first subcategory, ordered by name. With no
            // subcategory, MasterServiceId is never set.
            if (_subCategories.Any())
            {
                ViewData["MasterServiceId"] = new SelectList(
                    await _context.MasterServices.Where(w =>
                        w.SubCategoryId == _subCategories.FirstOrDefault().Id).Select(s => new
                        {
                            Id = s.Id,
                            Name = (s.ServiceName + " " + s.NationalCode)
                        }).OrderBy(o => o.Name).ToListAsync(), "Id", "Name", 1);
            }

            var _drugsCategory = await GetSubCategoriesWithOutSelectGroupsAndDoctorFieldForDrug();

            ViewData["DrugCategoryId"] = new SelectList(_drugsCategory, "Id", "SubCategoryName", 1);


            // Drug choices follow the same rule: only the first drug subcategory's services are
            // listed, and nothing is set when there is none.
            if (_drugsCategory.Any())
            {
                ViewData["DrugId"] = new SelectList(
                    await _context.MasterServices.Where(w =>
                        w.SubCategoryId == _drugsCategory.FirstOrDefault().Id).Select(s => new
                        {
                            Id = s.Id,
                            Name = (s.ServiceName + " - " + s.PersianName + " - " + s.DisplayServiceName)
                        }).OrderBy(o => o.Name).ToListAsync(), "Id", "Name");
            }



            ViewData["ReasonID"] =
                       new SelectList(
                           await _context.AdmissionReasons.Where(w => w.IsActive).OrderBy(o => o.ReasonName).ToListAsync(),
                           "Id", "ReasonName",vm.ReasonId);



            ViewData["DrugDosageTypeId"] = new SelectList(_context.DrugDosageType.Where(w => w.IsActive).ToList(), "Id", "Name", 1);


            // The consumer drug list is keyed on DoctorId_V, which the create path has just set
            // from DoctorId.
            vm.ConsumerDrugView = await GetConsumerService(vm.DoctorId_V, null, true, 12, 15);


            // An invalid state, including errors added by the catch block, returns the entry form,
            // with LocationId_D refreshed so the form keeps its location.
            if (!ModelState.IsValid)
            {
                vm.LocationId_D = vm.LocationId;
                return PartialView("CreateMatabQuanoria", vm);
            }

            return PartialView("CreateMatabQuanoriaSubmit", vm);

        }








    }
}

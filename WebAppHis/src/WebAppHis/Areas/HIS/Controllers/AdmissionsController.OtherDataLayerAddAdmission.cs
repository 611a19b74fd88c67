/*
 * Serves two clinic admission screens: one builds the admission form data and the other saves a
 * posted admission. GetAddAdmissionFormData looks up a patient by national code and fills ViewBag
 * select lists, mostly scoped to the location id held in the session. AddNewAdmission takes the
 * posted form and either loads the stored patient or builds a new one. When an insurer and insurer
 * number are chosen, it saves the patient and the insurer link first. It then hands a new
 * admission to AdmissionChangesService and returns a partial view that reports the result.
 */
using App.helpers;
using Common;
using Data;
using Entities.HIS;
using Entities.Insurer;
using Entities.LocationsEntities;
using Entities.Person;
using Entities.Security;
using Entities.Security.Validations;
using Entities.Survey;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.EntityFrameworkCore;
using Service.Insurance.BackOffice;
using Service.Insurance.BackOffice.DTOs;
using Service.Insurance.Frontend;
using Service.PersonServices;
using Service.Service.HIS;
using Service.Service.HIS.BackOffice;
using Service.Service.HIS.BackOffice.DTOs;
using Service.Service.HIS.Frontend;
using Service.SettingService;
using Service.SettingService.DTOs;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|پذیرش درمانگاه")]
    public partial class AdmissionsController : BaseHisController
    {
        /// <summary>
        /// The locationid argument limits which insurer links can match and also becomes the
        /// admission's location.
        /// </summary>
        public async Task<IActionResult> AddNewAdmission(AdmissionWithPatientViewModel vm, int locationid)
        {
            #region Section 1 : Get Person
            Patient patient;
            // A non-zero id loads the stored patient row, so the name, gender and birth-date
            // fields posted in the form are not applied to an existing patient.
            if (vm.patient.Id != 0)
            {
                patient = await _db.patient.Where(it => it.id == vm.patient.Id).FirstOrDefaultAsync();
            }
            else
            {
                // The new patient is not saved here; it is saved in Section 2 only when an insurer
                // is selected, and otherwise it reaches the service through the admission.
                patient = new Patient
                {
                    id = vm.patient.Id,
                    GenderType = vm.patient.GenderType,
                    FirstName = vm.patient.FirstName,
                    LastName = vm.patient.LastName,
                    isMarried = vm.patient.isMarried,
                    BirthdayDate = vm.patient.BirthdayDate
                };
            }
            #endregion

            #region Section 2 : Check Insurance
            // All insurer links for the location are loaded in one query, and the selected insurer
            // is then matched in memory.
            var InsurancesNow = await _db.InsurersLocations.Where(it => it.LocationsId == locationid).ToListAsync();
            // Stays null when no insurer is selected, which leaves admission.insurersLocationsId
            // null.
            var insurersLocationId =
                        (int?)null;  //r.insurersLocationsId is either null or has value (if insurer exist)
            //Check if any insurer selected with ui
            if (vm.insurersPatient != null && vm.insurersPatient.insurerInfoId != 0 && vm.insurersPatient.InsurerNumber != "") //selected
            {
                // The posted insurerInfoId is compared with insurersId, and the id of the matching
                // link row is kept.
                var insurer = InsurancesNow.
                    Where(q => q.insurersId == vm.insurersPatient.insurerInfoId).FirstOrDefault();
                insurersLocationId = insurer.id;

                try
                {
                    // The insurer link needs the patient's database id, so a new patient (id 0) is
                    // saved first and SaveChangesAsync gives it an id.
                    if (patient.id == 0)
                    {
                        await _db.patient.AddAsync(patient);
                        await _db.SaveChangesAsync();
                    }
                    // The lookup key is link, patient and insurer number together; a match is
                    // reused, but the same patient with a different number gets a new row.
                    var responseInsurer = await _db.InsurersPatient.
                        Where(it => it.insurerLocationsId == insurersLocationId
                        && it.patientsId == patient.id
                        && it.insurerNumber == vm.insurersPatient.InsurerNumber).FirstOrDefaultAsync();

                    if (responseInsurer == null)//saving new if not exist previously
                    {
                        // The posted insurer object itself becomes the new row once the patient
                        // id, link id and active flag are filled in.
                        responseInsurer = vm.insurersPatient;
                        responseInsurer.patientsId = patient.id;
                        responseInsurer.insurerLocationsId = (int)insurersLocationId;
                        responseInsurer.isActive = true;

                        await _db.InsurersPatient.AddAsync(responseInsurer);
                        await _db.SaveChangesAsync();
                    }

                }
                catch
                {
                    throw new Exception();
                }
            }
            #endregion

            #region Section 3 : Admit Person
            // Id 0 marks a new admission, and the reception type is fixed to Daroo here rather
            // than taken from the form.
            Admission admission = new Admission();
            admission.id = 0;
            admission.DoctorPersonId = vm.admission.DoctorPersonId;
            admission.ReceptionTypeId = (int)EnumReceptionType.Daroo;
            admission.patient = patient;
            admission.JanbazHasFile = vm.admission.JanbazHasFile;
            admission.JanbazOffice = vm.admission.JanbazOffice;
            admission.JanbazControlDate = vm.admission.JanbazControlDate;
            admission.JanbisTypeId = vm.admission.JanbisTypeId;
            admission.locationsId = locationid;
            admission.Location = await _db.Locations.Where(it => it.Id == locationid).FirstOrDefaultAsync();
            admission.insurersLocationsId = insurersLocationId;

            // The result's IsSuccess and Message drive the status message and the isValid flag
            // returned to the view.
            var contact = await new AdmissionChangesService(_db).AddNewAdmission(admission);
            #endregion

            // The trimmed message is wrapped in success or validation-error markup by string
            // extension helpers.
            ViewBag.saveStatusMessage = contact.IsSuccess ? contact.Message.Trim().SuccessMessageNotificationDiv() :
                                        contact.Message.Trim().ValidationErrorNotificationDiv();

            ViewBag.isValid = contact.IsSuccess;

            // The display name is built from the posted name fields, not from the stored patient
            // record.
            vm.admission.PatientName = vm.patient.FirstName + " " + vm.patient.LastName;

            // The admission travels in ViewData under the key "admission", and that ViewData is
            // built on the current ModelState, so the partial view reads the admission from there
            // and not from a model.
            return new PartialViewResult
            {
                ViewName = "_insertAdmissionResponse",
                ViewData = new ViewDataDictionary(new EmptyModelMetadataProvider(), ModelState) { { "admission", vm.admission } }
            };

        }
        public async Task<IActionResult> GetAddAdmissionFormData(string nCode)
        {
            // Starts as an empty patient, so a bad national code or any exception during the
            // lookup returns an empty form.
            Patient p = new Patient();
            try
            {
                Validations validations = new Validations();
                bool isNationalCodeCorrect = true;
                // The length check runs first, so CheckValidNationalCode is only called on
                // 10-character input; a 9-character code skips the lookup.
                if (!(nCode.Length == 10))
                    isNationalCodeCorrect = false;


                if (isNationalCodeCorrect==true)
                    isNationalCodeCorrect = validations.CheckValidNationalCode(nCode);

                if (isNationalCodeCorrect==true) { 
                    Person? person = await _db.person.Where(it => it.nationalCode == nCode).FirstOrDefaultAsync();

                    // A person who already has a patient row with the same id gets that row;
                    // otherwise a new Patient is filled from the person, and its id stays 0 so
                    // AddNewAdmission treats it as new.
                    if (person != null && _db.patient.Any(a => a.id == person.PersonId))
                        p = await _db.patient.Where(it => it.id == person.PersonId).FirstOrDefaultAsync();
                    else
                    {
                        p = new Patient();
                        p.newPersoneMobile = person.phone;
                        p.newPersoneAddress = person.address;
                        p.FirstName = person.FirstName;
                        p.LastName = person.LastName;
                        p.BirthdayDate = person.BirthdayDate;
                        p.personId = person.PersonId;
                        p.UserName = person.UserName;
                        p.nationalCode = person.nationalCode;
                    }
                }
            }
            catch (Exception)
            {
            }

            #region insurers

            // Builds one entry for each location that matches the session location id, using
            // insurerNames as the text and 0 for both ids.
            var insurers = await _db.Locations.Where(r => r.Id == BaseHisController.fromSession.controllerLocationId)
                .Select(k => new InsurerInfo()
                {
                    insurerName = k.insurerNames,
                    insurerInfoId = 0,
                    insurerLocationId = 0
                })
                .ToListAsync();
            ViewBag.insurersInfoId = new SelectList(insurers, "insurerInfoId", "insurerName");

            var location = await _db.Locations.Where(r => r.Id == BaseHisController.fromSession.controllerLocationId)
                .FirstOrDefaultAsync();
            // The reception types come from the service's static mapping for the session
            // location's type.
            ViewBag.ReceptionTypeId = new SelectList(
                AdmissionChangesService.GetReceptionTypesForLocation(location.locationType),
                nameof(LocationReceptionType.Id), nameof(LocationReceptionType.Title));
            #endregion

            #region Doctors and civilState
            // Builds a fallback entry for each matching location, with a fixed name and id 0.
            var doctorsInfo = await _db.Locations.Where(g => g.Id == BaseHisController.fromSession.controllerLocationId)
                .Select(g => new DoctorInfo
                {
                    DoctorName = "دکتر ابهام سیستمی !",
                    DoctorPersonsId = 0
                }).ToListAsync();

            // Lists only the active doctors linked to the session location, with each doctor's
            // full name as the text.
            var doctors = await _db.DoctorLocation
                .Where(q => q.LocationId == BaseHisController.fromSession.controllerLocationId && q.isActive)
                .Select(it => new DoctorInfo
                {
                    DoctorName = it.Doctors.person.FirstName + " " + it.Doctors.person.LastName,
                    DoctorPersonsId = it.DoctorId
                }).ToListAsync();

            // The session person id is checked below to see whether the current user is an active
            // doctor.
            int personDocId = (int)BaseHisController.fromSession.personId;

            var currentDoctor = await _db.Doctors.Where(it => it.personId == personDocId && it.isActive)
                    .Select(r => new DoctorInfo
                    {
                        DoctorName = r.person.FirstName + " " + r.person.LastName,
                        DoctorPersonsId = (int)BaseHisController.fromSession.personId
                    }).FirstOrDefaultAsync();

            // If the user is not a doctor, the list is the fallback entry followed by the
            // location's doctors. If the user is a doctor, the user comes first and the fallback
            // is dropped, so a doctor who is also linked to the location appears twice.
            if (currentDoctor == null)
                doctorsInfo = doctorsInfo.Concat(doctors).ToList();
            else
            {
                doctors.Insert(0, currentDoctor);
                doctorsInfo = doctors;
            }

            ViewBag.DoctorPersonId = new SelectList(doctorsInfo, "DoctorPersonsId", "DoctorName");


            // Only the civil statuses used by at least one person appear, grouped so each status
            // appears once and sorted by name.
            var civilStatusList = await _db.person.
                                    GroupBy(it => new
                                    {
                                        it.civilStatus.fullName,
                                        it.civilStatusId
                                    })
                                    .Select(g => new
                                    {
                                        it = g.Key.fullName,
                                        id = g.Key.civilStatusId
                                    })
                                    .OrderBy(it => it.it)
                                    .ToListAsync();
            ViewBag.civilStatusId = new SelectList(civilStatusList, "id", "it");

            #endregion

            #region Admissions
            // Setting values under the base value "admissionReason" become reasons, each tagged
            // with the session location id.
            var admissionReasons = await _db.setting.Where(r => r.BaseValue == "admissionReason")
                .Join(_db.settingValues, r => r.SettingId, j => j.SettingId, (r, j) => new { r, j })
                .Select(it => new AdmissionReason()
                {
                    Title = it.j.Value,
                    ReasonId = it.j.SettingValueId,
                    LocationId = BaseHisController.fromSession.controllerLocationId,
                    ValueomitAttributes = it.r.omitAttributes

                }).ToListAsync();

            ViewBag.admissionReason = new SelectList(admissionReasons, "ReasonId", "Title");

            // Uses the same setting join for "janbazOffices", mapping each value to an office id
            // and title.
            var janbazOffices = await _db.setting.Where(r => r.BaseValue == "janbazOffices")
                .Join(
                    _db.settingValues,
                    r => r.SettingId,
                    j => j.SettingId,
                    (r, j) => new JanbazOffice()
                    {
                        JanbazOfficeTitle = j.Value,
                        JanbazOfficeId = j.SettingValueId
                    })
                .ToListAsync();

            ViewBag.janbazOfficeId = new SelectList(janbazOffices, "JanbazOfficeId", "JanbazOfficeTitle");

            // Uses the same setting join for "relations".
            var famillyRelations = await _db.setting.Where(r => r.BaseValue == "relations")
                .Join(_db.settingValues, r => r.SettingId, j => j.SettingId, (r, j) => new { r, j })
                .Select(k => new FamillyRelation()
                {
                    RelationId = k.j.SettingValueId,
                    Title = k.j.Value,
                }).ToListAsync();

            ViewBag.relations = new SelectList(famillyRelations, "RelationId", "Title");

            #endregion

            #region Location

            // A read-only query that copies only the province id and name.
            var mainProvinces = await _db.Province.AsNoTracking()
                .Select(i => new Province { ProvinceId = i.ProvinceId, ProvinceName = i.ProvinceName }).ToListAsync();
            ViewBag.mainProvinces = new SelectList(mainProvinces, "ProvinceId", "ProvinceName");

            // The city list is built from the cities already used by persons, with each city
            // listed once and sorted by name.
            var cityList = await _db.person.GroupBy(it => new
            {
                it.city.CityName,
                it.city.CityId
            }).Select(g => new City
            {
                CityName = g.Key.CityName,
                CityId = g.Key.CityId
            })
                .OrderBy(it => it.CityName)
                .ToListAsync();
            ViewBag.cityList = new SelectList(cityList, "CityId", "CityName");

            // Keeps the reception types of the session location whose action location type equals
            // admitLocationType, and leaves out Pezeshki.
            var receptionTypes = await _db.LocationReceptionType
                .Where(it => it.LocationId == BaseHisController.fromSession.controllerLocationId &&
                it.LocationAction.LocationTypeId == BaseHisController.fromSession.admitLocationType
                && it.ReceptionType.Id != (int)EnumReceptionType.Pezeshki)
                .Include(it => it.LocationAction)
                .Select(q => new
                {
                    OmitAttributes = q.LocationAction.OmitAttributes,
                    ReceptionTypeId = q.ReceptionTypeId,
                    Title = q.ReceptionType.Title
                }).ToListAsync();
            // A non-blank OmitAttributes is appended to the title, so "A" with "B" becomes "A -
            // B". Both nameof expressions give the names ReceptionTypeId and Title, which match
            // the anonymous properties.
            ViewBag.ReceptionTypeforDarookhaneh =
                new SelectList(receptionTypes.Select(it =>
                    new
                    {
                        it.ReceptionTypeId,
                        Title = it.Title + (string.IsNullOrWhiteSpace(it.OmitAttributes) ? "" : " - " + it.OmitAttributes)
                    }),
                nameof(LocationReceptionType.ReceptionTypeId), nameof(LocationReceptionType.ReceptionType.Title));
            #endregion

            // Supplies the default province and city for the patient address and the first form
            // setting, if there is one.
            var parameters = await _settingsAppServices.GetNewableLocationParameters();

            ViewBag.DefaultMainProvinceId = parameters.PatientAddressProvinceId;
            ViewBag.DefaultMainCityId = parameters.PatientAddressCityId;
            ViewBag.FormSetting = parameters.Forms.FirstOrDefault();

            // The media storage path is stored under the key named after
            // DoctorsController.UploadedFile.
            ViewData[nameof(Frontend.DoctorsController.UploadedFile)] =
                _setting.__GetSetting("MediaStoragePath").SettingValue;

            // Renders the action's default partial view with the found, prefilled or empty
            // patient.
            return PartialView(p);
        }
    }
}

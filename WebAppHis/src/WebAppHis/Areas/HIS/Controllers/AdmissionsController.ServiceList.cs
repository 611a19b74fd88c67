/*
 * Builds the service-list partial view for a single admission. It loads the admission with its
 * doctor, patient, location, both insurers and extra admission information, then copies insurer,
 * patient, location and status values into a ServiceEventViewmodel. Drop-down lists and
 * insurance-inquiry text are passed to the view through ViewData and ViewBag. The locationid,
 * insurerid, insurerid2 parameters are not read; only admissionid and days steer the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Common.Utilities;
using Data;
using Entities.BaseEntities;
using Service.HealthCareServices;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Authorization;
using Entities.LocationsEntities;
using ViewModels.HIS;
using ViewModels.Settings;
using Entities.HIS;
using Microsoft.Extensions.Logging;
using ViewModels.Account;
using Common;
using Microsoft.AspNetCore.Identity;
using System.Net.Http;
using BaseEntity = Entities.BaseEntities.BaseEntity;
using Microsoft.EntityFrameworkCore.Query.Internal;
using ViewModels;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {
       
        public async Task<IActionResult> _ServiceList(int admissionid, int locationid, int insurerid, int insurerid2, int days)
        {

            // Only records the error and does not return; the lookup below decides whether the
            // method stops early.
            if (admissionid == 0)
                ModelState.AddModelError("", "اطلاعات مراجعه معتبر نیست");
            ServiceEventViewmodel model = new ServiceEventViewmodel();

            var admission = await _context.Admissions
                .Include(i => i.Doctors)
                .Include(p => p.Patients)
                .Include(l => l.Locations)
                .Include(i => i.Insurers)
                .Include(i => i.Insurers2)
                .Include(i => i.AdmissionInformations).AsNoTracking().FirstOrDefaultAsync(w => w.Id == admissionid);
          
            // A missing admission returns the partial view with an empty model and the model
            // error.
            if (admission == null)
            {
                ModelState.AddModelError("", "اطلاعات مراجعه معتبر نیست");
                return PartialView("_ServiceList", model);
            }


            // A null insurer ID falls back to 1, and that same fallback is used for the
            // web-service check below.
            model.InsurerId = admission.InsurerID ?? 1;
            model.InsurerId2 = admission.InsurerID2 ?? 1;
            model.Insurer1ServiceType = admission.Insurers?.InsuranceWebServiceType ?? 0;
            model.Insurer2ServiceType = admission.Insurers2?.InsuranceWebServiceType ?? 0;
            var parentlocationId = GetParentLocationIdFromSession();
            // The flag is false when the lookup returns no settings object.
            model.IsActiveWebService1 = HasWebService(admission.InsurerID ?? 1).Result?.WebServiceIsActive ?? false;
            model.IsActiveWebService2 = HasWebService(admission.InsurerID2 ?? 1).Result?.WebServiceIsActive ?? false;
            model.FullName = admission.Patients.LastName + " " + admission.Patients.FirstName;
            model.AdmissionId = admissionid;
            model.IsDental = admission.Locations.LocationReceptionType ==Entities.LocationsEntities.LocationReceptionType.Dental;
            model.LocationReceptionType = admission.Locations.LocationReceptionType ?? LocationReceptionType.Clinic;
            model.VisitFamilyType = admission.VisitFamilyType ?? VisitFamilyType.None;
            // An admission is treated as active only when it is flagged active and its account
            // status is not Complete.
            model.AdmissionIsActive = admission.IsActive && admission.AccountStatusType != AccountStatusType.Complete;
            model.DoctorFieldId = admission.Doctors.DoctorFieldId.GetValueOrDefault();
            model.LocationId = admission.LocationID;
            model.ShowAddress = admission.Locations.ShowPatientAddressInServiceList ?? false;
            model.Insurer1ClaimNumber = admission.Insurer1ClaimNumber;
            model.Insurer2ClaimNumber = admission.Insurer2ClaimNumber;
            ViewBag.Address = admission.Patients.Address ?? "";

            // The subcategory filter uses the admission's location, doctor field (0 when unset)
            // and provider.
            var subCategories = await GetSubCategoriesWithOutSelectGroups(admission.LocationID, admission.Doctors.DoctorFieldId.GetValueOrDefault(), admission.ProviderID);
            ViewData["SubCategoryId"] =
                new SelectList(subCategories, "Id", "SubCategoryName");
            // Master services are loaded for the first subcategory only, or for ID 0 when there
            // are no subcategories.
            ViewData["MasterServiceId"] =
                new SelectList(await GetMasterService(subCategories?.FirstOrDefault()?.Id ?? 0), "Id", "ServiceName");
            // Missing kilometre readings count as 0, so StartKM 120 and EndKM 150 give 30, and no
            // admission information gives 0.
            ViewBag.AmbulanceKm = (admission.AdmissionInformations?.EndKM ?? 0) - (admission.AdmissionInformations?.StartKM ?? 0);
            // Lifted subtraction gives null if either time is missing, which then becomes a zero
            // TimeSpan.
            ViewBag.AmbulanceTime = (admission.AdmissionInformations?.InfoEndTime - admission.AdmissionInformations?.InfoStartTime) ?? TimeSpan.Zero;
            // The inquiry uses the second insurer and the location's parent location, or 1 when
            // the location has no parent.
            var inquiry = await _healthCare.RasaGetInsurancePersonInquiry(model.InsurerId2, admission.Locations.ParentLocationID ?? 1, model.AdmissionId);
            var Inquiry2Response = (WebServiceInsurance2Response)inquiry;

            var InquiryInsurance = $"شروع قرارداد{Inquiry2Response?.PolicyStartDate?.ConvertMiladiToShamsi("")} پایان {Inquiry2Response?.PolicyEndDate?.ConvertMiladiToShamsi("")}";
            // Any error text from the inquiry takes priority over the contract start and end
            // dates. Those dates are shown converted to the Shamsi calendar.
            ViewBag.InquiryInsurance = (Inquiry2Response?.Error.Any() == true ? Inquiry2Response?.Error : InquiryInsurance) ?? "";


            // Only emergency admissions are limited to today's services.
            model.ShowOnlyTodayService = admission.AdmissionType == AdmissionType.Emergency;
            model.AdmissionType = admission.AdmissionType;
            ViewBag.RoleId = new SelectList(await _context.ServicesEventRoles.Where(w => w.IsActive).OrderBy(o => o.ServiceEventRoleName).ToListAsync(), "Id", "ServiceEventRoleName");
            ViewData["CarId"] = new SelectList(await GetCarInfo(), "Id", "Name");

            int? DayToShowServiceList = null;


            // The location's day limit is read only for emergency admissions when a non-zero days
            // value is passed. In every other case DayToShowServiceList stays null.
            if (days != 0 && admission.AdmissionType == AdmissionType.Emergency)
            {
                var locationSetting = await GetCurrentLocationSetting(admission.LocationID);
                 DayToShowServiceList = locationSetting.DayToShowServiceList;
            }

            model.DayToShowServiceList = DayToShowServiceList;

            return PartialView("_ServiceList", model);
        }
    }
}

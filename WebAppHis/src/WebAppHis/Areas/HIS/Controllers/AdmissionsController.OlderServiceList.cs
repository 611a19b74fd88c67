/*
 * Builds the partial view that lists services for one admission. It loads the admission with its
 * information, doctor, patient and location, then copies insurer, patient, location and status
 * values into a ServiceEventViewmodel. Ambulance distance and time, an insurance inquiry summary,
 * and select lists for subcategories, roles and cars go into ViewBag and ViewData. It reads the
 * location's setting for how many days of services to show, then renders "_ServiceListV2".
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.SignalR;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Service.HealthCareServices;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using WebAppHis.DataAnnotation;
using Convert = System.Convert;
using WebAppHis.SettingModels;
using Common.FilterAttribute;
using Common.Utilities;
using Data;
using Data.Contracts.HIS;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Drawing;
using Entities.HIS;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

using DratezaCore.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Service.ExecService;
using Service.HealthCareServices.HealthCarePardis;
using Service.HealthCareServices.HealthCarePardis.Models;
using Service.HealthCareServices.HealthCarePardis.Models.Requests;
using Service.HealthCareServices.HealthCarePardis.Models.Responses;
using Service.HISRulService;
using Service.LabConnectorSevices;
using System.Net.NetworkInformation;
using ViewModels.HIS.DynamicForm;
using Stimulsoft.Base.Report;
using System.Xml.Serialization;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Mvc.TagHelpers;
using Parbad;
using System.Data;
using static System.Net.Mime.MediaTypeNames;
using static System.Runtime.InteropServices.JavaScript.JSType;
using ContentDisposition = System.Net.Mime.ContentDisposition;
using static ViewModels.HIS.Admins.Settings.TerminalViewModel;
using WebAppHis.Helpers;
using ViewModels.Settings;
using Kavenegar;
using ViewModels.HIS.LH;
using Parbad.Abstraction;
using Data.HIS;
using static ViewModels.Lib.StataticSiteMap;
using static System.Collections.Specialized.BitVector32;
using static Kavenegar.Const;
using ViewModels.HIS.HisAdmin;
using System.Net.Mail;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using RestSharp;
using Entities.Common;
using Entities.Common.Reception;
using ViewModels.HIS.Pharmacy;
using StimulsoftPrintHelper.Models;
using Minio.DataModel;


namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {
        public async Task<IActionResult> _ServiceList(int admissionid, int locationid, int insurerid,int insurerid2, int? days)
        {
            // Execution continues after this error; the not-found check below is what returns
            // early.
            if (admissionid == 0)
                ModelState.AddModelError("", "اطلاعات مراجعه معتبر نیست");
            ViewModels.HIS.ServiceEventViewmodel viewmodel = new ViewModels.HIS.ServiceEventViewmodel();
            // The query is read-only, so tracking is off. Later lines read Patients, Locations and
            // Doctors without null checks, so these includes are required. AdmissionInformations
            // is read with null-conditional access, so it may be absent.
            Entities.HIS.Admission admission = await _context.Admissions.AsNoTracking().Include(i => i.AdmissionInformations)
                .Include(i => i.Doctors)
                .Include(p => p.Patients)
                .Include(l => l.Locations)
                .Where(w => w.Id == admissionid).FirstOrDefaultAsync();
            if (admission == null)
            {
                ModelState.AddModelError("", "اطلاعات مراجعه معتبر نیست");
                // This path renders "_ServiceList" with an empty view model, while a found
                // admission renders "_ServiceListV2".
                return PartialView("_ServiceList", viewmodel);
            }

            // A missing first or second insurer defaults to 1.
            viewmodel.InsurerId = admission.InsurerID ?? 1;
            viewmodel.InsurerId2 = admission.InsurerID2 ?? 1; ;
            viewmodel.FullName = admission.Patients.LastName + " " + admission.Patients.FirstName;
            viewmodel.AdmissionId = admissionid;
            // An admission counts as dental only when its location's reception type is _3.
            viewmodel.IsDental = admission.Locations.LocationReceptionType == Entities.LocationsEntities.LocationReceptionType._3;
            viewmodel.LocationReceptionType = admission.Locations.LocationReceptionType ?? Entities.LocationsEntities.LocationReceptionType._0;
            viewmodel.VisitFamilyType = admission.VisitFamilyType ?? Entities.HIS.VisitFamilyType._2;
            // The admission is treated as active only if IsActive is true and its account status
            // is not _4.
            viewmodel.AdmissionIsActive = admission.IsActive && admission.AccountStatusType != AccountStatusType._4;
            viewmodel.DoctorFieldId = admission.Doctors.DoctorFieldId ?? 0;
            viewmodel.LocationId = admission.LocationID;
            viewmodel.ShowAddress = admission.Locations.ShowPatientAddressInServiceList ?? false ;
            viewmodel.Insurer1ClaimNumber = admission.Insurer1ClaimNumber;  
            viewmodel.Insurer2ClaimNumber = admission.Insurer2ClaimNumber;    
            ViewBag.Address = admission.Patients.Address ?? "";

            // Subcategories are filtered by the admission's location and the doctor's field, with
            // field 0 when none is set.
            List<MasterServiceSubCategory> sub = await GetSubCategoriesWithOutSelectGroups(admission.LocationID, admission.Doctors.DoctorFieldId ?? 0, "");
            ViewData["SubCategoryId"] = new SelectList(sub, "Id", "SubCategoryName");

            // Missing kilometre readings count as 0. For example, EndKM 1250 and StartKM 1200 give
            // 50, and no information record gives 0.
            ViewBag.AmbulanceKm = (admission.AdmissionInformations?.EndKM ?? 0) - (admission.AdmissionInformations?.StartKM ?? 0);
            // The difference is null if either time is missing, and that becomes TimeSpan.Zero.
            // For example, 10:30 minus 10:00 gives 30 minutes.
            ViewBag.AmbulanceTime = (admission.AdmissionInformations?.InfoEndTime ?? null) - (admission.AdmissionInformations?.InfoStartTime ?? null) ?? TimeSpan.Zero;
            // The inquiry uses the second insurer and the parent location, which defaults to 1.
            var result = await _healthCare.RasaGetInsurancePersonInquiry(viewmodel.InsurerId2, admission.Locations.ParentLocationID ?? 1, viewmodel.AdmissionId);
            // Null dates add empty text, so a null result still yields the label text around blank
            // dates.
            string startDate = "شروع قرارداد" + result?.PolicyStartDate?.ConvertMiladiToShamsi("") + " پایان " + result?.PolicyEndDate?.ConvertMiladiToShamsi("");
            // If the inquiry returned any errors they are shown; otherwise the contract start and
            // end text is shown.
            ViewBag.InquiryInsurance = result != null && result.Error.Any() ? result?.Error : startDate ?? "";

            // Admissions of type _2 show only today's services.
            viewmodel.ShowOnlyTodayService = (admission.AdmissionType == Entities.HIS.AdmissionType._2);
            viewmodel.AdmissionType = admission.AdmissionType;

            // Only active service event roles are offered, sorted by name.
            ViewBag.RoleId = new SelectList(await _context.ServicesEventRoles.Where(w=>w.IsActive).OrderBy(o=>o.ServiceEventRoleName).ToListAsync(), "Id", "ServiceEventRoleName");
            ViewData["CarId"] = new SelectList(await GetCarInfo(), "Id", "Name");
            LocationSetting settings = await GetCurrentLocationSetting(admission.LocationID);
            // The number of days of services to display comes from the admission's location
            // setting.
            viewmodel.DayToShowServiceList = settings.DayToShowServiceList;
            return PartialView("_ServiceListV2", viewmodel);
        }
    }
}

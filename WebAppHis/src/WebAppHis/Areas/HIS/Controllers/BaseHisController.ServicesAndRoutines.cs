/*
 * Supplies the HIS controller with service lookup lists and the routine-service workflow. Most
 * lookups read the parent location id from the session and match price rows in
 * MasterServicePriceView against it. They then intersect the subcategory ids with doctor-field or
 * provider links stored under a given locationId, and the two location ids can differ. Some
 * variants return lists, while others serialize the same kind of result to a JSON string. The
 * routine-service actions run in order: RenderRoutineService shows the form with a routine list,
 * GetRoutineServiceList shows a chosen routine's details, and CommitRoutineService saves the
 * routine's services as service events for the admission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.EntityFrameworkCore;
using System.Data.SqlClient;
using Microsoft.AspNetCore.Hosting;
using Entities;
using WebAppHis.Areas.VELTEVEX.Controllers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using ViewModels.HIS.Views;
using ViewModels.HIS;
using ViewModels.CommonViewModels;
using Entities.LocationsEntities;
using Newtonsoft.Json.Linq;
using Service;
using Newtonsoft.Json;
using Common;
using WebAppHis.Areas.HIS.Controllers;
using Common.Utilities;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class BaseHisController : BaseVELTEVEXController
    {
        /// <summary>
        /// Returns the subcategories a provider is linked to at locationId that also have an active
        /// price row at the session's parent location. The list is not sorted, and Distinct works
        /// on the id and name pair.
        /// </summary>
        public async Task<List<MasterServiceSubCategory>> GetSubCategoriesWithOutSelectGroupsForProviders(int locationId, string userId)
        {
            var plid = GetParentLocationIdFromSession();
            // Provider links are loaded first so their ids can be used in Contains below. An empty
            // link list gives an empty result.
            List<int> providerFieldServices = await _context.ProviderFieldService
                .Where(w => w.LocationId == locationId && w.UserId == userId)
                .Select(s => s.SubCategoryId)
                .ToListAsync();

            var servicesSubCategories = await _context.MasterServicePriceView
                 .AsNoTracking()
                 .Where(w => w.IsActive && w.LocationId == plid && providerFieldServices.Contains(w.SubCategoryId))
                 .Select(s => new MasterServiceSubCategory
                 {
                     Id = s.SubCategoryId,
                     SubCategoryName = s.SubCategoryName,
                 }).Distinct().ToListAsync();
            return servicesSubCategories;
        }
        /// <summary>
        /// Intersects three sets: subcategories with any price row at the parent location (active
        /// or not), subcategories linked to doctorFieldId at locationId, and active subcategories.
        /// For example, priced ids {1,2,3}, field ids {2,3,4} and active ids {2,3} give 2 and 3,
        /// sorted by name.
        /// </summary>
        public async Task<List<MasterServiceSubCategory>> GetSubCategoriesWithOutSelectGroups_old(int locationId, int doctorFieldId)
        {
            //locationId  لوکیشنی  که کاربر وارد شده 
            //doctorFieldId  تخصصی که پزشک انتخاب کرده 
            var plid = GetParentLocationIdFromSession();
            List<int>
                servicesSubCategoryId =
                    await _context.MasterServicePriceView
                        .AsNoTracking()
                        .Where(w => w.LocationId == plid)
                        .Select(s => s.SubCategoryId).Distinct().ToListAsync(); //در دیتابیس بود
            List<int>
                doctorFieldServices = // کاربا این تخصصی که خودش انتخاب کرده چند تا زیر مجموعه داره که ایدی آن را در این دو خط ارسال می کند 
                    await _context.DoctorFieldServices
                        .Where(w => w.LocationId == locationId && w.DoctorFieldId == doctorFieldId)
                        .Select(s => s.SubCategoryId)
                        .ToListAsync();

            List<MasterServiceSubCategory>
                model = await _context.MasterServiceSubCategory.Where(w =>
                    doctorFieldServices.Contains(w.Id)).Where(w => servicesSubCategoryId.Contains(w.Id)).Where(w =>
                        w.IsActive)
                    .AsNoTracking().OrderBy(o => o.SubCategoryName)
                    .Select(s => new MasterServiceSubCategory
                    {
                        Id = s.Id,
                        SubCategoryName = s.SubCategoryName,
                    }).ToListAsync();
            return model;
        }
        /// <summary>
        /// Keeps the same three-way intersection as the list variant taking a field id, but looks
        /// the field up from the doctor and returns the result as a JSON string.
        /// </summary>
        public async Task<string> GetSubCategoriesWithOutSelectGroupsJson(int locationId, int doctorId, CancellationToken cancellationToken = default)
        {
            var plid = GetParentLocationIdFromSession();
            // With no matching doctor row, FirstOrDefaultAsync yields 0, and the field-link query
            // below runs with field id 0 rather than stopping.
            int doctorFieldId = await _context.View_Doctor.Where(w => w.DoctorId == doctorId).Select(s => s.DoctorFieldId)
                .FirstOrDefaultAsync(cancellationToken);
            List<int>
                servicesSubCategoryId =
                    await _context.MasterServicePriceView.Where(w => w.LocationId == plid).Select(s => s.SubCategoryId)
                        .Distinct().ToListAsync(cancellationToken); //در دیتابیس بود
            List<int>
                doctorFieldServices = // کاربا این تخصصی که خودش انتخاب کرده چند تا زیر مجموعه داره که ایدی آن را در این دو خط ارسال می کند 
                    await _context.DoctorFieldServices
                        .Where(w => w.LocationId == locationId && w.DoctorFieldId == doctorFieldId)
                        .Select(s => s.SubCategoryId).ToListAsync(cancellationToken);

            // A subcategory is kept only if it is linked to the field, priced at the parent
            // location and active. Sorting is done in SQL before serialization.
            List<MasterServiceSubCategory> model = await _context.MasterServiceSubCategory
                .AsNoTracking().Where(w => doctorFieldServices.Contains(w.Id)).Where(w => servicesSubCategoryId.Contains(w.Id))
                               .Where(w => w.IsActive)
                               .OrderBy(o => o.SubCategoryName)
                               .Select(s => new MasterServiceSubCategory
                               {
                                   Id = s.Id,
                                   SubCategoryName = s.SubCategoryName,
                               })
                               .ToListAsync(cancellationToken);
            string jsonList = Newtonsoft.Json.JsonConvert.SerializeObject(model);
            return jsonList;
        }
        /// <summary>
        /// Builds a JSON list of active subcategories that are priced at the parent location and
        /// linked to any doctor field at locationId. The returned list depends on those two
        /// locations alone.
        /// </summary>
        public async Task<string> GetSubCategoriesByProviderJson(int locationId, int doctorId, string providerId)
        {
            var parentLocationId = GetParentLocationIdFromSession();

            string payErrorProvider = "";
            var user = await _context.Users
               .AsNoTracking()
               .FirstOrDefaultAsync(w => w.Id == providerId);

            Guid providerUserId = Guid.Empty;
            string providerName = "  " + (!String.IsNullOrEmpty(user?.LastName) ? user.LastName : "");

            if (user?.UsreContractorId != null)
            {
                providerUserId = (Guid)user.UsreContractorId;
            }
            else
            {
                payErrorProvider = "اشخاص مورد نظر حسابداری نشده است. با مرکز فنی تماس حاصل فرمایید.";
            }


            Guid parameterId = await _context.BaseHealthParameter
              .Where(w => w.LocationId == parentLocationId)
              .Select(s => s.ProviderContractorId)
              .FirstOrDefaultAsync();



            List<int> providerFieldServices = await _context.ProviderFieldService
               .Where(w => w.LocationId == locationId && w.UserId == providerId)
               .Select(s => s.SubCategoryId)
               .ToListAsync();


            List<int> servicesSubCategoryId =
                   await _context.MasterServicePriceView.Where(w => w.LocationId == parentLocationId)
                       .Select(s => s.SubCategoryId)
                       .Distinct().ToListAsync(); //در دیتابیس بود

            // Links from every doctor field at locationId count here. Repeated ids do not matter
            // because the list is only used in Contains.
            List<int>
               doctorFieldServices = // کاربرهایی این تخصصی که خودش انتخاب کرده چند تا زیر مجموعه داره که ایدی آن را در این دو خط ارسال می کند
                   await _context.DoctorFieldServices
                       .Where(w => w.LocationId == locationId)
                       .Select(s => s.SubCategoryId)
                       .ToListAsync();
            // Rows come from the subcategory table itself, so each subcategory appears once,
            // sorted by name in SQL.
            List<MasterServiceSubCategory>
                model = await _context.MasterServiceSubCategory.Where(w =>
                    doctorFieldServices.Contains(w.Id)).Where(w => servicesSubCategoryId.Contains(w.Id)).Where(w =>
                        w.IsActive)
                    .AsNoTracking().OrderBy(o => o.SubCategoryName)
                    .Select(s => new MasterServiceSubCategory
                    {
                        Id = s.Id,
                        SubCategoryName = s.SubCategoryName,
                    }).ToListAsync();

            string jsonList = Newtonsoft.Json.JsonConvert.SerializeObject(model);
            return jsonList;
        }
        /// <summary>
        /// NonAction keeps MVC from exposing this as an endpoint, so it can only be called from
        /// other code.
        /// </summary>
        [NonAction]
        public async Task<List<MasterService>> GetMasterService(int subCategoryId)
        {
            // A zero id returns an empty list without touching the database.
            if (subCategoryId == 0)
                return new List<MasterService>();
            // Rows must be active both as price rows (IsActive) and as master services
            // (msIsActive). The label is the national code, a slash and the service name, falling
            // back to the first 100 characters of the display name when the name is empty.
            var plid = GetParentLocationIdFromSession();
            //لیست کدهای اکتیو برای لوکیشن مورد نظر

            List<MasterService> services = await _context.MasterServicePriceView.AsNoTracking()
                .Where(w => w.LocationId == plid).Where(w => w.IsActive).Where(w => w.SubCategoryId == subCategoryId)
                .Where(w => w.msIsActive)
                .OrderBy(o => !string.IsNullOrEmpty(o.ServiceName.Trim()) ? o.ServiceName.Trim() : o.DisplayServiceName.Trim())
                .Select(s => new MasterService
                {
                    Id = s.MasterServiceId,
                    ServiceName = s.NationalCode + " / " + (!string.IsNullOrEmpty(s.ServiceName) ? s.ServiceName : s.DisplayServiceName.Substring(0, 100)),
                    DisplayServiceName = !string.IsNullOrEmpty(s.ServiceName) ? s.ServiceName : s.DisplayServiceName.Substring(0, 100),
                })
                .Distinct()
                .ToListAsync();




            // Distinct in SQL does not keep the earlier ordering, so the list is sorted again in
            // memory, by display name and then by label. For example, two services both named X
            // with national codes 2002 and 1001 come out as "1001 / X" then "2002 / X".
            List<MasterService> model =
                services.OrderBy(o => o.DisplayServiceName).ThenBy(t => t.ServiceName).ToList();
            return model;
        }
        /// <summary>
        /// Builds the same kind of list as GetMasterService, but across all subcategories at the
        /// parent location and without drug rows. A null IsDrug counts as not a drug.
        /// </summary>
        public async Task<List<MasterService>> GetMasterServiceValidOnLocations()
        {
            var plid = GetParentLocationIdFromSession();
            //لیست کدهای اکتیو برای لوکیشن مورد نظر
            List<MasterService> services = await _context.MasterServicePriceView.AsNoTracking()
                                                    .Where(w => w.LocationId == plid).Where(w => w.IsActive)
                                                    .Where(w => w.msIsActive)
                                                    .Where(w => !(w.IsDrug ?? false))
                                                    .OrderBy(o => !string.IsNullOrEmpty(o.ServiceName.Trim()) ? o.ServiceName.Trim() : o.DisplayServiceName.Trim())
                                                     .Select(s => new MasterService
                                                     {
                                                         Id = s.MasterServiceId,
                                                         ServiceName = s.NationalCode + " / " + (!string.IsNullOrEmpty(s.ServiceName) ? s.ServiceName : s.DisplayServiceName.Substring(0, 100)),
                                                         DisplayServiceName = !string.IsNullOrEmpty(s.ServiceName) ? s.ServiceName : s.DisplayServiceName.Substring(0, 100),
                                                     }).Distinct()
                                                    .ToListAsync();

          


            // Sorted again in memory for the same reason as in GetMasterService.
            List<MasterService> model =
                services.OrderBy(o => o.DisplayServiceName).ThenBy(t => t.ServiceName).ToList();
            return model;
        }
        /// <summary>
        /// Lists active services of one group category, leaving out groups flagged as drug groups.
        /// A null flag counts as non-drug, and no location filter is applied.
        /// </summary>
        public async Task<List<ConsumerServicesView>> GetMasterServicesNoDrug(int groupCategoryId = 15)
        {


            // Sorting happens after projection, on the service name.
            return await _context.MasterServices.Where(w => w.IsActive).Include(i => i.GroupCategory)
                .Where(w => !(w.GroupCategory.IsDrugGroup ?? false)).Where(w => w.GroupCategoryId == groupCategoryId)
                .Select(s => new ConsumerServicesView
                {
                    Name = s.ServiceName,
                    MasterServiceId = s.Id
                }).OrderBy(o => o.Name).ToListAsync();


        }

        /// <summary>
        /// Shows the routine-service form for an admission. Every return path renders the same
        /// partial view, so errors appear inside it.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> RenderRoutineService(int admissionId, int locationId)
        {
            // A zero id only records an error, and the query still runs. It then finds no
            // admission and falls into the null branch below.
            if (admissionId == 0)
                ModelState.AddModelError("", "اطلاعات مراجعه معتبر نیست");

            // Only the patient name, last name first, and the admission id are loaded. EF Core
            // does not apply Include to a projected Select, so those calls do not change the
            // result.
            RoutineServiceCreateViewmodel model = await _context.Admissions.Where(w => w.Id == admissionId)
                .Include(l => l.Locations).Include(p => p.Patients).Include(i => i.Doctors)
                .Include(i => i.AdmissionInformations).AsNoTracking()
                .Select(s => new RoutineServiceCreateViewmodel
                {
                    FullName = s.Patients.LastName + " " + s.Patients.FirstName,
                    AdmissionId = s.Id
                })
                .FirstOrDefaultAsync();

            // With no admission, the view gets a null model and no routine list in ViewBag.
            if (model == null)
            {
                ModelState.AddModelError("", "اطلاعات مراجعه معتبر نیست");


                return PartialView("_RoutineService", model);
            }

            // Only routines of the given locationId are offered, as Id and Title pairs for the
            // drop-down.
            ViewBag.RoutineServiceId = new SelectList(await _context.RoutineService.Where(w => w.LocationId == locationId).ToListAsync(), "Id", "Title");
            return PartialView("_RoutineService", model);

        }

        /// <summary>
        /// Saves the services of the chosen routine as service events for the admission. Errors
        /// return the form partial with the posted viewmodel.
        /// </summary>
        public async Task<IActionResult> CommitRoutineService(RoutineServiceCreateViewmodel viewmodel)
        {
            // A missing admission id gives 404 before any session or database access.
            if (viewmodel.AdmissionId == 0)
                return NotFound();

            var plid = GetParentLocationIdFromSession();
            // A zero parent location records an error, which the ModelState check below turns into
            // a re-rendered form.
            if (plid == 0)
                ModelState.AddModelError("", "خطا در خواندن داده های مرکز صفحه را Refresh کنید .");

            // The routine list is rebuilt because ViewBag does not survive between requests.
            if (!ModelState.IsValid)
            {

                ViewBag.RoutineServiceId = new SelectList(await _context.RoutineService.ToListAsync(), "Id", "Title");
                return PartialView("_RoutineService", viewmodel);
            }

           

            // Missing insurer ids become 1 and missing percentages become 0. A missing second
            // insurer gives the enum default for its type.
            AdmissionForServiceEventviewmodel admission = await _context.Admissions.Where(w => w.Id == viewmodel.AdmissionId)
                .Include(l => l.Locations).Include(i => i.Insurers).Include(i => i.Patients)
                .Select(s => new AdmissionForServiceEventviewmodel
                {
                    AdmissionId = s.Id,
                    NationalCode = s.Patients.NationalCode,
                    InsurerId = s.InsurerID ?? 1,
                    InsurerId2 = s.InsurerID2 ?? 1,
                    VisitFamilyType = s.VisitFamilyType,
                    InsurerType1 = s.Insurers.InsurerType,
                    InsurerType2 = (InsurerType?)s.Insurers2.InsurerType ?? default,
                    Insurer1Percent = s.Insurer1Percent ?? 0,
                    Insurer2Percent = s.Insurer2Percent ?? 0,
                    VisitDate = s.VisitDate,
                    InsertDate = s.InsertDate,
                    AdmissionType = s.AdmissionType,
                    DischargeType = s.DischargeType,
                    PatientId = s.PatientID,
                    MaxCreditInsurer1 = s.MaxCreditInsurer1,
                    MaxCreditInsurer2 = s.MaxCreditInsurer2
                })
                .FirstOrDefaultAsync();
            if (admission == null)
            {
                ModelState.AddModelError("", "خطا در خواندن داده های بیمار");
                return PartialView("_RoutineService", viewmodel);
            }

            // The same insurer may not be both base and supplementary, except id 1, which is also
            // what a missing insurer becomes. For example, 5 and 5 is rejected, while 1 and 1
            // passes.
            if (admission.InsurerId == admission.InsurerId2 && admission.InsurerId != 1)
            {
                ModelState.AddModelError("", "بیمه پایه و بیمه تکمیلی یکسان انتخاب شده اند");
                return PartialView("_RoutineService", viewmodel);
            }

            // AddRangeAsync only tracks the events, and SaveChangesAsync writes them together in
            // one call. On success, the form is shown again with the posted values.
            List<ServiceEvent> serviceEvent = await CreateServiceEventEntityList(viewmodel, admission);
            await _context.AddRangeAsync(serviceEvent);
            await _context.SaveChangesAsync();
            return PartialView("_RoutineService", viewmodel);
        }

        /// <summary>
        /// Returns the detail rows of one routine with service id, name and quantity. An unknown id
        /// renders an empty list.
        /// </summary>
        public async Task<IActionResult> GetRoutineServiceList(int routineId)
        {
            var model = await _context.RoutineServiceDetail.Where(w => w.RoutineServiceId == routineId).Select(s =>
                    new RoutineServiceDetailRequestViewmodel
                    {
                        MasterServiceId = s.MasterServiceId,
                        Qty = s.Qty,
                        MasterServiceName = s.MasterService.ServiceName
                    }).ToListAsync();

            return PartialView("_RoutineServiceDetails", model);
        }

    }
    
}

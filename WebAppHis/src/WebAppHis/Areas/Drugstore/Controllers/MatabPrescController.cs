/*
 * Serves the pharmacy screens in the Drugstore area, with every query scoped to locations the base
 * controller says the user may access. Index checks that the user has locations of the Quanoria
 * reception type and fills a ward drop-down before rendering the page. GetDataMatabPresc and
 * GetDataInPatientPresc feed a paged grid as JSON objects of the form {total, rows}, numbering
 * rows from the requested offset. The GET Render builds an admission summary with its active drug
 * services for a partial view, and the POST Render marks that admission's drugs as delivered.
 */
using System.ComponentModel;
using Common.Utilities;
using Data;
using Microsoft.AspNetCore.Mvc;
using Entities.Drugstores;
using ViewModels.Drugstore;
using ViewModels.Drugstore.View;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Microsoft.AspNetCore.Authorization;
using Entities.HIS;
using Entities.LocationsEntities;
using Common;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.HIS;
using Common.Attributes;
using Microsoft.AspNetCore.Mvc.Rendering;
using AutoMapper;
using Microsoft.AspNetCore.Http;

namespace WebAppHis.Areas.Drugstore.Controllers
{
    [Area("Drugstore")]
    [DisplayName("مدیریت داروخانه|مدیریت نسخ مطب")]
    public class MatabPrescController : BaseDrugController
    {
        /// <summary>
        /// The same context instance is handed to the base controller, so queries here and in the
        /// base helpers share one unit of work.
        /// </summary>
        private readonly PortalDbContext _context;

        public MatabPrescController(IApplicationUserManager userManager, PortalDbContext context) : base(userManager,
            context)
        {
            _context = context;
        }

        [DisplayName("مشاهده")]
        [Authorize("DynamicPermission")]
        public async Task<IActionResult> Index()
        {


            // Area and controller route values identify which grid configuration
            // TableFieldsViewModel describes for the view.
            var area = ControllerContext.RouteData.Values["area"]?.ToString();
            var action = ControllerContext.RouteData.Values["action"]?.ToString();
            var controller = ControllerContext.RouteData.Values["controller"]?.ToString();
            
            // A null result and an empty list are handled the same way: the user goes back to the
            // work table with a message.
            var location = await GetHasAccessLocationsWithReceptionType(LocationReceptionType.Quanoria);
            if (location == null || location.Count==0)
                return RedirectToAction("Index", "WorkTable", new { area = "UserPanel", message = "داروخانه تعریف نشده و یا دسترسی شما خوانده نشده است" });
            var locationIds = location.Select(s => s.Id).ToList();
            
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(area, controller, "", 0, "", "", "Wards", "");
            // The query is only started here; its task is awaited when the SelectList is built
            // below. It keeps wards whose parent is the parent location stored in the session,
            // sorted by name.
            var wardLocations =  _context.Locations.Include(i => i.Parent).Where(w => w.ParentLocationID == GetParentLocationIdFromSession())
                .Where(w => w.baseLocationTypes == BaseLocationType.Ward)
                .Select(s => new 
                {
                    Id =  s.Id,
                    Name = s.LocationName
                })
                .OrderBy(o => o.Name)
                .ToListAsync();
            ViewBag.WardLocations = new SelectList(await wardLocations, "Id", "Name");
           
            
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetDataMatabPresc(string search, string order, int offset, int limit, string sort,
            string date, int statusType)
        {
            // An empty search string makes every Contains test below true, so a blank search
            // matches all rows.
            search = string.IsNullOrWhiteSpace(search) ? "" : (search).CleanString();
            // Rows are later kept only if their LocationID is in this list of accessible
            // locations.
            var location = await GetHasAccessLocationsWithReceptionType(LocationReceptionType.Quanoria);
            var locationIds = location.Select(s => s.Id).ToList();
            // With no date, the window starts two days before today. A date that
            // ConvertShamsiToMiladi cannot convert falls back to today. Only the date part is
            // compared.
            var insertDate = date == null ? DateTime.Today.AddDays(-2).Date : (date.ConvertShamsiToMiladi() ?? DateTime.Today).Date;
            // A statusType of 100 means no status filter, because it only tests Id > 0. Any other
            // value must equal DrugStatusType, and a null status counts as 0. Only rows with
            // DoctorVisitType 1 are returned, newest first and then by name.
            var model = _context.PatientHasDrugView
                .Where(w => (w.DateIn.Date >= insertDate) &&
                            (w.FullName.Contains(search) ||
                             w.NationalCode.Contains(search) || w.Id.ToString().Contains(search)) &&
                            w.DoctorVisitType == 1 && (statusType == 100 ? w.Id > 0 : (w.DrugStatusType ?? 0) == statusType)
                            && (locationIds.Contains(w.LocationID))
                ).OrderByDescending(o => o.DateIn).ThenBy(u => u.FullName);

            // The total is counted before paging, so the grid gets the full match count. A limit
            // of 0 turns into that count and returns every row.
            var total = await model.CountAsync();
            if (limit == 0)
                limit = total;
            var list = await model.Skip(offset).Take(limit).ToListAsync();

            // Row numbers continue from the offset, so offset 20 gives rows 21, 22 and so on.
            foreach (var add in list)
                add.Row = ++offset;

            return Json(new
            {
                total,
                rows = list,
            });
        }
        
        /// <summary>
        /// Matches the search text against name, national code or Id and compares AccountStatusType
        /// to statusType. It loads every match without Skip or Take, then numbers the rows from
        /// offset + 1.
        /// </summary>
        private async Task<List<PatientHasDrugView>> GetPaginateMatabPrescAsync(int offset, int limit, String orderBy,
            String searchText, List<int> locationIds, DateTime insertDate, int statusType)
        {
            int plId = GetParentLocationIdFromSession();

            var list = await _context.PatientHasDrugView
                .Where(w => (w.FullName.Contains(searchText) ||
                             w.NationalCode.Contains(searchText) || w.Id.ToString().Contains(searchText)) &&
                            w.AccountStatusType == statusType)
                .ToListAsync();
            foreach (var o in list)
                o.Row = ++offset;
            return list;
        }

        /// <summary>
        /// نمایش مشخصات بیمار
        /// </summary>
        /// <param name="id">شماره پذیرش</param>
        /// <returns></returns>
        [HttpGet]
        public async Task<IActionResult> Render(long id)
        {
            // An id of 0 returns an empty view model that carries a model-level error.
            if (id == 0)
            {
                ModelState.AddModelError("", "خطا در خواندن داده های بیمار");
                return PartialView("_Render", new AdmissionQuanoriaViewModel());
            }

            // When the patient's national code equals the fixed value compared here, the name
            // comes from UnknownPatientName with a marker appended. Otherwise it is shown as
            // "LastName - FirstName".
            var model = await _context.Admissions.Include(i => i.Patients).Where(w => w.Id == id).Select(s =>
                new AdmissionQuanoriaViewModel()
                {
                    AdmissionId = s.Id,
                    FullName = s.Patients.NationalCode != "0000000000"
                        ? s.Patients.LastName + " - " + s.Patients.FirstName
                        : s.UnknownPatientName + "   !!!!",
                    PatientId = s.PatientID,
                    EditMode = false,
                }).FirstOrDefaultAsync();

            // No admission with this id: the same empty partial is returned with a different
            // error.
            if (model == null)
            {
                ModelState.AddModelError("", "خطا در خواندن داده های مرکز");
                return PartialView("_Render", new AdmissionQuanoriaViewModel());
            }

            // Passing true selects the drug branch, so the form lists only this admission's active
            // drug-group services.
            model.DrugPerformed = await GetServicesPerformedListTodayVisit(model.PatientId, model.AdmissionId, true);
            return PartialView("_Render", model);
        }

        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Render(AdmissionQuanoriaViewModel vm)
        {
            // The posted admission id must be set before anything is validated or saved.
            if (vm.AdmissionId == 0)
            {
                ModelState.AddModelError("", "خطا در خواندن داده های بیمار");
                return PartialView("_Render", vm);
            }

            // These keys are dropped from ModelState, so their errors cannot make IsValid false.
            // Only the remaining posted fields are checked.
            ModelState.Remove("FirstName");
            ModelState.Remove("LastName");
            ModelState.Remove("NationalCode");
            ModelState.Remove("PatientId");
            ModelState.Remove("ReasonId");

            if (!ModelState.IsValid)
            {
                ModelState.AddModelError("", "خطای مدیریت نشده");
                return PartialView("_Render", vm);
            }

            var model = await _context.Admissions.Include(i => i.ServiceEvents)
                .Where(w => w.Id == vm.AdmissionId).FirstOrDefaultAsync();
            // The admission may have been removed since the form was rendered; in that case the
            // posted model is returned with an error.
            if (model == null)
            {
                ModelState.AddModelError("", "خطا در خواندن داده ها");
                return PartialView("_Render", vm);
            }
            // Delivery is recorded as a status change, the current user's id in DeleteBy and the
            // local time. UpdateAsync writes these, and the posted model is rendered again
            // unchanged.
            model.DrugStatusType = DrugStatusType.Delivered;
            model.DeleteBy = User.Identity?.GetUserId();
            model.DrugDeliveredDateTime = DateTime.Now;
            await _context.UpdateAsync(model);
            return PartialView("_Render", vm);
        }

        /// <summary>
        /// Only active service events of the given patient and admission are considered, and a null
        /// IsDrugGroup counts as non-drug. With showDrug true it returns drug services with dosage
        /// type name and drug order. With false it returns non-drug services, excludes inpatient
        /// admissions and adds a Shamsi service date and the IsDrug flag.
        /// </summary>
        private async Task<List<ServicesPerformedCount>> GetServicesPerformedListTodayVisit(int patientId,
            long admissionId, Boolean showDrug)
        {
            //برای نمایش لیست دارویی در فرم
            if (showDrug)
                return await _context.ServiceEvents.Where(w => w.IsActive).Include(i => i.Admission)
                    .ThenInclude(t => t.Patients).Where(w => w.Admission.PatientID == patientId
                                                             && w.AdmissionId == admissionId &&
                                                             (w.MasterService.GroupCategory.IsDrugGroup ?? false) ==
                                                             showDrug).Include(i => i.MasterService)
                    .ThenInclude(t => t.GroupCategory).Include(i => i.DrugDosageType).Select(s =>
                        new ServicesPerformedCount()
                        {
                            AdmissionId = s.AdmissionId,
                            ServiceEventId = s.Id,
                            Qty = s.Qty,
                            ServiceName = s.MasterService.ServiceName,
                            DrugDosageTypeName = s.DrugDosageType.Name,
                            DrugOrder = s.DrugOrder,
                            DisplayServiceName = s.MasterService.DisplayServiceName,
                            PersianName = s.MasterService.PersianName
                        }).ToListAsync();


            //ویزیت قبل  که سرویس های دارویی نمایش داده نمی شوند
            return await _context.ServiceEvents.Where(w => w.IsActive).Include(i => i.Admission)
                .ThenInclude(t => t.Patients).Where(w => w.Admission.PatientID == patientId
                                                         && w.AdmissionId == admissionId &&
                                                         w.Admission.AdmissionType != AdmissionType.Inpatient &&
                                                         (w.MasterService.GroupCategory.IsDrugGroup ?? false) ==
                                                         showDrug).Include(i => i.MasterService)
                .ThenInclude(t => t.GroupCategory).Select(s => new ServicesPerformedCount()
                {
                    AdmissionId = s.AdmissionId,
                    ServiceEventId = s.Id,
                    Qty = s.Qty,
                    ServiceName = s.MasterService.ServiceName,
                    PersianServiceDate = s.InsertDate.ConvertMiladiToShamsi(""),
                    IsDrug = s.MasterService.GroupCategory.IsDrugGroup ?? false
                }).ToListAsync();
        }
        /// <summary>
        /// Lists prescriptions whose admission location has the session's parent location as its
        /// parent, paged for the grid.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetDataInPatientPresc(string search, string order, int offset, int limit,
            string sort, string date, int statusType,int locId)
        {
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            int plid = GetParentLocationIdFromSession();

 
         // Same date window as GetDataMatabPresc: two days back when no date is given, today when
         // the conversion fails.
         var insertDate = date == null ? DateTime.Today.AddDays(-2).Date : (date.ConvertShamsiToMiladi() ?? DateTime.Today).Date;

            var model =
                _context.Prescriptions.Include(i => i.Admission)
                    .ThenInclude(t => t.Locations)
                    .ThenInclude(p => p.Parent)
                    .Where(w => (w.Admission.Locations.Parent.Id == plid) &&
                                (w.InsertDate.Date >= insertDate));
            
            // Values above 2 are cast straight to PrescriptionStatusType. Any value of 2 or less,
            // for example 0, shows both Requested and Approved prescriptions.
            if(statusType >2)
                 model = model.Where(w =>  w.PrescriptionStatusType == (PrescriptionStatusType)statusType);
            else
                model = model.Where(w => w.PrescriptionStatusType == PrescriptionStatusType.Requested || w.PrescriptionStatusType == PrescriptionStatusType.Approved);
            // A locId of 0 or less leaves all wards under the parent location included.
            if (locId >0)
                    model = model.Where(w => w.Admission.LocationID == locId);
            // The search filter is added only for a non-empty search. It matches last name, first
            // name, national code or the prescription Id as text.
            if (search != "")
                model = model.Where(w => w.Admission.Patients.LastName.Contains(search) ||
                                         w.Admission.Patients.FirstName.Contains(search) ||
                                         w.Admission.Patients.NationalCode.Contains(search) ||
                                         w.Id.ToString().Contains(search));

            // Counted before Skip and Take, so total covers all filtered prescriptions. A limit of
            // 0 returns them all.
            var total = await model.CountAsync();
            if (limit == 0)
                limit = total;
            // The projection runs after paging, so only the requested page is shaped into grid
            // rows.
            var list = await model.Skip(offset).Take(limit).Select(s => new EMGPrescIndexViewmodel()
            {
                Id = s.Id,
                AdmissionId = s.AdmissionId,

                FullName = s.Admission.Patients.LastName + " - " + s.Admission.Patients.FirstName,
                NationalCode = s.Admission.Patients.NationalCode,
                LocationID = s.Admission.LocationID,
                LocationName = s.Admission.Locations.LocationName,
                PersianRequestDate = s.InsertDate.ConvertMiladiToShamsi("")
            }).ToListAsync();


            // Numbering starts at offset + 1, so it continues across pages.
            foreach (var app in list)
                app.Row = ++offset;

            return Json(new
            {
                total,
                rows = list
            });
        }

    }
}

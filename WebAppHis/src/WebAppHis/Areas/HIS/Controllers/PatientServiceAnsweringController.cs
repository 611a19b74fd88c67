/*
 * Serves the screen where staff record result values for the services booked on a patient
 * admission. Index offers the locations the user may receive services at, and the page's table
 * calls GetData, which counts admissions for one location and day and fetches one sorted page
 * through GetPaginateAsync. Opening an admission calls RenderAnswering1, which lists the
 * admission's active service events, each with the result fields defined for its master service.
 * SaveResult1 stores posted values as ServiceEventResult rows and ViewAnswering reads them back.
 * Every query and save goes through the PortalDbContext that is also handed to BaseHisController.
 */
using Common;
using Common.Utilities;


using Entities.IdentityEntities;
using Entities.LocationsEntities;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Service;
using Service.Contracts;
using Services.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Data;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Net.Http.Json;
using Microsoft.Extensions.DependencyInjection;
using ViewModels.ReportRequiermentsViewModels;
using Service.CustomServices;
using ViewModels.Location;
using Entities.HIS;
using ViewModels.HIS;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Http.HttpResults;
namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|ثبت نتایج و داده های خدمات")]
    public class PatientServiceAnsweringController : BaseHisController
    {
        /// <summary>
        /// Same PortalDbContext instance that the constructor passes to the base controller; all
        /// reads and the save in SaveResult1 use it.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly IWorkTableRepository _workTable;


        /// <summary>
        /// All services except the work-table repository go straight to BaseHisController; the
        /// context and work-table repository are also kept in fields here.
        /// </summary>
        public PatientServiceAnsweringController(IApplicationUserManager userManager, PortalDbContext context,
            Service.HisRepository.Interfaces.IInsurerRepository insurer, Service.HisRepository.Interfaces.IDoctorsRepository doctors,
            Service.HisRepository.Interfaces.IExpertProviderServiceRepository provider,
            Service.HealthCareServices.IHealthCareWebServices healthCare, IWorkTableRepository workTable,
            ISecurityTrimmingService security, ILogger<PatientServiceAnsweringController> logger, ISmsSender smsSender, Service.HisRepository.Interfaces.IServiceEventRepository serviceEvent) : base(userManager, context,
            insurer, doctors, provider, healthCare, security, logger,smsSender, serviceEvent)
        {
            _context = context;
            _workTable = workTable;
        }

        [HttpGet]
        [DisplayName("+ مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            // Only locations the user may use for service reception are offered; with none, the
            // user is sent to the UserPanel work table with a message instead of seeing an empty
            // page.
            var location = await GetHasAccessLocationsByReceptionType(LocationReceptionType.ServicesReception);

            if (location is null || !location.Any())
                return RedirectToAction("Index", "WorkTable", new { area = "UserPanel", message = "بخش پذیرش تعریف نشده و یا دسترسی شما خوانده نشده است" });

            // The location that comes first by name is preselected in the dropdown and passed to
            // the table settings; the 0 fallback cannot occur after the guard above.
            int firstLocationId = location
                .OrderBy(o => o.LocationName)
                .FirstOrDefault()?.Id ?? 0;

            // Area and controller are read from the current route rather than written as literals,
            // so TableFieldsViewModel gets whatever route this request came in on.
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();

            ViewBag.Locations = new SelectList(location, "Id", "LocationName",
            firstLocationId);

            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName,
           "ثبت نتایج و داده های خدمات", firstLocationId, "", "", "_Table");

            // Renders the IndexPublic1 view by name, not the default Index view.
            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit,
         string sort, int locationId, string date, string userId)
        {
            List<AdmissionViewModel> model = new List<AdmissionViewModel>();
            // Empty or blank search becomes "", and since Contains("") matches every value, the
            // name and code filters below then let all rows through.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            // The literal "All" clears the user id and a blank value becomes the signed-in user's
            // id; the result is passed on to GetPaginateAsync.
            if (userId == "All")
                userId = null;
            else if (string.IsNullOrWhiteSpace(userId))
                userId = User.Identity?.GetUserId();

            // An empty or unconvertible date falls back to today; only the date part is compared
            // below, so time of day is ignored.
            var insertDate = date.ConvertShamsiToMiladi() ?? DateTime.Today;

            // The total is counted with only the location, day and search filters, before any
            // paging.
            int total =
                await _context.Admissions.Include(i => i.Insurers)
                    .Include(i => i.Locations)
                    .Include(s => s.ServiceEvents)
                    .Include(p => p.Patients)
                    .ThenInclude(t => t.PatientRecords)
                    .Where(w => w.LocationID == locationId)
                    .Where(w => w.InsertDate.Date == insertDate.Date)
                    .Where(w => w.Patients.FirstName.Contains(search) ||
                                w.Patients.LastName.Contains(search) ||
                                w.UnknownPatientName.Contains(search) ||
                                w.Patients.NationalCode.Contains(search) ||
                                w.Id.ToString() == search)
                    .CountAsync();
            // A limit of 0 turns paging off: Take(total) then returns every matching row after the
            // offset.
            if (limit == 0) limit = total;

            // Each known column label picks a dynamic order string; any order other than "asc"
            // gives the descending form, and an unknown label falls back to "InsertDate desc". For
            // example, the national-code label with order "desc" yields "Patients.NationalCode
            // desc".
            if (sort == "نام بیمار")
            {
                if (order == "asc")
                    model = await GetPaginateAsync(offset, limit, orderBy: "Patients.LastName", searchText: search,
                        locationId, insertDate, userId);
                else
                    model = await GetPaginateAsync(offset, limit, orderBy: "Patients.LastName desc",
                        searchText: search, locationId, insertDate, userId);
            }
            else if (sort == "پزشک")
            {
                if (order == "asc")
                    model = await GetPaginateAsync(offset, limit, orderBy: "Doctors.LastName", search, locationId,
                        insertDate, userId);
                else
                    model = await GetPaginateAsync(offset, limit, orderBy: "Doctors.LastName desc", searchText: search,
                        locationId, insertDate, userId);
            }
            else if (sort == "کارشناس")
            {
                if (order == "asc")
                    model = await GetPaginateAsync(offset, limit, orderBy: "ExpertServiceUser.LastName", search,
                        locationId, insertDate, userId);
                else
                    model = await GetPaginateAsync(offset, limit, orderBy: "ExpertServiceUser.LastName desc",
                        search, locationId, insertDate, userId);
            }
            else if (sort == "تاریخ")
            {
                if (order == "asc")
                    model = await GetPaginateAsync(offset, limit, orderBy: "DateIn", search, locationId,
                        insertDate, userId);
                else
                    model = await GetPaginateAsync(offset, limit, orderBy: "DateIn desc", search, locationId,
                        insertDate, userId);
            }
            else if (sort == "کد ملی")
            {
                if (order == "asc")
                    model = await GetPaginateAsync(offset, limit, orderBy: "Patients.NationalCode",
                        searchText: search, locationId, insertDate, userId);
                else
                    model = await GetPaginateAsync(offset, limit, orderBy: "Patients.NationalCode desc", search,
                        locationId, insertDate, userId);
            }
            else
                model = await GetPaginateAsync(offset, limit, orderBy: "InsertDate desc", search, locationId,
                    insertDate, userId);



            // Returns an object with total and rows properties, which the client table reads as
            // the row count and the current page.
            return Json(new { total = total, rows = model });
        }

        /// <summary>
        /// Builds one page of admission rows: filter, sort by a System.Linq.Dynamic.Core order
        /// string, skip and take, then project to AdmissionViewModel, so the money sums run inside
        /// the database query.
        /// </summary>
        private async Task<List<AdmissionViewModel>> GetPaginateAsync(int offset, int limit, string orderBy,
            string searchText, int locationid, DateTime insertdate, string? userId)
        {
            // Parent location id from the session; it selects which of the patient's record
            // numbers is shown.
            var plid = this.GetParentLocationIdFromSession();

            // Besides the GetData filters, only active admissions with at least one active service
            // event are listed. A national code of ten zeros shows the unknown-patient name after
            // a marker. RecordNo is the record at the parent location, or "". PayAmounts sums
            // active service events; PaidAmounts, Refund and DiscountAmounts sum active billing
            // entries of the Income, Refund and Discount types.
            var model = await _context.Admissions
                .Include(i => i.Insurers)
                .Include(i => i.Locations)
                .Include(s => s.ServiceEvents)  
                .Include(p => p.Patients)
                .ThenInclude(t => t.PatientRecords)
                .Include(i => i.InserterUser)
                .Where(w => w.LocationID == locationid)
                .Where(w => w.InsertDate.Date == insertdate.Date)
                .Where(w => w.ServiceEvents.Any(w => w.IsActive))
                .Where(w => w.IsActive)
                .Where(w => w.Patients.FirstName.Contains(searchText) ||
                            w.Patients.LastName.Contains(searchText) ||
                            w.UnknownPatientName.Contains(searchText) ||
                            w.Patients.NationalCode.Contains(searchText) ||
                            w.Id.ToString() == searchText)
                .OrderBy(orderBy)
                .Skip(offset)
                .Take(limit)
                .AsNoTracking().Select(s => new AdmissionViewModel()
                {
                    AdmissionID = s.Id,
                    Id = s.Id,
                    DateIn = s.DateIn,
                    FullName = (s.Patients.NationalCode == "0000000000") ? "  ***  / " + s.UnknownPatientName :
                                    s.Patients.LastName + " - " + s.Patients.FirstName,
                    NationalCode = s.Patients.NationalCode,
                    PatientId = s.PatientID,
                    PersianVisitDate = DateTimeExtensions.ConvertMiladiToShamsi(s.VisitDate, "yyyy/MM/dd"),
                    PersianDateIn =
                        DateTimeExtensions.ConvertMiladiToShamsi(s.DateIn, "yyyy/MM/dd HH:mm"),

                    Doctors = s.Doctors.LastName,
                    ProviderName = s.Provider.LastName,
                    ProviderName2 = s.Provider2.LastName,
                    InsurerName = s.Insurers.InsurerName,
                    InsurerName2 = s.Insurers2.InsurerName,
                    RecordNo = (s.Patients.PatientRecords.Any() ?
                        s.Patients.PatientRecords.FirstOrDefault(w => w.LocationID == plid && w.PatientID == s.PatientID).RecordNo ?? "" : ""),
                    IsCompleteAdmission = s.IsComplete ?? false,
                    PayAmounts = s.ServiceEvents.Any() ? s.ServiceEvents.Where(w => w.IsActive).Sum(c => c.PayAmount) : 0,
                    PaidAmounts = s.BillingAccounts.Any() ? s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Income).Sum(c => c.Amount) : 0,
                    Refund = s.BillingAccounts.Any() ? s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Refund).Sum(c => c.Amount) : 0,
                    DiscountAmounts = s.BillingAccounts.Any() ? s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Discount).Sum(c => c.Amount) : 0,
                    ReasonName = s.AdmissionReason != null ? s.AdmissionReason.ReasonName : "",
                    CancelReasonName = s.AdmissionCancelReason.CancelReaseonName,
                    IsActive = s.IsActive,
                    InsertBy = s.InserterUser.LastName,
                    UpdateBy = s.UpdaterUser.LastName,
                    AccountStatusType = (int)s.AccountStatusType,
                    AccountStatusTypeName = s.AccountStatusType.GetEnumDisplayName(),
                    PrintRates = s.PrintRates ?? 0


                }).ToListAsync();

            foreach (var item in model)
            {
                // Row numbers continue from the page start: with offset 20 the rows get 21, 22 and
                // so on.
                item.Row = ++offset;
            }

            return model;
        }

        /// <summary>
        /// Loads the answering form for an admission id; when the admission is missing the partial
        /// receives a null model.
        /// </summary>
        public async Task<IActionResult> RenderAnswering1(long id)
        {
            var model = await GetServiceEventForAnswering(id);
            return PartialView("_RenderAnswering", model);
        }


        /// <summary>
        /// Projects the admission header and only its active service events; each event is named by
        /// ServiceName when that is longer than one character, otherwise by DisplayServiceName.
        /// Returns null when no admission has that id.
        /// </summary>
        public async Task<RenderAnsweringViewmodel?> GetServiceEventForAnswering(long admissionId)
        {
            var result = await _context.Admissions
                .Include(i => i.Patients)
                .Include(i => i.Locations)
                .Include(s => s.ServiceEvents).ThenInclude(i => i.MasterService)
                .Where(w => w.Id == admissionId)
                .Include(i => i.ServiceEvents.Where(w => w.IsActive))
                .Select(s => new RenderAnsweringViewmodel()
                {
                    AdmissionId = s.Id,
                    FullName = s.Patients.FirstName + " - " + s.Patients.LastName,
                    NationalCode = s.Patients.NationalCode,
                    LocationName = s.Locations.LocationName,
                    ServiceEvents = s.ServiceEvents.Any()
                        ? s.ServiceEvents.Where(w => w.IsActive).Select(s => new RenderServiceEventAnsweringViewmodel()
                        {
                            ServiceEventId = s.Id,
                            MasterServiceId = s.MasterServiceId,
                            MasterServiceName = s.MasterService.ServiceName.Length > 1 ? s.MasterService.ServiceName : s.MasterService.DisplayServiceName,
                        }).ToList()
                        : new List<RenderServiceEventAnsweringViewmodel>()

                })
                .FirstOrDefaultAsync();

            //Get MasterServiceResults

            if (result == null)
                return null;

            // The result-field definitions are attached after the main query, one extra query for
            // each service event.
            foreach (var serviceEvent in result.ServiceEvents)
            {
                BindMasterServiceResultDetail(serviceEvent);
            }

            return result;
        }

        /// <summary>
        /// Runs a synchronous query for the MasterServiceResult definitions of the event's master
        /// service and appends each one, with its title, type and unit, to vm.ResultViewModels.
        /// </summary>
        void BindMasterServiceResultDetail(RenderServiceEventAnsweringViewmodel vm)
        {
            var results = _context.MasterServiceResult.Where(w => w.MasterServiceId == vm.MasterServiceId)
                .Select(s => new MasterServiceResultAnsweringViewmodel()
                {
                    Title = s.Title,
                    MasterServiceResultId = s.Id,
                    ServiceResultType = s.ServiceResultType,
                    Unit = s.Unit,
                    
                })
                .ToList();

            foreach (var result in results)
            {
                vm.ResultViewModels.Add(result);
            }
        }



        /// <summary>
        /// Saves posted result values as new ServiceEventResult rows; it adds rows and does not
        /// look up or update results saved earlier for the same fields.
        /// </summary>
        public async Task<IActionResult> SaveResult1(RenderAnsweringViewmodel vm)
        {
            if (!ModelState.IsValid)
            {
                // An invalid model state gets a 404 response, not a validation error view.
                return NotFound();
            }

            List<ServiceEventResult> newEntity = new List<ServiceEventResult>();

            // The four arrays run in step, one entry for each result field.
            for (int i = 0; i < vm.ServiceEventIds.Length; i++)
            {
                    var se = new ServiceEventResult()
                    {
                        ServiceEventId = vm.ServiceEventIds[i],
                        MasterServiceId = vm.MasterServiceIds[i],
                        MasterServiceResultId = vm.MasterServiceResultIds[i],

                        Amount = vm.Amounts[i]
                    };
                    newEntity.Add(se);
            }

            // All new rows are added first and written in a single SaveChangesAsync call. If any
            // array is shorter than ServiceEventIds, indexing throws before this point and nothing
            // is saved.
            await _context.AddRangeAsync(newEntity);
            await _context.SaveChangesAsync();


            // The form is re-rendered from the posted view model, not reloaded from the database.
            return PartialView("_RenderAnswering", vm);

        }


        /// <summary>
        /// Lists every saved result for the admission's service events, grouped by service event
        /// and in insert order within each, with the master service and result definition loaded
        /// for display.
        /// </summary>
        public async Task<IActionResult> ViewAnswering(long id)
        {
            var results = await _context.Set<ServiceEventResult>()
                .Include(i => i.MasterService)
                .Include(i => i.MasterServiceResult)
                .Where(w => w.ServiceEvent.AdmissionId == id)
                .OrderBy(o => o.ServiceEventId).ThenBy(o => o.Id)
                .ToListAsync();
            return PartialView("_ViewAnswering", results);
        }

        public async Task<IActionResult> RenderAnswering2(long id)
        {
            return PartialView("_RenderAnswering");
        }

        /// <summary>
        /// The query collects, for each active service event of the admission, the ids of the
        /// result definitions of its master service together with the event, master service and
        /// admission ids.
        /// </summary>
        async Task<bool> CreateAnsweringFiled(long id)
        {
            var services = await _context.ServiceEvents.Where(w => w.AdmissionId == id)
                .Where(w => w.IsActive)
                .Include(i => i.MasterService).ThenInclude(t => t.MasterServiceResult)
                .Select(s => new RenderAnsweringViewmodel2()
                {
                    ServiceEventId = s.Id,
                    MasterServiceId = s.MasterServiceId,
                    MasterServiceResultId = s.MasterService.MasterServiceResult
                        .Select(_s => _s.Id).ToArray(),
                    AdmissionId = s.AdmissionId
                }).ToListAsync();

            var serviceResult = new List<ServiceEventResult>();

            foreach (var item in services)
            {
                var sr = new ServiceEventResult()
                {


                };

                serviceResult.Add(sr);
            }

            return true;
        }
    }
}

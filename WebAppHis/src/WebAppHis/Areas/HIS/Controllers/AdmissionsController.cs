/*
 * Serves the outpatient reception screens of the HIS area. OutPatientAdmission and Reception look
 * up the locations the user may use through base-controller helpers. When the lookup fails they
 * redirect to the WorkTable index with a message. Cash and quota locations are sent to other
 * controllers, and other locations render the shared "IndexPublic1" view, whose ViewBag
 * TableFieldsViewModel names the partial table to draw. GetData answers that table's paging
 * requests as JSON. It counts the day's admissions and loads one page through GetPaginateAsync,
 * and both of those, along with the search recount, build on ReceptionRows.
 */
using System.ComponentModel;
using Common.Utilities;
using Coravel.Queuing.Interfaces;
using Data;
using Data.Contexts;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Services.Contracts;
using Service.BmiHealthService;
using Service.HealthCareServices;
using Service.HisRepository.Interfaces;
using Service.IhioService.IHIO_hrx;

using Service.CustomServices;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;
using ViewModels.Location;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.Settings;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|پذیرش درمانگاه")]
    public partial class AdmissionsController : BaseHisController
    {

        private readonly PortalDbContext _context;
        private readonly ExaminationsDbContext _examDb;

        private readonly IPatientsRepository _patients;
        private readonly IBillingAccountRepository _billingAccount;

        private readonly IHealthCareWebServices _healthCare;
        private readonly ISecurityTrimmingService _security;
        private readonly ILocationsRepository _locations;

        private readonly ILogger<AdmissionsController> _logger;

        private readonly IWebHostEnvironment _environment;
        private readonly IIhioRepository _ihio;
        private readonly IBmiRepository _bmiRepository;
        private readonly IWorkTableRepository _workTable;
        /// <summary>
        /// Every dependency comes from dependency injection. Those also listed in the base() call
        /// are handed to BaseHisController, and most of the rest are kept in the readonly fields
        /// above for this partial class.
        /// </summary>
        public AdmissionsController(IApplicationUserManager userManager, PortalDbContext context,
            IWebHostEnvironment env,
            IInsurerRepository insurer, IDoctorsRepository doctors, IExpertProviderServiceRepository provider,
            IPatientsRepository patients, IBillingAccountRepository billingAccount, IHealthCareWebServices healthCare, ISecurityTrimmingService security, ILocationsRepository locations, ILogger<AdmissionsController> logger, IWebHostEnvironment environment, IWorkTableRepository workTable, IIhioRepository ihio, IBmiRepository bmiRepository, ISmsSender smsSender, IServiceEventRepository serviceEvent, ExaminationsDbContext examDb)
            : base( userManager, context, insurer, doctors, provider, healthCare, security, logger, smsSender, serviceEvent)
        {
            _context = context;
            _patients = patients;
            _billingAccount = billingAccount;
            _healthCare = healthCare;
            _security = security;
            _locations = locations;
            _logger = logger;
            _environment = environment;
            _ihio = ihio;
            _bmiRepository = bmiRepository;
            _workTable = workTable;
            _workTable.CheckArgumentIsNull(nameof(_workTable));
            _examDb = examDb;
        }

        [HttpGet]
        [DisplayName("+ بخشهای سرپایی")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> OutPatientAdmission(LocationReceptionType receptionType)
        {
            // A null or empty result sends the user back to the work table, with the message
            // carried in the UserPanel route value, so the view is never rendered without
            // locations.
            var location = await GetHasAccessLocationsWithReceptionType(receptionType);
            if (location == null || location.Count == 0)
                return RedirectToAction("Index", "WorkTable", new { UserPanel = "بخش پذیرش تعریف نشده و یا دسترسی شما خوانده نشده است" });
            ViewBag.Locations = location;
            var areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // The id is 0 here because no single location is chosen yet. The accessible locations
            // go in as FieldObject, so the view can list them from ViewBag.TableFieldsViewModel.
            var vm = new TableFieldsViewModel(areaName, controllerName, typeof(Admission).GetClassDescription(), 0, "", "", nameof(OutPatientAdmission), "") { FieldObject = location };
            ViewBag.TableFieldsViewModel = vm;
            return View("IndexPublic1");
        }

        [HttpGet]
        [DisplayName("+ پذیرش سرپایی")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Reception(int id, bool doctorVisit = false)
        {
            // Id 0 means no location was chosen, so the action answers 404 before any lookup.
            if (id == 0) return NotFound();

            var location = await GetHasAccessChildLocations(id);
            if (location == null)
                return RedirectToAction("Index", "WorkTable", new { UserPanel = "بخش تعریف نشده و یا دسترسی شما خوانده نشده است !" });
            // The child-location check only gates access. This setting row supplies the reception
            // type, names and location id used by everything below.
            var currentLocation = await GetCurrentLocationSetting(id);

            if (currentLocation == null)
                return RedirectToAction("Index", "WorkTable", new { UserPanel = "بخش تعریف نشده و یا دسترسی شما خوانده نشده است !" });


            var dayToShowServiceList = currentLocation?.DayToShowServiceList ?? 0;
            // Cash and quota locations have their own reception screens, so they redirect to those
            // controllers and never build the admission view model; the quota route also switches
            // the area to "TurnRatings".
            if (currentLocation.LocationReceptionType == LocationReceptionType.Cash)
            {
                return RedirectToAction("Reception", "Cashier", new { thisLid = id });
            }
            if (currentLocation.LocationReceptionType == LocationReceptionType.Quota)
            {
                return RedirectToAction("Index", "TurnRatingReception", new { area = "TurnRatings", id = id });
            }
            var vm = new AdmisionLocationviewmodel
            {
                AdmissionLocationID = currentLocation.LocationId,
                LocationName = currentLocation.LocationName + " : " + currentLocation.ParentLocationName,
                LocationReceptionType = currentLocation.LocationReceptionType ?? LocationReceptionType.Clinic,
                InsurersViewModels = await InsuranceContractList()
            };

            var areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
            var actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
            var controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();
            var thisLocationId = new List<int>() { id };
            // The user list is built for this one location id and preselects the signed-in user.
            ViewData["AdmissionUsers"] = new SelectList(await AdmissionUsers(thisLocationId, "Admissions"), nameof(Entities.Person.PersonFullName.PersonId), nameof(Entities.Person.PersonFullName.FullName), User.Identity?.GetUserId());
            // The page visit is recorded before the type check below, under the route
            // "Reception/{id}", for example "Reception/5" for id 5.
            var work = await _workTable.CreateUserPageHistory(vm.LocationName ?? "",
                              areaName, controllerName, $"{actionName}/{id}");
            // This relies on the numeric order of LocationReceptionType. It admits types from
            // Clinic up to but not including Cash, and types from DrugstoreWard through
            // DrugWarehouse inclusive; every other type redirects.
            if ((currentLocation.LocationReceptionType.Value < LocationReceptionType.Clinic || currentLocation.LocationReceptionType.Value >= LocationReceptionType.Cash) && (currentLocation.LocationReceptionType.Value < LocationReceptionType.DrugstoreWard || currentLocation.LocationReceptionType.Value > LocationReceptionType.DrugWarehouse))
            {
                return RedirectToAction("Index", "WorkTable", new { UserPanel = "بخش تعریف نشده و یا دسترسی شما خوانده نشده است !!" });
            }
            var tableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, typeof(Admission).GetClassDescription(),
                                   id, vm.LocationName ?? "", "", tableViewName: "_Table") { FieldObject = vm };
            // Only Quanoria locations get a doctor list and a different partial table; all other
            // accepted types keep "_Table".
            if (currentLocation.LocationReceptionType == LocationReceptionType.Quanoria)
            {
                if (doctorVisit)
                {
                    var doctors = await GetDoctors(id);
                    if (doctors != null && doctors.Any())
                    {
                        // The doctor whose DoctorUserId matches the signed-in user is preselected.
                        // If the user is not among this location's doctors, the id is null and
                        // nothing is preselected.
                        var currentDoctorId = doctors.FirstOrDefault(w => w.DoctorUserId == User?.Identity?.GetUserId())?.Id;
                        ViewData["TurnDoctorIDs"] = new SelectList(doctors, nameof(DoctorInfo.Id), nameof(DoctorInfo.FullName),currentDoctorId);
                        ViewData["VisitDoctorId"] = currentDoctorId;
                    }
                    // The visit-doctor table is chosen even when the doctor list is empty, in
                    // which case no doctor SelectList is set.
                    tableFieldsViewModel.TableViewName = "_TableVisitDoctor";
                }
                else
                {
                    ViewData["TurnDoctorIDs"] = new SelectList(await GetDoctors(id), nameof(DoctorInfo.Id), nameof(DoctorInfo.FullName));
                    tableFieldsViewModel.TableViewName = "_TableQuanoria";
                }

            }
            ViewBag.TableFieldsViewModel = tableFieldsViewModel;
            var userSession=await GetUserSession(User.Identity.GetUserId());
            return View("IndexPublic1", vm);
        }

        public async Task<IActionResult> IndexByLocationReceptionType(LocationReceptionType receptionType)
        {
            var location = await GetHasAccessLocationsByReceptionType(receptionType);

            if (location == null || location.Count == 0)
                return RedirectToAction("Index", "WorkTable", new { UserPanel = "بخش پذیرش تعریف نشده و یا دسترسی شما خوانده نشده است" });
            ViewBag.Locations = new SelectList(location, "LocationID", "LocationName");
            return null;
        }

        [HttpGet]
        public async Task<JsonResult> GetData(string search, string order, int offset, int limit, string sort, int locationid, string date, string UserId, int doctorId, int? visitType)
        {
            // An empty search becomes "", and Contains("") matches every row, so the search filter
            // in ReceptionRows then keeps everything.
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            // "All" removes the user filter, and a missing UserId limits the list to the signed-in
            // user's own receptions.
            if (UserId == "All") UserId = null;
            else if (string.IsNullOrWhiteSpace(UserId)) UserId = User.Identity?.GetUserId();
            // A missing or unconvertible Shamsi date falls back to today, and only the date part
            // is compared.
            DateTime insertDate = date.ConvertShamsiToMiladi() ?? DateTime.Today;
            // The unsearched total is counted on the Admissions table, while the rows come from
            // ReceptionTable, and both apply the same location, day and user filters.
            var list = _context.Admissions.Where(w => w.LocationID == locationid).AsNoTracking().Where(w => w.InsertDate.Date == insertDate.Date);
            if (UserId != null) list = list.Where(w => w.InsertedBy == UserId);
            // A doctor filter also keeps rows whose DoctorID is 1.
            if (doctorId > 0) list = list.Where(w => w.DoctorID == doctorId || w.DoctorID == 1);
            // A visitType of 10 skips the visit-type filter for this count.
            if (visitType is not null) if (visitType != 10) list = list.Where(w => (int)(w.DoctorVisitType ?? 0) == visitType);
            var total = await list.CountAsync();
            List<ReceptionTableView> model;
            // A recognised sort column with order "asc" passes its name unchanged, and any other
            // order appends " desc". An unrecognised or missing sort falls back to "InsertDate
            // desc".
            if (sort == "FullName")
            {
                if (order == "asc")
                    model = await GetPaginateAsync(offset, limit, "FullName", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
                else
                    model = await GetPaginateAsync(offset, limit, "FullName desc", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
            }
            else if (sort == "DoctorName")
            {
                if (order == "asc")
                    model = await GetPaginateAsync(offset, limit, "DoctorName", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
                else
                    model = await GetPaginateAsync(offset, limit, "DoctorName desc", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
            }
            else if (sort == "Provider1")
            {
                if (order == "asc")
                    model = await GetPaginateAsync(offset, limit, "Provider1", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
                else
                    model = await GetPaginateAsync(offset, limit, "Provider1 desc", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
            }
            else if (sort == "PersianVisitDate")
            {
                if (order == "asc")
                    model = await GetPaginateAsync(offset, limit, "PersianVisitDate, PersianDateIn", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
                else
                    model = await GetPaginateAsync(offset, limit, "PersianVisitDate, PersianDateIn desc", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
            }
            else if (sort == "NationalCode")
            {
                if (order == "asc")
                    model = await GetPaginateAsync(offset, limit, "NationalCode", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
                else
                    model = await GetPaginateAsync(offset, limit, "NationalCode desc", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
            }
            else if (sort == "InsurerName1")
            {
                if (order == "asc")
                    model = await GetPaginateAsync(offset, limit, "InsurerName1", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
                else
                    model = await GetPaginateAsync(offset, limit, "InsurerName1 desc", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
            }
            else if (sort == "InsurerName2")
            {
                if (order == "asc")
                    model = await GetPaginateAsync(offset, limit, "InsurerName2", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
                else
                    model = await GetPaginateAsync(offset, limit, "InsurerName2 desc", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
            }
            else
                model = await GetPaginateAsync(offset, limit, "InsertDate desc", search, locationid, insertDate, userId: UserId, doctorId: doctorId, visitType: visitType);
            // With a search, the total is recounted on the same filtered query that produced the
            // page, so the count reflects only matching rows.
            if (search != "") total = await ReceptionRows(search, locationid, insertDate, UserId, doctorId, visitType).CountAsync();

            return Limit(model);

            // Wraps the page in an object with total and rows, which the table uses for its pager.
            JsonResult Limit(List<ReceptionTableView> items)
            {
                if (limit == 0) limit = total;
                return Json(new
                {
                    total = total,
                    rows = items
                });
            }
        }

        /// <summary>
        /// Orders by the given column string, then skips offset rows and takes limit rows; for
        /// example, offset 20 and limit 10 give rows 21 to 30 of that order. Each row is then
        /// projected to the columns the table shows.
        /// </summary>
        private async Task<List<ReceptionTableView>> GetPaginateAsync(int offset, int limit, string orderBy, string searchText, int locationId, DateTime insertDate,
            string userId, int doctorId, int? visitType
        )
        {
            var model = await ReceptionRows(searchText, locationId, insertDate, userId, doctorId, visitType)
                .OrderByDes(orderBy).Skip(offset).Take(limit).Select(w => new ReceptionTableView
                {
                    Id = w.Id,
                    PersianDateIn = w.PersianDateIn,
                    FullName = w.FullName,
                    DoctorName = w.DoctorName,
                    Provider1 = w.Provider1,
                    Provider2 = w.Provider2,
                    InsurerName1 = w.InsurerName1,
                    InsertDate = w.InsertDate,
                    InsurerName2 = w.InsurerName2,
                    NationalCode = w.NationalCode,
                    PersianVisitDate = w.PersianVisitDate,
                    DoctorVisitType = w.DoctorVisitType
                }).ToListAsync();
            return model;
        }

        // The receptions of the day that the list shows and counts: filtered by location, user,
        // doctor and visit type, and matching the search.
        private IQueryable<ReceptionTableView> ReceptionRows(string searchText, int locationId, DateTime insertDate,
            string userId, int doctorId, int? visitType)
        {
            // WhereIf adds each optional filter only when its condition holds, so a null
            // visitType, a null userId or a doctorId of 0 leaves that column unfiltered. The
            // search is a substring match on any of seven text columns.
            return _context.ReceptionTable.AsNoTracking()
                .Where(w => w.LocationID == locationId).Where(w => w.InsertDate.Date == insertDate.Date)
                .WhereIf(visitType != null, w => (int)(w.DoctorVisitType ?? 0) == visitType)
                .WhereIf(userId is not null, w => w.InsertedBy == userId)
                .WhereIf(doctorId > 0, w => w.DoctorID == doctorId || w.DoctorID == 1)
                .Where(w => (w.FullName.Contains(searchText))
                            || (w.LastName.Contains(searchText))
                            || (w.NationalCode.Contains(searchText))
                            || (w.InsurerName1.Contains(searchText))
                            || (w.InsurerName2.Contains(searchText))
                            || (w.Provider1.Contains(searchText))
                            || (w.PersianVisitDate.Contains(searchText))
                      );
        }

        [HttpGet]
        public async Task<IActionResult> SelectAdmissionType(AdmissionType admissionType)
        {
            // The parent location comes from the session. A value of 0 means none is stored there,
            // and the action answers 404.
            var parentlocationid = GetParentLocationIdFromSession();

            if (parentlocationid == 0) return NotFound();

            var model = await GetPermitLocationsByAdmissionAsync(admissionType, parentlocationid);

            // No permitted locations for the admission type also gives 404.
            if (model == null || model?.Count() == 0)
                return NotFound();
            return null;
        }
    }
}

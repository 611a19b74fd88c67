using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.CustomServices;
using Service.HealthCareServices;
using Service.HisRepository.Interfaces;
using Services.Contracts;
using System.ComponentModel;
using System.Linq.Dynamic.Core;
using ViewModels.HIS;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.Settings;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|پذیرش بستری")]

    public partial class InpAdmissionController : BaseHisController
    {
        private readonly PortalDbContext _context;
        private readonly IPatientsRepository _patients;
        private readonly ISecurityTrimmingService _security;
        private readonly ILocationsRepository _locations;

        private readonly ILogger<InpAdmissionController> _logger;
        private readonly IWebHostEnvironment _environment;
        private readonly IPatientsRepository _iPatientsRepository;
        private string _rasaServiceCode;
        private readonly IWorkTableRepository _workTable;
        public InpAdmissionController(
            IApplicationUserManager userManager,
            PortalDbContext context,
            IWebHostEnvironment env,
            IInsurerRepository insurer,
            IDoctorsRepository doctors,
            IExpertProviderServiceRepository provider,
            IPatientsRepository patients,
            IBillingAccountRepository billingAccount,
            IHealthCareWebServices healthCare,
            ISecurityTrimmingService security,
            ILocationsRepository locations,
            ILogger<InpAdmissionController> logger,
            IWebHostEnvironment environment, IWorkTableRepository workTable,
            ISmsSender smsSender, IServiceEventRepository serviceEvent,
            IPatientsRepository iPatientsRepository) : base(userManager, context,
            insurer, doctors, provider, healthCare, security, logger, smsSender, serviceEvent)
        {
            _context = context;
            _patients = patients;
            _security = security;
            _locations = locations;
            _logger = logger;
            _environment = environment;
            _workTable = workTable;
            _workTable.CheckArgumentIsNull(nameof(_workTable));
            _iPatientsRepository = iPatientsRepository;
        }



        #region ایستگاه پرستاری

        [HttpGet]
        [DisplayName("+ ایستگاه پرستاری ")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> NurseStation()
        {
            var location = await GetHasAccessLocationsByReceptionType(LocationReceptionType.Ward);
            if (location == null || !location.Any())
                return RedirectToAction("Index", "WorkTable",
                    new { area = "UserPanel", Error = "بخش پذیرش تعریف نشده و یا دسترسی شما خوانده نشده است" });

            var firstLocationId = location.MinBy(o => o.LocationName)?.Id ?? 0;

            string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();

            ViewBag.Locations = new SelectList(location, "Id", "LocationName", firstLocationId);
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "ایستگاه پرستاری", 0, "", "", "_Table", "");

            return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetInPatientsData(string search, string order, int offset,
            int limit, string sort, int locationId, string date, string UserId)
        {
            var model = new List<AdmissionInpatientViewmodel>();
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();

            if (UserId == "All")
                UserId = null;
            else if (string.IsNullOrWhiteSpace(UserId))
            {
                UserId = User.Identity?.GetUserId();
            }

            int total = await _context.Admissions.Include(i => i.Insurers)
                .Include(i => i.Locations)
                .Include(s => s.ServiceEvents)
                .Include(p => p.Patients).ThenInclude(t => t.PatientRecords)
                .Where(w => w.LocationID == locationId && w.DischargeType == DischargeType.Bedriden).CountAsync();
            if (sort == "نام بیمار")
            {
                if (order == "asc")
                    model = await GetPaginateInpatientDataAsync(offset, limit, "PatientFamily", search, locationId, UserId);
                else
                    model = await GetPaginateInpatientDataAsync(offset, limit, "PatientFamily desc", search, locationId, UserId);
            }
            else if (sort == "پزشک")
            {
                if (order == "asc")
                    model = await GetPaginateInpatientDataAsync(offset, limit, "DoctorName", search, locationId, UserId);
                else
                    model = await GetPaginateInpatientDataAsync(offset, limit, "DoctorName desc", search, locationId, UserId);
            }
            else if (sort == "کارشناس")
            {
                if (order == "asc")
                    model = await GetPaginateInpatientDataAsync(offset, limit, "ExpertServiceUser.LastName", search, locationId, UserId);
                else
                    model = await GetPaginateInpatientDataAsync(offset, limit, "ExpertServiceUser.LastName desc", search, locationId, UserId);
            }
            else if (sort == "تاریخ")
            {
                if (order == "asc")
                    model = await GetPaginateInpatientDataAsync(offset, limit, "DateIn", search, locationId, UserId);
                else
                    model = await GetPaginateInpatientDataAsync(offset, limit, "DateIn desc", search, locationId, UserId);
            }
            else if (sort == "کد ملی")
            {
                if (order == "asc")
                    model = await GetPaginateInpatientDataAsync(offset, limit, "NationalCode", search, locationId, UserId);
                else
                    model = await GetPaginateInpatientDataAsync(offset, limit, "NationalCode desc", search, locationId, UserId);
            }
            else
                model = await GetPaginateInpatientDataAsync(offset, limit, "DateIn desc", search, locationId, UserId);

            if (search != "")
            {
                total = await CountInpatientsAsync(locationId, search);
            }

            if (limit == 0)
            {
                limit = total;
            }

            return Json(new { Total = total, rows = model });
        }

        // The ward's inpatients that match the search as both paged lists filter them.
        private Task<int> CountInpatientsAsync(int locationId, string search)
        {
            return _context.Admissions.Where(w => w.LocationID == locationId && w.DischargeType == DischargeType.Bedriden)
                .SelectAdmissionInpatientViewmodel()
                .CountAsync(w => (w.PatientName + " " + w.PatientFamily).Contains(search)
                        || (w.PatientFamily + " " + w.PatientName).Contains(search)
                        || w.IssueTrackingCode == search
                        || w.RasaServiceId == search
                        || w.NationalCode.Contains(search));
        }

        private async Task<List<AdmissionInpatientViewmodel>> GetPaginateInpatientDataAsync(int offset, int limit, string orderBy, string searchText, int locationId, string userId)
        {
            return await _context.Admissions
                .Include(i => i.Insurers)
                .Include(i => i.Locations)
                .Include(s => s.ServiceEvents)
                .Include(p => p.Patients).ThenInclude(t => t.PatientRecords)
                .Where(w => w.LocationID == locationId && w.DischargeType == DischargeType.Bedriden)
                .AddApplicationUserData()
                .SelectAdmissionInpatientViewmodel()
                .OrderByDescending(o => o.DateIn).ThenByDescending(o => o.AdmissionTime)
                .Where(w => searchText == ""
                            || (w.PatientName + " " + w.PatientFamily).Contains(searchText)
                            || (w.PatientFamily + " " + w.PatientName).Contains(searchText)
                            || w.IssueTrackingCode == searchText
                            || w.RasaServiceId == searchText
                            || w.NationalCode.Contains(searchText))
                .Skip(offset).Take(limit).OrderBy(orderBy).ToListAsync();
        }
        [HttpGet]
        public async Task<JsonResult> GetInPatientsData2(string search, string order, int offset,
         int limit, string sort, int locationId, string date, string UserId)
        {
            var model = new List<AdmissionInpatientViewmodel>();
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();

            if (UserId == "All")
                UserId = null;
            else if (string.IsNullOrWhiteSpace(UserId))
            {
                UserId = User.Identity?.GetUserId();
            }

            int total = await _context.Admissions.Include(i => i.Insurers)
                .Include(i => i.Locations)
                .Include(s => s.ServiceEvents)
                .Include(p => p.Patients).ThenInclude(t => t.PatientRecords)
                .Where(w => w.LocationID == locationId && w.DischargeType == DischargeType.Bedriden).CountAsync();
            if (sort == "نام بیمار")
            {
                if (order == "asc")
                    model = await GetPaginateInpatientDataAsync2(offset, limit, "Patients.LastName", search, locationId, UserId);
                else
                    model = await GetPaginateInpatientDataAsync2(offset, limit, "Patients.LastName desc", search, locationId, UserId);
            }
            else if (sort == "پزشک")
            {
                if (order == "asc")
                    model = await GetPaginateInpatientDataAsync2(offset, limit, "Doctors.LastName", search, locationId, UserId);
                else
                    model = await GetPaginateInpatientDataAsync2(offset, limit, "Doctors.LastName desc", search, locationId, UserId);
            }
            else if (sort == "کارشناس")
            {
                if (order == "asc")
                    model = await GetPaginateInpatientDataAsync2(offset, limit, "ExpertServiceUser.LastName", search, locationId, UserId);
                else
                    model = await GetPaginateInpatientDataAsync2(offset, limit, "ExpertServiceUser.LastName desc", search, locationId, UserId);
            }
            else if (sort == "تاریخ")
            {
                if (order == "asc")
                    model = await GetPaginateInpatientDataAsync2(offset, limit, "DateIn", search, locationId, UserId);
                else
                    model = await GetPaginateInpatientDataAsync2(offset, limit, "DateIn desc", search, locationId, UserId);
            }
            else if (sort == "کد ملی")
            {
                if (order == "asc")
                    model = await GetPaginateInpatientDataAsync2(offset, limit, "Patients.NationalCode", search, locationId, UserId);
                else
                    model = await GetPaginateInpatientDataAsync2(offset, limit, "Patients.NationalCode desc", search, locationId, UserId);
            }
            else
                model = await GetPaginateInpatientDataAsync2(offset, limit, "InsertDate desc", search, locationId, UserId);

            if (search != "")
            {
                total = await CountInpatientsAsync(locationId, search);
            }

            if (limit == 0)
            {
                limit = total;
            }

            return Json(new { Total = total, rows = model });
        }
        private async Task<List<AdmissionInpatientViewmodel>> GetPaginateInpatientDataAsync2(int offset, int limit, string orderBy, string searchText, int locationId, string userId)
        {
            return await _context.Admissions
                .Include(i => i.Insurers)
                .Include(i => i.Locations)
                .Include(s => s.ServiceEvents)
                .Include(p => p.Patients).ThenInclude(t => t.PatientRecords)
                .Where(w => w.LocationID == locationId && w.DischargeType == DischargeType.Bedriden)
                .AddApplicationUserData()
                .SelectAdmissionInpatientViewmodel()
                .OrderByDescending(o => o.DateIn).ThenByDescending(o => o.AdmissionTime)
                .Where(w => searchText == ""
                            || (w.PatientName + " " + w.PatientFamily).Contains(searchText)
                            || (w.PatientFamily + " " + w.PatientName).Contains(searchText)
                            || w.IssueTrackingCode == searchText
                            || w.RasaServiceId == searchText
                            || w.NationalCode.Contains(searchText))
                .Skip(offset).Take(limit).OrderBy(orderBy).ToListAsync();
        }

        [HttpGet]
        [DisplayName("+ پذیرش بستری")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> InPatientAdmission()
        {

            var location = await GetHasAccessLocationsByReceptionType(LocationReceptionType.Ward);
            if (location == null || !location.Any())
                return RedirectToAction("Index", "WorkTable",
                    new { area = "UserPanel", Error = "بخش پذیرش تعریف نشده و یا دسترسی شما خوانده نشده است" });

            var firstLocation = location?.OrderBy(o => o.LocationName)?.FirstOrDefault();
            var settings = await GetCurrentLocationSetting(firstLocation?.Id ?? 0);
            var dayToShowServiceList = settings.DayToShowServiceList == 0 ? 2 : settings.DayToShowServiceList;
            ViewBag.Locations = new SelectList(location, "Id", "LocationName", firstLocation?.Id);
            string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = this.ControllerContext.RouteData.Values["controller"]?.ToString();

            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName, controllerName, "مراجعین بستری",
                firstLocation?.Id ?? 0, firstLocation.LocationName, dayToShowServiceList.ToString(), "_Table", "");
            bool work = await _workTable.CreateUserPageHistory(firstLocation.LocationName ?? "", areaName,
                                     controllerName, $"{actionName}/{firstLocation.Id}");
            return View("IndexPublic1");
        }

#if LEGACY_MODEL
        [HttpGet]
        [DisplayName("پذیرش بستری")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> CreateInpatientAdmissionFull(int locationId)
        {
            var insurers = await _insurer.GetInsurerList(true);
            var doctors = await _doctors.GetDoctors(new[] { locationId });
            bool isSuccess = _locations.HaseAccessToLocation(locationId);

            var exepert = _provider.GetProviders(5, null);

            if (!isSuccess)
            {
                TempData["UserPanel"] = "دسترسی های انجام ندادید";
                return RedirectToAction("Index", "WorkTable", new { area = "Exemption" });
            }

            var productClinic = await _context.WorkTables
                .Include(i => i.TableInputTypeModel)
                .AddClinicData(locationId).ToListAsync();
            ViewBag.ProductClincTab = productClinic.Where(w => w.TableInputTypeModel.Name == "P").ToList();
            ViewBag.ClinicTab = productClinic.Where(w => w.TableInputTypeModel.Name != "P").ToList();
            productClinic = await _context.WorkTables
                .Include(i => i.TableInputTypeModel)
                .AddClinicData(0, type: ". Doctor").ToListAsync();
            ViewBag.DoctorClinicTab = productClinic.Where(w => w.TableInputTypeModel.Name == "P").ToList();
            ViewBag.DoctorTab = productClinic.Where(w => w.TableInputTypeModel.Name != "P").ToList();
            ViewBag.Insurers = new SelectList(insurers, "Id", "InsurerName");
            ViewBag.Doctors = new SelectList(doctors, "Id", "LinkTitle", null, "DoctorType");
            ViewBag.Expert = new SelectList(exepert, "Id", "LinkTitle");
            ViewBag.Locations = new SelectList(_context.Locations.Where(l => l.Id == locationId && l.IsActive), "Id", "LocationName", locationId);
            ViewBag.Gender = new SelectList(_context.Genders, "Id", "GenderTitle");
            ViewBag.Nations = new SelectList(_context.Nationalities, "Id", "NationalityPersain");
            ViewBag.ctrlService = new SelectList(_context.Services.AsNoTracking().Where(s => s.IsActive && s.LocationId == locationId).OrderBy(o => o.ServiceTitle),
                                                 "Id", "ServiceTitle");
            ViewBag.City = new SelectList(_context.Cities.Where(l => l.IsActive), "Id", "Title");
            ViewBag.TransType = new SelectList(_context.PatientTransactionTypes.Where(l => l.IsActive), "Id", "Title");
            ViewBag.Ward = new SelectList(_context.Wards.Where(l => l.Status && l.LocationId == locationId), "Id", "Title");
            var paymentType = await _context.PaymentType.AsNoTracking().Where(w => w.IsActive).ToListAsync();
            ViewBag.PaymentType = new SelectList(paymentType, "Id", "PaymentTypeTitle");
            ViewBag.Disease = new SelectList(_context.Diseases.ToList(), "Id", "NameOfChronicIllness");
            ViewBag.WhoServices = new SelectList(_context.WhoServices.Where(l => l.IsActive), "Id", "WhoServiceCode");
            ViewBag.ReceptionCenters = new SelectList(_context.ReceptionCenters.Where(l => l.Action), "Id", "CustomerName");
            bool isHis = await _context.WebApiConfigs.AnyAsync(a =>
                a.Title == "HIS" && a.IsActive && !string.IsNullOrWhiteSpace(a.ApiKey));
            Models.WebSerivce sessionWs = await _context.WebServices.FirstOrDefaultAsync(f => f.Name.Contains("Session") && f.IsActive);
            Models.WebSerivce activeWs = await _context.WebServices.FirstOrDefaultAsync(f => f.Name.Contains("سषমন") && f.IsActive);
            var miDateTime = DateTime.Now;
            var todayMiladi = miDateTime.ToPersianDate();
            var currentTime = miDateTime.TimeOfDay.ToString()[..8];
            var fullName = _userManager.GetLoginUserInfo();
            var iPatients = await _iPatientsRepository.MostVisitedPatientsAsync(locationId);
            var model = new AdmissionViewModel
            {
                IsRasaIntegration = isHis,
                IsActiveServiceSession = sessionWs != null,
                UserName = activeWs != null ? fullName.FullName : null,
                ActivityTimeOut = sessionWs?.ExpirationTime ?? 0,
                IdleTimeout = sessionWs?.NotificationTime + sessionWs?.ExpirationTime > 0 ? (sessionWs.ExpirationTime + sessionWs.NotificationTime) * 60 * 60 : 0,
                ShowTimeOut = sessionWs?.NotificationTime > 0 ? sessionWs.NotificationTime * 60 * 60 : 0,
                AdmissionDate = new AdmissionDateViewModel
                {
                    DateInPersian = todayMiladi.Replace("/", ""),
                    TimeIn = currentTime[0..5].Replace(":", "")
                },
                dataList = iPatients
            };

            ViewData["Title"] = "پذیرش یکسره بیمار";
            return View("FullAdmission", model);
        }
#endif

        #endregion ایستگاه پرستاری
    }
}

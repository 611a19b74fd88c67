/*
 * Serves the inpatient discharge invoice screens for one admission, always limited to admissions
 * whose location sits under the parent location id read from the session. Index records a page
 * visit and fills a header view model with the admission's patient, insurer and date details.
 * GetDataInvoice and GetDataSubs1 return JSON tables of the admission's service events: the first
 * sums active events per master service, and the second lists each event on its own. The
 * ChangeServiceEventQtys GET and POST pair edits one event's quantity or deactivates it,
 * recomputing both insurers' shares against each insurer's remaining credit ceiling.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

using Entities.HIS;
using Service.HisRepository.Interfaces;
using System.ComponentModel;
using Microsoft.AspNetCore.Authorization;
using Entities.IdentityEntities;
using Microsoft.EntityFrameworkCore;
using ViewModels.CommonViewModels;
using Entities.LocationsEntities;
using System.Data.Common;
using Common.Utilities;
using ViewModels.ReportRequiermentsViewModels;
using ViewModels.HIS;
using Microsoft.AspNetCore.Mvc.Infrastructure;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Microsoft.AspNetCore.Mvc.Area("HIS")]
    [DisplayName("مدیریت بیماران|ترخیص بستری")]
    public class DischargeInvoiceController : BaseHisController
    {
        private readonly Data.PortalDbContext _context;
        private readonly Service.Contracts.IApplicationUserManager _userManager;
        private readonly Service.CustomServices.IWorkTableRepository _workTable;
        private readonly ILogger<DischargeInvoiceController> _logger;

        /// <summary>
        /// Most dependencies go only to the base controller; this class keeps the context, user
        /// manager, work table repository and logger for its own use.
        /// </summary>
        public DischargeInvoiceController(
            Service.Contracts.IApplicationUserManager userManager,
            Data.PortalDbContext context,
            Service.HisRepository.Interfaces.IInsurerRepository insurer,
            IDoctorsRepository doctors,
            IExpertProviderServiceRepository provider,
            Service.HealthCareServices.IHealthCareWebServices healthCare,
            Service.CustomServices.IWorkTableRepository workTable,
            ILogger<DischargeInvoiceController> logger,
            Services.Contracts.ISecurityTrimmingService security,
            Service.Contracts.ISmsSender smsSender,
            IServiceEventRepository serviceEvent
            ) : base(userManager, context, insurer, doctors, provider, healthCare, security, logger, smsSender, serviceEvent)
        {
            _context = context;
            _userManager = userManager;
            _workTable = workTable;
            _logger = logger;
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index(long id)
        {
            // Route values are read with null propagation, so a missing area, action or controller
            // yields null rather than an exception.
            string areaName = ControllerContext.RouteData.Values["area"]?.ToString();
            string actionName = ControllerContext.RouteData.Values["action"]?.ToString();
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString();
            // The returned flag is not checked; the page renders whether or not the history entry
            // was written.
            bool work = await _workTable.CreateUserPageHistory("ترخیص", areaName, controllerName, actionName);
            // The view model starts with the admission id as text, and Fields 4 to 10 stay unset
            // unless a matching admission is found below.
            TableFieldsViewModel vm = new TableFieldsViewModel(areaName, controllerName, EnumExtensions.GetClassDescription(typeof(Locations)), 0, "", id.ToString(), "_Tabs", "");
            if (id != 0)
            {
                // Matching on ParentLocationID means an admission under another parent location
                // loads as null, and the page renders with an empty header.
                int plid = GetParentLocationIdFromSession();
                var model = await _context.Admissions
                .Include(i => i.Patients)
                .Include(i => i.Locations).ThenInclude(t => t.locations)
                .Include(i => i.Insurers)
                .Include(i => i.Insurers2)
                .FirstOrDefaultAsync(w => w.Id == id && w.Locations.ParentLocationID == plid);

                if (model != null)
                {
                    // Joins the primary and secondary insurer names with " / ".
                    vm.Field4 = model.Insurers.InsurerName + " / " + model.Insurers2.InsurerName;
                    vm.Field5 = model.Patients.FirstName + " " + model.Patients.LastName;
                    vm.Field6 = model.Patients.NationalCode;
                    // Takes the name of the first child in the admission location's locations
                    // collection, or null when there is none.
                    vm.Field7 = model.Locations.locations.FirstOrDefault()?.LocationName;
                    // Visit, entry and exit dates are converted to the Shamsi calendar as
                    // yyyy/MM/dd strings.
                    vm.Field8 = Common.Utilities.DateTimeExtensions.ConvertMiladiToShamsi(model.VisitDate, "yyyy/MM/dd");
                    vm.Field9 = Common.Utilities.DateTimeExtensions.ConvertMiladiToShamsi(model.DateIn, "yyyy/MM/dd");
                    vm.Field10 = Common.Utilities.DateTimeExtensions.ConvertMiladiToShamsi(model.DateOut, "yyyy/MM/dd");
                }
            }
            ViewBag.TableFieldsViewModel = vm;
            return View("IndexPublic1");
        }
        
        /// <summary>
        /// The paging and sorting arguments and the date, status, location and user filters are
        /// accepted but not applied. Each master service becomes one row whose amounts are totals
        /// over all of its active events.
        /// </summary>
        public async Task<JsonResult> GetDataInvoice(string search, string order, int offset, int limit, string sort,
            long admissionId, string startDate, string endDate, int statusType, string locationIds, string userIds)
        {
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            // An unset admission id, and later an empty result, return an empty JSON string
            // instead of the total and rows object.
            if (admissionId is 0) return Json("");
            int plid = GetParentLocationIdFromSession();
            // The search filter matches service name, display name or national code, and an empty
            // search matches every row through Id > 0. Rows are grouped on a projection of the
            // service id and names, so events that share a master service collapse into one row.
            // Example: two active events of the same service with Qty 1 and 2 and TotalAmount 100
            // and 200 become one row with Qty 3 and TotalAmount 300.
            var model = await _context.ServiceEvents
                .Include(i => i.Admission)
                .Include(l=>l.Admission.Locations)
                .Include(i => i.Admission.Insurers)
                .Include(i => i.Admission.Insurers2)
                .Where(w => w.AdmissionId == admissionId)
                .Where(w => w.Admission.Locations.ParentLocationID == plid)
                .Where(w => string.IsNullOrEmpty(search) ? w.Id > 0 : w.MasterService.ServiceName.Contains(search) || w.MasterService.DisplayServiceName.Contains(search) || w.MasterService.NationalCode.Contains(search))
                .Where(w=>w.IsActive)
                .GroupBy(s => new ServiceEventTableViewmodel
                {
                    MasterServiceId=s.MasterServiceId,
                    FullServiceName = s.MasterService != null ? (s.MasterService.ServiceName.Length > 0 ? s.MasterService.ServiceName : s.MasterService.DisplayServiceName) : "خطا در خواندن اطلاعات خدمت",
                    ServiceName = s.MasterService != null ? (s.MasterService.ServiceName.Length > 0 ? s.MasterService.ServiceName : s.MasterService.DisplayServiceName.Substring(0, 30)) : "خطا در خواندن اطلاعات خدمت",
                    NationalCode = s.MasterService != null ? s.MasterService.NationalCode : "",
                })
                .Select(s => new ServiceEventTableViewmodel
                {
                    AdmissionId = admissionId,
                    MasterServiceId = s.Key.MasterServiceId,
                    FullServiceName = s.Key.FullServiceName,
                    ServiceName = s.Key.ServiceName,
                    NationalCode = s.Key.NationalCode,
                    Qty = s.Sum(c => c.Qty),
                    TotalAmount = s.Sum(c => c.TotalAmount),
                    Amount = s.Sum(c => c.Amount),
                    Insurer1Amount = s.Sum(c => c.Insurer1Amount),
                    Insurer1TotalAmount = s.Sum(c => c.Insurer1TotalAmount),
                    Insurer1ShareAmount = s.Sum(c => c.Insurer1ShareAmount),
                    PatientAmount = s.Sum(c => c.PatientAmount),
                    Insurer2Amount = s.Sum(c => c.Insurer2Amount),
                    Insurer2TotalAmount = s.Sum(c => c.Insurer2TotalAmount),
                    Insurer2ShareAmount = s.Sum(c => c.Insurer2ShareAmount),
                    PayAmount = s.Sum(c => c.PayAmount)
                }).ToListAsync();
            // The total counts grouped rows, not individual service events.
            if (!model.Any()) return Json("");
            int total = model.Count();
            if (search != "") total = model.Count();
            // Each row's Row value is incremented once after loading.
            foreach (var item in model) item.Row++;

            return Json(new { total, rows = model });
        }

        /// <summary>
        /// Unlike GetDataInvoice, this returns one row per service event and includes inactive
        /// events, so the grid can show deactivated lines with their dental tooth data and inserter
        /// and updater names.
        /// </summary>
        public async Task<JsonResult> GetDataSubs1(string search, string order, int offset, int limit, string sort,
            long admissionId, string startDate, string endDate, int statusType, string locationIds, string userIds)
        {
            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            if (admissionId is 0) return Json("");
            int plid = GetParentLocationIdFromSession();
            // ServiceName falls back to the first 30 characters of DisplayServiceName when
            // ServiceName is empty, while FullServiceName keeps the whole display name.
            var model = _context.ServiceEvents
                .Where(w => w.AdmissionId == admissionId)
                .Include(l=>l.Admission.Locations)
                .Include(i => i.Admission)
                .Where(w => w.Admission.Locations.ParentLocationID == plid)
                .Where(w => string.IsNullOrEmpty(search) ? w.Id > 0 : w.MasterService.ServiceName.Contains(search) || w.MasterService.DisplayServiceName.Contains(search) || w.MasterService.NationalCode.Contains(search))
                .Select(s => new ServiceEventTableViewmodel
                {
                    AdmissionId= admissionId,
                    MasterServiceId=s.MasterServiceId,
                    FullServiceName = s.MasterService != null ? (s.MasterService.ServiceName.Length > 0 ? s.MasterService.ServiceName : s.MasterService.DisplayServiceName) : "خطا در خواندن اطلاعات خدمت",
                    ServiceName = s.MasterService != null ? (s.MasterService.ServiceName.Length > 0 ? s.MasterService.ServiceName : s.MasterService.DisplayServiceName.Substring(0, 30)) : "خطا در خواندن اطلاعات خدمت",
                    IsDental = s.Admission.Locations.LocationReceptionType == LocationReceptionType.Dental,
                    ToothNo=s.ToothNo,
                    DentalDirection=s.DentalDirection,
                    NationalCode = s.MasterService != null ? s.MasterService.NationalCode : "",
                    Qty = s.Qty,
                    TotalAmount = s.TotalAmount,
                    Amount = s.Amount,
                    Insurer1Amount = s.Insurer1Amount,
                    Insurer1TotalAmount = s.Insurer1TotalAmount,
                    Insurer1ShareAmount = s.Insurer1ShareAmount,
                    PatientAmount = s.PatientAmount,
                    Insurer2Amount = s.Insurer2Amount,
                    Insurer2TotalAmount = s.Insurer2TotalAmount,
                    Insurer2ShareAmount = s.Insurer2ShareAmount,
                    PayAmount = s.PayAmount,
                    IsActive = s.IsActive,
                    ServiceEventId = s.Id,
                    PersianInsertDate = DateTimeExtensions.ConvertMiladiToShamsi(s.InsertDate, "yyyy/MM/dd HH:mm"),
                    InsertBy = s.InserterUser.LastName,
                    UpdateBy = s.UpdaterUser.LastName,
                    InsertDate = s.InsertDate,
                })
                ;
            // The total is counted in the database before the rows are loaded; after loading, a
            // non-empty search takes the total from the loaded list instead.
            int total = await model.CountAsync();
            // Active events sort first, and within each group the newest insert date comes first.
            var fullModelData = await model
                .OrderByDescending(o => o.IsActive)
                .ThenByDescending(o => o.InsertDate)
                .ToListAsync();
            foreach (var item in fullModelData) item.Row++;
            if (search != "") total = fullModelData.Count();

            return Json(new { total, rows = fullModelData });
        }

        /// <summary>
        /// Loads the admission with its patient and all of its service events. It returns 404 when
        /// the id does not exist or belongs to another parent location.
        /// </summary>
        public async Task<IActionResult> RenderService(long id)
        {
            int plid = GetParentLocationIdFromSession();
            var model = await _context.Admissions.Where(w => w.Id == id)
             .Where(w => w.Locations.ParentLocationID == plid)
             .Include(i => i.Patients)
             .Include(i => i.ServiceEvents)
             .FirstOrDefaultAsync();
            if (model == null) return NotFound();
            return View(model);
        }

        /// <summary>
        /// Opens the quantity edit dialog for one event. Both Qtys and LastQtys start at the stored
        /// quantity.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> ChangeServiceEventQtys(long serviceEventId, long admissionId)
        {
            // A zero id in either argument returns the partial view with an error and an empty
            // view model, without querying the database.
            if (serviceEventId == 0 || admissionId == 0)
            {
                ModelState.AddModelError("", "داده صحیح خوانده نشد");
                return PartialView("_ChangeServiceEventQtys", new ChangeServiceQtyViewmodel());
            }

            int plid = GetParentLocationIdFromSession();
            var model = await _context.ServiceEvents.Include(i => i.Admission).Include(i => i.Admission.Patients).Include(i => i.MasterService)
                .Where(w => w.Id == serviceEventId)
                .Where(w => w.AdmissionId == admissionId)
                .Where(w => w.Admission.Locations.ParentLocationID == plid)
                .Select(s => new ChangeServiceQtyViewmodel
                {
                    AdmissionId = s.AdmissionId,
                    ServiceEventId = s.Id,
                    FullName = s.Admission.Patients.FirstName + " " + s.Admission.Patients.LastName,
                    UnknownPatientName = s.Admission.Patients.NationalCode == "0000000000" ? s.Admission.UnknownPatientName : "",
                    NationalCode = s.Admission.Patients.NationalCode,
                    Qtys = s.Qty,
                    LastQtys = s.Qty,
                    ServiceName = s.MasterService.ServiceName,
                    IsActive=s.IsActive
                })
                .FirstOrDefaultAsync();
            
            // When no event matches the ids and parent location, the partial view receives a null
            // model along with the error.
            if (model == null)
            {
                ModelState.AddModelError("", "داده صحیح خوانده نشد !");
                return PartialView("_ChangeServiceEventQtys", model);
            }

            return PartialView("_ChangeServiceEventQtys", model);
        }

        /// <summary>
        /// Saves a new quantity for one event and recalculates its amounts. All of the admission's
        /// events are loaded because the remaining insurer credit depends on the shares already
        /// taken by the others.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> ChangeServiceEventQtys(ChangeServiceQtyViewmodel vm)
        {
            if (vm.ServiceEventId == 0 || vm.AdmissionId == 0)
            {
                ModelState.AddModelError("", "داده صحیح خوانده نشد");
                return PartialView("_ChangeServiceEventQtys", vm);
            }

            int plid = GetParentLocationIdFromSession();
            var model = await _context.ServiceEvents
                .Include(i => i.Admission)
                .Where(w => w.AdmissionId == vm.AdmissionId)
                .Where(w => w.Admission.Locations.ParentLocationID == plid)
                .ToListAsync();

            if (!model.Any())
            {
                ModelState.AddModelError("", "داده صحیح خوانده نشد");
                return PartialView("_ChangeServiceEventQtys", vm);
            }

            // The event is looked up inside the admission's list, so an id that belongs to another
            // admission is rejected.
            var service = model.FirstOrDefault(w => w.Id == vm.ServiceEventId);
            if (service == null)
            {
                ModelState.AddModelError("", "داده صحیح خوانده نشد");
                return PartialView("_ChangeServiceEventQtys", vm);
            }
            // A quantity of zero, or an unchecked active flag, only deactivates the event. Its
            // quantity and amounts are saved unchanged.
            if (vm.Qtys == 0)
            {
                service.IsActive = false;
                await _context.UpdateAsync(service);
                return PartialView("_ChangeServiceEventQtys", vm);
            }
            if (!vm.IsActive)
            {
                service.IsActive = false;
                await _context.UpdateAsync(service);
                return PartialView("_ChangeServiceEventQtys", vm);
            }

            // The credit ceilings are nullable. A positive ceiling is reduced by the shares of the
            // other active events and floored at zero. A null ceiling stays null and caps nothing
            // below, because comparisons with null are false. A zero ceiling stays zero and forces
            // that insurer's share to zero.
            var maxCredit1 = service.Admission.MaxCreditInsurer1;
            var maxCredit2 = service.Admission.MaxCreditInsurer2;
            var serviceAmount = model.Where(w => w.IsActive && w.Id != service.Id).Select(s => new { s.Insurer1ShareAmount, s.Insurer2ShareAmount });
            if (serviceAmount.Any())
            {
                maxCredit1 = maxCredit1 > 0 ? maxCredit1 - serviceAmount.Sum(c => (decimal?)c.Insurer1ShareAmount) : maxCredit1;
                if (maxCredit1 < 0) maxCredit1 = 0;
                maxCredit2 = maxCredit2 > 0 ? maxCredit2 - serviceAmount.Sum(c => (decimal?)c.Insurer2ShareAmount) : maxCredit2;
                if (maxCredit2 < 0) maxCredit2 = 0;
            }

            // Worked example: Amount 100, Insurer1Amount 100, Qty 3 and Insurer1Percent 70 give a
            // total of 300, an insurer 1 total of 300 and a share of 210. If the ceiling is 1000
            // and other active shares already use 900, the share is capped at 100 and
            // PatientAmount becomes 200.
            decimal newQty = (decimal)vm.Qtys;
            service.Qty = newQty;
            decimal totalAmount = service.Amount * newQty;
            service.TotalAmount = totalAmount;

            decimal insurer1TotalAmount = (service.Insurer1Amount ?? 0) * newQty;
            // The insurer 1 share is not rounded, while the insurer 2 share below is rounded to a
            // whole number.
            decimal insurer1ShareAmount = ((service.Insurer1Amount ?? 0) * newQty) * (decimal)service.Insurer1Percent / 100;
            if (insurer1ShareAmount >= maxCredit1) insurer1ShareAmount = Convert.ToDecimal(maxCredit1);
            decimal patientAmount = insurer1TotalAmount - insurer1ShareAmount;

            // A null insurer 2 percent counts as zero, which makes the insurer 2 share zero.
            int insurer2Percent = (service.Insurer2Percent ?? 0);
            decimal insurer2TotalAmount = (service.Insurer2Amount ?? 0) * newQty;
            // Rounding uses AwayFromZero, so 12.5 becomes 13. A negative product is clamped to
            // zero first.
            decimal insurer2ShareAmount = Math.Round((insurer2TotalAmount * insurer2Percent / 100) < 0 ? 0 : insurer2TotalAmount * insurer2Percent / 100, MidpointRounding.AwayFromZero);
            decimal naKhaleshBimeh2 = (totalAmount - insurer1ShareAmount) < 0 ? 0 : totalAmount - insurer1ShareAmount;//الباقی بیمار کمتر از سقف میماند
            insurer2ShareAmount = insurer2ShareAmount >= naKhaleshBimeh2 ? naKhaleshBimeh2 : insurer2ShareAmount;//اگر سهم بیمه بالاتر از الباقی بود  سهم بیمه دوم مساوی الباقی شود
            if (insurer2ShareAmount >= maxCredit2) insurer2ShareAmount = Convert.ToDecimal(maxCredit2);
            // Continuing the example with Insurer2Amount 100, 50 percent and no ceiling: the share
            // of 150 stays under the 200 left after insurer 1, so PayAmount is 300 - (100 + 150) =
            // 50.
            decimal payAmount = (totalAmount - (insurer1ShareAmount + insurer2ShareAmount)) < 0 ? 0 : totalAmount - (insurer1ShareAmount + insurer2ShareAmount);//الباقی بیمار

            service.Insurer1TotalAmount = insurer1TotalAmount;
            service.Insurer1ShareAmount = insurer1ShareAmount;
            // PatientAmount only subtracts the insurer 1 share, while PayAmount also subtracts the
            // insurer 2 share.
            service.PatientAmount = patientAmount;
            service.Insurer2ShareAmount = insurer2ShareAmount;
            service.Insurer2TotalAmount = insurer2TotalAmount;
            service.PayAmount = payAmount;
            await _context.UpdateAsync(service);

            return PartialView("_ChangeServiceEventQtys", vm);
        }

    }
}

/*
 * Builds the filter forms for the hospital report pages and produces admission report rows from a
 * posted filter. Both form methods read the work place id (plid) from the session and stop with
 * null when it is missing. Otherwise they fill tree lists from the injected repositories and a
 * SelectList of the location's reports for the requested usage type. GetReportData turns a posted
 * AdmissionParamsViewModel into one filtered EF query over active admissions and sums the amounts
 * in SQL. It then numbers the rows and formats dates and enums in memory, and GetReportJsonData
 * serialises that same result.
 */
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using ViewModels.HIS;
using ViewModels.HIS.Reports;
using ViewModels.ReportRequiermentsViewModels;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.HisReports.Controllers
{
    /// <summary>
    /// The base of the report controllers: the choices of their filter forms, and the report rows
    /// read from the admissions when a report names no stored procedure.
    /// </summary>
    public class BaseHisReportDataController : BaseVELTEVEXController
    {
        /// <summary>
        /// Repositories that feed the form lists; _context is kept as well for the direct queries
        /// in the cashier form and in GetReportData.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly IInsurerRepository _insurer;
        private readonly IDoctorsRepository _doctors;
        private readonly IExpertProviderServiceRepository _provider;
        private readonly ILocationsRepository _locations;
        private readonly IAdmissionReasonRepository _reason;
        private readonly IJanbazOfficesRepository _janbazOffices;
        private readonly IMasterServiceGroupRepository _groups;
        private readonly IMasterServiceSubGroupRepository _subGroup;

        /// <summary>
        /// userManager and context also go to the base controller; accessor is accepted but not
        /// stored.
        /// </summary>
        public BaseHisReportDataController(IApplicationUserManager userManager, PortalDbContext context, IInsurerRepository insurer,
            IDoctorsRepository doctors, IExpertProviderServiceRepository provider, ILocationsRepository locations,
            IAdmissionReasonRepository reason, IJanbazOfficesRepository janbazOffices, IMasterServiceGroupRepository groups,
            IMasterServiceSubGroupRepository subGroup, IHttpContextAccessor accessor) : base(userManager, context)
        {
            _context = context;
            _insurer = insurer;
            _doctors = doctors;
            _provider = provider;
            _locations = locations;
            _reason = reason;
            _janbazOffices = janbazOffices;
            _groups = groups;
            _subGroup = subGroup;
        }

        /// <summary>
        /// The admission report form of the work place: the wards that admit this type of patient,
        /// its insurers, doctors, providers, reasons, veterans' offices, service groups and the
        /// reports of the usage type. Null when the user has no ward to report on.
        /// </summary>
        [NonAction]
        public async Task<AdmissionParamsViewModel> GetReportFormDataAsync(string viewName, ReportUsageType reportUsageType,
            AdmissionType admissionType, CancellationToken cancellationToken = default)
        {
            // The ward lookup runs before the zero check, so it is issued even when plid is 0. A
            // zero plid or an empty ward list each end the method with null.
            var plid = GetParentLocationIdFromSession();
            var locations = await GetPermitLocationsByAdmissionAsync(admissionType, plid);
            if (plid == 0 || !locations.Any()) return null;
            // AccountStatusType starts at None, which GetReportData reads as no account-status
            // filter. Each list is awaited in turn inside the initializer, so the repository calls
            // run one after another, never in parallel.
            return new AdmissionParamsViewModel
            {
                viewName = viewName,
                ReportUsageType = reportUsageType,
                LocationId = plid,
                AccountStatusType = AccountStatusType.None,
                LocationsList = new TreeViewmodel<int>(locations.Select(s => new TreeViewmodel<int> { id = s.Id, title = s.LocationName }).ToList()),
                InsurerList = new TreeViewmodel<int>(await _insurer.GetLocationInsurersLocationAsync(plid, InsurerType.Primary, cancellationToken)),
                InsurerList2 = new TreeViewmodel<int>(await _insurer.GetLocationInsurersLocationAsync(plid, InsurerType.Secondary, cancellationToken)),
                DoctorsList = new TreeViewmodel<int>(await _doctors.GetDoctorsByParentLocation(plid)),
                ProvidersList = new TreeViewmodel<string>(await _provider.GetProvidersByParentLocationId(plid)),
                ReasonsList = new TreeViewmodel<int>(await _reason.GetAdmissionRepositoryLocationAsync(plid)),
                JanbazOfficesList = new TreeViewmodel<int>(await _janbazOffices.GetJanbazOfficesAsync()),
                GroupCategoriesList = new TreeViewmodel<int>(await _groups.GetMasterServiceGroupCategoriesAsync()),
                SubCategoriesList = new TreeViewmodel<int>(await _subGroup.GetSubGroupCategoriesAsync()),
                ReportIds = await ReportList(plid, reportUsageType)
            };
        }

        /// <summary>
        /// The cashier and user report form of the work place: the users who admit or take
        /// payments in its wards, its doctors and the reports of the usage type. Null when the
        /// user works in no centre.
        /// </summary>
        [NonAction]
        public async Task<CashierParamsViewmodel> GetReportFormDataCashierAsync(string viewName, ReportUsageType reportUsageType,
            CancellationToken cancellationToken)
        {
            var plid = GetParentLocationIdFromSession();
            if (plid == 0) return null;
            // Ward ids cover the centre itself and its direct children only, one level down.
            // Example: centre 5 with wards 7 and 8 gives [5, 7, 8].
            var wardIds = await _context.Locations.Where(w => w.Id == plid || w.ParentLocationID == plid).Select(s => s.Id).ToListAsync(cancellationToken);
            // The ward ids and the two role names go to AdmissionUsers; the PersonId and FullName
            // of each result become the tree id and title.
            var users = await AdmissionUsers(wardIds, "Admissions", "Cashier");
            return new CashierParamsViewmodel
            {
                viewName = viewName,
                LocationId = plid,
                UsersList = new TreeViewmodel<string>(users.Select(s => new TreeViewmodel<string> { id = s.PersonId, title = s.FullName }).ToList()),
                DoctorsList = new TreeViewmodel<int>(await _doctors.GetDoctorsByParentLocation(plid)),
                ReportIds = await ReportList(plid, reportUsageType)
            };
        }

        /// <summary>
        /// A null result from GetLocationReports becomes an empty list, so the form always gets a
        /// SelectList. ReportId is the option value and FileName the shown text.
        /// </summary>
        private async Task<SelectList> ReportList(int parentLocationId, ReportUsageType reportUsageType) =>
            new(await _locations.GetLocationReports(parentLocationId, reportUsageType) ?? new List<LocationReportsViewmodel>(),
                nameof(LocationReportsViewmodel.ReportId), nameof(LocationReportsViewmodel.FileName));

        /// <summary>
        /// The admissions the filters pick, a row each with their amounts: the wards chosen (else
        /// the work place's), the visit or discharge dates, insurers, doctors, providers, reasons,
        /// veterans' offices, service groups, account status and discharge type.
        /// </summary>
        [NonAction]
        public async Task<object> GetReportData(AdmissionParamsViewModel viewmodel, CancellationToken cancellationToken)
        {
            // The query is only composed here and in the filters below. Nothing reaches the
            // database until ToListAsync, so every WhereIf becomes part of one SQL statement;
            // AsNoTracking fits because the rows are only read.
            var plid = GetParentLocationIdFromSession();
            var admissions = _context.Admissions.AsNoTracking().Where(w => w.IsActive);
            // Chosen wards replace the default scope entirely. With none chosen, an admission
            // counts when its ward's ParentLocationID equals the session work place, so an
            // admission recorded on the work place itself is not picked by the default.
            admissions = viewmodel.LocationIds?.Length > 0
                ? admissions.Where(w => viewmodel.LocationIds.Contains(w.LocationID))
                : admissions.Where(w => w.Locations.ParentLocationID == plid);
            // Shamsi form dates are converted to Gregorian before they are compared with the
            // stored dates. A missing date leaves its bound null, and a null bound is skipped by
            // its WhereIf below.
            var visitFrom = viewmodel.PersianVisitDateFrom?.ConvertShamsiToMiladi();
            // Upper bounds move one day forward and are compared with < below, so the whole last
            // chosen day is included. A visit at 18:30 on the To day falls before midnight of the
            // next day and is kept; a visit at 00:00 the day after is not.
            var visitTo = viewmodel.PersianVisitDateTo?.ConvertShamsiToMiladi()?.AddDays(1);
            var outFrom = viewmodel.PersianDateOutFrom?.ConvertShamsiToMiladi();
            var outTo = viewmodel.PersianDateOutTo?.ConvertShamsiToMiladi()?.AddDays(1);
            // WhereIf adds a predicate only when its condition holds, so a null or empty id array
            // leaves that field open. Nullable keys compare as ?? 0: an admission with no second
            // insurer matches only if 0 was chosen. Group and subcategory filters need just one
            // active service event in the set. For discharge, Discharge keeps every type except
            // Bedriden. Bedriden applies no filter at all, and any other value must match exactly.
            admissions = admissions.WhereIf(visitFrom != null, w => w.VisitDate >= visitFrom)
                .WhereIf(visitTo != null, w => w.VisitDate < visitTo)
                .WhereIf(outFrom != null, w => w.DateOut >= outFrom)
                .WhereIf(outTo != null, w => w.DateOut < outTo)
                .WhereIf(viewmodel.InsurerIds?.Length > 0, w => viewmodel.InsurerIds.Contains(w.InsurerID ?? 0))
                .WhereIf(viewmodel.InsurerIds2?.Length > 0, w => viewmodel.InsurerIds2.Contains(w.InsurerID2 ?? 0))
                .WhereIf(viewmodel.DoctorIds?.Length > 0, w => viewmodel.DoctorIds.Contains(w.DoctorID))
                .WhereIf(viewmodel.ProviderIds?.Length > 0, w => viewmodel.ProviderIds.Contains(w.ProviderID))
                .WhereIf(viewmodel.ReasonIds?.Length > 0, w => viewmodel.ReasonIds.Contains(w.AdmissionReasonID ?? 0))
                .WhereIf(viewmodel.JanbazOfficeIds?.Length > 0, w => viewmodel.JanbazOfficeIds.Contains(w.AdmissionInformations.JanbazOfficeId ?? 0))
                .WhereIf(viewmodel.GroupIds?.Length > 0, w => w.ServiceEvents.Any(a => a.IsActive && viewmodel.GroupIds.Contains(a.MasterService.GroupCategoryId)))
                .WhereIf(viewmodel.SubCategoryIds?.Length > 0, w => w.ServiceEvents.Any(a => a.IsActive && viewmodel.SubCategoryIds.Contains(a.MasterService.SubCategoryId)))
                .WhereIf(viewmodel.AccountStatusType != AccountStatusType.None, w => w.AccountStatusType == viewmodel.AccountStatusType)
                .WhereIf(viewmodel.DischargeType == DischargeType.Discharge, w => w.DischargeType != DischargeType.Bedriden)
                .WhereIf(viewmodel.DischargeType != DischargeType.Discharge && viewmodel.DischargeType != DischargeType.Bedriden,
                    w => w.DischargeType == viewmodel.DischargeType);
            // Rows are ordered by visit date before projecting, so the Row numbers below follow
            // visit order. The amount sums run in SQL over active service events only. TotalAmount
            // and PayAmount are cast to decimal? so an empty sum comes back as null, which ?? 0
            // turns into 0. The two share-amount sums need no cast because they are already
            // nullable.
            var rows = await admissions.OrderBy(o => o.VisitDate).Select(s => new
            {
                AdmissionId = s.Id,
                FullName = s.Patients.LastName + " " + s.Patients.FirstName,
                s.Patients.NationalCode,
                s.Locations.LocationName,
                DoctorName = s.Doctors.FirstName + " " + s.Doctors.LastName,
                InsurerName1 = s.Insurers.InsurerName,
                InsurerName2 = s.Insurers2.InsurerName,
                s.InsuranceNo,
                s.VisitDate,
                s.DateOut,
                s.DischargeType,
                s.AccountStatusType,
                ReasonName = s.AdmissionReason.ReasonName,
                TotalAmount = s.ServiceEvents.Where(w => w.IsActive).Sum(c => (decimal?)c.TotalAmount) ?? 0,
                Insurer1ShareAmount = s.ServiceEvents.Where(w => w.IsActive).Sum(c => c.Insurer1ShareAmount) ?? 0,
                Insurer2ShareAmount = s.ServiceEvents.Where(w => w.IsActive).Sum(c => c.Insurer2ShareAmount) ?? 0,
                PayAmount = s.ServiceEvents.Where(w => w.IsActive).Sum(c => (decimal?)c.PayAmount) ?? 0
            }).ToListAsync(cancellationToken);
            // This runs in memory on the fetched list. Row is the zero-based Select index plus
            // one, so the first row is 1. Dates become Shamsi text and enums become display names
            // here, after the query, not inside it.
            return rows.Select((s, i) => new
            {
                Row = i + 1,
                s.AdmissionId,
                s.FullName,
                s.NationalCode,
                s.LocationName,
                s.DoctorName,
                s.InsurerName1,
                s.InsurerName2,
                s.InsuranceNo,
                PersianVisitDate = s.VisitDate.ConvertMiladiToShamsi(),
                PersianDateOut = s.DateOut.ConvertMiladiToShamsi(),
                DischargeType = s.DischargeType.GetEnumDisplayName(),
                AccountStatusType = s.AccountStatusType.GetEnumDisplayName(),
                s.ReasonName,
                s.TotalAmount,
                s.Insurer1ShareAmount,
                s.Insurer2ShareAmount,
                s.PayAmount
            }).ToList();
        }

        /// <summary>
        /// The rows of GetReportData as the JSON text the report viewer reads.
        /// </summary>
        [NonAction]
        public async Task<string> GetReportJsonData(AdmissionParamsViewModel viewmodel, CancellationToken cancellationToken) =>
            StringExtensions.JsonUtf8(await GetReportData(viewmodel, cancellationToken));
    }
}

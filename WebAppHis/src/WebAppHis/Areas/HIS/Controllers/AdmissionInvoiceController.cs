using System;
using System.Collections.Generic;
using System.ComponentModel;
using SqlParameter = Microsoft.Data.Sqlite.SqliteParameter;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Utilities;
using Data;
using Entities.BaseEntities;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.EntityFrameworkCore;
using Service;
using Service.Contracts;
using Service.CustomServices;
using Service.HisRepository.Interfaces;
using ViewModels.HIS;
using WebAppHis.Areas.HIS.Models;
using WebAppHis.Areas.VELTEVEX.Controllers;
using AdmissionInvoiceViewmodel = ViewModels.HIS.AdmissionInvoiceViewmodel;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|صورتحساب")]
    public partial class AdmissionInvoiceController : BaseVELTEVEXController
    {
        private readonly PortalDbContext _context;
        private readonly IInsurerRepository _insurer;
        private readonly IWorkTableRepository _workTable;
        private readonly IDoctorsRepository _doctors;

        public AdmissionInvoiceController(IApplicationUserManager userManager,
            PortalDbContext Context,
            IInsurerRepository insurer,
            IWorkTableRepository workTable,
            IDoctorsRepository doctors)
            : base(userManager, Context)
        {
            _context = Context;
            _insurer = insurer;
            _workTable = workTable;
            _doctors = doctors;
            _workTable.CheckArgumentIsNull(nameof(_workTable));
        }

        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> Index()
        {
            return View();
        }

        public async Task<JsonResult> GetData(string search, string order,
            int offset, int limit, string sort, bool searchByAdmitDate,
            string startDate, string endDate, int statusType,
            string insurer1Ids, string locationIds,
            bool searchByDischargeDate, string dischargeFrom, string dischargeTo, int admissionType,
            string userIds, int admissionActivity)
        {
            var plid = GetParentLocationIdFromSession();
            DateTime admitFromDate = new DateTime(),
                     admitToDate = new DateTime(),
                     dischargeFromDate = new DateTime(),
                     dischargeToDate = new DateTime();

            var paramDate = DateCoordinatorForReport.FromDateToDateForPersianDate(
                DateCoordinatorForReport.ReportPeriodTypes.FromMonthStartToDateNow);

            if (string.IsNullOrWhiteSpace(startDate))
            {
                admitFromDate = paramDate["FromDate"]?.ConvertShamsiToMiladi() ?? DateTime.Today;
                if (string.IsNullOrWhiteSpace(endDate))
                {
                    admitToDate = paramDate["ToDate"]?.ConvertShamsiToMiladi()?.AddHours(23).AddMinutes(59).AddSeconds(59) ?? DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                else
                {
                    admitToDate = endDate.ConvertShamsiToMiladi()?.AddHours(23).AddMinutes(59).AddSeconds(59) ??
                                  DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
                }
            }
            else
            {
                admitFromDate = startDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                admitToDate = endDate.ConvertShamsiToMiladi()?.AddHours(23).AddMinutes(59).AddSeconds(59) ??
                              DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
            }

            if (string.IsNullOrWhiteSpace(dischargeFrom))
            {
                dischargeFromDate = paramDate["FromDate"]?.ConvertShamsiToMiladi() ?? DateTime.Today;
                if (string.IsNullOrWhiteSpace(dischargeTo))
                {
                    dischargeToDate = paramDate["ToDate"]?.ConvertShamsiToMiladi()?.AddHours(23).AddMinutes(59).AddSeconds(59) ?? DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                else
                {
                    dischargeToDate = dischargeTo.ConvertShamsiToMiladi()?.AddHours(23).AddMinutes(59).AddSeconds(59) ??
                                      DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
                }
            }
            else
            {
                dischargeFromDate = dischargeFrom.ConvertShamsiToMiladi() ?? DateTime.Today;
                dischargeToDate = dischargeTo.ConvertShamsiToMiladi()?.AddHours(23).AddMinutes(59).AddSeconds(59) ??
                                  DateTime.Today.AddHours(23).AddMinutes(59).AddSeconds(59);
            }

            IQueryable<Admission> model =
                _context.Admissions
                    .Where(w => w.Locations.ParentLocationID == plid)
                    .Include(l => l.Locations)
                    .Where(w => statusType != 5
                        ? w.AccountStatusType == (AccountStatusType)statusType
                        : w.AccountStatusType < AccountStatusType.None)
                    .Where(w => w.AdmissionType == (AdmissionType)admissionType);

            if ((searchByAdmitDate & searchByDischargeDate))
            {
                model = model.Where(w => w.VisitDate >= admitFromDate);
                model = model.Where(w => w.VisitDate <= admitToDate);
                model = model.Where(w => w.DateOut >= dischargeFromDate);
                model = model.Where(w => w.DateOut <= dischargeToDate);
            }
            else if (searchByAdmitDate)
            {
                model = model.Where(w => w.VisitDate >= admitFromDate);
                model = model.Where(w => w.VisitDate <= admitToDate);
            }
            else if (searchByDischargeDate)
            {
                model = model.Where(w => w.DateOut >= dischargeFromDate);
                model = model.Where(w => w.DateOut <= dischargeToDate);
            }
            else
            {
                model = model.Where(w => w.VisitDate >= admitFromDate);
                model = model.Where(w => w.VisitDate <= admitToDate);
            }

            
            var ins1 = new List<int>();

            if (!String.IsNullOrEmpty(insurer1Ids))
            {
                foreach (var item in insurer1Ids.Split(','))
                {
                    if (item != "0") ins1.Add(int.Parse(item));
                }

                if (ins1.Count > 0) model = model.Where(w => ins1.Contains(w.InsurerID??0));

            }

            var locIds = new List<int>();

            if (!String.IsNullOrEmpty(locationIds))
            {
                foreach (var item in locationIds.Split(','))
                {
                    if (item != "0") locIds.Add(int.Parse(item));
                }

                if (locIds.Count > 0) model = model.Where(w => locIds.Contains(w.LocationID));

            }

            var usersIds = new List<string>();

            if (!String.IsNullOrEmpty(userIds))
            {
                foreach (var item in userIds.Split(','))
                {
                    usersIds.Add(item);
                }

                model = model.Where(w => usersIds.Contains(w.InsertedBy));

            }

            if (admissionActivity != 2)
                model = model.Where(w => w.IsActive == Convert.ToBoolean(admissionActivity));

            if (admissionType != 0)
                model = model.Where(w => w.AdmissionType == (AdmissionType)admissionType);

            var total = await model.AsNoTracking().CountAsync();

            search = string.IsNullOrWhiteSpace(search) ? "" : search.CleanString();
            if (search != "") total = await model.AsNoTracking().CountAsync(w => w.Patients.LastName.Contains(search) || w.Patients.FirstName.Contains(search) || w.Patients.NationalCode.Contains(search) || w.Id.ToString() == search);

            if (limit == 0) limit = total;

            List<AdmissionInvoiceViewmodel> data;

            if (sort == "نام")
            {
                if (order == "asc")
                    data = await GetPaginateData(offset, limit,
                        "Patients.LastName , Patients.FirstName ", search, admitFromDate, admitToDate, statusType, ins1, locIds,
                        admissionType,
                        searchByAdmitDate, searchByDischargeDate, dischargeFromDate, dischargeToDate, usersIds, admissionActivity);
                else
                    data = await GetPaginateData(offset, limit,
                        "Patients.LastName Desc, Patients.FirstName  ", search, admitFromDate, admitToDate, statusType, ins1, locIds,
                        admissionType,
                        searchByAdmitDate, searchByDischargeDate, dischargeFromDate, dischargeToDate, usersIds, admissionActivity);
            }
            else if (sort == "پزشک")
            {
                if (order == "asc")
                    data = await GetPaginateData(offset, limit,
                        "Doctors.LastName ", search, admitFromDate, admitToDate, statusType, ins1, locIds, admissionType,
                        searchByAdmitDate, searchByDischargeDate, dischargeFromDate, dischargeToDate, usersIds, admissionActivity);
                else
                    data = await GetPaginateData(offset, limit,
                        "Doctors.LastName desc", search, admitFromDate, admitToDate, statusType, ins1, locIds, admissionType,
                        searchByAdmitDate, searchByDischargeDate, dischargeFromDate, dischargeToDate, usersIds, admissionActivity);

            }
            else if (sort == "پایه")
            {
                if (order == "asc")
                    data = await GetPaginateData(offset, limit,
                        "Insurers.InsurerName ", search, admitFromDate, admitToDate, statusType, ins1, locIds, admissionType,
                        searchByAdmitDate, searchByDischargeDate, dischargeFromDate, dischargeToDate, usersIds, admissionActivity);
                else
                    data = await GetPaginateData(offset, limit,
                        "Insurers.InsurerName desc", search, admitFromDate, admitToDate, statusType, ins1, locIds, admissionType,
                        searchByAdmitDate, searchByDischargeDate, dischargeFromDate, dischargeToDate, usersIds, admissionActivity);
            }
            else if (sort == "مکمل")
            {
                if (order == "asc")
                    data = await GetPaginateData(offset, limit,
                        "Insurers2.InsurerName ", search, admitFromDate, admitToDate, statusType, ins1, locIds, admissionType,
                        searchByAdmitDate, searchByDischargeDate, dischargeFromDate, dischargeToDate, usersIds, admissionActivity);
                else
                    data = await GetPaginateData(offset, limit,
                        "Insurers2.InsurerName desc", search, admitFromDate, admitToDate, statusType, ins1, locIds, admissionType,
                        searchByAdmitDate, searchByDischargeDate, dischargeFromDate, dischargeToDate, usersIds, admissionActivity);
            }
            else if (sort == "نسخه")
            {
                if (order == "asc")
                    data = await GetPaginateData(offset, limit,
                        "VisitDate ", search, admitFromDate, admitToDate, statusType, ins1, locIds, admissionType,
                        searchByAdmitDate, searchByDischargeDate, dischargeFromDate, dischargeToDate, usersIds, admissionActivity);
                else
                    data = await GetPaginateData(offset, limit,
                        "VisitDate desc", search, admitFromDate, admitToDate, statusType, ins1, locIds, admissionType,
                        searchByAdmitDate, searchByDischargeDate, dischargeFromDate, dischargeToDate, usersIds, admissionActivity);
            }
            else
                data = await GetPaginateData(offset, limit,
                    "VisitDate desc", search, admitFromDate, admitToDate, statusType, ins1, locIds, admissionType,
                    searchByAdmitDate, searchByDischargeDate, dischargeFromDate, dischargeToDate, usersIds, admissionActivity);

            var myobj = new { total, rows = data };
            return Json(myobj);
        }

        public async Task<List<AdmissionInvoiceViewmodel>> GetPaginateData(
            int offset,
            int limit,
            string orderBy,
            string searchText,
            DateTime admitFromDate,
            DateTime admitToDate,
            int? accountStatusType,
            List<int> insurerIds,
            List<int> locationIds,
            int admissionType,
            bool searchByAdmitDate,
            bool searchByDischargeDate,
            DateTime dischargeFromDate,
            DateTime dischargeToDate,
            List<string> userIds,
            int admissionActivity)
        {
            var insIds = insurerIds.Count <= 0 ? "0" : string.Join(',', insurerIds);
            var locIds = locationIds.Count <= 0 ? "0" : string.Join(',', locationIds);
            var userIdsString = userIds.Count <= 0 ? "0" : string.Join(',', userIds);
            using var context = _context;
            var conn = context.Database.GetDbConnection();
            await using var command = conn.CreateCommand();
            command.Parameters.Add(new SqlParameter("nolock", "(nolock)"));
            command.Parameters.Add(new SqlParameter("offset", offset));
            command.Parameters.Add(new SqlParameter("limit", limit));
            command.Parameters.Add(new SqlParameter("searchText", searchText));
            command.Parameters.Add(new SqlParameter("orderCol", orderBy));
            command.Parameters.Add(new SqlParameter("admitFromDate", admitFromDate));
            command.Parameters.Add(new SqlParameter("admitToDate", admitToDate));
            command.Parameters.Add(new SqlParameter("statusType", accountStatusType));
            command.Parameters.Add(new SqlParameter("admissionType", admissionType));
            command.Parameters.Add(new SqlParameter("searchByAdmitDate", searchByAdmitDate));
            command.Parameters.Add(new SqlParameter("searchByDischargeDate", searchByDischargeDate));
            command.Parameters.Add(new SqlParameter("dischargeFromDate", dischargeFromDate));
            command.Parameters.Add(new SqlParameter("dischargeToDate", dischargeToDate));
            command.Parameters.Add(new SqlParameter("insurerIds", insIds));
            command.Parameters.Add(new SqlParameter("locationIds", locIds));
            command.Parameters.Add(new SqlParameter("userIds", userIdsString));
            command.Parameters.Add(new SqlParameter("admissionActivity", admissionActivity));
            command.Parameters.Add(new SqlParameter("plid", GetParentLocationIdFromSession()));
            command.CommandTimeout = 180;
            command.CommandText = GetQueryForReceiptListWithClosedAdmission();

            conn.OpenWithRetry();

            var model = new List<AdmissionInvoiceViewmodel>();

            await using var result = await command.ExecuteReaderAsync();
            while (await result.ReadAsync())
            {
                model.Add(new AdmissionInvoiceViewmodel(Convert.ToInt64(result[0]),
                    Convert.ToInt32(result[1]),
                    result[2].ToString(),
                    result[3].ToString(),
                    result[4].ToString(),
                    DateTimeExtensions.ConvertMiladiToShamsi(Convert.ToDateTime(result[5]), "yyyy/MM/dd HH:mm"),
                    (AccountStatusType)Enum.Parse(typeof(AccountStatusType), result[6].ToString()),
                    Convert.ToInt64(result[7]), result[8].ToString(), result[9].ToString(), result[10].ToString(),
                    Convert.ToInt32(result[11]), result[12].ToString(), result[13].ToString(),
                    Convert.ToBoolean(result[14]),
                    (PaymentType)Enum.Parse(typeof(PaymentType), result[15].ToString()),
                    Convert.ToInt64(result[16]),
                    Convert.ToInt64(result[17]), false, (AdmissionType)Convert.ToInt32(result[18]),
                    DateTimeExtensions.ConvertMiladiToShamsi(result.IsDBNull(19) ? (DateTime?)null : Convert.ToDateTime(result[19]), "yyyy/MM/dd HH:mm"),
                    Convert.ToInt64(result[20]), Convert.ToBoolean(result[21])))
                    ;
            }

            return model;
        }

        /// <summary>
        /// The page of admissions GetPaginateData reads, with its filters, for SQLite: one row per
        /// admission of the work place (@plid) with the 22 columns in the order the reader takes
        /// them: id, patient id, patient name, national code, doctor, visit date, account status,
        /// total of the active services, primary and secondary insurer, first provider, ward,
        /// second provider, unknown patient's name, active, payment type of the last payment, sum
        /// payable, sum paid, admission type, discharge date, sum of discounts, complete. The
        /// filters mirror GetData's count; @orderCol is one of GetData's sort texts.
        /// </summary>
        private static string GetQueryForReceiptListWithClosedAdmission()
        {
            return """
                SELECT a.Id, a.PatientID, Patients.LastName || ' - ' || Patients.FirstName, Patients.NationalCode,
                       IFNULL(Doctors.FirstName, '') || ' ' || IFNULL(Doctors.LastName, ''), a.VisitDate, a.AccountStatusType,
                       CAST(IFNULL((SELECT SUM(se.TotalAmount) FROM ServiceEvent AS se WHERE se.AdmissionId = a.Id AND se.IsActive = 1), 0) AS INTEGER),
                       Insurers.InsurerName, Insurers2.InsurerName, Provider1.LastName, a.LocationID, Provider2.LastName,
                       a.UnknownPatientName, a.IsActive,
                       IFNULL((SELECT c.PaymentType FROM BillingAccount AS ba INNER JOIN Cash AS c ON ba.CashId = c.Id
                               WHERE ba.AdmissionId = a.Id AND ba.IsActive = 1 ORDER BY ba.Id DESC LIMIT 1), 0),
                       CAST(IFNULL((SELECT SUM(se.PayAmount) FROM ServiceEvent AS se WHERE se.AdmissionId = a.Id AND se.IsActive = 1), 0) AS INTEGER),
                       CAST(IFNULL((SELECT SUM(ba.Amount) FROM BillingAccount AS ba WHERE ba.AdmissionId = a.Id AND ba.IsActive = 1 AND ba.CashOperationType = 0), 0) AS INTEGER),
                       a.AdmissionType, a.DateOut,
                       CAST(IFNULL((SELECT SUM(ba.Amount) FROM BillingAccount AS ba WHERE ba.AdmissionId = a.Id AND ba.IsActive = 1 AND ba.CashOperationType = 2), 0) AS INTEGER),
                       IFNULL(a.IsComplete, 0)
                FROM Admission AS a
                INNER JOIN Locations AS l ON l.Id = a.LocationID
                INNER JOIN Patient AS Patients ON Patients.Id = a.PatientID
                LEFT JOIN Doctors ON Doctors.Id = a.DoctorID
                LEFT JOIN Insurer AS Insurers ON Insurers.Id = a.InsurerID
                LEFT JOIN Insurer AS Insurers2 ON Insurers2.Id = a.InsurerID2
                LEFT JOIN AppUsers AS Provider1 ON Provider1.Id = a.ProviderID
                LEFT JOIN AppUsers AS Provider2 ON Provider2.Id = a.ProviderID2
                WHERE l.ParentLocationID = @plid
                  AND a.AdmissionType = @admissionType
                  AND CASE WHEN @statusType = 5 THEN a.AccountStatusType < 5 ELSE a.AccountStatusType = @statusType END
                  AND (@searchText = '' OR Patients.LastName LIKE '%' || @searchText || '%' OR Patients.FirstName LIKE '%' || @searchText || '%'
                       OR Patients.NationalCode LIKE '%' || @searchText || '%' OR CAST(a.Id AS TEXT) = @searchText)
                  AND (@searchByDischargeDate = 1 AND @searchByAdmitDate = 0 OR a.VisitDate >= @admitFromDate AND a.VisitDate <= @admitToDate)
                  AND (@searchByDischargeDate = 0 OR a.DateOut >= @dischargeFromDate AND a.DateOut <= @dischargeToDate)
                  AND (@insurerIds = '0' OR ',' || @insurerIds || ',' LIKE '%,' || IFNULL(a.InsurerID, 0) || ',%')
                  AND (@locationIds = '0' OR ',' || @locationIds || ',' LIKE '%,' || a.LocationID || ',%')
                  AND (@userIds = '0' OR ',' || @userIds || ',' LIKE '%,' || a.InsertedBy || ',%')
                  AND (@admissionActivity = 2 OR a.IsActive = (@admissionActivity <> 0))
                ORDER BY
                  CASE WHEN @orderCol LIKE '%desc%' THEN NULL
                       WHEN @orderCol LIKE 'Patients.%' THEN Patients.LastName WHEN @orderCol LIKE 'Doctors.%' THEN Doctors.LastName
                       WHEN @orderCol LIKE 'Insurers.%' THEN Insurers.InsurerName WHEN @orderCol LIKE 'Insurers2.%' THEN Insurers2.InsurerName
                       ELSE a.VisitDate END,
                  CASE WHEN @orderCol NOT LIKE '%desc%' THEN NULL
                       WHEN @orderCol LIKE 'Patients.%' THEN Patients.LastName WHEN @orderCol LIKE 'Doctors.%' THEN Doctors.LastName
                       WHEN @orderCol LIKE 'Insurers.%' THEN Insurers.InsurerName WHEN @orderCol LIKE 'Insurers2.%' THEN Insurers2.InsurerName
                       ELSE a.VisitDate END DESC,
                  Patients.FirstName
                LIMIT @limit OFFSET @offset
                """;
        }

        [HttpGet]
        [DisplayName("صدور صورتحساب")]
        [Authorize(Policy = "DynamicPermission")]
        public IActionResult CreateInvoiceByAdmissionId(long id)
        {
            return PartialView("_CreateInvoiceByAdmissionId", new AdmissionAbstractviewmodel { AdmissionId = id });
        }
        
        [HttpPost]
        [AjaxOnly]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> CreateInvoiceByAdmissionId(AdmissionAbstractviewmodel viewmodel)
        {
            if (viewmodel.AdmissionId == 0 || string.IsNullOrEmpty(viewmodel.NationalCode))
            {
                ModelState.AddModelError("", "خطا در خواندن داده های مراجعه");
            }

            if (ModelState.IsValid)
            {
                var model = await _context.Admissions.FindAsync(viewmodel.AdmissionId);

                if (model == null)
                {
                    ModelState.AddModelError("", "خطا در خواندن داده های مراجعه");
                }
            }
            return PartialView("_CreateInvoiceByAdmissionId", viewmodel);
        }

        [HttpGet]
        public async Task<string> GetAdmissionData(int id)
        {
            var plid = GetParentLocationIdFromSession();
            var model = await _context.Admissions.Where(w => w.Id == id)
                .Where(w => w.Locations.ParentLocationID == plid)
                .Include(i => i.Patients)
                .Select(s => new AdmissionData
                {
                    PatientId = s.PatientID,
                    FullName = s.Patients.LastName + " - " + s.Patients.FirstName,
                    AdmissionId = s.Id,
                    NationalCode = s.Patients.NationalCode,
                    UnknownPatientName = s.UnknownPatientName,
                    PersianDateIn = s.DateIn.ConvertMiladiToShamsi("yyyy/MM/dd"),
                    PersianDateOut = s.DateOut.ConvertMiladiToShamsi("yyyy/MM/dd"),
                    PersianVisitDate = s.VisitDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                }).FirstOrDefaultAsync();

            if (model == null) return JsonSerializer.Serialize("");
            return JsonSerializer.Serialize(model);
        }

#if REPEATED_MEMBER
        [HttpGet]
        [DisplayName("بازکردن حساب همه بیماران")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> OpenMultipleAdmissionsAccountStatus()
        {
            var vm = new CloseMultipleAdmissionAccountStatusViewmodel();
            return PartialView("_OpenMultipleAdmissionsAccountStatus", vm);
        }
#endif
        
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> OpenMultipleAdmissionsAccountStatus(
            CloseMultipleAdmissionAccountStatusViewmodel vm,CancellationToken cancellationToken)
        {
            if (vm.LocationId == 0)
            {
                ModelState.AddModelError("", "حداقل یک قسمت انتخاب نمایید");
                return PartialView("_OpenMultipleAdmissionsAccountStatus",vm);
            }
            vm.AccountStatusType = AccountStatusType.Open;
            if (ModelState.IsValid)
            {
                await RunQueryOpenOrCloseMultipleAdmissionStatus( vm,cancellationToken);
                return PartialView("_OpenMultipleAdmissionsAccountStatus",vm);
            }
            return PartialView("_OpenMultipleAdmissionsAccountStatus",vm);
        }
#if REPEATED_MEMBER
        [HttpGet]
        [DisplayName("بستن حساب همه بیماران")]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> CloseMultipleAdmissionsAccountStatus(
            CancellationToken cancellationToken)
        {
            var vm = new CloseMultipleAdmissionAccountStatusViewmodel();
            return PartialView("_CloseMultipleAdmissionsAccountStatus", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        [Authorize(Policy = "DynamicPermission")]
        public async Task<IActionResult> CloseMultipleAdmissionsAccountStatus(
            CloseMultipleAdmissionAccountStatusViewmodel vm,
            CancellationToken cancellationToken)
        {
            if (vm.LocationId == 0)
            {
                ModelState.AddModelError("", "حداقل یک قسمت انتخاب نمایید");
                return PartialView("_CloseMultipleAdmissionsAccountStatus",vm);
            }
            
            vm.AccountStatusType = AccountStatusType.FirstPaymentCompleted;
            if (ModelState.IsValid)
            {
                await RunQueryOpenOrCloseMultipleAdmissionStatus( vm,cancellationToken);
                return PartialView("_CloseMultipleAdmissionsAccountStatus",vm);
            }
            return PartialView("_CloseMultipleAdmissionsAccountStatus",vm);
        }
#endif
        
#if LEGACY_MODEL
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public async Task<IActionResult> CloseMultipleAdmissionsAccountStatus_old(
            CloseMultipleAdmissionAccountStatusViewmodel vm,
            CancellationToken cancellationToken)
        {
            var allResult = await _context.AsyncEnumerable(s => s.ReceptionTypes.Where(w => w.IsActive)
                .Select(l => new ReceptionTypeEnViewmodel
                {
                    ReceptionTypeEn = l.ReceptionTypeEn.ToString()
                }));
            var saveResult = 0;

            if (vm.LocationId == 0)
            {
                ModelState.AddModelError("", "حداقل یک بخش انتخاب نمایید");
            }
            if (vm.LocationId == 0)
            {
                var saveCount = 0;
                var count = allResult.Count();

                foreach (var item in allResult)
                {
                    vm.LocationId = int.Parse(TempData["MLID"].ToString());
                    var admitFromDateByte = vm.AdmitFromDate ?? vm.AdmitFromDate.ConvertShamsiToMiladi();
                    var admitToDateByte = vm.AdmitToDate ?? vm.AdmitToDate.ConvertShamsiToMiladi();

                    vm.AdmitFromDate = admitFromDateByte;
                    vm.AdmitToDate = admitToDateByte;

                    if (!cancellationToken.IsCancellationRequested)
                    {
                        saveResult = await RunQuery(PersianDateToInt(vm.AdmitFromDate),
                            PersianDateToInt(vm.AdmitToDate),
                            vm.LocationId,
                            (int)vm.AccountStatusType, item.ReceptionTypeEn);
                        if (saveResult != 0)
                        {
                            saveCount++;
                        }
                    }

                    if (saveCount == count)
                    {
                        TempData["ResultMessage"] = "عملیّات با موفّقیّت به پایان رسید";
                    }
                    else
                    {
                        ModelState.AddModelError("", $"عملیّات با خطا مواجه شد! تعداد مراجعه نتوانسته پردازش شود : ({saveCount})");
                    }
                }
            }

            if (vm.LocationId > 0)
            {
                var admitFromDateByte = vm.AdmitFromDate ?? vm.AdmitFromDate.ConvertShamsiToMiladi();
                var admitToDateByte = vm.AdmitToDate ?? vm.AdmitToDate.ConvertShamsiToMiladi();

                vm.AdmitFromDate = admitFromDateByte;
                vm.AdmitToDate = admitToDateByte;

                saveResult = await RunQuery(PersianDateToInt(vm.AdmitFromDate),
                    PersianDateToInt(vm.AdmitToDate),
                    vm.LocationId,
                    (int)vm.AccountStatusType, "");

                if (saveResult != 0)
                    TempData["ResultMessage"] = $"عملیّات با موفّقیّت به پایان رسید! تعداد مراجعه پردازش شده : ({saveResult})";
                else
                    ModelState.AddModelError("", "عملیّات با خطا مواجه شد!");
            }

            return RedirectToAction("Index", "AdmissionInvoice", new { area = "HIS" });
        }
#endif

        
        
        public async Task<IActionResult> ChangeDischargeDate(long id)
        {
            var vm = new AdmissionDischargeViewmodel();

            if (id == 0)
            {
                ModelState.AddModelError("", "بیمار را انتخاب نمایید");
                vm = new AdmissionDischargeViewmodel();
                return PartialView("_Discharge", vm);
            }

            var plid = GetParentLocationIdFromSession();
            var model = await _context.Admissions
                .Where(w => w.Locations.ParentLocationID == plid)
                .Include(i => i.Patients).FirstOrDefaultAsync(f => f.Id == id);
            if (model == null)
            {
                ModelState.AddModelError("", "اطلاعات مراجعه صحیح نمیباشد");
                vm = new AdmissionDischargeViewmodel();
                return PartialView("_Discharge", vm);
            }

            if (!model.IsActive)
            {
                ModelState.AddModelError("", "مراجعه بیمار لغو شده است");
                return PartialView("_Discharge", new AdmissionDischargeViewmodel(id));
            }
            
            if (model.AdmissionType != AdmissionType.Inpatient &&
                model.AdmissionType != AdmissionType.Emergency &&
                model.AdmissionType != AdmissionType.Emergency)
            {
                ModelState.AddModelError("", "بیمار بستری یا تحت نظر اورژانس نیست. ترخیص قابل انجام نیست");
                return PartialView("_Discharge", new AdmissionDischargeViewmodel(id));
            }
            
            vm = new AdmissionDischargeViewmodel()
            {
                LocationId = model.LocationID,
                DischargeDate = DateTimeExtensions.ConvertMiladiToShamsi(model.DateOut,"yyyy/MM/dd HH:mm"),
                DischargeType = model!.DischargeType,
                FullName = model.Patients!.LastName + " - " + model.Patients.FirstName,
                NationalCode = model.Patients.NationalCode,
                PatientID = model.PatientID,
                Id = model.Id,
                UnknownPatientName = model.UnknownPatientName
            };
            return PartialView("_Discharge",vm);
        }
    }
}

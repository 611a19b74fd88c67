/*
 * Builds one page of admission invoice rows for a grid. It filters the admissions under the
 * session's parent location by type, account status, search text, insurers, locations, inserting
 * users, activity and optional admit or discharge date ranges. It then sorts by a caller-supplied
 * string, pages, and projects each admission into a view model whose money fields are summed from
 * active service events and billing entries. The sort string must first pass IsMemberOrdering
 * before the dynamic OrderBy parses it.
 */
using System.ComponentModel;
using System.Linq;
using System.Linq.Dynamic.Core;
using AutoMapper;
using Common;
using Common.Utilities;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Service;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.FileProviders;
using ViewModels.HIS;
using ViewModels.HIS.Reports;
using WebAppHis.Areas.VELTEVEX.Controllers;

namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionInvoiceController : BaseVELTEVEXController
{
    #region List

    public async Task<List<AdmissionInvoiceViewmodel>> GetInvoiceAdmissionList(int limit, int offset, string orderBy,
        int admissionType, int? accountStatusType, string searchText,
        List<int> insurerIds, List<int> locationIds, List<string> userIds, int admissionActivity,
        bool searchByAdmitDate, DateTime admitFromDate, DateTime admitToDate,
        bool searchByDischargeDate, DateTime dischargeFromDate, DateTime dischargeToDate)
    {
        // Every query below is limited to locations whose parent matches this session value.
        var plid = GetParentLocationIdFromSession();
        var result = _context.Admissions
            .AsNoTracking()
            .Where(w => w.Locations.ParentLocationID == plid)
            .Where(w => (int)w.AdmissionType == admissionType)
            .Where(w => accountStatusType != 5
                ? (int)w.AccountStatusType == accountStatusType
                : (int)w.AccountStatusType < 5)
            .Where(w => w.Patients.LastName.Contains(searchText)
                        || w.Patients.FirstName.Contains(searchText)
                        || w.Patients.NationalCode.Contains(searchText)
                        || w.Id.ToString() == searchText)
            .Include(i => i.Locations)
            .Include(i => i.Patients)
            .Include(i => i.ServiceEvents)
            .Include(i => i.Provider)
            .Include(i => i.Provider2)
            .Include(i => i.BillingAccounts)
            .ThenInclude(i => i.Cash)
            .Where(w => insurerIds.Any()
                ? insurerIds.Contains(w.InsurerID ?? 0) || insurerIds.Contains(w.InsurerID2 ?? 0)
                : w.InsurerID != null)
            .Where(w => locationIds.Any() ? locationIds.Contains(w.LocationID) : w.LocationID != 0)
            .Where(w => userIds.Any() ? userIds.Contains(w.InsertedBy) : w.Id != 0)
            .Where(w => admissionActivity == 0 || admissionActivity == 1
                ? w.IsActive == Convert.ToBoolean(admissionActivity)
                : w.Id != 0); // admission Active

        // When both flags are set, an admission must fall inside both ranges. Bounds are inclusive
        // DateTime compares, so a to-date at midnight drops later times on that day.
        if (searchByAdmitDate && searchByDischargeDate)
        {
            result = result.Where(w => w.VisitDate >= admitFromDate);
            result = result.Where(w => w.VisitDate <= admitToDate);
            result = result.Where(w => w.DateOut >= dischargeFromDate);
            result = result.Where(w => w.DateOut <= dischargeToDate);
        }
        else if (searchByAdmitDate)
        {
            result = result.Where(w => w.VisitDate >= admitFromDate);
            result = result.Where(w => w.VisitDate <= admitToDate);
        }
        else if (searchByDischargeDate)
        {
            result = result.Where(w => w.DateOut >= dischargeFromDate);
            result = result.Where(w => w.DateOut <= dischargeToDate);
        }

        // Rejects any sort text that does not name real properties before it reaches the dynamic
        // OrderBy.
        if (!IsMemberOrdering(result.ElementType, orderBy))
        {
            throw new ArgumentException("Invalid sort expression.", nameof(orderBy));
        }

        // Sorting, paging and the projection run in the database; the sums count only active
        // service events, and billing amounts are split by operation type into paid, refund and
        // discount totals.
        var gridResult = await result.OrderBy(orderBy).Skip(offset).Take(limit).Select(s =>
            new AdmissionInvoiceViewmodel
            {
                FullName = s.Patients.NationalCode == "0000000000" ? "  ***  / " + s.UnknownPatientName : (s.Patients.LastName + " - " + s.Patients.FirstName),
                PatientID = s.PatientID,
                NationalCode = s.Patients.NationalCode,
                AdmissionId = s.Id,
                InsurerName1 = s.Insurers.InsurerName,
                InsurerName2 = s.Insurers2.InsurerName,
                DoctorName = s.Doctors.FirstName + " " + s.Doctors.LastName,
                TotalAmount = s.ServiceEvents.Where(w => w.IsActive).Sum(c => c.TotalAmount),
                Insurer1ShareAmount = s.ServiceEvents.Where(w => w.IsActive).Sum(c => c.Insurer1ShareAmount ?? 0),
                Insurer2ShareAmount = s.ServiceEvents.Where(w => w.IsActive).Sum(c => c.Insurer2ShareAmount ?? 0),
                PatientAmount = s.ServiceEvents.Where(w => w.IsActive).Sum(c => c.PatientAmount ?? 0),
                PayAmount = s.ServiceEvents.Where(w => w.IsActive).Sum(c => c.PayAmount),
                PaidAmounts = s.BillingAccounts != null ? s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Income).Sum(c => c.Amount) : 0,
                Refund = s.BillingAccounts.Any() ? s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Refund).Sum(c => c.Amount) : 0,
                DiscountAmounts = s.BillingAccounts.Any() ? s.BillingAccounts.Where(w => w.IsActive && w.CashOperationType == CashOperationType.Discount).Sum(c => c.Amount) : 0,
                PersianVisitDate = s.VisitDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                Provider1 = s.Provider.LastName,
                Provider2 = s.Provider2.LastName,
                LocationId = s.LocationID,
                IsActive = s.IsActive,
                IsCompleteAdmission = s.IsComplete ?? false,
                IsCompleteAdmissionInfo = s.AdmissionInformations.IsComplete ?? false, AdmissionType = s.AdmissionType, PersianDischargeDate = s.DateOut.ConvertMiladiToShamsi("yyyy/MM/dd"), AccountStatusType = s.AccountStatusType
            }).ToListAsync();
        // Row numbers continue from the offset, so with offset 20 the page is numbered 21, 22 and
        // so on.
        int i = offset;
        foreach (var item in gridResult)
        {
            item.Row = ++i;
        }
        return gridResult;
    }

    /// <summary>
    /// Accepts comma-separated clauses of the form "Property[.Nested]
    /// [asc|desc|ascending|descending]", with property names matched case-insensitively. For
    /// example, "Patients.LastName desc, Id" passes, while "Id desc x" (three parts), a trailing
    /// comma (empty clause) or a blank string returns false.
    /// </summary>
    private static bool IsMemberOrdering(Type type, string orderBy)
    {
        if (string.IsNullOrWhiteSpace(orderBy)) return false;
        var directions = new[] { "asc", "desc", "ascending", "descending" };
        foreach (var clause in orderBy.Split(','))
        {
            var parts = clause.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts.Length > 2) return false;
            if (parts.Length == 2 && !directions.Contains(parts[1], StringComparer.OrdinalIgnoreCase)) return false;
            var current = type;
            // Each dotted segment is looked up on the type of the previous property, so nested
            // navigation paths resolve step by step.
            foreach (var name in parts[0].Split('.'))
            {
                var property = current.GetProperty(name,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null) return false;
                current = property.PropertyType;
            }
        }
        return true;
    }
        
    #endregion
}

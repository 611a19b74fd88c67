/*
 * Collects the services and drugs recorded for a patient and renders them in the
 * "_ServicesPerformed" partial view. GetServicesPerformed calls GetServicesPerformedData, which
 * reads the location's ShowServiceListOnAdmit setting and picks a window: visits from today on, or
 * visits from a start date supplied by DateCoordinatorForReport. Each query starts from active
 * service events on the patient's admissions, can keep only admissions at the given location,
 * groups the rows and sums Qty per group. GetServicesPerformedListTodayVisit returns one
 * admission's events ungrouped, and GetLastAdmissions lists the vitals of each of the patient's
 * admissions.
 */
using Common;
using Common.Utilities;
using Data;
using Entities.Drugstores;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO.Compression;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.HIS;
using ViewModels.Location;
using ViewModels.Settings;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {
        /// <summary>
        /// Returns summed quantities for non-emergency admissions whose VisitDate is on or after
        /// fromDate, either at locationId or, when allLocation is true, at every location.
        /// </summary>
        async Task<List<ServicesPerformedCount>> GetServicesPerformedFromDate(int patientId, int locationId, DateTime fromDate,  bool allLocation=false)
        {
            // The start date, written as a Shamsi yyyy/MM/dd string, is stamped on every row as
            // PerformedType, so the view labels each row with the window's start and not with the
            // row's own date.
            string performedType = fromDate.ConvertMiladiToShamsi("yyyy/MM/dd");
            // Grouping here keys on insert day, dosage name ("" when none), drug flag, service
            // name and the admission's InitialBiography. The same service on the same day
            // therefore gives two rows when the biographies differ. IsDrug splits groups but is
            // not copied to the output, and the result is reordered newest day first.
            if (allLocation)
                return await _context.ServiceEvents
               .Where(w => w.IsActive).Include(i => i.Admission).ThenInclude(t => t.Patients)
               .Where(w => w.Admission.PatientID == patientId)
               .Where(w => w.Admission.AdmissionType != AdmissionType.Emergency)
               .Where(w => w.Admission.VisitDate >= fromDate)
               .Include(i => i.MasterService).ThenInclude(t => t.GroupCategory)
               .Include(i => i.DrugDosageType)
               .OrderByDescending(o => o.InsertDate).ThenBy(o => o.MasterService.ServiceName)
               .GroupBy(g => new ServicesPerformedCount
               {
                   ServiceInsertDate = g.InsertDate.Date,
                   DrugDosageTypeName = g.DrugDosageType != null? g.DrugDosageType.Name: "",
                   IsDrug = g.MasterService.GroupCategory.IsDrugGroup ?? false,
                   ServiceName = g.MasterService.ServiceName,
                   InitialBiography=g.Admission.InitialBiography
               })
               .Select(s => new ServicesPerformedCount
               {
                   Qty = s.Sum(c => c.Qty),
                   ServiceName = s.Key.ServiceName,
                   PerformedType = performedType,
                   PersianServiceDate = s.Key.ServiceInsertDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                   ServiceInsertDate= s.Key.ServiceInsertDate,
                   DrugDosageTypeName = s.Key.DrugDosageTypeName,
                   InitialBiography= s.Key.InitialBiography
               }).OrderByDescending(o=>o.ServiceInsertDate)
               .ToListAsync();
            // The per-location branch keys on service name only. For example, qty 2 on one day and
            // qty 3 on another become one row with Qty 5, with no date, dosage or drug flag filled
            // in.
            return await _context.ServiceEvents
               .Where(w => w.IsActive).Include(i => i.Admission).ThenInclude(t=>t.Patients)
               .Where(w => w.Admission.PatientID == patientId)
               .Where(w => w.Admission.AdmissionType != AdmissionType.Emergency)
               .Where(w => w.Admission.LocationID == locationId)
               .Where(w => w.Admission.VisitDate >= fromDate)
               .Include(i => i.MasterService)
               .GroupBy(g => new ServicesPerformedCount
               {
                   ServiceName = g.MasterService.ServiceName
               })
               .Select(s => new ServicesPerformedCount
               {
                   Qty = s.Sum(c => c.Qty),
                   ServiceName = s.Key.ServiceName,
                   PerformedType = performedType,
               })
               .ToListAsync();
        }
        /// <summary>
        /// Counts services on non-emergency admissions whose visit day is today or later. showDrug
        /// keeps either drug-group services or all others, and a null IsDrugGroup counts as not a
        /// drug. performedType is copied unchanged into each row as its label.
        /// </summary>
        async Task<List<ServicesPerformedCount>> GetServicesPerformedListToday(int patientId, int locationId, string performedType = "", bool showAllLocation = false, bool showDrug = false)
        {
            // In the all-clinic branch the insert day is part of the key, so the same
            // service given on two days gives two rows. The per-clinic branch below sums it into
            // one row.
            if (showAllLocation)
                return await _context.ServiceEvents
               .Where(w => w.IsActive).Include(i => i.Admission).ThenInclude(t => t.Patients)
               .Where(w => w.Admission.PatientID == patientId)
               .Where(w => w.Admission.AdmissionType != AdmissionType.Emergency)
               .Include(i => i.MasterService).ThenInclude(t => t.GroupCategory)
               .Where(w => w.Admission.VisitDate.Date >= DateTime.Today)
               .Where(w => (w.MasterService.GroupCategory.IsDrugGroup ?? false) == showDrug)
               .OrderByDescending(o => o.InsertDate).ThenBy(o => o.MasterService.ServiceName)
               .GroupBy(g => new ServicesPerformedCount
               {
                   ServiceName = g.MasterService.ServiceName,
                   IsDrug = g.MasterService.GroupCategory.IsDrugGroup ?? false,
                   ServiceInsertDate = g.InsertDate.Date
               })
               .Select(s => new ServicesPerformedCount
               {
                   Qty = s.Sum(c => c.Qty),
                   ServiceName = s.Key.ServiceName,
                   PerformedType = performedType,
                   PersianServiceDate= s.Key.ServiceInsertDate.ConvertMiladiToShamsi("yyyy/MM/dd"),
                   IsDrug= s.Key.IsDrug
               })
               .ToListAsync();
            // Same filters as above plus LocationID, so only admissions at this location are
            // counted.
            return await _context.ServiceEvents
               .Where(w => w.IsActive).Include(i => i.Admission).ThenInclude(t => t.Patients)
               .Where(w => w.Admission.PatientID == patientId)
               .Where(w => w.Admission.AdmissionType != AdmissionType.Emergency)
               .Where(w => w.Admission.LocationID == locationId)
               .Include(i => i.MasterService).ThenInclude(t => t.GroupCategory)
               .Where(w => w.Admission.VisitDate.Date >= DateTime.Today)
               .Where(w => (w.MasterService.GroupCategory.IsDrugGroup ?? false) == showDrug)
               .GroupBy(g => new ServicesPerformedCount
               {
                   ServiceName = g.MasterService.ServiceName,
                   IsDrug= g.MasterService.GroupCategory.IsDrugGroup??false
               })
               .Select(s => new ServicesPerformedCount
               {
                   Qty = s.Sum(c => c.Qty),
                   ServiceName = s.Key.ServiceName,
                   PerformedType = performedType,
                   IsDrug = s.Key.IsDrug
               })
               .ToListAsync();
        }
        /// <summary>
        /// Lists each active service event of a single admission as its own row, without grouping,
        /// keeping either drug or non-drug services as chosen by showDrug.
        /// </summary>
        async Task<List<ServicesPerformedCount>> GetServicesPerformedListTodayVisit(int patientId, long admissionId, bool showDrug = false)
        {
            // The drug branch adds the dosage name, DrugOrder, DisplayServiceName and PersianName.
            // Unlike the branch below, it does not filter on AdmissionType.
            if (showDrug)
                return await _context.ServiceEvents
                .Where(w => w.IsActive).Include(i => i.Admission).ThenInclude(t => t.Patients)
               .Where(w => w.Admission.PatientID == patientId)
               .Where(w => w.AdmissionId == admissionId)
               .Include(i => i.MasterService).ThenInclude(t => t.GroupCategory)
               .Where(w => (w.MasterService.GroupCategory.IsDrugGroup ?? false) == showDrug)
               .Include(i => i.DrugDosageType)
               .Select(s => new ServicesPerformedCount
               {
                   AdmissionId=s.AdmissionId,
                   ServiceEventId=s.Id,
                   Qty = s.Qty,
                   ServiceName = s.MasterService.ServiceName,
                   DrugDosageTypeName = s.DrugDosageType.Name,
                   DrugOrder = s.DrugOrder,
                   DisplayServiceName = s.MasterService.DisplayServiceName,
                   PersianName= s.MasterService.PersianName
               })
               .ToListAsync();
            // The non-drug branch skips emergency admissions, so for an emergency admissionId it
            // returns an empty list. Each row carries its own Persian insert date.
            return await _context.ServiceEvents
                .Where(w => w.IsActive).Include(i => i.Admission).ThenInclude(t => t.Patients)
               .Where(w => w.Admission.PatientID == patientId)
               .Where(w => w.Admission.AdmissionType != AdmissionType.Emergency)
               .Where(w => w.AdmissionId == admissionId)
               .Include(i => i.MasterService).ThenInclude(t => t.GroupCategory)
               .Where(w => (w.MasterService.GroupCategory.IsDrugGroup ?? false) == showDrug)
               .Select(s => new ServicesPerformedCount
               {
                   AdmissionId = s.AdmissionId,
                   ServiceEventId = s.Id,
                   Qty = s.Qty,
                   ServiceName = s.MasterService.ServiceName,
                   PersianServiceDate= s.InsertDate.ConvertMiladiToShamsi(),
                   IsDrug=s.MasterService.GroupCategory.IsDrugGroup??false
               })
               .ToListAsync();
        }
        /// <summary>
        /// Returns every admission of the patient, newest insert first, with blood sugar, the two
        /// pressure values, fever, InitialBiography and the Persian visit date. No limit is
        /// applied.
        /// </summary>
        async Task<List<LastAdmissionViewModel>> GetLastAdmissions(int patientId)
        {
            return await _context.Admissions
               .OrderByDescending(o => o.InsertDate)
               .Where(w => w.PatientID == patientId)
               .Select(s => new LastAdmissionViewModel
               {
                   BS=s.BS,
                   Dis=s.Dis,
                   Sys=s.Sys,
                   Fever=s.Fever,
                   InitialBiography=s.InitialBiography,
                   PersianVisitDate = s.VisitDate.ConvertMiladiToShamsi()
               })
               .ToListAsync();
        }
        /// <summary>
        /// Chooses the window from the location setting and returns the matching list, which is
        /// empty when the setting matches no branch.
        /// </summary>
        async Task<List<ServicesPerformedCount>> GetServicesPerformedData(int patientId, int locationId, bool showAllLocation = false)
        {

            // The location's setting decides which query runs. A patient with the same history can
            // show a different list at another location.
            var setting = await GetCurrentLocationSetting(locationId);
            // For Today, the enum's display name becomes the PerformedType label. showDrug is left
            // false, so drug-group services are excluded here, while the dated branches include
            // drugs.
            if (setting.ShowServiceListOnAdmit == ShowServiceListOnAdmit.Today)
                return await GetServicesPerformedListToday(patientId, locationId, ShowServiceListOnAdmit.Today.GetEnumDisplayName(), showAllLocation);
            else if (setting.ShowServiceListOnAdmit == ShowServiceListOnAdmit.LastWeek)
            {
                // The helper is called with 13 and returns a dictionary. Its "FromDate" text is
                // parsed with the invariant culture, and DateTime.Parse throws if that text is not
                // a valid date.
                var dateCoordinate = DateCoordinatorForReport.FromDateToDateForMiladyDate(13);
                var fromdate = DateTime.Parse(dateCoordinate["FromDate"], System.Globalization.CultureInfo.InvariantCulture);
                return await GetServicesPerformedFromDate(patientId, locationId, fromdate, showAllLocation);
            }
            else if (setting.ShowServiceListOnAdmit == ShowServiceListOnAdmit.ThisMounth)
            {
                // ThisMounth uses the helper's default overload. The parsed FromDate then goes
                // through the same GetServicesPerformedFromDate path as LastWeek.
                var dateCoordinate = DateCoordinatorForReport.FromDateToDateForMiladyDate();
                var fromdate = DateTime.Parse(dateCoordinate["FromDate"], System.Globalization.CultureInfo.InvariantCulture);
                return await GetServicesPerformedFromDate(patientId, locationId, fromdate, showAllLocation);
            }
            // Any other setting value falls through to here, so the partial view receives an empty
            // list and not null.
            return new List<ServicesPerformedCount>();
        }
        /// <summary>
        /// Action behind the partial view. The id parameter is the patient id, and showAllLocation
        /// widens the lists to admissions at every location.
        /// </summary>
        public async Task<IActionResult> GetServicesPerformed(int id, int locationId, bool showAllLocation = false)
        {
            var model = await GetServicesPerformedData(id, locationId, showAllLocation);
            // The model is the list of ServicesPerformedCount rows built above, possibly empty.
            return PartialView("_ServicesPerformed", model);
        }
    }
}

/*
 * Two read-only inpatient-admission actions share the _context database context. One lists an
 * admission's active service events, merged per master service, as a partial view. The other
 * returns a room's free beds as JSON id/text pairs for an autocomplete.
 */
using Entities;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using ViewModels.HIS;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class InpAdmissionController : BaseHisController
    {
        #region  خدمات جاری ساری پذیرش شده
        public async Task<IActionResult> GetAdmissionServices(long admissionId)
        {
            // Only active events of this admission are read. The grouped row keeps just the summed
            // Qty and the first name, patient name and national code found per MasterServiceId, so
            // the amount fields set in the first projection end up at their defaults. For example,
            // two events of one service with Qty 2 and 3 give a single row with Qty 5.
            var qData = await _context.ServiceEvents.Where(w => w.AdmissionId == admissionId)
                .Include(i => i.Admission).ThenInclude(t => t.Patients)
                .Where(w => w.IsActive)
                .Select(s => new ServiceEventViewmodel()
                {
                    MasterServiceId = s.MasterServiceId,
                    Qty = s.Qty,
                    ServiceName = s.MasterService.ServiceName,
                    FullServiceName = s.MasterService.DisplayServiceName,
                    FullName = s.Admission.Patients.FirstName + " - " + s.Admission.Patients.LastName,
                    NationalCode = s.MasterService.NationalCode,
                    TotalAmount = s.TotalAmount,
                    Insurer1Amount = s.Insurer1Amount,
                    Insurer1TotalAmount = s.Insurer1TotalAmount,
                    Insurer1ShareAmount = s.Insurer1ShareAmount,
                    PatientAmount = s.PatientAmount,
                    Insurer2Amount = s.Insurer2Amount,
                    Insurer2TotalAmount = s.Insurer2TotalAmount,
                    Insurer2ShareAmount = s.Insurer2ShareAmount,
                    PayAmount = s.PayAmount
                }).GroupBy(g => g.MasterServiceId).Select(s => new ServiceEventViewmodel()
                {
                    MasterServiceId = s.Key,
                    Qty = s.Sum(s => s.Qty),
                    ServiceName = s.Select(s => s.ServiceName).FirstOrDefault(),
                    FullName = s.Select(s => s.FullName).FirstOrDefault(),
                    NationalCode = s.Select(s => s.NationalCode).FirstOrDefault(),
                    FullServiceName = s.Select(s => s.FullServiceName).FirstOrDefault()
                }).ToListAsync();
            // If the admission has no active events, the view gets an empty list.
            return PartialView("_GetAdmissionServices", qData);
        }
        #endregion

        #region Get Free Beds For Autocomplete
        public async Task<string> GetFreeBedsForAutoComplete(int id)
        {
            // A bed whose BedStatusType is null counts as Empty. The room filter compares RoomId,
            // which is the bed's ParentLocationID, with the given id.
            var sData = await _context.Locations.Where(w => (w.BedStatusType ?? BedStatusType.Empty) == BedStatusType.Empty)
                .Where(w => w.LocationReceptionType == LocationReceptionType.Bed)
                .Include(i => i.Parent).ThenInclude(t => t.Parent).Select(s => new
            {
                BedId = s.Id,
                BedName = s.LocationName,
                RoomId = s.ParentLocationID,
                RoomName = s.Parent.LocationName,
                WardName = s.Parent.Parent.LocationName,
                WardId = s.Parent.Parent.Id
            }).Where(w => w.RoomId == id).ToListAsync();

            // Distinct on anonymous objects compares id and text by value.
            var qData = sData.Select(s => new { id = s.BedId, text = s.BedName }).Distinct().ToList();
            // System.Text.Json keeps the property names as declared, giving [{"id":..,"text":..}].
            // A room with no free beds yields "[]".
            return System.Text.Json.JsonSerializer.Serialize(qData);
        }
        #endregion
    }
}

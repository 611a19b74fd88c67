/*
 * Provides two GET actions for admissions: one lists the services a doctor records most, the other
 * finds the doctor id of the signed-in user. GetConsumerServices queries ConsumerServicesView
 * first and falls back to the MasterServices catalog only when that query yields no rows. Both
 * actions read without change tracking.
 */
#nullable disable
using System;
using System.ComponentModel;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Common;
using Common.Utilities;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.EntityFrameworkCore.Query;
using ViewModels.HIS;
using ViewModels.HIS.Views;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {
        [HttpGet]
        [DisplayName("رکورد های ویزیت")]
        public async Task<List<ConsumerServicesView>> GetConsumerServices(int doctorId, bool isDrug, int retrieveRecord, int categoryId, int? locationId = null)
        {
            // With isDrug true, the category filter is ignored; without a locationId, only rows
            // whose CounterId is above zero qualify. Distinct runs on the projected fields, so
            // rows sharing service, name, Qty and CounterId collapse before the top retrieveRecord
            // are taken by CounterId descending.
            var result = await _context.ConsumerServicesView.AsNoTracking().Where(w => w.DoctorID == doctorId)
                .Where(w => isDrug ? w.IsDrug == true : w.GroupCategoryId == categoryId)
                .Where(w => locationId != null ? w.LocationID == locationId : w.CounterId > 0)
                .Select(s => new ConsumerServicesView()
                {
                    MasterServiceId = s.MasterServiceId,
                    Name = s.ServiceName + (!s.PersianName.IsNullOrEmpty() ? " - " + s.PersianName : ""),
                    Qty = s.Qty,
                    CounterId = s.CounterId
                })
                .Distinct()
                .OrderByDescending(o => o.CounterId).Take(retrieveRecord).ToListAsync();

            // A retrieveRecord of zero or less leaves this list empty, so the fallback runs and
            // returns an empty list as well.
            if (result.Any()) return result;

            // The fallback ignores doctorId and locationId and ranks by event count, e.g. a
            // service with three events (Qty 3) comes before one with none (Qty 1).
            return await _context.MasterServices
                .Where(w => isDrug ? (w.IsDrug ?? false) == isDrug : w.GroupCategoryId == categoryId)
                .Include(i => i.ServiceEvents)
                .Select(s => new ConsumerServicesView()
                {
                    MasterServiceId = s.Id,
                    Name = s.ServiceName + (!s.PersianName.IsNullOrEmpty() ? " - " + s.PersianName : ""),
                    Qty = s.ServiceEvents.Any() ? s.ServiceEvents.Count() : 1,

                })
                .AsNoTracking()
                .OrderByDescending(o => o.Qty).Take(retrieveRecord).ToListAsync();
        }

        [HttpGet]
        [DisplayName("مترجمین")]
        public async Task<int> GetExpert()
        {
            var userId = User?.Identity?.GetUserId();
            var doctor = await _context.Doctors
                .Select(s => new
                {
                    s.Id,
                    Name = s.LastName + " " + s.FirstName + " " + s.RegisterationNo,
                    UserId = s.UserID,
                    FieldId = s.DoctorFieldId,
                })
                .Where(w => w.UserId == userId)
                .FirstOrDefaultAsync();

            // When no doctor's UserID matches, 1 is returned rather than null.
            return doctor?.Id ?? 1;
        }
    }
}

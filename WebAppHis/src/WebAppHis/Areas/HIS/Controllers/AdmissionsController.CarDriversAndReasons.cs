using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS.Views;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {
        [HttpGet("get_consumerCarDriverList")]
        public async Task<string> ConsumerCarDriverList()
        {
            int? plid = GetParentLocationIdFromSession();
            // Only active drivers whose car is at the session's parent location are listed. Each
            // label reads as "car name - plaque" and the list is ordered by it.
            var result = await _context.CarDrivers
                .Include(i => i.Car)
                     .Where(w => w.Car.LocationId == plid)
                .Where(w => w.IsActive)
                .Select(s => new { Id = s.Id, Name = s.Car.Name + " - "+s.Car.Plaque  })
                .Distinct()
                .OrderBy(o => o.Name)
                .ToListAsync();
               var qq= JsonSerializer.Serialize(result);
            return qq;
        }


        [HttpGet("get_consumerAdmissionReasons")]
        public async Task<List<ConsumerAdmissionReason>> ConsumerAdmissionReasons(bool standardReasonType, int retrieveRecord = 0, int? doctorId = null)
        {
            // Standard reasons are those with a non-zero ReasonType, and a null or zero ReasonType
            // counts as non-standard. Reasons are ranked by how many admissions they have, with
            // none counting as zero. Only the first retrieveRecord are returned, so the default of
            // zero yields an empty list.
            return await _context.AdmissionReasons
                .Include(i => i.Admissions)
                .AsNoTracking()
                .Where(w => w.IsActive)
                .Where(w => standardReasonType
                    ? w.ReasonType != null && (w.ReasonType ?? 0) != 0
                    : (w.ReasonType ?? 0) == 0)
                .Select(s => new ConsumerAdmissionReason
                {
                    Name = s.ReasonName,
                    Id = s.Id,
                    CounterId = s.Admissions.Any() ? s.Admissions.Count : 0,
                })
                .Distinct()
               .OrderByDescending(o => o.CounterId)
                .Take(retrieveRecord)
                .ToListAsync();
        }

#if LEGACY_MODEL
        [HttpGet("get_consumerServices")]
        public async Task<List<ConsumerServicesView>> ConsumerServices(int doctorId, int? locationId,
            bool isDrug, int retrieveRecord, int categoryId)
        {
            // Returns active admission reasons ordered by name, at most retrieveRecord of them.
            var result= await _context.AdmissionReasons.AsNoTracking()
                .Where(w => w.IsActive
                )
                .Select(s => new ConsumerServicesView
                {
                    Name = s.ReasonName,
                    Id = s.Id,
                    PatientTabIdList = s.PatientTabIdList,
                })
                .Distinct()
               .OrderBy(o => o.Name)
                .Take(retrieveRecord)
                .ToListAsync();
            return result;
        }
#endif

    }
}

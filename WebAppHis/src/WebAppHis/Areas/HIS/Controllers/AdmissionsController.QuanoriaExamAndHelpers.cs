using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Attributes;
using Entities.HIS;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using ViewModels.QuanoriaViews;
using ViewModels.HIS;
using ViewModels.HIS.Views;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {
        [AjaxOnly]
        public async Task<IActionResult> DisableServiceByServiceEventIdQuanoria(long seId, long id, int ptId, int drug)
        {
            if (seId == 0 || id == 0) return NotFound();
               await ChangeServiceEventStatusBySeviceEventId(seId, false);
            if (drug == 1)
            {
                var modeldrug = (await GetServicesPerformedListTodayVisit(ptId, id, showDrug: true));
                return PartialView("_ServicesPerformedQuanoriaDrug", modeldrug);
            }
            var serviceList = (await GetServicesPerformedListTodayVisit(ptId, id));
                return PartialView("_ServicesPerformedQuanoria", serviceList);
        }
        public async Task<IActionResult> QuanoriaExamView(string id, CancellationToken cancellationToken)
        {
            var model = await _context.ExamView.Where(w => w.NationalCode == id).FirstOrDefaultAsync(cancellationToken);
            if (model==null)
            {
                return PartialView("_QuanoriaExamView", new ExaminationsView());
            }
            var vm = new ExaminationsView
            {
                ExamView = model,
                ExamDrugViews = await _context.ExamDrugView.Where(w => w.NationalCode == id).ToListAsync(cancellationToken: cancellationToken),
                ExamServiceView = await _context.ExamServiceView.Where(w => w.NationalCode == id).FirstOrDefaultAsync(cancellationToken)
            };
            return PartialView("_QuanoriaExamView", vm);
        }

        #region Methods
        private string GetUserId() => Common.Utilities.IdentityExtensions.GetUserId(User.Identity);
        private Service.IServiceWrapper _service => HttpContext.RequestServices.GetRequiredService<Service.IServiceWrapper>();

        private async Task<int> GetCurrentDoctorIdByUserId()
        {
            return await _context.Doctors.Where(w => w.UserID == GetUserId()).Select(s => s.Id).FirstOrDefaultAsync();
        }
        private async Task<List<ConsumerServicesView>> GetConsumerService(int doctorId, int? locationId = null, bool isDrug = true, int retrieveRecord = 12, int categoryId = 15)
        {
#if LEGACY_MODEL
            var data = await _context.MasterServices
                .AsNoTracking()
                .Include(i => i.Service)
                .ThenInclude(i => i.SourceAccounts)
                .ThenInclude(i => i.Account)
                .Where(w => !w.Service.SourceAccounts.Any(a => a.Account.DoctorId == doctorId)).ToListAsync();
#endif

            return await _service.MasterService.GetMasterServiceByCategoryIdForConsumerView(doctorId, isDrug, locationId,
                    retrieveRecord, categoryId)
                .ToListAsync();
        }

        private async Task<List<ConsumerAdmissionReason>> GetConsumerAdmissionReason(bool standardReasonType,
            int retrieveRecord = 6, int? doctorId = null)
        {
            var model = await _context.AdmissionReasons.Include(i => i.Admissions).AsNoTracking().Where(w => w.IsActive)
                .Select(s => new ConsumerAdmissionReason()
                {
                    Name = s.ReasonName,
                    Id = s.Id,
                    CounterId = s.Admissions.Any() ? s.Admissions.Count : 0
                }
                ).Distinct().OrderByDescending(o => o.CounterId).Take(retrieveRecord)
                .ToListAsync();
            return model;
        }

        private async Task<List<ConsumerAdmissionReason>> GetConsumerAdmissionReason(int retrieveRecord = 6,
            int? doctorId = null)
        {
            var model = await _context.AdmissionReasons.AsNoTracking().Include(i => i.Admissions).Where(w => w.IsActive)
                .Select(s => new ConsumerAdmissionReason()
                {
                    Name = s.ReasonName,
                    Id = s.Id,
                    CounterId = s.Admissions.Any() ? s.Admissions.Count : 0
                }
                ).Distinct().OrderByDescending(o => o.CounterId).Take(retrieveRecord)
                .ToListAsync();
            return model;
        }

        private class SessionReport
        {
            public long AdmissionId { get; set; }
            public int ReportId { get; set; }
        }

        #endregion
    }
}

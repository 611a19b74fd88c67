using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;

namespace WebAppHis.ViewComponents;

/// <summary>
/// Lists the services recorded for one admission (ServiceEvent rows), cancelled ones included, with
/// their amounts and insurer shares. A positive dayToShowServiceList keeps only the services of the
/// last that many days (1 = today). The admission's service panel (_ServiceList) shows it, and
/// AdmissionsController returns it after each change to a service (delete, restore, quantity, not
/// covered, deductions) and from ReloadServiceEvent.
/// </summary>
[Authorize]
[ViewComponent(Name = "ServiceEventList")]
public class ServiceEventList : ViewComponent
{
    private readonly PortalDbContext _context;

    public ServiceEventList(PortalDbContext context)
    {
        _context = context;
    }

    public async Task<IViewComponentResult> InvokeAsync(long admissionId, int? dayToShowServiceList)
    {
        var admission = await _context.Admissions.AsNoTracking()
            .Where(w => w.Id == admissionId)
            .Select(s => new { s.IsActive, s.AccountStatusType })
            .FirstOrDefaultAsync();

        var query = _context.ServiceEvents.AsNoTracking().Where(w => w.AdmissionId == admissionId);
        if (dayToShowServiceList > 0)
            query = query.Where(w => w.InsertDate >= DateTime.Today.AddDays(1 - dayToShowServiceList.Value));

        var rows = await query
            .OrderBy(o => o.Id)
            .Select(s => new ServiceEventViewmodel
            {
                ServiceEventId = s.Id,
                AdmissionId = s.AdmissionId,
                MasterServiceId = s.MasterServiceId,
                NationalCode = s.MasterService.NationalCode,
                ServiceName = s.MasterService.ServiceName,
                Qty = s.Qty,
                Amount = s.Amount,
                TotalAmount = s.TotalAmount,
                Insurer1ShareAmount = s.Insurer1ShareAmount,
                Insurer2ShareAmount = s.Insurer2ShareAmount,
                PatientAmount = s.PatientAmount,
                PayAmount = s.PayAmount,
                DeductionsAmount1 = s.DeductionsAmount1,
                DeductionsAmount2 = s.DeductionsAmount2,
                IsNotCoveredByInsurer1 = s.IsNotCoverdByInsurer1 == true,
                IsActive = s.IsActive,
                InsertDate = s.InsertDate,
                InsertBy = s.InsertBy
            })
            .ToListAsync();
        for (var i = 0; i < rows.Count; i++)
        {
            rows[i].Row = i + 1;
            rows[i].PersianInsertDate = rows[i].InsertDate?.ConvertMiladiToShamsi("yyyy/MM/dd HH:mm");
        }

        return View(new ServiceEventViewmodel(rows)
        {
            AdmissionId = admissionId,
            DayToShowServiceList = dayToShowServiceList,
            AdmissionIsActive = admission != null && admission.IsActive && admission.AccountStatusType != AccountStatusType.Complete
        });
    }
}

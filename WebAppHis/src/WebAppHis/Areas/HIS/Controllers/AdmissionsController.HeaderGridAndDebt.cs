/*
 * Two admission helpers that read from _context: one lists the active service group categories
 * offered for a doctor field at a location, limited to groups that have a price at the session's
 * parent location, and the other computes what an admission still owes as service charges minus
 * billed payments.
 */
#region using

using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;
using ViewModels.HIS.Views;

#endregion

namespace WebAppHis.Areas.HIS.Controllers;

public partial class AdmissionsController : BaseHisController
{
    /// <summary>
    /// A group is returned only if it is active, priced at the parent location and linked to the
    /// doctor field at locationId; a doctorFiledId of 0 yields an empty list.
    /// </summary>
    private async Task<List<MasterServiceGroupCategory>> SearchHeaderGrid(int doctorFiledId, int locationId)
    {
        var plid = GetParentLocationIdFromSession();
        if (doctorFiledId == 0)
            return new List<MasterServiceGroupCategory>();
        // Prices are matched on the session's parent location, not on the locationId argument.
        var servicesGroupId = await _context.MasterServicePriceView
            .AsNoTracking()
            .Where(w => w.LocationId == plid)
            .Select(s => s.GroupCategoryId)
            .Distinct()
            .ToListAsync();
        // Duplicate group ids can appear here, which does not matter because the list is only used
        // in Contains.
        var ListMasterServiceSubCategories = await _context.DoctorFieldServices
            .Where(w => w.LocationId == locationId && w.DoctorFieldId == doctorFiledId)
            .Include(i => i.MasterServiceSubCategory)
            .ThenInclude(i => i.MasterServiceGroupCategories)
            .Select(s => s.MasterServiceSubCategory.MasterServiceGroupCategories.Id).ToListAsync();

        var MasterServiceGroupCategory = await _context.MasterServiceGroupCategory
            .Where(w => w.IsActive)
            .Where(w => servicesGroupId.Contains(w.Id))
            .Where(w => ListMasterServiceSubCategories.Contains(w.Id))
            .AsNoTracking()
            .OrderBy(o => o.GroupCategoryName)
            .ToListAsync();

        return MasterServiceGroupCategory;
    }

    /// <summary>
    /// For example, services with PayAmount 500 and 300 and a billing amount of 200 give 600; the
    /// result goes negative when more was billed than charged.
    /// </summary>
    public async Task<decimal> GetTotalDebt(long admissionid)
    {
        var datas = await _context.Admissions
            .Where(w => w.Id == admissionid)
            .Include(i => i.ServiceEvents)
            .Include(b => b.BillingAccounts)
            .Select(s => new BillingAccountViewmodel
            {
                AdmissionId = s.Id,
                PayAmounts = s.ServiceEvents != null ? s.ServiceEvents.Sum(c => c.PayAmount) : 0,
                PaidAmounts = s.BillingAccounts != null ? s.BillingAccounts.Sum(c => c.Amount) : 0,
            }).ToListAsync();
        // An admission id with no matching row gives 0.
        if (datas.Any())
            return datas.Select(s => s.PayAmounts - s.PaidAmounts).Sum();
        return 0;
    }
}

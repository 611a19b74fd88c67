/*
 * Builds an untracked query over ConsumerServicesView for one doctor's services or drugs and
 * returns it without running it, so the caller can add conditions or paging before execution.
 */
using Data;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using ViewModels.HIS.Views;

namespace Service.HisRepository
{
    public class MasterServiceRepository(PortalDbContext context) : IMasterServiceRepository
    {
        public IQueryable<ConsumerServicesView> GetMasterServiceByCategoryIdForConsumerView(int doctorId, bool isDrug, int? locationId,
            int retrieveRecord, int categoryId)
        {
            return context.ConsumerServicesView.AsNoTracking()
                .Where(w => w.DoctorID == doctorId && w.IsDrug == isDrug && (isDrug || w.GroupCategoryId == categoryId))
                .Where(w => locationId == null || w.LocationID == locationId)
                .OrderByDescending(o => o.CounterId)
                .Take(retrieveRecord);
        }
    }
}

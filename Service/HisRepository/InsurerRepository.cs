using Data;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Service.HisRepository.Interfaces;
using ViewModels.HIS.Views;
using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository
{
    public class InsurerRepository(PortalDbContext context, IMemoryCache cache) : IInsurerRepository
    {
        /// <summary>
        /// The free (no-insurance) insurer, whose tariff is the price of every service.
        /// </summary>
        private const int FreeInsurerId = 1;

        public void RemoveListInsurerListOfCurrentLocation(int locationId)
        {
            cache.Remove($"InsurersLocationList_{locationId}");
        }

        public async Task<List<TreeViewmodel<int>>> GetLocationInsurersLocationAsync(int parentLocationId, InsurerType insurerType, CancellationToken cancellationToken = default)
        {
            return await context.InsurersLocations.AsNoTracking()
                .Where(w => w.LocationId == parentLocationId && w.IsActive && w.Insurers.IsActive
                            && (w.Insurers.InsurerType == insurerType || w.Insurers.InsurerType == InsurerType.Both))
                .OrderBy(o => o.Insurers.InsurerName)
                .Select(s => new TreeViewmodel<int> { id = s.InsurerId.Value, title = s.Insurers.InsurerName })
                .ToListAsync(cancellationToken);
        }

        public async Task<List<MasterServicePriceView>> GetMasterServicePriceIntegrated(List<long> serviceIds, List<int> insurerIds1, List<int> insurerIds2, int parentLocationId, CancellationToken cancellationToken)
        {
            var insurerIds = insurerIds1.Concat(insurerIds2).Append(FreeInsurerId).Distinct().ToList();
            return await context.MasterServicePriceView.AsNoTracking()
                .Where(w => w.LocationId == parentLocationId && w.IsActive
                            && serviceIds.Contains(w.MasterServiceId) && insurerIds.Contains(w.InsurerId))
                .OrderByDescending(o => o.ApplyDate)
                .ToListAsync(cancellationToken);
        }

        public Task<List<MasterServicePriceView>> GetMasterServicePrice(List<long> serviceIds, int insurerId1, int insurerId2, int parentLocationId)
        {
            return GetMasterServicePriceIntegrated(serviceIds, [insurerId1], [insurerId2], parentLocationId, default);
        }
    }
}

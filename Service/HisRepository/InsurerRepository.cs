/*
 * Reads the insurers contracted at a location, and their service prices. LocationInsurers is the
 * single projection behind the insurer-info methods. One of these is a cached list keyed
 * InsurersLocationList_{id}; the pair lookup and the web-service check query fresh each time. The
 * cached entry has no expiration set here, so RemoveListInsurerListOfCurrentLocation must run
 * after a location's insurer links change. Price lookups always include the free insurer.
 */
using Data;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Service.HisRepository.Interfaces;
using ViewModels.HIS.HisAdmin;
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
            // An insurer of type Both is returned for either requested type. Both the location
            // link and the insurer must be active.
            return await context.InsurersLocations.AsNoTracking()
                .Where(w => w.LocationId == parentLocationId && w.IsActive && w.Insurers.IsActive
                            && (w.Insurers.InsurerType == insurerType || w.Insurers.InsurerType == InsurerType.Both))
                .OrderBy(o => o.Insurers.InsurerName)
                .Select(s => new TreeViewmodel<int> { id = s.InsurerId.Value, title = s.Insurers.InsurerName })
                .ToListAsync(cancellationToken);
        }

        public async Task<List<MasterServicePriceView>> GetMasterServicePriceIntegrated(List<long> serviceIds, List<int> insurerIds1, List<int> insurerIds2, int parentLocationId, CancellationToken cancellationToken)
        {
            // Both lists, plus the free insurer, become one distinct id list; for example, [3, 5]
            // and [5] give [3, 5, 1]. Rows come newest ApplyDate first, so the first row for a
            // given service and insurer is its latest price.
            var insurerIds = insurerIds1.Concat(insurerIds2).Append(FreeInsurerId).Distinct().ToList();
            return await context.MasterServicePriceView.AsNoTracking()
                .Where(w => w.LocationId == parentLocationId && w.IsActive
                            && serviceIds.Contains(w.MasterServiceId) && insurerIds.Contains(w.InsurerId))
                .OrderByDescending(o => o.ApplyDate)
                .ToListAsync(cancellationToken);
        }

        public Task<List<MasterServicePriceView>> GetMasterServicePrice(List<long> serviceIds, int insurerId1, int insurerId2, int parentLocationId)
        {
            // Wraps each insurer id as a one-element list and passes no cancellation token. For
            // example, 3 and 4 query insurers 3, 4 and the free insurer.
            return GetMasterServicePriceIntegrated(serviceIds, [insurerId1], [insurerId2], parentLocationId, default);
        }
    
        public async Task<List<InsurerInfo>> GetListInsurerListOfCurrentLocation(int parentLocationId, CancellationToken cancellationToken)
        {
            // The token is used only when the entry is first built. The list covers insurers of
            // every type.
            return await cache.GetOrCreateAsync($"InsurersLocationList_{parentLocationId}",
                _ => LocationInsurers(parentLocationId).ToListAsync(cancellationToken));
        }

        public async Task<List<InsurerInfo>> GetInsurersInfoAsync(int parentLocationId, int insurerId1, int insurerId2, CancellationToken cancellationToken)
        {
            // Reads uncached rows, so it sees changes the cached list may not. An id not linked to
            // the location is simply absent, giving zero to two results.
            return await LocationInsurers(parentLocationId)
                .Where(w => w.Id == insurerId1 || w.Id == insurerId2)
                .ToListAsync(cancellationToken);
        }

        public async Task<InsurerInfo> HasActiveWebService(int insurerId, int parentLocationId)
        {
            // Returns null unless the insurer is linked and active at the location and its web
            // service is active. A null web-service flag counts as inactive.
            return await LocationInsurers(parentLocationId)
                .FirstOrDefaultAsync(f => f.Id == insurerId && f.WebServiceIsActive);
        }

        /// <summary>
        /// LocationId is set from the argument rather than read from the row. A missing web-service
        /// type defaults to None and a missing insurance box to 0.
        /// </summary>
        private IQueryable<InsurerInfo> LocationInsurers(int parentLocationId)
        {
            return context.InsurersLocations.AsNoTracking()
                .Where(w => w.LocationId == parentLocationId && w.IsActive && w.Insurers.IsActive)
                .OrderBy(o => o.Insurers.InsurerName)
                .Select(s => new InsurerInfo
                {
                    Id = s.InsurerId.Value,
                    LocationId = parentLocationId,
                    InsurerName = s.Insurers.InsurerName,
                    InsurerType = s.Insurers.InsurerType,
                    InPatientPercentage = s.Insurers.InPatientPercentage,
                    OutPatientPercentage = s.Insurers.OutPatientPercentage,
                    UnderCarePatientPercentage = s.Insurers.UnderCarePatientPercentage,
                    MultiValue = s.MultiValue,
                    RasaInsuranceCode = s.Insurers.RasaInsuranceCode,
                    RasaApiInsuranceCode = s.Insurers.RasaApiInsuranceCode,
                    RasaLocationCode = s.Locations.RasaLocationCode,
                    BankMelliSenderCode = s.BankMelliSenderCode,
                    BmiLocationCode = s.Locations.BmiLocationCode,
                    InsuranceWebServiceType = s.Insurers.InsuranceWebServiceType ?? InsuranceWebServiceType.None,
                    WebServiceUserName = s.WebServiceUserName,
                    WebServicePassword = s.WebServicePassword,
                    WebServiceEconomicCode = s.WebServiceEconomicCode,
                    WebServiceIsActive = s.WebServiceIsActive ?? false,
                    IsActive = s.IsActive,
                    InsuranceBoxId = s.Insurers.InsuranceBoxId ?? 0,
                    IsRegisteredOnline = s.IsRegisteredOnline
                });
        }
    }
}

/*
 * Looks up master service prices for up to two insurers, takes the parent location from the
 * current HTTP session and hands the lookup to IInsurerRepository.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Service.HisRepository.Interfaces;
using ViewModels.HIS.Views;

namespace Service.HisRepository
{
    public class ServiceEventRepository(IInsurerRepository insurer, IHttpContextAccessor accessor) : IServiceEventRepository
    {
        public async Task<List<MasterServicePriceView>> GetMasterServicePrice(List<long> serviceIds, int insurerId1, int insurerId2)
        {
            // A missing request, a missing session or no "ParentLocationId" entry all give
            // location 0.
            var parentLocationId = accessor.HttpContext?.Features.Get<ISessionFeature>()?.Session?.GetInt32("ParentLocationId") ?? 0;
            return await insurer.GetMasterServicePrice(serviceIds, insurerId1, insurerId2, parentLocationId);
        }
    }
}

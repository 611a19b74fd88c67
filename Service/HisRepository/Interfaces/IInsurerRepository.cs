using Entities.HIS;
using ViewModels.HIS.HisAdmin;
using ViewModels.HIS.Views;
using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository.Interfaces
{
    public interface IInsurerRepository
    {
        /// <summary>
        /// Drops the cached insurer list of a location ("InsurersLocationList_{id}"), after its
        /// insurers change.
        /// </summary>
        void RemoveListInsurerListOfCurrentLocation(int locationId);

        /// <summary>
        /// The active insurers of the centre of this type or of both types (id = insurer id,
        /// title = name).
        /// </summary>
        Task<List<TreeViewmodel<int>>> GetLocationInsurersLocationAsync(int parentLocationId, InsurerType insurerType, CancellationToken cancellationToken = default);

        /// <summary>
        /// The active tariff rows of the centre for these services under the free insurer (1) and
        /// the given insurers, the latest apply date first.
        /// </summary>
        Task<List<MasterServicePriceView>> GetMasterServicePriceIntegrated(List<long> serviceIds, List<int> insurerIds1, List<int> insurerIds2, int parentLocationId, CancellationToken cancellationToken);

        /// <summary>
        /// As GetMasterServicePriceIntegrated, for one insurer and one supplementary insurer.
        /// </summary>
        Task<List<MasterServicePriceView>> GetMasterServicePrice(List<long> serviceIds, int insurerId1, int insurerId2, int parentLocationId);

        /// <summary>
        /// The active insurers of the centre with their terms and web-service login, kept in the
        /// cache under "InsurersLocationList_{id}" until RemoveListInsurerListOfCurrentLocation.
        /// </summary>
        Task<List<InsurerInfo>> GetListInsurerListOfCurrentLocation(int parentLocationId, CancellationToken cancellationToken);

        /// <summary>
        /// The centre's terms of the two insurers of an admission (both the same when they are).
        /// </summary>
        Task<List<InsurerInfo>> GetInsurersInfoAsync(int parentLocationId, int insurerId1, int insurerId2, CancellationToken cancellationToken);

        /// <summary>
        /// The centre's terms of the insurer when its web service is active there; null else.
        /// </summary>
        Task<InsurerInfo> HasActiveWebService(int insurerId, int parentLocationId);
    }
}

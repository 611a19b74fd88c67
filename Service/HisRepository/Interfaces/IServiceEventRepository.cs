using ViewModels.HIS.Views;

namespace Service.HisRepository.Interfaces
{
    public interface IServiceEventRepository
    {
        /// <summary>
        /// The active tariff rows of the work place's centre (the session's) for these services,
        /// under the free insurer (1) and the admission's two insurers, the latest apply date
        /// first.
        /// </summary>
        Task<List<MasterServicePriceView>> GetMasterServicePrice(List<long> serviceIds, int insurerId1, int insurerId2);
    }
}

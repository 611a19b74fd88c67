using ViewModels.HIS.Views;

namespace Service.HisRepository.Interfaces
{
    public interface IMasterServiceRepository
    {
        /// <summary>
        /// The services a doctor uses most (ConsumerServicesView, by its count of uses): drugs of
        /// any group, or the other services of the group categoryId; of one location when given.
        /// </summary>
        IQueryable<ConsumerServicesView> GetMasterServiceByCategoryIdForConsumerView(int doctorId, bool isDrug, int? locationId,
            int retrieveRecord, int categoryId);
    }
}

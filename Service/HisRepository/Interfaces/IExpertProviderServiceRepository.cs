using Entities.Person;
using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository.Interfaces
{
    public interface IExpertProviderServiceRepository
    {
        /// <summary>
        /// The active users who provide services in a location (PersonId = user id, FullName =
        /// last name then first name).
        /// </summary>
        Task<List<PersonFullName>> GetProviders(int locationId);

        /// <summary>
        /// The active users who provide services in a centre or its wards (id = user id, title =
        /// last name then first name).
        /// </summary>
        Task<List<TreeViewmodel<string>>> GetProvidersByParentLocationId(int parentLocationId);
    }
}

using Entities.Person;

namespace Service.HisRepository.Interfaces
{
    public interface IExpertProviderServiceRepository
    {
        /// <summary>
        /// The active users who provide services in a location (PersonId = user id, FullName =
        /// last name then first name).
        /// </summary>
        Task<List<PersonFullName>> GetProviders(int locationId);
    }
}

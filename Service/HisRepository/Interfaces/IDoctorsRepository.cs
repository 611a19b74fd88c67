using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository.Interfaces
{
    public interface IDoctorsRepository
    {
        /// <summary>
        /// Drops the cached doctor list of a location ("DoctorsLocations_{id}"), after its doctors
        /// change.
        /// </summary>
        void RemoveDoctorsLocationsCache(int locationId);

        /// <summary>
        /// The active doctors of the centre or of its wards (id, title = name).
        /// </summary>
        Task<List<TreeViewmodel<int>>> GetDoctorsByParentLocation(int parentLocationId);
    }
}

using Entities.HIS;
using ViewModels.HIS.HisAdmin;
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

        /// <summary>
        /// The doctors of a location with their IHIO settings there, the active ones only when
        /// onlyActive; kept in the cache under "DoctorsLocations_{id}".
        /// </summary>
        Task<List<DoctorInfo>> GetDoctors(int locationId, bool onlyActive, CancellationToken cancellationToken);

        /// <summary>
        /// One doctor of a location with the doctor's IHIO settings there; null when the doctor
        /// isn't the location's.
        /// </summary>
        Task<DoctorInfo> GetDoctorInfo(int locationId, int doctorId, CancellationToken cancellationToken);

        /// <summary>
        /// The active doctors of a location of one education level.
        /// </summary>
        Task<List<DoctorInfo>> GetDoctorsByEducationLevel(int locationId, DoctorsEducationLevels educationLevel, CancellationToken cancellationToken);

        /// <summary>
        /// The medical council number of a doctor of the location (of that education level, when
        /// one is given); empty when there is none.
        /// </summary>
        Task<string> GetRegistrationNo(int locationId, int doctorId, DoctorsEducationLevels? educationLevel, CancellationToken cancellationToken);
    }
}

using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository.Interfaces
{
    public interface IAdmissionReasonRepository
    {
        /// <summary>
        /// The active admission reasons of a centre and its wards (id, title = name).
        /// </summary>
        Task<List<TreeViewmodel<int>>> GetAdmissionRepositoryLocationAsync(int parentLocationId);
    }
}

using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository.Interfaces
{
    public interface IJanbazOfficesRepository
    {
        /// <summary>
        /// The active offices of the veterans' foundation (id, title = name).
        /// </summary>
        Task<List<TreeViewmodel<int>>> GetJanbazOfficesAsync();
    }
}

using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository.Interfaces
{
    public interface IDiseaseRepository
    {
        /// <summary>
        /// The disease histories as a tree: the ones with no parent, each with its children in subs.
        /// </summary>
        Task<List<TreeViewmodel<int>>> GetAllDiseasesAsync();
    }
}

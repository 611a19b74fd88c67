using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository.Interfaces
{
    public interface ISurgeryRepository
    {
        /// <summary>
        /// The surgery histories as a tree: the ones with no parent, each with its children in subs.
        /// </summary>
        Task<List<TreeViewmodel<int>>> GetAllSurgeryAsync();
    }
}

using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository.Interfaces
{
    public interface IMasterServiceGroupRepository
    {
        /// <summary>
        /// The active service groups (id, title = name).
        /// </summary>
        Task<List<TreeViewmodel<int>>> GetMasterServiceGroupCategoriesAsync();
    }
}

using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository.Interfaces
{
    public interface IMasterServiceSubGroupRepository
    {
        /// <summary>
        /// The active service groups (id = group id), each with its active subcategories in subs
        /// (id = subcategory id). When accessable, only the subcategories of the services that a
        /// tariff of the centre's insurers covers; else all of them.
        /// </summary>
        Task<List<TreeViewmodel<int>>> GetSubGroupCategoriesActiveInLocationsAsync(int parentLocationId, bool accessable = true);

        /// <summary>
        /// The active subcategories (id, title = name).
        /// </summary>
        Task<List<TreeViewmodel<int>>> GetSubGroupCategoriesAsync();
    }
}

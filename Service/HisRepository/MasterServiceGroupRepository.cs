/*
 * Reads the active service group categories from the portal database, sorted by name, as flat tree
 * nodes that carry only an id and a title.
 */
using Data;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository
{
    public class MasterServiceGroupRepository(PortalDbContext context) : IMasterServiceGroupRepository
    {
        public async Task<List<TreeViewmodel<int>>> GetMasterServiceGroupCategoriesAsync()
        {
            // AsNoTracking is enough because the rows are only projected into view models and
            // never changed through the context.
            return await context.MasterServiceGroupCategory.AsNoTracking().Where(w => w.IsActive)
                .OrderBy(o => o.GroupCategoryName)
                .Select(s => new TreeViewmodel<int> { id = s.Id, title = s.GroupCategoryName })
                .ToListAsync();
        }
    }
}

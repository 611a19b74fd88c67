/*
 * Builds a two-level tree of active service groups and their active sub-categories. The
 * sub-categories can be narrowed to those that have an active priced service at a given location.
 * A second method returns all active sub-categories as a flat list.
 */
using Data;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository
{
    public class MasterServiceSubGroupRepository(PortalDbContext context) : IMasterServiceSubGroupRepository
    {
        public async Task<List<TreeViewmodel<int>>> GetSubGroupCategoriesActiveInLocationsAsync(int parentLocationId, bool accessable = true)
        {
            var subCategories = context.MasterServiceSubCategory.AsNoTracking().Where(w => w.IsActive);
            if (accessable)
            {
                // covered stays an unexecuted query, so Contains is turned into a subquery of the
                // same SQL statement rather than a separate load.
                var covered = context.MasterServicePriceView.Where(w => w.LocationId == parentLocationId && w.msIsActive)
                    .Select(s => s.SubCategoryId);
                // For example, with accessable true and location 3, a sub-category is kept only if
                // MasterServicePriceView has an active row for location 3 that names its Id.
                subCategories = subCategories.Where(w => covered.Contains(w.Id));
            }
            var subs = await subCategories.OrderBy(o => o.SubCategoryName)
                .Select(s => new TreeViewmodel<int> { id = s.Id, ParentID = s.GroupCategoryId, title = s.SubCategoryName })
                .ToListAsync();
            // Every active group is loaded, including groups that end up with no sub-categories.
            var groups = await context.MasterServiceGroupCategory.AsNoTracking().Where(w => w.IsActive)
                .OrderBy(o => o.GroupCategoryName)
                .Select(s => new TreeViewmodel<int> { id = s.Id, title = s.GroupCategoryName })
                .ToListAsync();
            foreach (var group in groups)
            {
                // Matching happens in memory on ParentID, which holds the sub-category's
                // GroupCategoryId; a sub-category whose group is inactive or missing appears under
                // no group.
                group.subs = subs.Where(w => w.ParentID == group.id).ToList();
                // IsBranch marks only the groups that received at least one sub-category.
                group.IsBranch = group.subs.Count > 0;
            }
            return groups;
        }

        public async Task<List<TreeViewmodel<int>>> GetSubGroupCategoriesAsync()
        {
            return await context.MasterServiceSubCategory.AsNoTracking().Where(w => w.IsActive)
                .OrderBy(o => o.SubCategoryName)
                .Select(s => new TreeViewmodel<int> { id = s.Id, ParentID = s.GroupCategoryId, title = s.SubCategoryName })
                .ToListAsync();
        }
    }
}

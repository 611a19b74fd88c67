/*
 * Loads every surgery history row, untracked and sorted by name, as nodes that carry ParentID, and
 * returns the result of ToTree on that flat list.
 */
using Data;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository
{
    public class SurgeryRepository(PortalDbContext context) : ISurgeryRepository
    {
        public async Task<List<TreeViewmodel<int>>> GetAllSurgeryAsync()
        {
            var surgeries = await context.SurgeryHistories.AsNoTracking().OrderBy(o => o.SurgeryName)
                .Select(s => new TreeViewmodel<int> { id = s.Id, ParentID = s.ParentId, title = s.SurgeryName })
                .ToListAsync();
            return surgeries.ToTree();
        }
    }
}

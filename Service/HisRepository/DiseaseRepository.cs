/*
 * Loads every disease-history row, sorted by name, as flat id/parent/title nodes from one
 * untracked query, and hands that list to ToTree to build the result in memory.
 */
using Data;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository
{
    public class DiseaseRepository(PortalDbContext context) : IDiseaseRepository
    {
        public async Task<List<TreeViewmodel<int>>> GetAllDiseasesAsync()
        {
            var diseases = await context.DiseaseHistory.AsNoTracking().OrderBy(o => o.DiseaseName)
                .Select(s => new TreeViewmodel<int> { id = s.Id, ParentID = s.ParentId, title = s.DiseaseName })
                .ToListAsync();
            return diseases.ToTree();
        }
    }
}

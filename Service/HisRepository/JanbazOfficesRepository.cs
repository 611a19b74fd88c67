/*
 * Returns the active Janbaz offices, sorted by name, as flat id/title nodes with no parent set,
 * read untracked in one query.
 */
using Data;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository
{
    public class JanbazOfficesRepository(PortalDbContext context) : IJanbazOfficesRepository
    {
        public async Task<List<TreeViewmodel<int>>> GetJanbazOfficesAsync()
        {
            return await context.JanbazOffice.AsNoTracking().Where(w => w.IsActive)
                .OrderBy(o => o.JanbazOfficeName)
                .Select(s => new TreeViewmodel<int> { id = s.Id, title = s.JanbazOfficeName })
                .ToListAsync();
        }
    }
}

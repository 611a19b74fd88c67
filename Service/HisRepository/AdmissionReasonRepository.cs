/*
 * Lists the active admission reasons of a centre and of its direct child locations, sorted by
 * name, as id/title pairs for a tree.
 */
using Data;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository
{
    public class AdmissionReasonRepository(PortalDbContext context) : IAdmissionReasonRepository
    {
        public async Task<List<TreeViewmodel<int>>> GetAdmissionRepositoryLocationAsync(int parentLocationId)
        {
            // Only one level down is included: reasons whose location is the centre or whose
            // location's parent is the centre.
            return await context.AdmissionReasons.AsNoTracking()
                .Where(w => w.IsActive && (w.LocationID == parentLocationId || w.Locations.ParentLocationID == parentLocationId))
                .OrderBy(o => o.ReasonName)
                .Select(s => new TreeViewmodel<int> { id = s.Id, title = s.ReasonName })
                .ToListAsync();
        }
    }
}

/*
 * Lists provider users linked to locations, either for one location or for a parent location with
 * its direct children. Names are shown as last name then first name.
 */
using Data;
using Entities.Person;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository
{
    public class ExpertProviderServiceRepository(PortalDbContext context) : IExpertProviderServiceRepository
    {
        public async Task<List<PersonFullName>> GetProviders(int locationId)
        {
            // Only the user's active flag is tested here; the link row itself is not filtered.
            return await context.LocationsProviderUsers.AsNoTracking()
                .Where(w => w.LocationId == locationId && w.User.IsActive)
                .OrderBy(o => o.User.LastName).ThenBy(o => o.User.FirstName)
                .Select(s => new PersonFullName(s.UserID, s.User.LastName + " " + s.User.FirstName))
                .ToListAsync();
        }

        public async Task<List<TreeViewmodel<string>>> GetProvidersByParentLocationId(int parentLocationId)
        {
            // Distinct on the user removes someone linked to both the parent and a child, or to
            // several children. Ids are the users' string ids, hence TreeViewmodel<string>.
            return await context.LocationsProviderUsers.AsNoTracking()
                .Where(w => w.User.IsActive && (w.LocationId == parentLocationId || w.Locations.ParentLocationID == parentLocationId))
                .Select(s => s.User).Distinct()
                .OrderBy(o => o.LastName).ThenBy(o => o.FirstName)
                .Select(s => new TreeViewmodel<string> { id = s.Id, title = s.LastName + " " + s.FirstName })
                .ToListAsync();
        }
    }
}

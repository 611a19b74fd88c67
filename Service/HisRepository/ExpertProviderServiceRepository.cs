using Data;
using Entities.Person;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;

namespace Service.HisRepository
{
    public class ExpertProviderServiceRepository(PortalDbContext context) : IExpertProviderServiceRepository
    {
        public async Task<List<PersonFullName>> GetProviders(int locationId)
        {
            return await context.LocationsProviderUsers.AsNoTracking()
                .Where(w => w.LocationId == locationId && w.User.IsActive)
                .OrderBy(o => o.User.LastName).ThenBy(o => o.User.FirstName)
                .Select(s => new PersonFullName(s.UserID, s.User.LastName + " " + s.User.FirstName))
                .ToListAsync();
        }
    }
}

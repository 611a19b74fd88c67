using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Service.HisRepository.Interfaces;
using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository
{
    public class DoctorsRepository(PortalDbContext context, IMemoryCache cache) : IDoctorsRepository
    {
        public void RemoveDoctorsLocationsCache(int locationId)
        {
            cache.Remove($"DoctorsLocations_{locationId}");
        }

        public async Task<List<TreeViewmodel<int>>> GetDoctorsByParentLocation(int parentLocationId)
        {
            return await context.LocationsDoctors.AsNoTracking()
                .Where(w => w.IsActive && w.Doctors.IsActive
                            && (w.LocationId == parentLocationId || w.Locations.ParentLocationID == parentLocationId))
                .Select(s => s.Doctors).Distinct()
                .OrderBy(o => o.LastName).ThenBy(o => o.FirstName)
                .Select(s => new TreeViewmodel<int> { id = s.Id, title = s.FirstName + " " + s.LastName })
                .ToListAsync();
        }
    }
}

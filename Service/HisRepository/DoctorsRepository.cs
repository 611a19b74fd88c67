/*
 * Reads the doctors assigned to locations. Each location's list is cached under
 * DoctorsLocations_{locationId}. The list holds every active assignment together with the doctor's
 * own active flag, so GetDoctors can serve both all and only-active requests from one entry.
 * GetDoctorInfo, GetDoctorsByEducationLevel and GetRegistrationNo all read through that cache. No
 * expiration is set here, so RemoveDoctorsLocationsCache has to run after a location's assignments
 * or doctor data change, or readers keep the old list.
 */
using Data;
using Entities.HIS;
using ViewModels.HIS.HisAdmin;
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

        /// <summary>
        /// Takes doctors assigned to the location itself or to one of its direct children, with
        /// both the assignment and the doctor active. Distinct removes a doctor linked to several
        /// of those locations before the name sort.
        /// </summary>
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
    
        public async Task<List<DoctorInfo>> GetDoctors(int locationId, bool onlyActive, CancellationToken cancellationToken)
        {
            // The cancellation token only reaches the query when the entry is first built; later
            // calls are answered from memory.
            var doctors = await cache.GetOrCreateAsync($"DoctorsLocations_{locationId}",
                _ => LocationDoctors(locationId).ToListAsync(cancellationToken));
            // onlyActive false also keeps doctors whose own flag is off; the assignment itself is
            // already active in every cached row.
            return doctors.Where(w => !onlyActive || w.IsActive).Select(s => s.Doctor).ToList();
        }

        public async Task<DoctorInfo> GetDoctorInfo(int locationId, int doctorId, CancellationToken cancellationToken)
        {
            return (await GetDoctors(locationId, false, cancellationToken)).FirstOrDefault(f => f.Id == doctorId);
        }

        public async Task<List<DoctorInfo>> GetDoctorsByEducationLevel(int locationId, DoctorsEducationLevels educationLevel, CancellationToken cancellationToken)
        {
            return (await GetDoctors(locationId, true, cancellationToken)).Where(w => w.EducationLevel == educationLevel).ToList();
        }

        public async Task<string> GetRegistrationNo(int locationId, int doctorId, DoctorsEducationLevels? educationLevel, CancellationToken cancellationToken)
        {
            var doctor = await GetDoctorInfo(locationId, doctorId, cancellationToken);
            // Returns an empty string when the doctor is not assigned at the location, or when an
            // education level is given and differs from the doctor's; a null educationLevel skips
            // that test. Inactive doctors still count here, since GetDoctorInfo asks for all.
            return doctor == null || (educationLevel != null && doctor.EducationLevel != educationLevel)
                ? ""
                : doctor.RegisterationNo.ToString();
        }

        private IQueryable<LocationDoctor> LocationDoctors(int locationId)
        {
            return context.LocationsDoctors.AsNoTracking()
                .Where(w => w.LocationId == locationId && w.IsActive)
                .OrderBy(o => o.Doctors.LastName).ThenBy(o => o.Doctors.FirstName)
                .Select(s => new LocationDoctor(s.Doctors.IsActive, new DoctorInfo
                {
                    Id = s.DoctorId,
                    FullName = s.Doctors.FirstName + " " + s.Doctors.LastName,
                    RegisterationNo = s.Doctors.RegisterationNo,
                    EducationLevel = s.Doctors.EducationLevel,
                    IhioCpartyItemId = s.IhioCpartyItemId,
                    IhioUserName = s.IhioUserName,
                    IhioPassword = s.IhioPassword,
                    IhioPartnerId = s.IhioPartnerId,
                    IhioCPartyId = s.IhioCPartyId,
                    IsIhioSaveReception = s.IsIhioSaveReception ?? false,
                    LocationId = s.LocationId,
                    DoctorFieldId = s.Doctors.DoctorFieldId,
                    DoctorUserId = s.Doctors.UserID
                }));
        }

        private record LocationDoctor(bool IsActive, DoctorInfo Doctor);
    }
}

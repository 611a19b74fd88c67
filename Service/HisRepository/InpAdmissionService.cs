/*
 * Computes the inpatient dashboard indicators for a location, or for everything when locationId is
 * 0. It returns labelled values in a fixed order: three bed counts, three admission counts, then
 * the bed occupancy percentage.
 */
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;

namespace Service.HisRepository
{
    public class InpAdmissionService(PortalDbContext context) : IInpAdmissionService
    {
        public List<InpatientIndicator> LoadIndicatorValues(int locationId)
        {
            // Counts beds whose parent or grandparent is the location; a bed with a null status
            // counts as Empty.
            var beds = context.Locations.AsNoTracking().Where(w => w.LocationReceptionType == LocationReceptionType.Bed && w.IsActive)
                .Where(w => locationId == 0 || w.ParentLocationID == locationId || w.Parent.ParentLocationID == locationId)
                .Select(s => s.BedStatusType ?? BedStatusType.Empty).ToList();
            // Left as a query, so each Count below is a separate round trip. Admissions match on
            // LocationID itself, not on child locations.
            var inpatients = context.Admissions.AsNoTracking()
                .Where(w => w.IsActive && w.AdmissionType == AdmissionType.Inpatient && (locationId == 0 || w.LocationID == locationId));
            var today = DateTime.Today;
            var allBeds = beds.Count(c => c != BedStatusType.Block);
            var occupied = beds.Count(c => c == BedStatusType.InUse);
            // Occupancy is occupied beds over unblocked beds. For example, 37 of 50 gives 74.0 and
            // 2 of 3 gives 66.7; zero unblocked beds gives 0.
            return new List<InpatientIndicator>
            {
                new("تعداد تخت فعال", allBeds),
                new("تخت اشغال", occupied),
                new("تخت خالی", beds.Count(c => c == BedStatusType.Empty)),
                new("بیماران بستری", inpatients.Count(c => c.DischargeType == DischargeType.Bedriden)),
                new("پذیرش امروز", inpatients.Count(c => c.DateIn >= today)),
                new("ترخیص امروز", inpatients.Count(c => c.DateOut >= today && c.DischargeType != DischargeType.Bedriden)),
                new("ضریب اشغال تخت", allBeds == 0 ? 0 : Math.Round(occupied * 100m / allBeds, 1))
            };
        }
    }
}

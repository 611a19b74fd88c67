/*
 * Seeds one clinic ward under the first centre directly through the database context, together
 * with everything an admission there needs: a doctor, an admission reason, two services and fixed
 * tariffs for three insurers. Make builds the entities in memory, saves once so the generated Ids
 * exist, then uses those Ids for national codes and for the per-insurer price rows, and saves
 * again. Afterwards it drops the application's cached lists for the centre and ward so the running
 * site reads the new rows. The returned record carries only Ids, and the tests work from those.
 */
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;

namespace WebAppHis.Tests;

/// <summary>
/// A clinic ward of the first centre ready for admissions. The catalogue, doctors and tariffs
/// belong to the HISAdmin screens, so they go in directly: a general doctor of the ward whose
/// specialty offers the ward's service subcategory, an admission reason, and two services priced
/// for the free insurer (Id 1: 150000 and 60000 fixed), a primary insurer at 70% (100000 and
/// 40000 fixed) and a secondary one (80000 and 30000 fixed), all three linked to the centre.
/// </summary>
public record ClinicDesk(int CentreId, int WardId, int DoctorId, int ReasonId, int PrimaryId, int SecondId, long Service1, long Service2)
{
    public static ClinicDesk Make(WebAppFactory factory, string name)
    {
        // The context is scoped, so it comes from its own scope, and that scope is disposed when
        // Make returns.
        using var scope = factory.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
        // Single throws unless exactly one location has the first centre's name, so every desk
        // hangs under that same centre.
        var centre = db.Locations.Single(l => l.LocationName == DatabaseStartup.FirstCentreName);
        var ward = new Locations
        {
            LocationName = "درمانگاه " + name, ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1,
            LocationReceptionType = LocationReceptionType.Clinic, OutPatientAdmit = true
        };
        // The field links the doctor to the ward's service subcategory through the
        // DoctorFieldService row added below, which is what lets the ward's services be offered
        // for this doctor.
        var field = new DoctorFieldCategory { FieldName = "تخصص " + name };
        var doctor = new Doctors { FirstName = "رضا", LastName = "پزشک " + name, EducationLevel = DoctorsEducationLevels.General, DoctorFieldCategory = field, RegisterationNo = 12345 };
        var group = new MasterServiceGroupCategory { GroupCategoryName = "گروه " + name, ServiceType = "12", IsDrugGroup = false };
        var sub = new MasterServiceSubCategory { SubCategoryName = "دسته " + name, MasterServiceGroupCategories = group };
        // The order of this array matters: index 0 is priced with the first number of each price
        // pair below and index 1 with the second.
        var services = new[] { "ویزیت " + name, "نوار قلب " + name }
            .Select(s => new MasterService { ServiceName = s, DisplayServiceName = s, GroupCategory = group, SubCategory = sub, IsDrug = false }).ToArray();
        var reason = new AdmissionReason { ReasonName = "بیماری " + name, Locations = ward };
        db.AddRange(ward, doctor, reason, new LocationsDoctors { Doctors = doctor, Locations = ward },
            new DoctorFieldService { DoctorFieldCategory = field, MasterServiceSubCategory = sub, Locations = ward });
        db.MasterServices.AddRange(services);
        // Insurer 1 is created only when no earlier Make call has added it, so tests sharing a
        // database keep a single free insurer; it is saved here, before the other two insurers are
        // added.
        if (!db.Insurers.Any(i => i.Id == 1))
        {
            db.Insurers.Add(new Insurer { Id = 1, InsurerName = "آزاد", InsurerType = InsurerType.Both, InsuranceBox = new InsuranceBox { Name = "آزاد", Code = 1 } });
            db.SaveChanges();
        }
        var primary = new Insurer { InsurerName = "پایه " + name, InsurerType = InsurerType.Primary, OutPatientPercentage = 70, InsuranceBox = new InsuranceBox { Name = "صندوق " + name, Code = 2 } };
        var second = new Insurer { InsurerName = "تکمیلی " + name, InsurerType = InsurerType.Secondary, OutPatientPercentage = 100, InsuranceBox = new InsuranceBox { Name = "تکمیلی " + name, Code = 3 } };
        db.Insurers.AddRange(primary, second);
        // This save gives Ids to the ward, doctor, reason, services and both new insurers, and the
        // steps below read those Ids.
        db.SaveChanges();
        // Each service Id is padded to five digits after a leading 9, e.g. Id 42 gives "900042";
        // the codes are written by the save at the end.
        foreach (var service in services)
            service.NationalCode = $"9{service.Id:00000}";

        // Tariffs start a month back and run a year from then, so today always falls inside their
        // dates.
        var applyDate = DateTime.Today.AddMonths(-1);
        foreach (var (insurerId, prices) in new[] { (1, new[] { 150000m, 60000m }), (primary.Id, new[] { 100000m, 40000m }), (second.Id, new[] { 80000m, 30000m }) })
        {
            // An existing centre link is reused, which matters for insurer 1 when an earlier desk
            // already linked it; a new link is created without a price difference.
            var link = db.InsurersLocations.FirstOrDefault(l => l.LocationId == centre.Id && l.InsurerId == insurerId)
                       ?? new InsurersLocations { LocationId = centre.Id, InsurerId = insurerId, HasDiffrence = false };
            for (var i = 0; i < services.Length; i++)
            {
                // Each insurer gets one history per service, so one call adds six histories, each
                // with a fixed-cost detail and a covering contract for that service.
                var history = new InsurerHistory { HistoryName = "تعرفه " + name, InsurerId = insurerId, InsurersLocations = link };
                db.InsurerHistoryDetails.Add(new InsurerHistoryDetail
                {
                    IsFixedCost = true, FixedCostValue = prices[i], StartDate = applyDate, EndDate = applyDate.AddYears(1), ApplyDate = applyDate, InsurerHistory = history
                });
                db.MasterServiceInsuranceContract.Add(new MasterServiceInsuranceContract
                {
                    MasterServiceId = services[i].Id, InsurerHistory = history, InsurersLocations = link, IsInsurerCovered = true
                });
            }
        }
        db.SaveChanges();
        // The cache comes from the root provider, the same one the site uses, and the keys are
        // built from the centre and ward Ids.
        var cache = factory.Services.GetRequiredService<IMemoryCache>();
        cache.Remove($"InsurersLocationList_{centre.Id}");
        cache.Remove($"DoctorsLocations_{ward.Id}");
        cache.Remove($"LocationSettings_{centre.Id}");
        // Service1 is the first service in the array and Service2 the second, matching their
        // prices.
        return new ClinicDesk(centre.Id, ward.Id, doctor.Id, reason.Id, primary.Id, second.Id, services[0].Id, services[1].Id);
    }
}

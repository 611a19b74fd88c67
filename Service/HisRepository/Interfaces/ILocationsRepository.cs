using Entities.LocationsEntities;
using Entities.ReportsEntities;
using ViewModels.Location;
using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository.Interfaces
{
    public interface ILocationsRepository
    {
        /// <summary>
        /// The children of a location whose name contains the search text (all when it is empty).
        /// </summary>
        Task<List<LocationViewModelSmall>> GetAllLocationsAsync(int parentLocationId, string search);

        /// <summary>
        /// The wards of a centre with their rooms and beds (each ward, room and bed a row).
        /// </summary>
        Task<List<LocationViewModelSmall>> GetAllInPatientLocationsAsync(int parentLocationId);

        /// <summary>
        /// The centres, or only the given location when its id is not 0, as tree nodes (id, title =
        /// name); withChildren adds their children as subs.
        /// </summary>
        Task<List<TreeViewmodel<int>>> GetAllLocationsAsync(bool withChildren, int parentLocationId = 0);

        /// <summary>
        /// Every location as a tree node (id, ParentID, title = name), centres first; each node's
        /// subs hold its children, which stand in the list as well.
        /// </summary>
        Task<List<TreeViewmodel<int>>> GetAllLocationsAsync();

        /// <summary>
        /// The given centres as tree nodes (id, title = name), each with its wards in subs.
        /// </summary>
        Task<List<TreeViewmodel<int>>> GetAllLocationsAsync(List<LocationNameViewmodel> parentLocations);

        /// <summary>
        /// The tree of location activity types.
        /// </summary>
        Task<List<LocationsActivityTypeTreeView>> GetAllLocationsActivityTypeAsync();

        /// <summary>
        /// True when another location under the same parent has this name. The parent is the one
        /// parentLocationName names (see FindByLocationNameAsync), else parentLocationId.
        /// </summary>
        Task<bool> IsExistLocations(string locationName, int id, string parentLocationName, int? parentLocationId);

        /// <summary>
        /// The location named "name`id" (by the id), or else by its name; null when none.
        /// </summary>
        Task<Locations> FindByLocationNameAsync(string locationName);

        /// <summary>
        /// The dashboard procedures of a location, or only those of one report when reportId is
        /// given.
        /// </summary>
        Task<List<LocationDashbordSP>> GetStoredProceduresByLocationIDAsync(int locationId, int? reportId = null);

        /// <summary>
        /// The active reports of one use that serve a location (its own, and those of no
        /// location), or only one report when reportId is given; the reports are kept in the cache
        /// under "LocationReports".
        /// </summary>
        Task<List<LocationReportsViewmodel>> GetLocationReports(int locationId, ReportUsageType usageType, int? reportId = null);
    }
}

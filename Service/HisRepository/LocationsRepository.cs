/*
 * Reads locations, location activity types and report settings. Location lists come either as flat
 * view rows, whose enum display names are filled in memory through GetDisplayName, or as
 * TreeViewmodel nodes whose subs are linked in memory from one loaded list. Each overload decides
 * how deep the loaded rows reach. FindByLocationNameAsync resolves the name`id strings the forms
 * send and is reused by IsExistLocations. Active reports are cached under one shared key and
 * filtered on each call.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using Common.Utilities;
using Data;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.EntityFrameworkCore;
using Service.HisRepository.Interfaces;
using ViewModels.Location;
using ViewModels.ReportRequiermentsViewModels;

namespace Service.HisRepository
{
    public class LocationsRepository(PortalDbContext context, IMemoryCache cache) : ILocationsRepository
    {
        public async Task<List<LocationViewModelSmall>> GetAllLocationsAsync(int parentLocationId, string search)
        {
            // Lists only the direct children of the parent. The name filter is a substring match,
            // applied only when search has a value.
            var query = context.Locations.AsNoTracking().Where(w => w.ParentLocationID == parentLocationId);
            if (search.HasValue())
                query = query.Where(w => w.LocationName.Contains(search));
            return await SmallLocations(query);
        }

        public async Task<List<LocationViewModelSmall>> GetAllInPatientLocationsAsync(int parentLocationId)
        {
            // The array holds nullable values so Contains matches the nullable column; locations
            // with no reception type are excluded. Wards, rooms and beds are taken from the child,
            // grandchild and great-grandchild levels.
            var wardTypes = new LocationReceptionType?[] { LocationReceptionType.Ward, LocationReceptionType.Room, LocationReceptionType.Bed };
            return await SmallLocations(context.Locations.AsNoTracking()
                .Where(w => wardTypes.Contains(w.LocationReceptionType))
                .Where(w => w.ParentLocationID == parentLocationId || w.Parent.ParentLocationID == parentLocationId
                            || w.Parent.Parent.ParentLocationID == parentLocationId));
        }

        private async Task<List<LocationViewModelSmall>> SmallLocations(IQueryable<Locations> query)
        {
            var locations = await query.OrderBy(o => o.LocationName)
                .Select(s => new LocationViewModelSmall
                {
                    LocationID = s.Id,
                    LocationName = s.LocationName,
                    IsActive = s.IsActive,
                    ApprovedBeds = s.ApprovedBeds,
                    ActiveBeds = s.ActiveBeds,
                    BaseLocationType = s.baseLocationTypes,
                    LocationReceptionType = s.LocationReceptionType,
                    ParentLocationID = s.ParentLocationID,
                    ParentLocationName = s.Parent.LocationName,
                    BedStatusType = s.BedStatusType ?? 0,
                    EnableSaveRelatedAdmissionInfo = s.EnableSaveRelatedAdmissionInfo,
                    InPatientAdmit = s.InPatientAdmit,
                    OutPatientAdmit = s.OutPatientAdmit,
                    UnderCarePatientAdmit = s.UnderCarePatientAdmit
                }).ToListAsync();
            // Display names are filled after loading because GetDisplayName uses reflection on the
            // enum. The reception type's name and id stay unset when the type is null.
            foreach (var item in locations)
            {
                item.BaseLocationTypeName = GetDisplayName(item.BaseLocationType);
                if (item.LocationReceptionType.HasValue)
                {
                    item.LocationReceptionTypeName = GetDisplayName(item.LocationReceptionType.Value);
                    item.LocationReceptionTypeId = (int)item.LocationReceptionType.Value;
                }
            }
            return locations;
        }

        /// <summary>
        /// With parentLocationId 0, all locations load and the roots are those with no parent.
        /// Otherwise only the parent and its direct children load: for example, 5 gives node 5 with
        /// its children as subs, each child with empty subs. Without withChildren, the roots come
        /// back with subs unset.
        /// </summary>
        public async Task<List<TreeViewmodel<int>>> GetAllLocationsAsync(bool withChildren, int parentLocationId = 0)
        {
            var query = context.Locations.AsNoTracking();
            if (parentLocationId != 0)
                query = query.Where(w => w.Id == parentLocationId || w.ParentLocationID == parentLocationId);
            var locations = await query.OrderBy(o => o.LocationName)
                .Select(s => new TreeViewmodel<int> { id = s.Id, ParentID = s.ParentLocationID, title = s.LocationName })
                .ToListAsync();

            var roots = locations.Where(w => parentLocationId == 0 ? w.ParentID == null : w.id == parentLocationId).ToList();
            if (withChildren)
                foreach (var root in roots)
                    AddChildren(root, locations);
            return roots;
        }

        public async Task<List<TreeViewmodel<int>>> GetAllLocationsAsync()
        {
            // Ordering by ParentLocationID != null puts top-level locations first, each group
            // sorted by name.
            var locations = await context.Locations.AsNoTracking()
                .OrderBy(o => o.ParentLocationID != null).ThenBy(o => o.LocationName)
                .Select(s => new TreeViewmodel<int> { id = s.Id, ParentID = s.ParentLocationID, title = s.LocationName })
                .ToListAsync();
            // Every node is returned, not only the roots, and each also appears in its parent's
            // subs, so the result is the full list with links added.
            foreach (var location in locations)
            {
                location.subs = locations.Where(w => w.ParentID == location.id).ToList();
                location.IsBranch = location.subs.Count > 0;
            }
            return locations;
        }

        public async Task<List<TreeViewmodel<int>>> GetAllLocationsAsync(List<LocationNameViewmodel> parentLocations)
        {
            var ids = parentLocations.Select(s => s.LocationId).ToList();
            // Loads the given locations and their direct children. The roots are the given ids,
            // each with one level of subs; a given location that is also a child of another given
            // one appears both as a root and in that root's subs.
            var locations = await context.Locations.AsNoTracking()
                .Where(w => ids.Contains(w.Id) || ids.Contains(w.ParentLocationID.Value))
                .OrderBy(o => o.LocationName)
                .Select(s => new TreeViewmodel<int> { id = s.Id, ParentID = s.ParentLocationID, title = s.LocationName })
                .ToListAsync();
            var roots = locations.Where(w => ids.Contains(w.id)).ToList();
            foreach (var root in roots)
            {
                root.subs = locations.Where(w => w.ParentID == root.id).ToList();
                root.IsBranch = root.subs.Count > 0;
            }
            return roots;
        }

        private static void AddChildren(TreeViewmodel<int> node, List<TreeViewmodel<int>> locations)
        {
            node.subs = locations.Where(w => w.ParentID == node.id).ToList();
            node.IsBranch = node.subs.Count > 0;
            foreach (var sub in node.subs)
                AddChildren(sub, locations);
        }

        public async Task<List<LocationsActivityTypeTreeView>> GetAllLocationsActivityTypeAsync()
        {
            // A missing parent becomes 0, which marks the roots. Every node gets its subs, so the
            // returned roots carry the whole hierarchy however deep it goes.
            var activityTypes = await context.LocationActivityTypes.AsNoTracking().OrderBy(o => o.ActivityName)
                .Select(s => new LocationsActivityTypeTreeView
                {
                    id = s.Id,
                    ParentLocationID = s.ParentActivityTypeID ?? 0,
                    title = s.ActivityName
                }).ToListAsync();
            foreach (var activityType in activityTypes)
                activityType.subs = activityTypes.Where(w => w.ParentLocationID == activityType.id).ToList();
            return activityTypes.Where(w => w.ParentLocationID == 0).ToList();
        }

        public async Task<bool> IsExistLocations(string locationName, int id, string parentLocationName, int? parentLocationId)
        {
            var name = locationName.CleanString();
            if (name == null)
                return false;
            var parent = await FindByLocationNameAsync(parentLocationName);
            // The parent comes from the parent name when that resolves, otherwise from
            // parentLocationId. The check then looks for another location, with a different id,
            // under that parent with the same trimmed name.
            var parentId = parent?.Id ?? parentLocationId;
            return await context.Locations.AnyAsync(a => a.Id != id && a.ParentLocationID == parentId && a.LocationName.Trim() == name);
        }

        /// <summary>
        /// The forms name a location as "name`id", as RenderLocations fills ParentLocationName. Not
        /// tracked, so an update of another location does not carry it along.
        /// </summary>
        public async Task<Locations> FindByLocationNameAsync(string locationName)
        {
            if (!locationName.HasValue())
                return null;
            var separator = locationName.LastIndexOf('`');
            // Text after the last backtick that parses as an integer selects by id, so "Ward A`12"
            // loads location 12. Otherwise the whole cleaned string is matched against trimmed
            // names; with no ordering, which of several equal names is returned is not fixed.
            if (separator >= 0 && int.TryParse(locationName[(separator + 1)..], out var id))
                return await context.Locations.AsNoTracking().FirstOrDefaultAsync(f => f.Id == id);
            var name = locationName.CleanString();
            return await context.Locations.AsNoTracking().FirstOrDefaultAsync(f => f.LocationName.Trim() == name);
        }

        public async Task<List<LocationDashbordSP>> GetStoredProceduresByLocationIDAsync(int locationId, int? reportId = null)
        {
            // A null reportId returns every dashboard procedure of the location, with its category
            // and location navigations loaded.
            return await context.LocationDashbordSP.AsNoTracking()
                .Include(i => i.DashboardReportCategory).Include(i => i.locations)
                .Where(w => w.LocationID == locationId && (reportId == null || w.ReportId == reportId))
                .ToListAsync();
        }

        public async Task<List<LocationReportsViewmodel>> GetLocationReports(int locationId, ReportUsageType usageType, int? reportId = null)
        {
            // All active reports are cached under the single key LocationReports for every
            // location and usage type. No expiration is set here, so report changes show only once
            // that entry is gone.
            var reports = await cache.GetOrCreateAsync("LocationReports", _ => context.Reports.AsNoTracking().Where(w => w.IsActive)
                .OrderBy(o => o.ReportNo)
                .Select(s => new LocationReportsViewmodel
                {
                    ReportId = s.Id,
                    ReportNo = s.ReportNo,
                    FileName = s.FileName,
                    LocationId = s.LocationId ?? 0,
                    ReportUsageType = s.UsageType,
                    IsUsingStoredProcedure = s.IsUsingStoredProcedure ?? false,
                    StoredProcedureName = s.StoredProcedureName
                }).ToListAsync());
            // A report with no location, stored as 0, applies to every location, and a reportId of
            // null or 0 keeps all reports. For example, locationId 7 returns the usage type's
            // reports of location 7 plus those without a location.
            return reports.Where(w => w.ReportUsageType == usageType && (w.LocationId == locationId || w.LocationId == 0)
                                      && (reportId is null or 0 || w.ReportId == reportId)).ToList();
        }

        private static string GetDisplayName(Enum value)
        {
            // Uses the DisplayAttribute name of the enum member. A value without that attribute,
            // or one that does not match a single named member, falls back to ToString.
            return value.GetType().GetField(value.ToString())?.GetCustomAttribute<DisplayAttribute>()?.GetName()
                   ?? value.ToString();
        }
    }
}

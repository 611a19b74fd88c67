/*
 * Extends Identity's RoleManager with read helpers and bulk updates for a role's claims, location
 * links and report access. Reads use no tracking, so the entities they return are snapshots that a
 * save does not write back. Each update first checks that the role exists and returns a failed
 * IdentityResult if it does not. It then loads only the rows it may change, passes them with the
 * wanted keys to ReplaceWith, and returns the result of SaveRowsAsync.
 */
using Data;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Service.Contracts;

namespace Service
{
    public class ApplicationRoleManager : RoleManager<Role>, IApplicationRoleManager
    {
        private readonly PortalDbContext _context;

        public ApplicationRoleManager(IRoleStore<Role> store, IEnumerable<IRoleValidator<Role>> roleValidators,
            ILookupNormalizer keyNormalizer, IdentityErrorDescriber errors, ILogger<RoleManager<Role>> logger,
            PortalDbContext context)
            : base(store, roleValidators, keyNormalizer, errors, logger)
        {
            _context = context;
        }

        public List<Role> GetAllRoles()
        {
            return Roles.AsNoTracking().OrderBy(o => o.Name).ToList();
        }

        public async Task<Role> FindClaimsInRole(string roleId)
        {
            // Returns null for an unknown id. Only Claims is loaded; the other collections are
            // left unloaded.
            return await Roles.AsNoTracking().Include(i => i.Claims).FirstOrDefaultAsync(f => f.Id == roleId);
        }

        public async Task<Role> FindLocationInRole(string roleId)
        {
            return await Roles.AsNoTracking().Include(i => i.LocationRoles).FirstOrDefaultAsync(f => f.Id == roleId);
        }

        public async Task<Role> FindReportsInRole(string roleId)
        {
            return await Roles.AsNoTracking().Include(i => i.ReportAccess).FirstOrDefaultAsync(f => f.Id == roleId);
        }

        public async Task<IdentityResult> AddOrUpdateClaimsAsync(string roleId, string claimType, IList<string> claimValues)
        {
            if (!await _context.Roles.AnyAsync(a => a.Id == roleId))
                return RoleNotFound();
            // Only rows of this role with this claim type are loaded, so claims of other types
            // never reach ReplaceWith.
            var claims = await _context.RoleClaims.Where(w => w.RoleId == roleId && w.ClaimType == claimType).ToListAsync();
            _context.RoleClaims.ReplaceWith(claims, RowReplacement.CleanValues(claimValues), k => k.ClaimValue,
                value => new RoleClaim { RoleId = roleId, ClaimType = claimType, ClaimValue = value });
            return await _context.SaveRowsAsync();
        }

        public async Task<IdentityResult> AddOrUpdateLocationRolesByRoleAsync(string roleId, IList<string> locationIds)
        {
            if (!await _context.Roles.AnyAsync(a => a.Id == roleId))
                return RoleNotFound();
            var ids = RowReplacement.ParseIds(locationIds);
            // Ids that match no location are dropped here. For example, if parsing gave 3 and 99
            // and only location 3 exists, only 3 goes on to ReplaceWith.
            ids = await _context.Locations.Where(w => ids.Contains(w.Id)).Select(s => s.Id).ToListAsync();
            var locationRoles = await _context.LocationRoles.Where(w => w.RoleID == roleId).ToListAsync();
            _context.LocationRoles.ReplaceWith(locationRoles, ids, k => k.LocationId,
                id => new LocationRoles { RoleID = roleId, LocationId = id });
            return await _context.SaveRowsAsync();
        }

        public async Task<IdentityResult> AddOrUpdateAccessReportsByRoleAsync(string roleId, IList<string> reportIds, CancellationToken cancellationToken)
        {
            if (!await _context.Roles.AnyAsync(a => a.Id == roleId, cancellationToken))
                return RoleNotFound();
            var ids = RowReplacement.ParseIds(reportIds);
            // Same filtering against Reports. The token is passed to every query and to the save.
            ids = await _context.Reports.Where(w => ids.Contains(w.Id)).Select(s => s.Id).ToListAsync(cancellationToken);
            var reportAccess = await _context.ReportAccesses.Where(w => w.RoleId == roleId).ToListAsync(cancellationToken);
            _context.ReportAccesses.ReplaceWith(reportAccess, ids, k => k.ReportsId,
                id => new ReportAccess { RoleId = roleId, ReportsId = id });
            return await _context.SaveRowsAsync(cancellationToken);
        }

        public async Task<List<LocationRoles>> GetLocationRoleByLocation(int locationId)
        {
            // Include loads each link's Role, so the list can be ordered by role name and show it.
            return await _context.LocationRoles.AsNoTracking().Include(i => i.Role)
                .Where(w => w.LocationId == locationId).OrderBy(o => o.Role.Name).ToListAsync();
        }

        public async Task<List<User>> GetUsersInRoleAsync(string roleId)
        {
            // Walks the UserRoles links and projects each linked User, sorted by last name.
            return await _context.UserRoles.AsNoTracking().Where(w => w.RoleId == roleId)
                .Select(s => s.User).OrderBy(o => o.LastName).ToListAsync();
        }

        private static IdentityResult RoleNotFound()
        {
            // nameof makes the code read RoleNotFound. The description is a Persian message.
            return IdentityResult.Failed(new IdentityError { Code = nameof(RoleNotFound), Description = "نقش یافت نشد." });
        }
    }
}

using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Identity;

namespace Service.Contracts
{
    /// <summary>
    /// The role manager of Identity, plus what a role holds: its claims, its locations
    /// (LocationRoles) and its reports (ReportAccess).
    /// </summary>
    public interface IApplicationRoleManager
    {
        #region RoleManager
        Task<IdentityResult> CreateAsync(Role role);
        Task<IdentityResult> UpdateAsync(Role role);
        Task<IdentityResult> DeleteAsync(Role role);
        Task<Role> FindByIdAsync(string roleId);
        Task<Role> FindByNameAsync(string roleName);
        #endregion

        /// <summary>
        /// Every role, by name.
        /// </summary>
        List<Role> GetAllRoles();

        /// <summary>
        /// The role with its Claims; null when there is none.
        /// </summary>
        Task<Role> FindClaimsInRole(string roleId);

        /// <summary>
        /// The role with its LocationRoles; null when there is none.
        /// </summary>
        Task<Role> FindLocationInRole(string roleId);

        /// <summary>
        /// The role with its ReportAccess rows; null when there is none.
        /// </summary>
        Task<Role> FindReportsInRole(string roleId);

        /// <summary>
        /// The role's claims of this type become exactly these values (blank values are skipped).
        /// Fails when the role does not exist.
        /// </summary>
        Task<IdentityResult> AddOrUpdateClaimsAsync(string roleId, string claimType, IList<string> claimValues);

        /// <summary>
        /// The role's locations become exactly these location ids; ids that are no number or no
        /// location are skipped. Fails when the role does not exist.
        /// </summary>
        Task<IdentityResult> AddOrUpdateLocationRolesByRoleAsync(string roleId, IList<string> locationIds);

        /// <summary>
        /// The role's reports become exactly these report ids; ids that are no number or no report
        /// are skipped. Fails when the role does not exist.
        /// </summary>
        Task<IdentityResult> AddOrUpdateAccessReportsByRoleAsync(string roleId, IList<string> reportIds, CancellationToken cancellationToken);

        /// <summary>
        /// The LocationRoles rows of a location, each with its Role (the help desk's roles of a
        /// ward).
        /// </summary>
        Task<List<LocationRoles>> GetLocationRoleByLocation(int locationId);

        /// <summary>
        /// The users in the role with this id.
        /// </summary>
        Task<List<User>> GetUsersInRoleAsync(string roleId);
    }
}

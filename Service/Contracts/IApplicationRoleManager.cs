using Entities.IdentityEntities;
using Microsoft.AspNetCore.Identity;

namespace Service.Contracts
{
    /// <summary>
    /// The role manager of Identity.
    /// </summary>
    public interface IApplicationRoleManager
    {
        Task<IdentityResult> CreateAsync(Role role);
        Task<Role> FindByNameAsync(string roleName);
    }
}

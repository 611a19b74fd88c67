/*
 * Decides whether a user may run an action. Unauthenticated users never may and members of the
 * seeded admin role always may. Anyone else needs a DynamicPermission claim whose value names the
 * action.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using Services.Contracts;
using ViewModels.Settings;

namespace Services
{
    public class SecurityTrimmingService(IHttpContextAccessor accessor, IOptions<AdminUserSeed> adminUserSeed) : ISecurityTrimmingService
    {
        public const string DynamicPermissionClaimType = "DynamicPermission";

        /// <summary>
        /// The claim value that grants one action.
        /// </summary>
        public static string ActionId(string area, string controller, string action) => $"{area}:{controller}:{action}";

        public bool CanCurrentUserAccess(string area, string controller, string action)
        {
            return CanUserAccess(accessor.HttpContext?.User, area, controller, action);
        }

        public bool CanUserAccess(ClaimsPrincipal user, string area, string controller, string action)
        {
            if (user?.Identity?.IsAuthenticated != true)
                return false;
            if (user.IsInRole(adminUserSeed.Value.RoleName))
                return true;
            var actionId = ActionId(area, controller, action);
            // The claim value is matched ignoring case, so "admin:users:index" also grants the
            // action.
            return user.HasClaim(c => c.Type == DynamicPermissionClaimType && string.Equals(c.Value, actionId, StringComparison.OrdinalIgnoreCase));
        }
    }
}

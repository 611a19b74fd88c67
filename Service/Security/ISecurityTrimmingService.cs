using System.Security.Claims;

namespace Services.Contracts
{
    /// <summary>
    /// Whether a user may use a secured action: the user, directly or through a role, holds the
    /// "DynamicPermission" claim for it, or is in the seeded admin role.
    /// </summary>
    public interface ISecurityTrimmingService
    {
        bool CanCurrentUserAccess(string area, string controller, string action);
        bool CanUserAccess(ClaimsPrincipal user, string area, string controller, string action);
    }
}

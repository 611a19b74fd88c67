using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Services.Contracts;

namespace Services
{
    public class DynamicPermissionRequirement : IAuthorizationRequirement
    {
    }

    /// <summary>
    /// The "DynamicPermission" policy: lets the request through when the user may use the area,
    /// controller and action it is routed to.
    /// </summary>
    public class DynamicPermissionHandler(ISecurityTrimmingService securityTrimming) : AuthorizationHandler<DynamicPermissionRequirement>
    {
        protected override Task HandleRequirementAsync(AuthorizationHandlerContext context, DynamicPermissionRequirement requirement)
        {
            if (context.Resource is HttpContext httpContext)
            {
                var values = httpContext.GetRouteData().Values;
                if (securityTrimming.CanUserAccess(context.User, values["area"]?.ToString() ?? "", values["controller"]?.ToString(), values["action"]?.ToString()))
                    context.Succeed(requirement);
            }
            return Task.CompletedTask;
        }
    }
}

/*
 * Lists every controller action guarded by a given authorization policy. Action descriptors are
 * grouped by controller type and then by action name. If a controller's own attributes carry the
 * policy, all its actions are secured; otherwise each method must carry the policy itself.
 * Controllers with no secured action are dropped, and the rest are sorted by area and then by
 * controller name.
 */
using System.ComponentModel;
using System.Reflection;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Services.Contracts;
using ViewModels.DynamicAccess;

namespace Services
{
    /// <summary>
    /// Reads the actions MVC has found. AreaName comes from [Area]; the display names come from
    /// [DisplayName], null where there is none. A controller's reads "group|page": the group
    /// becomes AreaDisplayName and the page ControllerDisplayName.
    /// </summary>
    public class MvcActionsDiscoveryService(IActionDescriptorCollectionProvider actionDescriptors) : IMvcActionsDiscoveryService
    {
        public ICollection<ControllerViewModel> GetAllSecuredControllerActionsWithPolicy(string policyName)
        {
            var controllers = new List<ControllerViewModel>();
            var actionsByController = actionDescriptors.ActionDescriptors.Items.OfType<ControllerActionDescriptor>()
                .GroupBy(g => g.ControllerTypeInfo);
            foreach (var controllerActions in actionsByController)
            {
                var controllerType = controllerActions.Key;
                // inherit: true also reads attributes declared on base controller classes.
                var controllerAttributes = controllerType.GetCustomAttributes(true).Cast<Attribute>().ToList();
                var controllerSecured = HasPolicy(controllerAttributes, policyName);
                var displayName = controllerType.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName;
                // For example, "Reports|Patients" gives AreaDisplayName "Reports" and
                // ControllerDisplayName "Patients", while "Patients" alone gives a null
                // AreaDisplayName and the whole text as ControllerDisplayName.
                var separator = displayName?.IndexOf('|') ?? -1;
                var controller = new ControllerViewModel
                {
                    AreaName = controllerType.GetCustomAttribute<AreaAttribute>()?.RouteValue,
                    ControllerName = controllerActions.First().ControllerName,
                    AreaDisplayName = separator < 0 ? null : displayName[..separator].Trim(),
                    ControllerDisplayName = separator < 0 ? displayName : displayName[(separator + 1)..].Trim(),
                    ControllerAttributes = controllerAttributes
                };

                // GET and POST of one name share one claim value, so they make one entry.
                foreach (var sameName in controllerActions.GroupBy(g => g.ActionName))
                {
                    var methods = sameName.Select(s => s.MethodInfo.GetCustomAttributes(true).Cast<Attribute>().ToList()).ToList();
                    // A method counts when the controller is secured or the method itself carries
                    // the policy; the controller's attributes are not merged into the method's
                    // list.
                    var secured = methods.Where(w => controllerSecured || HasPolicy(w, policyName)).ToList();
                    if (secured.Count == 0)
                        continue;
                    // The attributes of the first secured method that has a DisplayName are used,
                    // else those of the first secured one, so a name set only on the POST method
                    // still shows.
                    var attributes = secured.FirstOrDefault(f => f.OfType<DisplayNameAttribute>().Any()) ?? secured[0];
                    controller.MvcActions.Add(new ActionViewModel
                    {
                        ControllerId = controller.ControllerId,
                        ActionName = sameName.Key,
                        ActionDisplayName = attributes.OfType<DisplayNameAttribute>().FirstOrDefault()?.DisplayName,
                        ActionAttributes = attributes,
                        IsSecuredAction = true
                    });
                }

                if (controller.MvcActions.Count > 0)
                    controllers.Add(controller);
            }
            return controllers.OrderBy(o => o.AreaName).ThenBy(o => o.ControllerName).ToList();
        }

        private static bool HasPolicy(IEnumerable<Attribute> attributes, string policyName)
        {
            // The policy is matched by exact, case-sensitive string equality, so an [Authorize]
            // without a policy never matches a non-null name.
            return attributes.OfType<AuthorizeAttribute>().Any(a => a.Policy == policyName);
        }
    }
}

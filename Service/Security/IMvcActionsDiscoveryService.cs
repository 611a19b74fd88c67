using ViewModels.DynamicAccess;

namespace Services.Contracts
{
    /// <summary>
    /// The controllers and actions of the program that a policy guards.
    /// </summary>
    public interface IMvcActionsDiscoveryService
    {
        /// <summary>
        /// Every controller with the actions that carry [Authorize(Policy = policyName)] on
        /// themselves or on their controller; one entry per action name.
        /// </summary>
        ICollection<ControllerViewModel> GetAllSecuredControllerActionsWithPolicy(string policyName);
    }
}

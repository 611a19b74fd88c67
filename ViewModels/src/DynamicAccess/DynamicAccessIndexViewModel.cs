/*
 * Carries the data for a dynamic-access page: a user or a role loaded with its claims, the secured
 * controllers with their actions, and action-id strings.
 */
using Entities.IdentityEntities;
using System.Collections.Generic;

namespace ViewModels.DynamicAccess
{
    public class DynamicAccessIndexViewModel
    {
        public string ActionIds { get; set; }
        public string ActionIds_ { get; set; }

        public string UserId { get; set; }
        public User UserIncludeUserClaims { get; set; }

        public ICollection<ControllerViewModel> SecuredControllerActions { get; set; }

        public string RoleId { get; set; }
        public Role RoleIncludeRoleClaims { get; set; }
    }
}

/*
 * Identity role claim with string keys, extended with a navigation to its Role.
 */
using Microsoft.AspNetCore.Identity;
namespace Entities.IdentityEntities
{
    public class RoleClaim : IdentityRoleClaim<string>
    {

        #region
        public virtual Role Role { get; set; }
        #endregion
    }
}

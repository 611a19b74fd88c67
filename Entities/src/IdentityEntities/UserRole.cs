/*
 * Identity user-role join row with string keys, with navigations to both its Role and its User.
 */
using Microsoft.AspNetCore.Identity;

namespace Entities.IdentityEntities
{
    public class UserRole : IdentityUserRole<string>
    {
        #region
        public virtual Role Role { get; set; }
        public virtual User User { get; set; }
        #endregion
    }
}

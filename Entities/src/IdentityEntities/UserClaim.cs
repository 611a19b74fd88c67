/*
 * Identity user claim with string keys, plus a navigation to its User.
 */
using Microsoft.AspNetCore.Identity;

namespace Entities.IdentityEntities
{
    public class UserClaim : IdentityUserClaim<string>
    {

        #region
        public virtual User User { get; set; }
        #endregion
    }
}

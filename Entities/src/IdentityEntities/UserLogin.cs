/*
 * Identity external-login record with string keys, extended with a navigation to its User.
 */
using Microsoft.AspNetCore.Identity;

namespace Entities.IdentityEntities
{
    public class UserLogin : IdentityUserLogin<string>
    {
        
        #region
        public virtual User User { get; set; }
        #endregion
    }
}

/*
 * Extends the Identity role with a Description and four navigation collections.
 * ApplicationRoleManager fills these one at a time through Include. The three constructors match
 * IdentityRole's, and the last one also sets Description.
 */
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Identity;

namespace Entities.IdentityEntities
{
    /// <summary>
    /// Identity role with a description, its users, claims, locations and reports.
    /// </summary>
    public class Role : IdentityRole
    {
        public Role()
        {
        }

        public Role(string name) : base(name)
        {
        }

        public Role(string name, string description) : base(name)
        {
            Description = description;
        }

        public string Description { get; set; }

        public virtual ICollection<UserRole> Users { get; set; }
        public virtual ICollection<RoleClaim> Claims { get; set; }
        public virtual ICollection<LocationRoles> LocationRoles { get; set; }
        public virtual ICollection<ReportAccess> ReportAccess { get; set; }
    }
}

/*
 * Join row linking a location to an identity role by their two keys.
 */
using Entities.IdentityEntities;

namespace Entities.LocationsEntities;

public class LocationRoles
{
    public int LocationId { get; set; }
    public Locations Locations { get; set; }

    public string RoleID { get; set; }
    public Role Role { get; set; }
}

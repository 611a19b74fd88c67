/*
 * Join row linking a location to an identity user by location id and user id.
 */
using Entities.IdentityEntities;

namespace Entities.LocationsEntities;

public class LocationUsers
{
    public int LocationId { get; set; }
    public Locations Locations { get; set; }

    public string UserId { get; set; }

    public User User { get; set; }
}

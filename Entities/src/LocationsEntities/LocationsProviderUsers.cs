/*
 * A second location-to-user join, separate from LocationUsers, with the same two keys and
 * navigations.
 */
using Entities.IdentityEntities;

namespace Entities.LocationsEntities;

public class LocationsProviderUsers
{
    public int LocationId { get; set; }

    public Locations Locations { get; set; }

    public string UserID { get; set; }

    public User User { get; set; }
}

/*
 * Plain link of a role id to a location id under its own key. It uses int ids, unlike the string
 * keys of the Identity types.
 */
using Entities.IdentityEntities;
using System.ComponentModel.DataAnnotations;
using Entities.LocationsEntities;

namespace Entities.IdentityEntities
{
    public class UserLocations
    {
        public int UserLocationsID { get; set; }
        public int RoleID { get; set; }
        public int LocationID { get; set; }

    }
}

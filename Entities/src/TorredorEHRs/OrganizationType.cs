/*
 * Holds one organization type, with its code, its name and a collection of Locations records. It
 * inherits from BaseEntity and declares its own int Id.
 */
using Entities.BaseEntities;
using Entities.LocationsEntities;
using System.Collections.Generic;

namespace Entities.TorredorEHRs
{
  public class OrganizationType : BaseEntity
  {
    public int Id { get; set; }
    public string OrganizationTypeCode { get; set; }
    public string OrganizationTypeName { get; set; }
    public ICollection<Locations> Locations { get; set; }
  }
}

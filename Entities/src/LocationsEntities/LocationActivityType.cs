/*
 * Self-referencing tree of location activity types. ParentActivityTypeID points at the parent
 * (null for a root), locationActivityTypes holds child types, and Locations lists the locations
 * using this type.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Entities.BaseEntities;
using Entities.HIS;

namespace Entities.LocationsEntities;

public class LocationActivityType: BaseEntity
{
    public int Id { get; set; }
    public string ActivityName { get; set; }
    [ForeignKey("Parent")]
    public int? ParentActivityTypeID { get; set; }
    public  LocationActivityType Parent { get; set; }
    public virtual ICollection<LocationActivityType> locationActivityTypes { get; set; }
    public virtual ICollection<Locations > Locations { get; set; }
}

/*
 * Lookup of location types keyed by LocationsTypeID, with a display name, an IsBranch flag and the
 * locations of each type. IsBranch defaults to false.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Entities.BaseEntities;

namespace Entities.LocationsEntities
{
    public class LocationsType : BaseEntity
    {
        public int LocationsTypeID { get; set; }

        [Display(Name = "نوع قسمت")]
        public string TypeName { get; set; }
        public bool IsBranch { get; set; }

        #region Navigation
        public virtual ICollection<Locations > Locations  { get; set; }
        #endregion
    }
}

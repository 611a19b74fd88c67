/*
 * Defines a named set of services for one location, to be applied on an AutomaticServicePeriod
 * schedule. IsBed flags bed-related sets, and the services themselves are listed in
 * AutomaticServiceDetail rows.
 */
using Entities.BaseEntities;
using Entities.LocationsEntities;
using System.Collections.Generic;
using System.ComponentModel;

namespace Entities.HIS
{
    [Description("سرویس خودکار")]
    public class AutomaticService : BaseEntity
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public int LocationId { get; set; }
        public Locations Locations { get; set; }
        public AutomaticServicePeriod AutomaticServicePeriod { get; set; }
        public bool IsBed { get; set; }

        public ICollection<AutomaticServiceDetail> AutomaticServiceDetail { get; set; }
    }
}

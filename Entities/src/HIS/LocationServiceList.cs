/*
 * Join row assigning one MasterService, by long id, to one Locations row, by int id.
 */
using Entities.BaseEntities;
using Entities.LocationsEntities;

namespace Entities.HIS;

public class LocationServiceList
{
    public int Id { get; set; }
    public long MasterServiceId { get; set; }
    public MasterService MasterService { get; set; }
    public int LocationId { get; set; }
    public Locations Locations { get; set; }
}

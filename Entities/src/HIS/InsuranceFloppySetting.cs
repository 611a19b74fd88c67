/*
 * Per-location setting with a Title, a Code and an optional FileName. It is tied to a required
 * ParentLocationId, tagged with an AdmitFloppyType, and grouped by FloppyServiceList.
 */
using static Common.ComonEnums;
using Entities.BaseEntities;
using Entities.LocationsEntities;

namespace Entities.HIS;

public class InsuranceFloppySetting : BaseEntity
{
    public int Id { get; set; }
    public string Title { get; set; }
    public string Code { get; set; }
    public string? FileName { get; set; }
    public int ParentLocationId { get; set; }
    public Locations? Locations { get; set; }
    public AdmitFloppyType AdmitFloppyType { get; set; }
}

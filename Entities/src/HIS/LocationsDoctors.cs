/*
 * Links one doctor to one location and carries that pair's Ihio settings. It declares no Id
 * property of its own.
 */
using Entities.BaseEntities;
using Entities.LocationsEntities;
using System.ComponentModel;

namespace Entities.HIS;

[Description("تعریف پزشکان")]
public class LocationsDoctors : BaseEntity
{
    public int DoctorId { get; set; }
    public Doctors Doctors { get; set; }
    public int LocationId { get; set; }
    public Locations Locations { get; set; }
    /// <summary>
    /// Every Ihio field is nullable, so a doctor-location pair may have none of them set.
    /// </summary>
    public string? IhioPartnerItemId { get; set; }
    public string? IhioCpartyItemId { get; set; }
    public string? IhioUserName { get; set; }
    public string? IhioPassword { get; set; }
    public int? IhioPartnerId { get; set; }
    public int? IhioCPartyId { get; set; }
    public bool? IsIhioSaveReception { get; set; }
}

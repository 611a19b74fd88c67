/*
 * Referrer record with optional contact details, a float percentage and a double commission
 * amount. Admissions that reference it collect under it.
 */
using Entities;
using Entities.BaseEntities;

namespace Entities.HIS;

public class IntroducerPatient : BaseEntity
{
    public int Id { get; set; }
    public string? IntroducerName { get; set; }
    public string? PhoneNumber { get; set; }
    public float? Percentage { get; set; }
    public double? ComissionAmount { get; set; }

    public ICollection<Admission> Admissions { get; set; }
}

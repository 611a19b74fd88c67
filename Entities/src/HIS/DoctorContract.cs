/*
 * Stores a doctor's nullable share, insurer and tax percentages, tied to one doctor through a
 * required DoctorId.
 */
using System.ComponentModel;

namespace Entities.HIS;

[Description("قرارداد پزشکان")]
public class DoctorContract
{
    public int Id { get; set; }
    public double? SharePercentage { get; set; }
    public double? InsurerPercentage { get; set; }
    public double? TaxPercentage { get; set; }
    public int DoctorId { get; set; }
    public Doctors Doctors { get; set; }
}

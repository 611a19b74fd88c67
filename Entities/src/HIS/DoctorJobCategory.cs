/*
 * Holds a named doctor job group, and each Doctors row may point to one through its nullable
 * DoctorJobId.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS;

[Description("گروه شغلی پزشک")]
public class DoctorJobCategory
{
    public int Id { get; set; }
    [Display(Name = "گروه شغلی")]
    public string? JobName { get; set; }
    public ICollection<Doctors> Doctors { get; set; }
}

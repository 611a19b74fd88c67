/*
 * Holds a doctor specialty with an optional IhioDoctorFieldType value, and both doctors and
 * DoctorFieldService rows collect under it.
 */
using static Common.ComonEnums;
using Entities.BaseEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS;

[Description("تخصص پزشک")]
public class DoctorFieldCategory : BaseEntity
{
    public int Id { get; set; }
    [Display(Name = "تخصص")]
    public string? FieldName { get; set; }
    /// <summary>
    /// This is the reverse side of Doctors.DoctorFieldCategory, which joins through the nullable
    /// DoctorFieldId.
    /// </summary>
    public ICollection<Doctors> Doctors { get; set; }
    public ICollection<DoctorFieldService> DoctorFiledService { get; set; }
    public IhioDoctorFieldType? IhioDoctorFieldType { get; set; }
}

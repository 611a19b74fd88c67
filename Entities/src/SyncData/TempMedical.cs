/*
 * Holds one titled image and its file name, linked by NationalCode, two location ids and an
 * optional AdmissionId. Unlike the other Temp classes, it has no base class, interface or push
 * metadata.
 */
using Entities.HIS;
using Entities.Person;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.SyncData;

public class TempMedical
{
    public long Id { get; set; }
    public string NationalCode { get; set; }
    public int ParentLocationId { get; set; }
    public int LocationId { get; set; }
    public long? AdmissionId { get; set; }
    [MaxLength(100)]
    [Display(Name = "عنوان")]
    public string? Title { get; set; }
    public byte[]? Image { get; set; }
    public double StdDev { get; set; }
    [MaxLength(100)]
    public string? FileName { get; set; }
}

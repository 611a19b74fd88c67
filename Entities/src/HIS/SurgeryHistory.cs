/*
 * Holds surgery names as a tree. ParentId, bound to Parent by ForeignKey, is null on top-level
 * rows and points to another SurgeryHistory otherwise.
 */
using Entities.BaseEntities;
using Entities.HIS;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.HIS;

[Description("سوابق جراحی")]
public class SurgeryHistory : BaseEntity
{
    [Key]
    public int Id { get; set; }

    public string SurgeryName { get; set; } = null!;

    /// <summary>
    /// The image column type is SQL Server's legacy binary type, and Image may be null.
    /// </summary>
    [Column(TypeName = "image")]
    public byte[]? Image { get; set; }

    [ForeignKey(nameof(Parent))]
    public int? ParentId { get; set; }
    public virtual SurgeryHistory? Parent { get; set; }
    public virtual ICollection<SurgeryHistory>? SurgeryHistories { get; set; }
    public virtual ICollection<PatientSurgeryHistory>? PatientSurgeryHistories { get; set; }
}

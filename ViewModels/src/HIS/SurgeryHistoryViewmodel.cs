/*
 * Represents a surgery history entry that can belong to a parent group through ParentId, and
 * carries a row number and an active flag for lists.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Entities.HIS;

namespace ViewModels.HIS;
public class SurgeryHistoryViewmodel
{
    [JsonPropertyName("Id")]
    public int Id { get; set; }
    [Display(Name = "نام")]
    [JsonPropertyName("نام")]
    [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
    public string SurgeryName { get; set; }

    [JsonIgnore]
    public string Image { get; set; }

    [JsonPropertyName("PID")]
    public int? ParentId { get; set; }

    /// <summary>
    /// Left out of JSON when null, so an entry with no parent writes no group key.
    /// </summary>
    [Display(Name = "گروه")]
    [JsonPropertyName("گروه")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? ParentName { get; set; }

    /// <summary>
    /// Excluded from JSON so the related entities are not written with each entry.
    /// </summary>
    [JsonIgnore]
    public virtual List<SurgeryHistory> SurgeryHistories { get; set; }

    [JsonPropertyName("ردیف")]
    public int Row { get; set; }

    [Display(Name = "فعال / غیرفعال")]
    [JsonPropertyName("IsActive")]
    public bool IsActive { get; set; }
}

/*
 * Named regional office with contact details, written to JSON under custom keys and linked from
 * AdmissionInformations rows.
 */
using Entities.BaseEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Entities.HIS;

/// <summary>
/// معرف / مناطق بنیادی
/// </summary>
[Description("معرف / مناطق بنیادی")]
public class JanbazOffice : BaseEntity
{
    [Key]
    [JsonPropertyName("Id")]
    public int Id { get; set; }
    /// <summary>
    /// Required rejects null and empty strings, and StringLength then allows 1 to 300 characters.
    /// The {0} in the message is replaced by the Display name.
    /// </summary>
    [Display(Name = "نام منطقه ")]
    [StringLength(300, MinimumLength = 1, ErrorMessage = "وارد کردن نام الزامی است")]
    [Required(ErrorMessage = "{0} تکمیل نمایید")]
    [JsonPropertyName("نام منطقه")]
    public string? JanbazOfficeName { get; set; }
    [Display(Name = "تلفن تماس")]
    public string? JanbazOfficeTelNo { get; set; }
    [Display(Name = "آدرس")]
    public string? JanbazOfficeAddress { get; set; }
    /// <summary>
    /// JsonIgnore leaves this collection out of the JSON output.
    /// </summary>
    [JsonIgnore]
    public ICollection<AdmissionInformations> AdmissionInformations { get; set; }
    /// <summary>
    /// NotMapped keeps Row out of the database, so it exists only to be written to JSON.
    /// </summary>
    [JsonPropertyName("ردیف")]
    [NotMapped]
    public int Row { get; set; }
}

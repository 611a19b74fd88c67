/*
 * Posts a routine service template choice for an admission, with per-service arrays of ids,
 * quantities and check flags.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Entities.HIS;

namespace ViewModels.HIS;

public class RoutineServiceCreateViewmodel
{
    [Display(Name = "AID")]
    [Newtonsoft.Json.JsonIgnore]
    [Required]
    public long AdmissionId { get; set; }

    public string FullName { get; set; }

    [Display(Name = "نام الگو")]
    public int RoutineServiceId { get; set; }

    [Display(Name = "تعداد")]
    public decimal Qty { get; set; }

    /// <summary>
    /// Three separate arrays; the type does not require them to have equal lengths.
    /// </summary>
    [Display(Name = "نام خدمت")]
    [JsonPropertyName("MasterServiceIds")]
    public long[] MasterServiceIds { get; set; }
    [Display(Name = "تعداد")]
    [JsonPropertyName("Qtys")]
    public decimal[] Qtys { get; set; }

    [Display(Name = "")]
    [JsonPropertyName("IsChecked")]
    public bool[] IsChecked { get; set; }
}

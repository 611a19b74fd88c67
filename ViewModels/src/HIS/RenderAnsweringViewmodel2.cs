/*
 * Identifies one service event of an admission and the result fields chosen for it.
 * MasterServiceResultId is an array despite its singular name, and MasterServiceId uses the key
 * "MasterServiceIds".
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Entities.HIS;

namespace ViewModels.HIS;

public class RenderAnsweringViewmodel2
{

    [Display(Name = "شناسه پذیرش")]
    [JsonPropertyName("AdmissionId")]
    public long AdmissionId { get; set; }

    [Display(Name = "نام خدمت")]
    [JsonPropertyName("MasterServiceIds")]
    public long MasterServiceId { get; set; }

    [Display(Name = "خدمات")]
    [JsonPropertyName("ServiceEventId")]
    public long ServiceEventId { get; set; }

    [Display(Name = "شناسه")]
    [JsonPropertyName("MasterServiceResultId")]
    public long[] MasterServiceResultId { get; set; }
}

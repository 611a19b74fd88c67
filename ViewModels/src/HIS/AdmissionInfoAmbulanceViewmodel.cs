/*
 * One ambulance trip record for an admission: start and end dates as Persian strings, the odometer
 * readings out and back, and the origin and destination.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS;

public class AdmissionInfoAmbulanceViewmodel
{
    /// <summary>
    /// The trip record's own id is serialized as "Id", while the parent AdmissionId is kept out of
    /// JSON by JsonIgnore.
    /// </summary>
    [Display(Name = "شناسه پذیرش")]
    [JsonPropertyName("Id")]
    public long AdmissionInfoId { get; set; }
    [JsonIgnore]
    public long AdmissionId { get; set; }
    [JsonPropertyName("ردیف")]
    public int Row { get; set; }

    [Display(Name = "تاریخ شروع")]
    [JsonPropertyName("تاریخ شروع")]
    public string PersianInfoStartDate { get; set; }
    [Display(Name = "تاریخ پایان")]
    [JsonPropertyName("تاریخ پایان")]
    public string PersianInfoEndDate { get; set; }
    [Display(Name = "نام بیمار")]
    public string FullName { get; set; }
    /// <summary>
    /// No attribute ties EndKM to StartKM; both are plain ints.
    /// </summary>
    [Display(Name = "کیلومتر رفت")]
    [JsonPropertyName("کیلومتر رفت")]
    public int StartKM { get; set; }
    [Display(Name = "کیلومتر برگشت")]
    [JsonPropertyName("کیلومتر برگشت")]
    public int EndKM { get; set; }
    [Display(Name = "مبدا")]
    [JsonPropertyName("مبدا")]
    public string StartPoint { get; set; }
    [Display(Name = "مقصد")]
    [JsonPropertyName("مقصد")]
    public string EndPoint { get; set; }
}

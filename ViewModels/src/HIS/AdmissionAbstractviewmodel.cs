/*
 * Summary of one admission for a grid or JSON list. Each property with a JsonPropertyName is
 * written under that name, so AdmissionId appears as "Id" and several fields appear under Persian
 * keys. PatientId is written as "PatientID", and ReportId, AdmissionType and ReportUsageType
 * follow the serializer's naming policy.
 */
using Common.Attributes;
using Entities.HIS;
using Entities.ReportsEntities;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS
{
    public class AdmissionAbstractviewmodel
    {
        /// <summary>
        /// Required never rejects 0 on a non-nullable long, because a value is always present.
        /// </summary>
        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("Id")]
        [Required(ErrorMessage = "شناسه مراجعه معتبر نیست")]
        public long AdmissionId { get; set; }

        [JsonPropertyName("PatientID")]
        public int PatientId { get; set; }
        [Display(Name = "کد ملی")]
        [NationalCode]
        [JsonPropertyName("کد ملی")]
        [Required(ErrorMessage = "کد ملی معتبر نیست")]
        public string NationalCode { get; set; }
        [Display(Name = "نام بیمار")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }
        [Display(Name = "بیمار ناشناس")]
        [JsonPropertyName("بیمار ناشناس")]
        public string UnknownPatientName { get; set; }
        /// <summary>
        /// Both dates are kept as preformatted Persian strings rather than DateTime, so no date
        /// parsing happens in this model.
        /// </summary>
        [Display(Name = "تاریخ مراجعه")]
        [JsonPropertyName("مراجعه")]
        public string PersianDateIn { get; set; }
        [Display(Name = "تاریخ نسخه")]
        [JsonPropertyName("نسخه")]
        public string PersianVisitDate { get; set; }

        public int ReportId { get; set; }
        public AdmissionType AdmissionType { get; set; }
        public ReportUsageType ReportUsageType { get; set; }

    }
}

/*
 * Input for discharging one admission: it identifies the admission and the patient, the location,
 * the discharge type, and a discharge date held as a string.
 */
using Common.Attributes;
using Entities.HIS;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS
{
    public class AdmissionDischargeViewmodel
    {
        public AdmissionDischargeViewmodel()
        {
        }

        /// <summary>
        /// Sets only Id and leaves every other property at its default, so PatientID is 0 and fails
        /// its Range check until it is filled.
        /// </summary>
        public AdmissionDischargeViewmodel(long id)
        {
            Id = id;
        }

        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }
        [Display(Name = "کد ملی")]
        public string NationalCode { get; set; }
        [Display(Name = "نام بیمار")]
        [JsonPropertyName("نام بیمار")]
        public string  FullName { get; set; }
        [Display(Name = "کد بیمار")]
        [Required(ErrorMessage = "بیمار شناسایی نشد")]
        [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
        [JsonPropertyName("PatientID")]
        public int PatientID { get; set; }
        /// <summary>
        /// JsonIgnore takes precedence over JsonPropertyName, so this value is left out of JSON
        /// entirely.
        /// </summary>
        [Display(Name = "نام بیمار ناشناس")]
        [JsonPropertyName("نام بیمار ناشناس")]
        [JsonIgnore]
        public string UnknownPatientName { get; set; }
        public int LocationId { get; set; }
        [Display(Name = "نوع ترخیص")]
        public DischargeType DischargeType { get; set; }
        [Display(Name = "تاریخ ترخیص")]
        public string DischargeDate { get; set; }
    }
}

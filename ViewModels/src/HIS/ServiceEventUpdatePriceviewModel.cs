/*
 * Holds one admission's patient and insurer data for updating the price of a service event.
 * Properties with JsonPropertyName are written to JSON under their Persian keys. The JsonIgnore
 * ones (insurer ids, credit caps and the two apply flags) stay out of JSON output and are used
 * only for form binding and validation.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS
{
    public class ServiceEventUpdatePriceViewmodel
    {
        public long ServiceEventId { get; set; }
        public long AdmissionId { get; set; }

        [Display(Name = "کد ملی")]
        [JsonPropertyName("کد ملی")]
        public string NationalCode { get; set; }

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }

        [Display(Name = "کد بیمار")]
        [JsonPropertyName("شناسه بیمار")]
        public int PatientId { get; set; }

        /// <summary>
        /// When Required validation reports an error, the {0} in its message is replaced by the
        /// Display name.
        /// </summary>
        [Display(Name = "بیمه پایه")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int InsurerId1 { get; set; }

        [Display(Name = "بیمه پایه")]
        [JsonPropertyName("بیمه پایه")]
        public string InsurerName { get; set; }

        [Display(Name = "درصد بیمه پایه")]
        [JsonPropertyName("%_مکمل")]
        public int Insurer1Percent { get; set; }

        [Display(Name = "بیمه مکمل")]
        [JsonIgnore]
        public int InsurerId2 { get; set; }

        [Display(Name = "بیمه مکمل")]
        [JsonPropertyName("بیمه مکمل")]
        public string InsurerName2 { get; set; }

        [Display(Name = "درصد بیمه مکمل")]
        [JsonPropertyName("%مکمل")]
        public int Insurer2Percent { get; set; }

        [Display(Name = "سقف بیمه ")]
        [JsonIgnore]
        public decimal? MaxCreditInsurer1 { get; set; }

        [Display(Name = "سقف بیمه ")]
        [JsonIgnore]
        public decimal? MaxCreditInsurer2 { get; set; }

        /// <summary>
        /// This flag starts false while IsChangedInsurer2 below starts true, so a freshly built
        /// instance has the first flag off and the second on.
        /// </summary>
        [Display(Name = "اعمال بیمه پایه")]
        [JsonIgnore]
        public bool IsChangedInsurer1 { get; set; }

        /// <summary>
        /// The claim numbers carry no attributes, so JSON writes them under their C# names.
        /// </summary>
        public string Insurer1ClaimNumber { get; set; }
        public string Insurer2ClaimNumber { get; set; }

        [Display(Name = "اعمال بیمه مکمل")]
        [JsonIgnore]
        public bool IsChangedInsurer2 { get; set; } = true;


    }
}

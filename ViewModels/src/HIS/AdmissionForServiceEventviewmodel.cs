/*
 * Admission data used when recording service events. It holds who the patient is, where they came,
 * the base and supplementary insurers with their percentages and credit caps, the doctor and
 * providers, and the insert and visit dates. Only some properties carry JsonPropertyName and the
 * rest follow the serializer's naming policy, while ParentLocationId is never serialized.
 */
using Common.Attributes;
using Entities.HIS;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS
{
    public class AdmissionForServiceEventviewmodel
    {
        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("Id")]
        public long AdmissionId { get; set; }

        /// <summary>
        /// Range 1..int.MaxValue rejects the default 0, which Required alone would accept on an
        /// int.
        /// </summary>
        [Display(Name = "کد بیمار")]
        [Required(ErrorMessage = "بیمار شناسایی نشد")]
        [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
        [JsonPropertyName("شناسه بیمار")]
        public int PatientId { get; set; }

        [Display(Name = "کد ملی")]
        [NationalCode]
        [JsonPropertyName("کد ملی")]
        public string NationalCode { get; set; }

        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationID")]
        public int LocationId { get; set; }

        /// <summary>
        /// مربوط به شعبه
        /// </summary>
        [JsonIgnore]
        public int ParentLocationId { get; set; } 

        /// <summary>
        /// As with InsurerId2, 0 satisfies Required on an int, so an unselected insurer is not
        /// caught by this attribute.
        /// </summary>
        [Display(Name = "بیمه پایه")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int InsurerId { get; set; }

        /// <summary>
        /// The two percent properties use different JSON keys, because System.Text.Json refuses two
        /// properties mapped to the same name.
        /// </summary>
        [Display(Name = "درصد بیمه مکمل")]
        [JsonPropertyName("%_مکمل")]
        public int Insurer1Percent { get; set; }


        [Display(Name = "بیمه مکمل")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int InsurerId2 { get; set; }
        

        [Display(Name = "درصد بیمه مکمل")]
        [JsonPropertyName("%مکمل")]
        public int Insurer2Percent { get; set; }

        public DateTime InsertDate { get; set; }
        public DateTime VisitDate { get; set; }

        /// <summary>
        /// Nullable, so null means no family visit type was set, which is distinct from the enum's
        /// zero value.
        /// </summary>
        public VisitFamilyType? VisitFamilyType { get; set; }
        public InsurerType InsurerType1 { get; set; }
        public InsurerType InsurerType2 { get; set; }
        public AdmissionType AdmissionType { get; set; }
        public DischargeType DischargeType { get; set; }

        public int DoctorId { get; set; }
        public string ProviderId { get; set; }
        public List<ServiceEventProvider> Providers { get; set; }

        /// <summary>
        /// سقف اعتبار برای بیمه پایه
        /// </summary>
        public decimal? MaxCreditInsurer1 { get; set; }

        /// <summary>
        /// سقف اعتبار برای بیمه مکمل
        /// </summary>
        public decimal? MaxCreditInsurer2 { get; set; }
    }
}

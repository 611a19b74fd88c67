/*
 * Carries the editable fields of an inpatient admission between views, MVC model binding and JSON,
 * and has no behavior of its own. DataAnnotations attributes set the validation rules and label
 * text, and each {0} in an ErrorMessage is filled with the property's Display name.
 * JsonPropertyName and JsonIgnore decide how System.Text.Json names or drops each property.
 * Compared with AdmissionInpatientViewmodel, it holds no ward, room, bed or personal details and
 * puts no Required or length rules on the patient's names.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Common.Attributes;

namespace ViewModels.HIS
{
    public class AdmissionInpatientEditViewmodel
    {

        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("AdmissionId")]
        public long AdmissionID { get; set; }

        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        [Display(Name = "کد بیمار")]
        [JsonPropertyName("PatientId")]
        public int PatientId { get; set; }

        /// <summary>
        /// NationalCode is a custom validation attribute from Common.Attributes, and its check runs
        /// during model validation along with the other attributes.
        /// </summary>
        [Display(Name = "کد ملی")]
        [NationalCode]
        [JsonPropertyName("کد ملی")]
        public string NationalCode { get; set; }

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }
        [Display(Name = "بیمار ناشناس")]
        [JsonPropertyName("بیمار ناشناس")]
        public string UnknownPatientName { get; set; }


        [Display(Name = "تاریخ مراجعه")]
        [JsonPropertyName("مراجعه")]
        public string PersianDateIn { get; set; }



        /// <summary>
        /// Unconditional JsonIgnore keeps this property out of JSON in both directions, so the
        /// JsonPropertyName above it has no effect and the value arrives only through binding or
        /// code.
        /// </summary>
        [Display(Name = "شماره پرونده")]
        [JsonPropertyName("ش پرونده")]
        [JsonIgnore]
        public string RecordNoDisable { get; set; }

        [Display(Name = "شماره پرونده")]
        [JsonPropertyName("شماره پرونده")]
        public string RecordNo { get; set; }

        [Display(Name = "توضیحات")]
        [JsonPropertyName("توضیحات")]
        public string AdmissionDescription { get; set; }

        /// <summary>
        /// LocationId and ParentLocationId carry no attributes, so they take no validation and get
        /// no custom JSON name.
        /// </summary>
        public int LocationId { get; set; }

        public int ParentLocationId { get; set; }

  
        /// <summary>
        /// JsonIgnore drops the three doctor ids from JSON only; model binding still fills them,
        /// and their Required rules still run.
        /// </summary>
        [Display(Name = "پزشک بستری کننده")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int AdmittingDoctorId { get; set; }

        [Display(Name = "پزشک معالج")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int DoctorId { get; set; }

     
        [Display(Name = "پزشک ارجاع")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int ReferringDoctorId { get; set; }


        [Display(Name = "اعتبار بیمه")]
        [Required]
        [JsonPropertyName("اعتبار بیمه")]
        public string PersianInsurerValidityDate { get; set; }

        [Display(Name = "بیمه پایه")]
        public int InsurerId { get; set; }

        [Display(Name = "شماره بیمه پایه")]
        [JsonIgnore]
        public string InsuranceNo { get; set; }

        [Display(Name = "سریال / معرفینامه")]
        [JsonIgnore]
        public string InsuranceSerialNo1 { get; set; }

        /// <summary>
        /// The two percent fields use distinct JSON names, because System.Text.Json rejects a type
        /// in which two serialized properties share a name.
        /// </summary>
        [Display(Name = "درصد بیمه ")]
        [JsonPropertyName("%_مکمل")]
        public int Insurer1Percent { get; set; }

        [Display(Name = "ش. بیمه ")]
        [JsonIgnore]
        public string InsuranceNo2 { get; set; }

        [Display(Name = "بیمه مکمل")]
        public int InsurerId2 { get; set; }

        [Display(Name = "بیمه مکمل")]
        [JsonPropertyName("بیمه مکمل")]
        public string InsurerName2 { get; set; }

        [Display(Name = "درصد بیمه مکمل")]
        [JsonPropertyName("%مکمل")]
        public int Insurer2Percent { get; set; }

        /// <summary>
        /// The serial is written to JSON only when it is not null, so a null value leaves the key
        /// out of the output entirely.
        /// </summary>
        [Display(Name = "سریال بیمه مکمل")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string InsuranceSerialNo2 { get; set; }


        /// <summary>
        /// The id is nullable, so a reason that was never chosen binds as null and fails Required
        /// with the message above.
        /// </summary>
        [Display(Name = "علت مراجعه")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int? ReasonId { get; set; }


        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        public string FirstName { get; set; }

        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        public string LastName { get; set; }



        /// <summary>
        /// MaxLength(50) rejects a 51-character value, while null passes because no Required is
        /// set; the two phone fields below follow the same rule.
        /// </summary>
        [MaxLength(50)]
        [Display(Name = "نام همراه بیمار")]
        [JsonPropertyName("PatientAccompanyName")]
        public string PatientAccompanyName { get; set; }

        [MaxLength(50)]
        [Display(Name = "تلفن همراه بیمار")]
        [JsonPropertyName("PatientAccompanyPhoneNumber")]
        public string PatientAccompanyPhoneNumber { get; set; }


        [MaxLength(50)]
        [Display(Name = "تلفن ضروری")]
        [JsonPropertyName("TelNo1")]
        public string TelNo1 { get; set; }

        /// <summary>
        /// A biography longer than 500 characters fails validation, and an empty one is accepted.
        /// </summary>
        [MaxLength(500)]
        [Display(Name = "شرح حال اولیه")]
        [JsonPropertyName("InitialBiography")]
        public string InitialBiography { get; set; }
    }
}

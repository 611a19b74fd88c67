/*
 * Holds the fields of an admission form: patient identity and name, contact, location, doctor and
 * provider, and a chosen service with quantity and dental details. It holds no logic of its own,
 * so validation, labels and JSON shape all come from attributes. DataAnnotations checks run during
 * model validation and put the Display name into the {0} slot of error messages. System.Text.Json
 * attributes set each JSON key or leave the property out. Members inherited from
 * AdmissionInfoViewModel sit alongside these.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Common.Attributes;
using Entities.HIS;
using Entities.Person;
using ViewModels.HIS;

namespace ViewModels.HIS
{
    public class AdmissionFreeViewModel : AdmissionInfoViewModel
    {

        #region Patient
        /// <summary>
        /// A patient id left at its default of 0 fails the Range check with its own message, which
        /// Required alone cannot do, because a boxed int is never null.
        /// </summary>
        [Display(Name = "کد بیمار")]
        [Required(ErrorMessage = "بیمار شناسایی نشد")]
        [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
        [JsonPropertyName("شناسه بیمار")]
        public int PatientId { get; set; }
        [Display(Name = "کد ملی")]
        [NationalCodeAttribute]
        [JsonPropertyName("کد ملی")]
        public string NationalCode { get; set; }
        [Display(Name = "اتباع خارجی")]
        [JsonPropertyName("اتباع خارجی")]
        public bool? IsForeigners { get; set; }
        public string Image { get; set; }
        [Display(Name = "تاریخ تولد")]
        public string PersianBirthDate { get; set; }
        [Display(Name = "نام بیمار")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }
        [Display(Name = "بیمار ناشناس")]
        [JsonPropertyName("بیمار ناشناس")]
        public string UnknownPatientName { get; set; }
        /// <summary>
        /// Plain JsonIgnore keeps this out of JSON when both reading and writing; RecordNo below is
        /// the record number that is serialized.
        /// </summary>
        [Display(Name = "شماره پرونده")]
        [JsonPropertyName("ش پرونده")]
        [System.Text.Json.Serialization.JsonIgnore]
        public string RecordNoDisable { get; set; }
        [Display(Name = "شماره پرونده")]
        [JsonPropertyName("شماره پرونده")]
        public string RecordNo { get; set; }
        /// <summary>
        /// Properties marked with plain JsonIgnore, such as this flag, are never taken from or
        /// written to JSON.
        /// </summary>
        [JsonIgnore]
        public bool ShowDescription { get; set; }
        [Display(Name = "توضیحات")]
        [JsonPropertyName("توضیحات")]
        public string AdmissionDescription { get; set; }
        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }
        [JsonIgnore]
        public int ParentLocationId { get; set; }
        /// <summary>
        /// The {0} in the message is filled with the Display name; JsonIgnore keeps the id out of
        /// JSON.
        /// </summary>
        [Display(Name = "تخصص ")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int EducationLevelId { get; set; }
        [Display(Name = "پزشک ")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int DoctorId { get; set; }
        /// <summary>
        /// RequiredAttribute rejects null, empty and whitespace strings by default, so an unset
        /// provider fails here.
        /// </summary>
        [Required(ErrorMessage = "کارشناس ؟؟")]
        [Display(Name = "کارشناس ")]
        public string ProviderId { get; set; }
        [Display(Name = "کارشناس دوم / پرستار ")]
        [JsonIgnore]
        public string ProviderId2 { get; set; }
        #endregion

        #region Admission
        [Display(Name = "نوبت")]
        [JsonPropertyName("نوبت")]
        public int? TurnNo { get; set; }




        [Display(Name = "علت مراجعه")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int? ReasonId { get; set; }

        /// <summary>
        /// Differs from PatientId only in letter case, which C# allows; their different JSON keys
        /// keep the two apart when serialized.
        /// </summary>
        [JsonPropertyName("PatientID")]
        public int patientID { get; set; }
        [Display(Name = "پرداخت")]
        [JsonPropertyName("IsCleared")]
        public bool IsCleared { get; set; }    
        #endregion
        [JsonIgnore]
        public bool EnableSaveRelatedAdmissionInfo { get; set; }
        [JsonIgnore]
        public bool ShowServiceHistoryOnAdmit { get; set; }
        
        /// <summary>
        /// With no JSON attributes, these two serialize under keys taken from their property names.
        /// </summary>
        public bool ShowAutomaticService { get; set; }
        public List<AutomaticServiceOnReceptionViewmodel> AutomaticServiceList { get; set; }
      
        #region ثبت نام تغییر یافته
        /// <summary>
        /// Serialized under the key IsNoneDoctor, not DisableDoctor, so JSON clients must use that
        /// key.
        /// </summary>
        [Display(Name = "IsNoneDoctor")]
        [JsonPropertyName("IsNoneDoctor")]
        public bool DisableDoctor { get; set; }
        [Display(Name = "EnableSecondProvider")]
        [JsonPropertyName("EnableSecondProvider")]
        public bool EnableSecondProvider { get; set; }
        /// <summary>
        /// Required catches null and blank. MinLength and MaxLength then bound the length, so "A"
        /// fails and any name of 2 to 50 characters passes.
        /// </summary>
        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [System.ComponentModel.DataAnnotations.MinLength(2)]
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string FirstName { get; set; }
        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [System.ComponentModel.DataAnnotations.MinLength(2)]
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string LastName { set; get; }

        #region مشخصات تماس
        /// <summary>
        /// Validation requires a number, but on output WhenWritingNull drops the key when the value
        /// is null.
        /// </summary>
        [Display(Name = "تلفن همراه")]
        [JsonPropertyName("تلفن همراه")]
        [PhoneNumberValidation]
        [System.Text.Json.Serialization.JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        [Required(ErrorMessage = "وارد کردن {0} الزامی است")]
        public string PhoneNumber { get; set; }

        #endregion
        /// <summary>
        /// Left out of JSON in both directions, yet still checked by Required during validation.
        /// </summary>
        [Display(Name = "جنسیت")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [System.Text.Json.Serialization.JsonIgnore]
        public GenderType Gender { get; set; }


        #region توضیحات پذیرش
        public AdmissionType AdmissionType { get; set; }
        [Display(Name = "دسته خدمت")]
        [JsonIgnore]
        public int SubCategoryID { get; set; }
        /// <summary>
        /// The JSON key is kept apart from the name of the MSID list below, so the two names
        /// do not both serialize to one key.
        /// </summary>
        [Display(Name = "نام خدمت")]
        [JsonPropertyName("MasterServiceId")]
        [Required(ErrorMessage = "خدمت را انتخاب نمایید")]
        [Range(1, long.MaxValue)]
        public long MasterServiceId { get; set; }
        public List<long> MSID { get; set; }
        /// <summary>
        /// The lower bound of 1 rejects zero and negative quantities, so Qty = 0 fails and Qty = 3
        /// passes.
        /// </summary>
        [Display(Name = "تعداد")]
        [JsonPropertyName("تعداد")]
        [Required(ErrorMessage = "تعداد ؟")]
        [Range(1, int.MaxValue)]
        public decimal Qty { get; set; }

        /// <summary>
        /// Nullable, so an unset value (null) stays distinct from an explicit false; the tooth
        /// number and direction below can likewise be null.
        /// </summary>
        [Display(Name = "دندانپزشکی")]
        [JsonPropertyName("دندانپزشکی")]
        public bool? IsDental { get; set; }
        [Display(Name = "شماره دندان")]
        [JsonPropertyName("شماره دندان")]
        public ToothNo? ToothNo { get; set; }
        [Display(Name = "جهت دندان/فک")]
        [JsonPropertyName("جهت دندان/فک")]
        public DentalDirection? DentalDirection { get; set; }

        /// <summary>
        /// Null passes; a text longer than 500 characters fails MaxLength.
        /// </summary>
        [MaxLength(500)]
        [Display(Name = "شرح حال اولیه")]
        [JsonPropertyName("InitialBiography")]
        public string InitialBiography { get; set; }

        #endregion

        /// <summary>
        /// A list of ints with no validation and no JSON renaming.
        /// </summary>
        public List<int> IsChecked { get; set; }
        #endregion
    }
}

using Entities.HIS;
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using Common.Attributes;

namespace ViewModels.HIS
{
    /// <summary>
    /// Input for changing an admission's doctor and staff. PatientId must be at least 1, so a
    /// request that never looked up the patient fails validation with the "national code + Enter"
    /// hint.
    /// </summary>
    public class ChangeAdmissionDoctorProviderViewmodel
    {
        #region ViewModel Properties
        /// <summary>
        /// شناسه پذیرش
        /// </summary>        
        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }


        /// <summary>
        /// کد ملی
        /// </summary>
        [Display(Name = "کد ملی")]
        public string NationalCode { get; set; }

        /// <summary>
        /// نام و نام خانوادگی بیمار
        /// </summary>
        [Display(Name = "نام بیمار")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }


        /// <summary>
        /// کد بیمار
        /// </summary>
        [Display(Name = "کد بیمار")]
        [Required(ErrorMessage = "بیمار شناسایی نشد")]
        [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
        [JsonPropertyName("PatientID")]
        public int PatientId { get; set; }



        /// <summary>
        /// پزشک
        /// </summary>
        [Display(Name = "پزشک ")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int DoctorID { get; set; }
        /// <summary>
        /// ویرایش تخصص پذیرش
        /// </summary>
        [Display(Name = "تخصص ")]
        public int EducationLevelId { get; set; }

        /// <summary>
        /// پرستار
        /// </summary>
        [Display(Name = "کارشناس / راننده")]
        public string ProviderID { get; set; }
        /// <summary>
        /// پرستار2
        /// </summary>
        [Display(Name = "کارشناس دوم / پرستار")]
        [JsonIgnore]
        public string ProviderID2 { get; set; }

        /// <summary>
        /// نام بیمار ناشناس
        /// </summary>
        [Display(Name = "نام بیمار ناشناس")]
        [JsonPropertyName("نام بیمار ناشناس")]
        [JsonIgnore]
        public string UnknownPatientName { get; set; }


        /// <summary>
        /// No JSON attributes, so this flag serializes under its own name.
        /// </summary>
        [Display(Name = "EnableSecondProvider")]
        public bool EnableSecondProvider { get; set; }

        /// <summary>
        /// No attributes, so nothing requires it; an unposted value arrives as 0.
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// امکان تغییر فیلدهای مربوط به پزشک و راابطه بیمار
        /// </summary>

        public bool CanChageDoctorFields { get; set; }

        #endregion
    }
}

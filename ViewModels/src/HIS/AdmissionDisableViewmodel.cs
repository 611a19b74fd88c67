/*
 * Carries the form data for disabling or cancelling one admission: the admission id, the patient's
 * national code and name, the visit and prescription dates, active and account status, a cancel
 * reason and insurance notes. The class holds no logic. Data annotations drive validation: the
 * national code and name are required and both comment fields are capped at 500 characters. JSON
 * attributes set the serialized keys, some of them Persian. The static import of
 * DateCoordinatorForReport lets the month enum be named unqualified.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Entities.HIS;
using Common.Attributes;
using static DateCoordinatorForReport;

namespace ViewModels.HIS
{
    /// <summary>
    /// Description and InsuranceSectionComment carry JsonIgnore, so they are left out of JSON
    /// output but can still be bound from a form and length-checked.
    /// </summary>
    public class AdmissionDisableViewmodel
    {
        /// <summary>
        /// شماره پذیرش
        /// </summary>
        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("Id")]
        public long AdmissionId { get; set; }

        /// <summary>
        /// کد منلی بیمار
        /// </summary>
        [Display(Name = "کد ملی")]
        [NationalCodeAttribute]
        [JsonPropertyName("کد ملی")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است")]
        public string NationalCode { get; set; }
        /// <summary>
        /// نام بیمار
        /// </summary>        
        [Display(Name = "نام بیمار")]
        [JsonPropertyName("نام بیمار")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است")]
        public string FullName { get; set; }
        /// <summary>
        /// تاریخ پذیرش
        /// </summary>
        [Display(Name = "تاریخ مراجعه")]
        [JsonPropertyName("مراجعه")]
        public string PersianDateIn { get; set; }
        /// <summary>
        /// تاریخ پذیرش
        /// </summary>
        [Display(Name = "تاریخ نسخه")]
        [JsonPropertyName("تاریخ نسخه")]
        public string PersianVisitDate { get; set; }
        /// <summary>
        /// توضیحات پذیرش
        /// </summary>
        [Display(Name = "توضیحات")]
        [JsonIgnore]
        [MaxLength(500)]
        public string Description { get; set; }
        /// <summary>
        /// توضیحات بیمه
        /// </summary>
        [Display(Name = "توضیحات")]        
        [JsonPropertyName("InsuranceSectionComment")]
        [JsonIgnore]
        [MaxLength(500)]
        public string InsuranceSectionComment { get; set; }
        
        /// <summary>
        /// فعال یا غیر فعال پذیرش
        /// </summary>
        [Display(Name = "وضعیت")]
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }
        /// <summary>
        /// وضعیت حساب
        /// </summary>
        [Display(Name = "وضعیت حساب")]
        [JsonPropertyName("AccountStatusType")]
        public AccountStatusType AccountStatusType { get; set; }

        /// <summary>
        /// دلیل لغو پذیرش
        /// </summary>
        [Display(Name = "دلیل لغو بیمار")]
        [JsonPropertyName("CancellationId")]        
        public int CancelReasonID { get; set; }

        /// <summary>
        /// With no JsonPropertyName attribute, this value is serialized under its own property
        /// name.
        /// </summary>
        [Display(Name = "ماه ثبت هزینه")]
        public PersianMonthEnum InsuranceSectionMonthEnum { get; set; }
    }
}

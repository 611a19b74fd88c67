using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Entities.HIS;
using static DateCoordinatorForReport;

namespace ViewModels.HIS
{
    /// <summary>
    /// Input for closing the insurance accounts of every admission in a visit-date range. Both
    /// range ends are required strings, and their order is not checked here.
    /// </summary>
    public class CloseMultipleAdmissionAccountStatusViewmodel
    {
        public CloseMultipleAdmissionAccountStatusViewmodel()
        {
        }

        /// <summary>
        /// A new form for the same ward and visit dates, as the close answers after its work.
        /// </summary>
        public CloseMultipleAdmissionAccountStatusViewmodel(int locationId, string persianVisitDateFrom, string persianVisitDateTo)
        {
            LocationId = locationId;
            PersianVisitDateFrom = persianVisitDateFrom;
            PersianVisitDateTo = persianVisitDateTo;
        }

        /// <summary>
        /// نسخه از تاریخ
        /// </summary>
        [Display(Name = "نسخه از")]
        [JsonPropertyName("PersianVisitDateFrom")]
        [Required(ErrorMessage = "لطفا تاریخ را مشخص نمایید")]
        public string PersianVisitDateFrom { get; set; }

        /// <summary>
        /// نسخه تا تاریخ
        /// </summary>
        [Display(Name = "نسخه تا")]
        [JsonPropertyName("PersianVisitDateTo")]
        [Required(ErrorMessage = "لطفا تاریخ را مشخص نمایید")]
        public string PersianVisitDateTo { get; set; }

        /// <summary>
        /// تاریخ ثبت هزینه
        /// </summary>
        [Display(Name = "تاریخ ثبت هزینه")]
        public string InsuranceCloseTime { get; set; }
        /// <summary>
        /// قسمت
        /// </summary>
        [Display(Name = "قسمت")]
        [Required(ErrorMessage = "لطفا قسمت را انتخاب نمایید ...")]
        public int LocationId { get; set; }
        /// <summary>
        /// بیمه
        /// </summary>
        [Display(Name = "بیمه")]
        [Required(ErrorMessage = "لطفا بیمه را انتخاب نمایید ...")]
        public int InsurerId { get; set; }
        /// <summary>
        /// توضیحات بیمه
        /// </summary>
        [Display(Name = "توضیحات")]
        [MaxLength(500)]
        public string InsuranceSectionComment { get; set; }

        /// <summary>
        /// توضیحات خودکار سیستم
        /// </summary>
        [Display(Name = "InsuranceSystemCloseComment")]
        [MaxLength(150)]
        public string InsuranceSystemCloseComment { get; set; }

        /// <summary>
        /// Not required; an unposted value falls back to the enum's zero member.
        /// </summary>
        [Display(Name = "ماه ثبت هزینه")]
        public PersianMonthEnum InsuranceSectionMonthEnum { get; set; }

        /// <summary>
        /// وضعیت حساب
        /// </summary>
        public AccountStatusType? AccountStatusType { get; set; }

        /// <summary>
        /// Has no validation, so an empty or null user passes model validation.
        /// </summary>
        [Display(Name = "کاربر")]
        public string UserId { get; set; }

        /// <summary>
        /// A non-nullable int; when the field is not posted it binds as 0.
        /// </summary>
        [Display(Name = "پزشک")]
        public int DoctorId { get; set; }

        /// <summary>
        /// The insurer's employer code, asked and logged with the close; 0 when none was given.
        /// </summary>
        [Display(Name = "کد کارفرما")]
        public int EmployerId { get; set; }

        /// <summary>
        /// The two kinds of insurance (پایه, تکمیلی); null when the kind was not chosen.
        /// </summary>
        [Display(Name = "بیمه پایه")]
        public bool? IsSocialInsurance { get; set; }

        [Display(Name = "بیمه تکمیلی")]
        public bool? IsSupplementaryInsurance { get; set; }

        /// <summary>
        /// The Persian date the insurer pays into the centre's account.
        /// </summary>
        [Display(Name = "تاریخ واریز به حساب")]
        public string DueDateBime { get; set; }

        /// <summary>
        /// The outcome of the last close, shown on the form.
        /// </summary>
        public string Message { get; set; }
    }
}

/*
 * Holds one insurance claims record for a location, month and year: a set of monetary amounts, a
 * settlement date, the insurance fund, a description and last-change details. Raw ids, enums and
 * dates are marked JsonIgnore, and text twins carry their values into JSON. Validation requires
 * Sent and Acceptance to be at least 1 and needs a settlement date and a financial year.
 */
using static DateCoordinatorForReport;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.ReportRequiermentsViewModels
{
    public class InsuranceDemandsViewModel : CommonViewmodel
    {
        /// <summary>
        /// Shared error text for the required fields. Being const lets it be used as an attribute
        /// argument, which must be a compile-time constant.
        /// </summary>
        private const string errMsg = "این مقدار نمیتواند خالی یا صفر باشد";

        public InsuranceDemandsViewModel()
        {
        }

        public InsuranceDemandsViewModel(int locationid)
        {
            LocationID = locationid;
        }



        [JsonPropertyName("Id")]
        public int InsuranceDemandId { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        /// <summary>
        /// Range from 1 to positive infinity rejects zero and negatives. For example, 0 and 0.5
        /// both fail, while 1 passes.
        /// </summary>
        [Display(Name = "مبلغ اسناد ارسال شده به بیمه")]
        [JsonPropertyName("ارسالی")]
        [Required(ErrorMessage = errMsg)]
        [Range(1, double.PositiveInfinity)]
        public double Sent { get; set; }

        [Display(Name = "مبلغ اسناد در حال بررسی توسط بیمه")]
        [JsonPropertyName("تحت بررسی")]
        public double Progressing { get; set; }

        /// <summary>
        /// Same rule as Sent: any value below 1 fails validation.
        /// </summary>
        [Display(Name = "مبلغ اسناد بررسی و تایید شده")]
        [JsonPropertyName("تایید شده")]
        [Required(ErrorMessage = errMsg)]
        [Range(1, double.PositiveInfinity)]
        public double Acceptance { get; set; }

        [Display(Name = "مبلغ کسورات بیمه ای")]
        [JsonPropertyName("کسورات")]
        public double Deficitions { get; set; }

        [Display(Name = "مبلغ ارزش اسناد عودتی بیمه")]
        [JsonPropertyName("عودتی")]
        public double Rejected { get; set; }

        [Display(Name = "مبلغ پیش دریافت")]
        [JsonPropertyName("پیش دریافت")]
        public double Prepayment { get; set; }

        [Display(Name = "مبلغ دریافتی")]
        [JsonPropertyName("دریافتی")]
        public double Payment { get; set; }

        [Display(Name = "مانده مطالبات از بیمه")]
        [JsonPropertyName("مانده")]

        public double Remaining { get; set; }

        [Display(Name = "تاریخ آخرین تسویه با بیمه")]
        [JsonIgnore]
        public DateTime SettleDate { get; set; }

        /// <summary>
        /// Required is checked when a form is bound, but JsonIgnore keeps this string out of
        /// serialized JSON despite its JSON name.
        /// </summary>
        [Display(Name = "تاریخ آخرین تسویه با بیمه")]
        [JsonPropertyName("تاریخ آخرین تسویه با بیمه")]
        [Required(ErrorMessage = errMsg)]
        [JsonIgnore]
        public string PersianSettleDate { get; set; }

        [JsonPropertyName("LocationID")]
        [Required]
        public int LocationID { get; set; }

        [JsonPropertyName("مرکز")]
        public string LocationName { get; set; }

        /// <summary>
        /// Nullable, so Required can detect an unselected year: a null value fails validation.
        /// </summary>
        [JsonIgnore]
        [Required]
        [Display(Name = "سال")]
        public int? FinancialYearID { get; set; }

        [MaxLength(200)]
        [Display(Name = "شرح")]
        [JsonIgnore]
        public string Description { get; set; }

        [Display(Name = "صندوق بیمه")]
        [JsonIgnore]
        public int InsuranceBoxId { get; set; }

        [Display(Name = "صندوق بیمه")]
        [JsonPropertyName("صندوق بیمه")]
        public string InsuranceBoxName { get; set; }

        /// <summary>
        /// The enum month stays out of JSON, and persianMonth carries its text to the client.
        /// </summary>
        [Display(Name = "ماه")]
        [JsonIgnore]
        public PersianMonthEnum PersianMonth { get; set; }

        [Display(Name = "ماه")]
        [JsonPropertyName("persianMonth")]
        public string persianMonth { get; set; }


        [Display(Name = "سال")]
        [JsonPropertyName("PersianYear")]
        public int PersianYear { get; set; }

        [JsonIgnore]
        public string GuidClient { get; set; }

        /// <summary>
        /// Last-change time and user are held as ready-made text, not as a date or user id.
        /// </summary>
        [Display(Name = "آخرین ثبت")]
        [JsonPropertyName("PersianLastChange")]
        public string PersianLastChange { get; set; }

        [Display(Name = "آخرین تغییردهنده")]
        [JsonPropertyName("PersianLastChangedByUser")]
        public string PersianLastChangedByUser { get; set; }
    }
}

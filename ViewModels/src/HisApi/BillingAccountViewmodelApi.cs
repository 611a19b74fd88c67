/*
 * Flat API model of an admission's billing account: IDs, patient and location, debit, credit,
 * insurer shares, balance, discount, refund, claim numbers and insurer limits. Nothing here
 * computes anything, so totals and Mandeh must be consistent when set. Some JSON keys differ from
 * their property names (plural properties go out in singular form, and several keys are Persian
 * text identical to their Display names), so clients must use the attribute values.
 */
using Entities.HIS;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ViewModels.HisApi
{
    public class BillingAccountViewmodelApi
    {
        /// <summary>
        /// The admission, billing account and service event IDs are independent longs that default
        /// to 0 when unset.
        /// </summary>
        [JsonPropertyName("AdmissionId")]
        public long AdmissionId { get; set; }
        [JsonPropertyName("BillingAccountId")]
        public long BillingAccountId { get; set; }
        [JsonPropertyName("ServiceEventId")]
        public long ServiceEventId { get; set; }

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        [Display(Name = "نام بیمار ")]
        [JsonPropertyName("FirstName")]
        public string FirstName { get; set; }

        [Display(Name = "نام خانوادگی ")]
        [JsonPropertyName("LastName")]
        public string LastName { get; set; }

        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationName")]
        public string? LocationName { get; set; }


        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }

        /// <summary>
        /// The property is plural but the key is "PayAmount"; PaidAmounts is handled the same way.
        /// </summary>
        [Display(Name = "قابل پرداخت ها/بدهکار")]
        [JsonPropertyName("PayAmount")]
        public decimal PayAmounts { get; set; }

        [Display(Name = "پرداختی ها/بستانکار")]
        [JsonPropertyName("PaidAmount")]
        public decimal PaidAmounts { get; set; }

        /// <summary>
        /// An empty Display name, used here and on the next three amounts, renders as a blank label
        /// in generated views.
        /// </summary>
        [Display(Name = "")]
        [JsonPropertyName("Insurer1TotalAmount")]
        public decimal Insurer1TotalAmount { get; set; }

        [Display(Name = "")]
        [JsonPropertyName("Insurer1ShareAmount")]
        public decimal Insurer1ShareAmount { get; set; }


        [Display(Name = "")]
        [JsonPropertyName("Insurer2ShareAmount")]
        public decimal Insurer2ShareAmount { get; set; }

        [Display(Name = "")]
        [JsonPropertyName("TotalAmount")]
        public decimal TotalAmount { get; set; }



        /// <summary>
        /// Not derived from PayAmounts, PaidAmounts or DiscountAmounts here; the producer supplies
        /// the balance.
        /// </summary>
        [Display(Name = "مانده")]
        [JsonPropertyName("Mandeh")]
        public decimal Mandeh { get; set; }

        /// <summary>
        /// The JSON key is the same Persian text as the label, so clients must send and read that
        /// exact key; RefundAmount follows the same pattern.
        /// </summary>
        [Display(Name = "تخفیف")]
        [JsonPropertyName("تخفیف")]
        public decimal DiscountAmounts { get; set; }
        [Display(Name = "بازپرداخت")]
        [JsonPropertyName("بازپرداخت")]
        public decimal RefundAmount { get; set; }

        /// <summary>
        /// نمایش شماره پرونده جهت گزارشگیری از بیمه
        /// </summary>
        [Display(Name = "شماره پرونده بیمه پایه")]
        [JsonPropertyName("شماره پرونده بیمه پایه")]
        public string Insurer1ClaimNumber { get; set; }

        /// <summary>
        /// نمایش شماره پرونده جهت گزارشگیری از بیمه
        /// </summary>
        [Display(Name = "شماره پرونده بیمه مکمل")]
        [JsonPropertyName("شماره پرونده بیمه مکمل")]
        public string Insurer2ClaimNumber { get; set; }

       

        /// <summary>
        /// [FEATURE-ID=1011-13]
        /// برای نمایش به کاربر بیمار فعلی بیمه پایه چه میزان سهمی که باید دریافت کند
        /// </summary>
        [Display(Name = "سقف بیمه 1")]
        [JsonPropertyName("MaxCreditInsurer1")]
        public decimal? MaxCreditInsurer1 { get; set; }


        /// <summary>
        /// [FEATURE-ID=1011-13]
        /// برای نمایش به کاربر بیمار فعلی بیمه مکمل چه میزان سهمی که باید دریافت کند
        /// </summary>
        [Display(Name = "سقف بیمه 2")]
        [JsonPropertyName("MaxCreditInsurer2")]
        public decimal? MaxCreditInsurer2 { get; set; }

        /// <summary>
        /// The two service-type members have no JsonPropertyName, so they serialize under their
        /// property names, subject to any configured naming policy.
        /// </summary>
        public InsuranceWebServiceType Insurer1ServiceType { get; set; }
        public InsuranceWebServiceType Insurer2ServiceType { get; set; }

    }
}

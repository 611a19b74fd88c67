/*
 * Cashier-facing payload for settling an admission: location, patient, debit, credit, discount,
 * balance and refund amounts, admission and cashier users, a POS ID, and a nested
 * SamankishPaymentViewmodel. AdmissionId and the three core amounts carry Required. JSON keys are
 * pinned with JsonPropertyName, while PCPosId and the nested payment model use their property
 * names.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using SamanKish.Model;
using Entities.HIS;

namespace ViewModels.HisApi
{
    public class CashierViewmodelApi
    {
        [Display(Name = "قسمت")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }

        [Display(Name = "نام قسمت")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }
        /// <summary>
        /// As a long, an omitted ID binds as 0.
        /// </summary>
        [Display(Name = "شناسه مراجعه")]
        [JsonPropertyName("AdmissionId")]
        [Required]
        public long AdmissionId { get; set; }

        [Display(Name = "نام بیمار ")]
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        [Display(Name = "کد ملی")]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        /// <summary>
        /// The amounts are non-nullable decimals, so an amount the client leaves out binds as 0.
        /// </summary>
        [Display(Name = "قابل پرداخت ها/بدهکار")]
        [JsonPropertyName("PayAmounts")]
        [Required]

        public decimal PayAmounts { get; set; }
        [Display(Name = "پرداختی ها/بستانکار")]
        [JsonPropertyName("PaidAmounts")]
        [Required]
        public decimal PaidAmounts { get; set; }

        [Display(Name = "تخفیف")]
        [JsonPropertyName("DiscountAmounts")]
        public decimal DiscountAmounts { get; set; }

        [Display(Name = "مانده")]
        [JsonPropertyName("Mandeh")]
        [Required]
        public decimal Mandeh { get; set; }

        /// <summary>
        /// Shares its Display name with DateIn below; both are strings, so any date formatting is
        /// done by whoever fills them.
        /// </summary>
        [Display(Name = "تاریخ مراجعه")]
        [JsonPropertyName("PersianDateIn")]
        public string PersianDateIn { get; set; }

        [Display(Name = "تاریخ مراجعه")]
        [JsonPropertyName("DateIn")]
        public string DateIn { get; set; }
        /// <summary>
        /// Key and property name match character for character, and clients must use this exact
        /// spelling.
        /// </summary>
        [JsonPropertyName("AdmisssionUser")]
        public string? AdmisssionUser { get; set; }
        [JsonPropertyName("CashierUser")]
        public string? CashierUser { get; set; }
        /// <summary>
        /// No JsonPropertyName, so the key follows the property name under the serializer's naming
        /// policy.
        /// </summary>
        public int PCPosId { get; set; }
        [Display(Name = "بازپرداخت")]
        [JsonPropertyName("Refund")]
        public decimal RefundAmounts { get; set; }
        /// <summary>
        /// Null unless the caller attaches payment details.
        /// </summary>
        public SamankishPaymentViewmodel SamankishPaymentViewmodel { get; set; }
    }
}

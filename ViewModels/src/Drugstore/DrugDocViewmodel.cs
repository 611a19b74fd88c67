/*
 * Holds one drug document row for a list, with company name, type, number, date, status and
 * purchase and sale totals. Type and status each come as an int code and a display name, and both
 * are serialized.
 */
using ViewModels.CommonViewModels;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ViewModels.Drugstore
{
    public class DrugDocViewmodel : CommonViewmodel
    {
        /// <summary>
        /// Hides the inherited Row, keeping the same JSON name.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        public long Id { get; set; }

        [DisplayName("شرکت")]
        [JsonPropertyName("DrugCompanyName")]
        public string DrugCompanyName { get; set; }

        /// <summary>
        /// An int code here; the create and edit model in this namespace holds a DrugDocType enum
        /// under a property of the same name.
        /// </summary>
        [DisplayName("نوع سند")]
        [JsonPropertyName("DrugDocType")]
        public int DrugDocType { get; set; }

        [DisplayName("نوع سند")]
        [JsonPropertyName("DrugDocTypeName")]
        public string DrugDocTypeName { get; set; }


        [DisplayName("شماره")]
        [JsonPropertyName("No")]
        public string No { get; set; }

        [DisplayName("تاریخ")]
        [JsonPropertyName("PersianDocDate")]
        public string PersianDocDate { get; set; }

        [DisplayName("وضعیت")]
        [JsonPropertyName("DrugDocStatusTypeName")]
        public string DrugDocStatusTypeName { get; set; }

        [DisplayName("وضعیت")]
        [JsonPropertyName("DrugDocStatusType")]
        public int DrugDocStatusType { get; set; }

        [DisplayName("کل خرید")]
        [JsonPropertyName("TotalBuyAmount")]
        public decimal TotalBuyAmount { get; set; }

        [DisplayName("کل فروش")]
        [JsonPropertyName("TotalSaleAmount")]
        public decimal TotalSaleAmount { get; set; }
    }
}

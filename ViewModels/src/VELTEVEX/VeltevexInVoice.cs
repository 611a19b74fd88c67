/*
 * Holds one invoice item together with its invoice's id, number, dates and customer, a provider, a
 * title and the item's product, quantity, unit, fee, prices, inventory number and store. Many
 * properties serialize under Persian keys. InvoiceID, InvoiceDate, InvoiceItemRowNumber,
 * InvoiceItemProductNumber and InvoiceItemUnitName have no JSON attribute and keep their own
 * names.
 */
using System;
using System.Text.Json.Serialization;
using Common.Attributes;
using Entities.ReportsEntities;
using System.ComponentModel.DataAnnotations;

namespace ViewModels.VELTEVEX
{
    public class VeltevexInVoice
    {
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        [JsonPropertyName("کارشناس")]
        public string Provider { get; set; }
        [JsonPropertyName("جانباز")]
        public string Janbaz { get; set; }
        [JsonPropertyName("عنوان")]
        public string title { get; set; }
        public long InvoiceID { get; set; }
        [JsonPropertyName("فاکتور")]
        public string InvoiceNumber { get; set; }
        /// <summary>
        /// InvoiceDate and PersianInvoiceDate are both serialized, and nothing in this class keeps
        /// them in sync.
        /// </summary>
        public DateTime InvoiceDate { get; set; }
        [JsonPropertyName("تاریخ")]
        public string PersianInvoiceDate { get; set; }
        [JsonPropertyName("طرف")]
        public string InvoiceCustomerName { get; set; }

        [JsonPropertyName("نام")]
        public string tozihat { get; set; }
        [JsonPropertyName("نام جانباز")]
        public string namejanbaz { get; set; }
        public int InvoiceItemRowNumber { get; set; }
        public string InvoiceItemProductNumber { get; set; }
        
        [JsonPropertyName("کالا")]
        public string InvoiceItemProductName { get; set; }
        [JsonPropertyName("توضیح کالا")]
        public string InvoiceItemDescription { get; set; }
        /// <summary>
        /// The attribute matches the value's string form against one or more digits, a dot and up
        /// to two digits. "12.50" and "3." match, while "12", "1.234" and any negative value do
        /// not.
        /// </summary>
        [JsonPropertyName("تعداد")]
        [RegularExpression(@"^\d+\.\d{0,2}$")]
        public decimal InvoiceItemQuantity { get; set; }

        public string InvoiceItemUnitName { get; set; }

        [JsonPropertyName("قیمت")]
        [RegularExpression(@"^\d+\.\d{0,2}$")]
        public decimal InvoiceItemFee { get; set; }

        [RegularExpression(@"^\d+\.\d{0,2}$")]
        [JsonPropertyName("InvoiceItemPrice")]
        public decimal InvoiceItemPrice { get; set; }
        /// <summary>
        /// This is the only nullable price. A null value passes the regular-expression check,
        /// because that attribute accepts null.
        /// </summary>
        [RegularExpression(@"^\d+\.\d{0,2}$")]
        [JsonPropertyName("InvoiceItemPriceAfterDiscount")]
        public decimal? InvoiceItemPriceAfterDiscount { get; set; }

        [RegularExpression(@"^\d+\.\d{0,2}$")]
        [JsonPropertyName("InvoiceItemNetPrice")]
        public decimal InvoiceItemNetPrice { get; set; }

        [JsonPropertyName("InvoiceItemInventoryNumber")]
        public string InvoiceItemInventoryNumber { get; set; }

        [JsonPropertyName("InvoiceItemStoreCode")]
        public string InvoiceItemStoreCode { get; set; }

        /// <summary>
        /// The store name is serialized under a Persian key, while the store code above keeps its
        /// C# name.
        /// </summary>
        [JsonPropertyName("انبارک")]

        public string InvoiceItemStoreName { get; set; }
    }
}

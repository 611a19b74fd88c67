/*
 * Holds one line of a drug document: the item, quantity, unit and total purchase and sale prices,
 * and manufacture and expiry dates, each date kept both as a DateTime value and as a Persian date
 * string.
 */
using System;
using System.ComponentModel;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.Drugstore
{
    public class DrugDocDetailsViewmodel : CommonViewmodel
    {

        /// <summary>
        /// Hides the inherited Row, keeping the same JSON name.
        /// </summary>
        [DisplayName("ردیف")]
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        public long Id { get; set; }

        [DisplayName("نام کالا")]
        public long MasterServiceId { get; set; }

        [DisplayName("نام کالا")]
        public string MasterServiceName { get; set; }

        [DisplayName("تعداد")]
        [JsonPropertyName("Qty")]
        public decimal Qty { get; set; }

        [DisplayName("ق خرید")]
        [JsonPropertyName("BuyPrice")]
        public decimal BuyPrice { get; set; }

        /// <summary>
        /// The totals are plain settable values; nothing in this class derives them from Qty and
        /// the unit prices.
        /// </summary>
        [DisplayName("ق خرید")]
        [JsonPropertyName("TotalBuyPrice")]
        public decimal TotalBuyPrice { get; set; }

        [DisplayName("ق فروش")]
        [JsonPropertyName("SalePrice")]
        public decimal SalePrice { get; set; }

        [DisplayName("ق فروش")]
        [JsonPropertyName("TotalSalePrice")]
        public decimal TotalSalePrice { get; set; }

        /// <summary>
        /// Nullable, so a line may have no manufacture or expiry date; the Persian strings are
        /// filled separately and are not derived here.
        /// </summary>
        [DisplayName("تاریخ تولید")]
        [JsonPropertyName("ManufactureDate")]
        public DateTime? ManufactureDate { get; set; }

        [DisplayName("تاریخ انقضا")]
        [JsonPropertyName("ExpireDate")]
        public DateTime? ExpireDate { get; set; }

        [DisplayName("تاریخ تولید")]
        [JsonPropertyName("PersianManufactureDate")]
        public string PersianManufactureDate { get; set; }

        [DisplayName("تاریخ انقضا")]
        [JsonPropertyName("PersianExpireDate")]
        public string PersianExpireDate { get; set; }
    }
}

/*
 * Holds the create and edit form for a drug document: header values such as company, type, number,
 * date, location and status, the fields of the single drug line being entered, and the lines
 * already on the document. The entry fields for quantity, drug, prices and dates sit beside the
 * DrugDocDetailsViewmodel collection rather than inside it. It does not inherit CommonViewmodel.
 */
using Entities.Drugstores;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.Drugstore
{
    public class DrugDocCreateEditViewmodel
    {

        /// <summary>
        /// This parameterless form is used by model binding and deserialization, and it leaves
        /// every value at its default.
        /// </summary>
        public DrugDocCreateEditViewmodel()
        {

        }
        /// <summary>
        /// Presets only the location and the document type enum; DrugDocTypeId stays zero until
        /// set.
        /// </summary>
        public DrugDocCreateEditViewmodel(int locationId, DrugDocType drugDocType)
        {
            LocationId = locationId;
            DrugDocType = drugDocType;
        }
        public long Id { get; set; }
        public long DocId { get; set; }

        [DisplayName("شرکت")]
        public int DrugCompanyId { get; set; }

        [DisplayName("نوع سند")]
        public int DrugDocTypeId { get; set; }

        [DisplayName("نوع سند")]
        public DrugDocType DrugDocType { get; set; }

        [DisplayName("شماره")]
        public string No { get; set; }

        [DisplayName("تاریخ")]
        public string PersianDocDate { get; set; }

        [DisplayName("شرکت")]
        public int LocationId { get; set; }

        public DrugDocStatusType DrugDocStatusType { get; set; }

        [Display(Name = "تعداد")]
        [JsonPropertyName("تعداد")]
        public decimal DrugQty { get; set; }

        [Display(Name = "نام دارو")]
        [JsonPropertyName("نام دارو")]
        public long DrugId { get; set; }

        [DisplayName("ق خرید")]
        [JsonPropertyName("BuyPrice")]
        public decimal BuyPrice { get; set; }

        [DisplayName("ق فروش")]
        [JsonPropertyName("SalePrice")]
        public decimal SalePrice { get; set; }

        [DisplayName("تاریخ تولید")]
        [JsonPropertyName("PersianManufactureDate")]
        public string PersianManufactureDate { get; set; }

        [DisplayName("تاریخ انقضا")]
        [JsonPropertyName("PersianExpireDate")]
        public string PersianExpireDate { get; set; }

        public IEnumerable<DrugDocDetailsViewmodel> DrugDocDetailsViewmodel { get; set; }

    }
}

/*
 * Describes one line of an assets document for listing as JSON. Each JSON key is a Persian label.
 * Foreign keys are kept out of JSON, and Goods takes the goods' JSON key in place of GoodsID.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.Assets
{
    public class AssetsDocumentsDetailsViewmodel : CommonViewmodel
    {
        /// <summary>
        /// Exposed to JSON as "Id", so clients see one uniform key across these view models.
        /// </summary>
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long DetailID { get; set; }


        [Display(Name = "تعداد")]
        [JsonPropertyName("تعداد")]
        [Required(ErrorMessage = "{0} مقدار صحیح وارد نمایید")]
        [Range(0, int.MaxValue)]
        public decimal Qty { get; set; }


        [Display(Name = "قیمت خرید")]
        [JsonPropertyName("قیمت خرید")]
        public decimal InPrice { get; set; }

        [Display(Name = "قیمت فروش")]
        [JsonPropertyName("قیمت فروش")]
        public decimal OutPrice { get; set; }

        [Display(Name = "تاریخ تولید")]
        [JsonPropertyName("تاریخ تولید")]
        public string persianManufactureDate { get; set; }

        [Display(Name = "تاریخ انقضا")]
        [JsonPropertyName("تاریخ انقضا")]
        public string ExpirationDate { get; set; }


        [Display(Name = "نام کالا")]
        [JsonPropertyName("نام کالا")]
        [JsonIgnore]
        [Required(ErrorMessage = "{0} را انتخاب نمایید")]
        public int GoodsID { get; set; }

        [Display(Name = "نام کالا")]
        [JsonPropertyName("نام کالا")]
        public string Goods {  get; set; }

        [Display(Name = "شناسه سند")]
        [JsonPropertyName("شناسه سند")]
        [JsonIgnore]
        public long AssetsDocumentID { get; set; }

        /// <summary>
        /// Row has no Display attribute, so it is a JSON-only display field.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }



    }
}

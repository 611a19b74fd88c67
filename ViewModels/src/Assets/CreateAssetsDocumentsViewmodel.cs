/*
 * Carries a whole assets-document create form in one object. It holds header fields, one set of
 * single-line item fields, and a Details list of entity rows. Several inputs bound from the form
 * (type, location, receiver, description, goods) are left out of JSON. The remaining fields
 * serialize under Persian keys for list output. The line-item fields repeat those in
 * AssetsDocumentsDetailsViewmodel, so a change to one usually belongs in both.
 */
using Entities.AssetsEntities;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.Assets
{
    public class CreateAssetsDocumentsViewmodel
    {
        /// <summary>
        /// AssetsDocumentID maps to JSON "Id". DetailID carries the same name but is ignored in JSON,
        /// so System.Text.Json sees only one property with that name.
        /// </summary>
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long AssetsDocumentID { get; set; }


        [Display(Name = "شماره سند")]
        [JsonPropertyName("شماره")]
        [Required(ErrorMessage = "{0} شماره سند")]
        public string DocNo { get; set; }

        [Display(Name = "تاریخ")]
        [JsonPropertyName("تاریخ")]
        [Required(ErrorMessage = "{0} نمیتواند خالی باشد")]
        public string DocDate { get; set; }



        [Display(Name = "نوع سند")]
        [JsonPropertyName("نوع سند")]
        [JsonIgnore]
        public AssetsDocumentType AssetsDocumentType { get; set; }


        /// <summary>
        /// Totals are plain settable values; nothing here sums them from Details.
        /// </summary>
        [Display(Name = "جمع کل خرید")]
        [JsonPropertyName("خرید")]
        public decimal TotalInPrice { get; set; }

        [Display(Name = "جمع کل فروش")]
        [JsonPropertyName("فروش")]
        public decimal TotalOutPrice { get; set; }


        [Display(Name = "قسمت")]
        [JsonPropertyName("قسمت")]
        [JsonIgnore]
        public int LocationID { get; set; }



        [Display(Name = "تحویل گیرنده")]
        [JsonIgnore]
        public string UserID { get; set; }


        [Display(Name = "توضیحات")]
        [JsonIgnore]
        public string DocDescription { get; set; }

        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        [JsonIgnore]
        public long DetailID { get; set; }


        [Display(Name = "تعداد")]
        [JsonPropertyName("تعداد")]
        [Required (ErrorMessage ="{0} مقدار صحیح وارد نمایید")]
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
        [Required(ErrorMessage ="{0} را انتخاب نمایید")]
        public int GoodsID { get; set; }

        /// <summary>
        /// Holds entity objects rather than view models, with no JsonPropertyName, so its JSON key
        /// follows the serializer's naming policy.
        /// </summary>
        public List<AssetsDocumentsDetails> Details { get; set; }
    }
}

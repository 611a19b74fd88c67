/*
 * Carries one assets document for forms and JSON output: its header values, purchase and sale
 * totals, shop, location, receiver and detail lines. For document type, shop, location and
 * receiver it holds two members: a key or enum that is kept out of JSON, and a display string that
 * is serialized instead. It builds on the shared title, audit and active fields of
 * CommonViewmodel.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Entities.AssetsEntities;
using ViewModels.CommonViewModels;

namespace ViewModels.Assets
{
    public class AssetsDocumentsViewmodel : CommonViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long AssetsDocumentsID { get; set; }

        [Display(Name = "شماره فاکتور")]
        [JsonPropertyName("شماره")]
        public string DocNo { get; set; }

        [Display(Name = "تاریخ")]
        [JsonPropertyName("تاریخ")]
        public string DocDate { get; set; }

        /// <summary>
        /// Excluded from JSON, so the JsonPropertyName here has no effect; AssetsDocumentTypes
        /// carries the type as text instead.
        /// </summary>
        [Display(Name = "نوع سند")]
        [JsonPropertyName("نوع سند")]
        [JsonIgnore]
        public AssetsDocumentType AssetsDocumentType { get; set; }

        [Display(Name = "نوع سند")]
        [JsonPropertyName("نوع")]
        public string AssetsDocumentTypes { get; set; }

        [Display(Name = "قالب سند")]
        [JsonPropertyName("قالب سند")]
        public string AssetsDocumentKinds { get; set; }

        [Display(Name = "جمع کل خرید")]
        [JsonPropertyName("خرید")]
        public decimal TotalInPrice { get; set; }

        [Display(Name = "جمع کل فروش")]
        [JsonPropertyName("فروش")]
        public decimal TotalOutPrice { get; set; }

        /// <summary>
        /// Ignored in JSON, so it does not clash with Shops, which has the same JSON name;
        /// LocationID and LocationName are paired the same way.
        /// </summary>
        [Display(Name = "فروشگاه")]
        [JsonPropertyName("فروشگاه")]
        [JsonIgnore]
        public int? ShopID { get; set; }

        [Display(Name = "فروشگاه")]
        [JsonPropertyName("فروشگاه")]
        public string Shops { get; set; }


        [Display(Name = "قسمت")]
        [JsonPropertyName("قسمت")]
        [JsonIgnore]
        public int? LocationID { get; set; }

        [Display(Name = "قسمت")]
        [JsonPropertyName("قسمت")]
        public string LocationName { get; set; }

        [Display(Name = "تحویل گیرنده")]
        [JsonIgnore]
        public string UserID { get; set; }

        [Display(Name = "تحویل گیرنده")]
        [JsonPropertyName("تحویل گیرنده")]
        public string UserFullName { get; set; }

        /// <summary>
        /// This IsActive and the Row below hide the inherited pair, so code typed as
        /// CommonViewmodel reaches the base members, which have different JSON names.
        /// </summary>
        [Display(Name = "وضعیت")]
        [JsonPropertyName("وضعیت")]
        public bool IsActive { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        /// <summary>
        /// Has no JSON attribute and no initializer, so it serializes under its own name and is
        /// null until assigned.
        /// </summary>
        public List<AssetsDocumentsDetailsViewmodel> Details { get; set; }
    }
}

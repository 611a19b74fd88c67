/*
 * Shapes a goods category for forms and JSON lists. LocationID is the bound foreign key and stays
 * out of JSON. LocationName is emitted under the same JSON key in its place.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.Assets
{
    public class GoodsCategoryViewmodel : CommonViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int CategoryID { get; set; }


        [Display(Name = "دسته بندی")]
        [JsonPropertyName("دسته بندی")]
        [MaxLength(50)]
        public string CategoryName { get; set; }


        [Display(Name = "قسمت")]
        [JsonPropertyName("قسمت")]
        [JsonIgnore]
        public int LocationID { get; set; }

        [Display(Name = "قسمت")]
        [JsonPropertyName("قسمت")]
        public string LocationName { get; set; }

        /// <summary>
        /// Row is JSON-only and has no display name.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }



    }
}

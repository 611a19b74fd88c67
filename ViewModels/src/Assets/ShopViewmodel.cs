/*
 * Shapes a shop record for forms and JSON lists. Phone and address are free strings with no format
 * or length checks. The location is bound as LocationID, which is ignored in JSON. Locations, a
 * string, is emitted under that same JSON key instead.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.Assets
{
    public class ShopViewmodel : CommonViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int ShopID { get; set; }


        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        public string ShopName { get; set; }


        [Display(Name = "تلفن")]
        [JsonPropertyName("تلفن")]
        public string PhoneNumber { get; set; }


        [Display(Name = "آدرس")]
        [JsonPropertyName("آدرس")]
        public string Address { get; set; }

        [Display(Name = "قسمت")]
        [JsonPropertyName("قسمت")]
        [JsonIgnore]
        public int LocationID { get; set; }

        [Display(Name = "قسمت")]
        [JsonPropertyName("قسمت")]
        public string Locations { get; set; }

        /// <summary>
        /// Row has no display name and exists for JSON listing.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }



    }
}

/*
 * Shapes a goods type for forms and JSON lists. It holds an id exposed as "Id" and a name limited
 * to 100 characters.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.Assets
{
    public class GoodsTypeViewmodel : CommonViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int TypeID { get; set; }


        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [MaxLength(100)]
        public string TypeName { get; set; }

        /// <summary>
        /// Row is emitted in JSON but has no display label.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

    }
}

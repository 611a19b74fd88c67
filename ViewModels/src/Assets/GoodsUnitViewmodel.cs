/*
 * Shapes a goods unit as an id, exposed to JSON as "Id", plus a name, with no validation rules.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.Assets
{
    public class GoodsUnitViewmodel : CommonViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int Id { get; set; }


        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        public string UnitName { get; set; }

        /// <summary>
        /// Row appears only in JSON output.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

    }
}

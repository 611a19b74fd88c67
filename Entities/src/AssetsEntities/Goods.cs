/*
 * Describes a goods item kept as an asset. It holds identifying codes (Code, SerialNo,
 * SamapelCode, AssetsCode), name, model and property text, and a kind. It links to a category, a
 * type and a unit, each through an id plus a navigation. AssetsDocumentsDetails reaches the asset
 * document lines that use the item. Each text field has a Persian display name that also serves as
 * its JSON property name, and MaxLength caps its length.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using Common;
using Entities.BaseEntities;

namespace Entities.AssetsEntities
{
    public class Goods : BaseEntity
    {
        /// <summary>
        /// The identifier is serialized under the plain name "Id" instead of a Persian key, so JSON
        /// readers find it by that name.
        /// </summary>
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int GoodsID { get; set; }
        /// <summary>
        /// Code is the shortest text field, at most 15 characters. The other codes allow 50
        /// characters and the descriptive texts allow 150.
        /// </summary>
        [Display(Name = "کد")]
        [JsonPropertyName("کد")]
        [MaxLength(15)]
        public string Code { get; set; }
        [Display(Name = "سریال")]
        [JsonPropertyName("سریال")]
        [MaxLength(50)]
        public string SerialNo { get; set; }
        [Display(Name = "سماپل")]
        [JsonPropertyName("سماپل")]
        [MaxLength(50)]
        public string SamapelCode { get; set; }
        [Display(Name = "کداموال")]
        [JsonPropertyName("کداموال")]
        [MaxLength(50)]
        public string AssetsCode { get; set; }
        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [MaxLength(150)]
        public string Name { get; set; }
        [Display(Name = "مدل")]
        [JsonPropertyName("مدل")]
        [MaxLength(150)]
        public string Model { get; set; }
        [Display(Name = "ویژگی")]
        [JsonPropertyName("ویژگی")]
        [MaxLength(150)]
        public string Property { get; set; }
        public GoodsKind GoodsKind { get; set; }
        public int CategoryID { get; set; }
        public GoodsCategory AssestsCategory { get; set; }

        public int TypeID { get; set; }
        public GoodsType AssetsType { get; set; }

        public int UnitID { get; set; }
        public GoodsUnit GoodsUnit { get; set; }

        public ICollection<AssetsDocumentsDetails> AssetsDocumentsDetails { get; set; }
    }
}

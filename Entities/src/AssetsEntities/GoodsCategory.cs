/*
 * Groups goods into named categories, each tied to one location through LocationID, with the goods
 * that belong to it reachable in AssetsGoods. CategoryName is capped at 50 characters and, like
 * the identifier, carries a display name and a JSON name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using Common;
using Entities.BaseEntities;
using Entities.LocationsEntities;

namespace Entities.AssetsEntities
{
    [Description("دسته بندی کالا")]

    public class GoodsCategory : BaseEntity
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int CategoryID { get; set; }

        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [MaxLength(50)]
        public string CategoryName { get; set; }

        public int LocationID { get; set; }
        public Locations Locations { get; set; }

        public ICollection<Goods> AssetsGoods { get; set; }

    }
}

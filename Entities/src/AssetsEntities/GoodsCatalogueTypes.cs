/*
 * Lookup entities for goods (type, unit, model, property) plus enums that classify asset documents
 * and goods. Each lookup has an integer key, a label and a collection back to Goods.
 * JsonPropertyName gives all four the JSON keys "Id" and "نام" whatever their property names, and
 * Display supplies the labels the UI shows.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
namespace Entities.AssetsEntities
{
    public class GoodsType : BaseEntity
    {
        [Display(Name="شناسه")]
        [JsonPropertyName("Id")]
        public int TypeID { set; get; }

        /// <summary>
        /// MaxLength(100) limits this name for DataAnnotations validation, which rejects longer
        /// input.
        /// </summary>
        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [MaxLength(100)]
        public string TypeName { set; get; }
        public ICollection<Goods> AssetsGoods { set; get; }
    }

    /// <summary>
    /// Values start at 1, so an unset field (default 0) matches no member. The same holds for
    /// AssetsDocumentKind and GoodsKind.
    /// </summary>
    public enum AssetsDocumentType
    {
        [Display(Name = "امانی")]
        Law = 1,

        [Display(Name = "قطعی")]
        Permanent = 2,

        [Display(Name = "مرجوعی")]
        Rejected = 3,
    }

    public class GoodsUnit : BaseEntity
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int Id { set; get; }

        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        public string UnitName { set; get; }
        public ICollection<Goods> AssetsGoods { set; get; }
    }

    public class GoodsModel : BaseEntity
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int Id { set; get; }

        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        public string UnitName { set; get; }
        public ICollection<Goods> AssetsGoods { set; get; }
    }

    public class GoodsProperty : BaseEntity
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int Id { set; get; }

        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        public string UnitName { set; get; }
        public ICollection<Goods> AssetsGoods { set; get; }
    }

    public enum AssetsDocumentKind
    {
        [Display(Name = "ورودی")]
        InCome = 1,

        [Display(Name = "خروجی")]
        Issued = 2,
    }

    public enum GoodsKind
    {
        [Display(Name = "مصرفی")]
        concum = 1,

        [Display(Name = "سرمایه ای")]
        fund = 2,
    }
}

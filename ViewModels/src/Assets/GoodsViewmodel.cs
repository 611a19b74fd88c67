/*
 * Shapes one goods item for both create/edit forms and JSON list output. Each lookup comes as a
 * pair. A JsonIgnore'd id or enum (kind, category, type, unit) is bound from the form and marked
 * Required. A string name shares the Display label and is the value JSON actually shows. Text
 * fields carry MaxLength limits that validation enforces on binding.
 */
using Entities.AssetsEntities;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.Assets
{
    public class GoodsViewmodel : CommonViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int GoodsID { get; set; }

        [Display(Name = "کد")]
        [JsonPropertyName("کد")]
        [MaxLength(15)]
        [Required (ErrorMessage ="مقدار {0} ضروری است")]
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

        /// <summary>
        /// Name is required and capped at 150 characters, as are Model and Property.
        /// </summary>
        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [MaxLength(150)]
        [Required(ErrorMessage = "مقدار {0} ضروری است")]

        public string Name { get; set; }

        [Display(Name = "مدل")]
        [JsonPropertyName("مدل")]
        [MaxLength(150)]
        public string Model { get; set; }

        [Display(Name = "ویژگی")]
        [JsonPropertyName("ویژگی")]
        [MaxLength(150)]
        public string Property { get; set; }


        [Display(Name = "نوع مصرف")]
        [JsonIgnore]
        [Required(ErrorMessage = "مقدار {0} ضروری است")]
        public GoodsKind GoodsKind { get; set; }

        [Display(Name = "نوع مصرف")]
        [JsonPropertyName("نوع مصرف")]
        public string KindName { get; set; }


        [Display(Name = "دسته بندی")]
        [JsonIgnore]
        [Required(ErrorMessage = "مقدار {0} ضروری است")]
        public int CategoryID { get; set; }

        [Display(Name = "دسته بندی")]
        [JsonPropertyName("دسته بندی")]
        public string CategoryName { get; set; }

        [Display(Name = "نوع کالا")]
        [JsonIgnore]
        [Required(ErrorMessage = "مقدار {0} ضروری است")]
        public int TypeID { get; set; }

        [Display(Name = "نوع کالا")]
        [JsonPropertyName("نوع")]
        public string TypeName { get; set; }



        [Display(Name = "واحد کالا")]
        [JsonIgnore]
        [Required(ErrorMessage = "مقدار {0} ضروری است")]
        public int UnitID { get; set; }

        [Display(Name = "واحد کالا")]
        [JsonPropertyName("واحد")]
        public string UnitName { get; set; }



        [Display(Name = "وضعیت")]
        [JsonPropertyName("وضعیت")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Row is JSON-only, with no display label.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

    }
}

/*
 * Holds two admin-side models. One describes a doctor field category and its optional Ihio field
 * type. The other links a doctor field to service sub-categories at a location. That second model
 * keeps the picked sub-category ids as a plain array beside a tree of choices, and keeps entity
 * links out of JSON.
 */
using Common;

using Entities.HIS;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

using ViewModels.CommonViewModels;

namespace ViewModels.HIS.HisAdmin
{


    /// <summary>
    /// Has no Required or Range checks, so any property may arrive empty; DisplayName from
    /// System.ComponentModel supplies the labels here instead of Display.
    /// </summary>
    public class DoctorFieldCategoryViewmodel 
    {
        [DisplayName("Id")]
        [JsonPropertyName("Id")]
        public int Id { get; set; }
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [DisplayName("تخصص")]
        [JsonPropertyName("FieldName")]
        public string FieldName { get; set; }

        [DisplayName("توضیحات")]
        public string Description { get; set; }

        [DisplayName("وضعیت")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Text form of the enum below, used for lists; both carry the same label, and nothing here
        /// keeps the two in step.
        /// </summary>
        [DisplayName("تخصص معادل در بیمه سلامت")]
        [JsonPropertyName("IhioDoctorFieldTypeName")]
        public string? IhioDoctorFieldTypeName { get; set; }

        [DisplayName("تخصص معادل در بیمه سلامت")]
        public ComonEnums.IhioDoctorFieldType? IhioDoctorFieldType { get; set; }
    }


    /// <summary>
    /// Adds the link data and audit fields shown in lists to CommonViewmodel.
    /// </summary>
    public class DoctorFieldServiceViewmodel : CommonViewmodel
    {
        [Display(Name = "Id")]
        [JsonPropertyName("Id")]
        public int Id { get; set; }
        /// <summary>
        /// The chosen ids, held apart from SubCategoriesList, which only supplies the choices as a
        /// tree.
        /// </summary>
        [Display(Name = "دسته خدمت")]
        [JsonPropertyName("SubCategoryIds")]
        public int[] SubCategoryIds { get; set; }
        [JsonPropertyName("SubCategoriesList")]
        public ReportRequiermentsViewModels.TreeViewmodel<int> SubCategoriesList { get; set; }
        [JsonIgnore]
        public ICollection<MasterServiceSubCategory> MasterServiceSubCategories { get; set; }
        [Display(Name = "تخصص پزشک")]
        [JsonPropertyName("DoctorFieldId")]
        public int DoctorFieldId { get; set; }
        [Display(Name = "تخصص")]
        [JsonPropertyName("DoctorFieldCategoryName")]
        public string DoctorFieldCategoryName { get; set; }
        /// <summary>
        /// Has no display or JSON attributes, so it is serialized under whatever name the
        /// serializer options give the property.
        /// </summary>
        public int? ParentLocationId { get; set; }
        [Display(Name = "قسمت")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }
        [Display(Name = "نام قسمت")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        [Display(Name = "زمان ایجاد")]
        [JsonPropertyName("PersianInsertDate")]
        public string PersianInsertDate { get; set; }
        [Display(Name = "ایجادکننده")]
        [JsonPropertyName("InsertBy")]
        public string InsertBy { get; set; }
        /// <summary>
        /// Nullable raw value next to its text form PersianUpdateDate; the class does not derive
        /// one from the other, so both must be set.
        /// </summary>
        [Display(Name = "زمان تغییر")]
        [JsonPropertyName("UpdateDate")]
        public DateTime? UpdateDate { get; set; }
        [Display(Name = "زمان ویرایش")]
        [JsonPropertyName("PersianUpdateDate")]
        public string PersianUpdateDate { get; set; }
    }
}

/*
 * Describes which service subcategories a user may provide at a location, for both editing and
 * listing. SubCategoryIds carries the chosen ids and SubCategoriesList the tree to choose them
 * from. The remaining fields fill a grid row with the user, the location and audit times.
 * PublicDropDownViewmodel<T> is a generic id and name pair for select lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Entities.HIS;
using ViewModels.CommonViewModels;
using ViewModels.ReportRequiermentsViewModels;

namespace ViewModels.HIS
{
    public class ProviderFieldServiceViewmodel : CommonViewmodel
    {
        [Display(Name = "Id")]
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        [Display(Name = "دسته خدمت")]
        [JsonPropertyName("SubCategoryIds")]
        public int[] SubCategoryIds { get; set; }

        [JsonPropertyName("SubCategoriesList")]
        public TreeViewmodel<int> SubCategoriesList { get; set; }

        /// <summary>
        /// Left out of JSON, so the entity collection is not serialized with the row.
        /// </summary>
        [JsonIgnore]
        public ICollection<MasterServiceSubCategory> MasterServiceSubCategories { get; set; }

        [Display(Name = "کاربر")]
        [JsonPropertyName("UserId")]
        public string UserId { get; set; }

        /// <summary>
        /// The JSON key is "PersonFUllName", not the property name, so clients must read that exact
        /// spelling.
        /// </summary>
        [Display(Name = "نام کاربر")]
        [JsonPropertyName("PersonFUllName")]
        public string UserFullName { get; set; }
        public int? ParentLocationId { get; set; }

        [Display(Name = "قسمت")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }

        [Display(Name = "نام قسمت")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }

        /// <summary>
        /// Grid row number; its JSON key is Persian text.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "زمان ایجاد")]
        [JsonPropertyName("PersianInsertDate")]
        public string PersianInsertDate { get; set; }
        [Display(Name = "ایجادکننده")]
        [JsonPropertyName("InsertBy")]
        public string InsertBy { get; set; }

        [Display(Name = "زمان تغییر")]
        [JsonPropertyName("UpdateDate")]
        public DateTime? UpdateDate { get; set; }
        [Display(Name = "زمان ویرایش")]
        [JsonPropertyName("PersianUpdateDate")]
        public string PersianUpdateDate { get; set; }

    }

    /// <summary>
    /// A generic id and name pair; T lets the same shape serve int, long or string keys in
    /// drop-down lists.
    /// </summary>
    public class PublicDropDownViewmodel<T>
    {
        public T Id { get; set; }
        public string Name { get; set; }
    }
}

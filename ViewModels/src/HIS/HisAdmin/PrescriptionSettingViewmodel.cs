/*
 * Binds a location to a set of service subcategories for prescription settings, together with
 * audit fields. A small render model describes a group category with a drug flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Common;
using Entities.HIS;
using Microsoft.AspNetCore.Http;
using ViewModels.CommonViewModels;
using ViewModels.ReportRequiermentsViewModels;

namespace ViewModels.HIS.HisAdmin;

public class PrescriptionSettingViewmodel : CommonViewmodel
{
    [Display(Name = "Id")]
    [JsonPropertyName("Id")]
    public int Id { get; set; }
    /// <summary>
    /// The selected subcategory ids are a plain array. SubCategoriesList holds a
    /// TreeViewmodel&lt;int&gt;, and the entity collection below is kept out of JSON.
    /// </summary>
    [Display(Name = "دسته خدمت")]
    [JsonPropertyName("SubCategoryIds")]
    public int[] SubCategoryIds { get; set; }
    [JsonPropertyName("SubCategoriesList")]
    public TreeViewmodel<int> SubCategoriesList { get; set; }
    [JsonIgnore]
    public ICollection<MasterServiceSubCategory> MasterServiceSubCategories { get; set; }

    /// <summary>
    /// Has no attributes, so it is serialized as ParentLocationId and is null when unset.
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
    /// Nullable, so it is null when no update time is set. PersianUpdateDate is a separate string
    /// and is not derived from it here.
    /// </summary>
    [Display(Name = "زمان تغییر")]
    [JsonPropertyName("UpdateDate")]
    public DateTime? UpdateDate { get; set; }
    [Display(Name = "زمان ویرایش")]
    [JsonPropertyName("PersianUpdateDate")]
    public string PersianUpdateDate { get; set; }

}

/// <summary>
/// Minimal group category shape: id, name and a flag marking drug groups.
/// </summary>
public class PrescriptionSettingRenderViewmodel
{
    public int GroupCategoryId { get; set; }
    public string GroupCategoryName { get; set; }
    public bool IsDrugGroup { get; set; }
}

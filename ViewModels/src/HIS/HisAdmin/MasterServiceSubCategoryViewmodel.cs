/*
 * Row for a master service subcategory and its parent group, built on CommonViewmodel.
 * SubCategoryID and Id are independent properties under different JSON keys, so each has to be
 * filled separately. GroupCategoryID is kept out of JSON, while GroupCategoryName is sent.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.HIS.HisAdmin;

public class MasterServiceSubCategoryViewmodel : CommonViewmodel
{
    [Display(Name = "شناسه دسته")]
    [JsonPropertyName("SubCategoryID")]
    public int SubCategoryID { get; set; }

    [Display(Name = "شناسه دسته")]
    [JsonPropertyName("Id")]
    public int Id { get; set; }


    [JsonPropertyName("ردیف")]
    public int Row { get; set; }

    [Display(Name = "فعال / غیرفعال")]
    [JsonPropertyName("IsActive")]
    public bool IsActive { get; set; }
    [Display(Name = "دسته خدمت")]
    [JsonPropertyName("دسته خدمت")]
    public string SubCategoryName { get; set; }
    [Display(Name = "گروه خدمت")]
    [JsonIgnore]
    public int GroupCategoryID { get; set; }
    [Display(Name = "گروه خدمت")]
    [JsonPropertyName("گروه خدمت")]
    public string GroupCategoryName { get; set; }
    /// <summary>
    /// Has no attributes, so it is serialized as IsDrug and has no Display label.
    /// </summary>
    public bool IsDrug { get; set; }
}

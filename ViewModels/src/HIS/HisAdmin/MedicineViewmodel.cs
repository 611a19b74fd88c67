/*
 * Listing and edit shape for a medicine entry tied to a master service, built on CommonViewmodel.
 * Group and subcategory travel as text, and the group id is kept out of JSON.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.HIS.HisAdmin;

public class MedicineViewmodel : CommonViewmodel
{

    /// <summary>
    /// Id and MasterServiceId are separate longs that share the same Display label.
    /// </summary>
    [Display(Name = "شناسه")]
    [JsonPropertyName("Id")]
    public long Id { get; set; }
    [Display(Name = "شناسه")]

    [JsonPropertyName("MasterServiceId")]
    public long MasterServiceId { get; set; }

    [JsonPropertyName("ردیف")]
    public int Row { get; set; }

    [Display(Name = "کد")]
    [JsonPropertyName("کد")]
    public string UserCode { get; set; }

    /// <summary>
    /// Required fails model validation with the given message when the name is null or empty, and
    /// by default whitespace-only text fails too.
    /// </summary>
    [Display(Name = "نام")]
    [JsonPropertyName("نام")]
    [Required(ErrorMessage = @"لطفا یک نام انتخاب نمایید")]
    public string ServiceName { get; set; }
    [Display(Name = "نام نمایشی")]
    [JsonPropertyName("نام نمایشی")]
    public string DisplayServiceName { get; set; }

    [Display(Name = "گروه خدمت")]
    [JsonPropertyName("گروه خدمت")]
    public string GroupCategory { get; set; }

    [Display(Name = "دسته بندی")]
    [JsonPropertyName("دسته بندی")]
    public string SubCategory { get; set; }
    
    [Display(Name = "فعال / غیرفعال")]
    [JsonPropertyName("IsActive")]
    public bool IsActive { get; set; }
    /// <summary>
    /// Excluded from JSON output but still settable in code, while GroupCategory above carries the
    /// text.
    /// </summary>
    [Display(Name = "گروه خدمت")]
    [JsonIgnore]
    public int GroupCategoryID { get; set; }
}

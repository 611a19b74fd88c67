/*
 * Row shape linking a master service to an insurer, built on CommonViewmodel. Properties are
 * serialized under Persian or explicit keys. GroupCategoryId and SubCategoryId are kept out of the
 * JSON output, while ServiceGroupName is included.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;
using Entities.HIS;

namespace ViewModels.HIS.HisAdmin;

public class MasterServiceInsuranceContractViewmodel:CommonViewmodel
{
    [JsonPropertyName("ردیف")]
    public int Row { get; set; }

    /// <summary>
    /// Despite the service-name label, this holds an id and is serialized under the key "Id".
    /// </summary>
    [Display(Name = "نام خدمت")]
    [JsonPropertyName("Id")]
    public long MasterServiceId { get; set; }

    /// <summary>
    /// Nullable bools have three states: true, false, or null when unset.
    /// </summary>
    [Display(Name = "تحت پوشش بیمه")]
    [JsonPropertyName("پوشش بیمه")]
    public bool? IsInsurerCovered { get; set; }
    [Display(Name = "ستاره دار")]
    [JsonPropertyName("ستاره دار")]
    public bool? HasStar { get; set; }
    [Display(Name = "نام")]
    [JsonPropertyName("نام")]
    public string MasterServiceName { get; set; }

    [Display(Name = "کدملی")]
    [JsonPropertyName("کدملی")]
    public string NationalCode { get; set; }
    /// <summary>
    /// JsonIgnore only affects System.Text.Json output, so code can still set and read these
    /// values.
    /// </summary>
    [Display(Name = "گروه خدمت")]
    [JsonIgnore]
    public int GroupCategoryId { get; set; }
    [Display(Name = "دسته خدمت")]
    [JsonIgnore]
    public int SubCategoryId { get; set; }
    [Display(Name = "گروه خدمت")]
    [JsonPropertyName("گروه خدمت")]
    public string ServiceGroupName { get; set; }
    [Display(Name = "بیمه")]
    [JsonPropertyName("بیمه")]
    public string InsurerName { get; set; }

    /// <summary>
    /// Each id travels next to its display name, for example InsurerHistoryId beside
    /// InsurerHistoryName.
    /// </summary>
    [JsonPropertyName("InsurerHistoryId")]
    public int InsurerHistoryId { get; set; }
    [Display(Name = "تاریخچه")]
    [JsonPropertyName("تاریخچه")]
    public string InsurerHistoryName { get; set; }

    [JsonPropertyName("InsurerlocationId")]
    public int InsurerlocationId { get; set; }
    [Display(Name = "مرکز")]
    [JsonPropertyName("مرکز")]
    public string LocationName { get; set; }

    [Display(Name = "فعال / غیرفعال")]
    [JsonPropertyName("IsActive")]
    public bool IsActive { get; set; }

    [Display(Name = "کد معین")]
    [JsonPropertyName("CodeMoeen")]
    public int? MoeenCode { get; set; }

    [Display(Name = "کد تفضیل")]
    [JsonPropertyName("CodeTafzil")]
    public int? TafzilCode { get; set; }
}

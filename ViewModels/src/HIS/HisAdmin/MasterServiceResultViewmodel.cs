/*
 * Describes one result field defined for a master service: its title, data type, unit and active
 * flag. Id and MasterServiceId are separate long values, and every property has an explicit JSON
 * key matching its name.
 */
using Entities.HIS;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS.HisAdmin;

public class MasterServiceResultViewmodel
{
    [Display(Name = "Id")]
    [JsonPropertyName("Id")]
    public long Id { get; set; }

    [Display(Name = "نام خدمت")]
    [JsonPropertyName("MasterServiceId")]
    public long MasterServiceId { get; set; }

    [Display(Name = "نام")]
    [JsonPropertyName("MasterServiceName")]
    public string MasterServiceName { get; set; }

    [Display(Name = "نام")]
    [JsonPropertyName("FullServiceName")]
    public string FullServiceName { get; set; }

    [Display(Name = "عنوان")]
    [JsonPropertyName("Title")]
    public string Title { get; set; }

    /// <summary>
    /// With default System.Text.Json options the enum is written as its number, and
    /// ServiceResultTypeName carries a separate string next to it.
    /// </summary>
    [Display(Name = "نوع داده")]
    [JsonPropertyName("ServiceResultType")]
    public ServiceResultType ServiceResultType { get; set; }

    [Display(Name = "نوع داده")]
    [JsonPropertyName("ServiceResultTypeName")]
    public string ServiceResultTypeName { get; set; }
    [Display(Name = "واحد")]
    [JsonPropertyName("Unit")]
    public string Unit { get; set; }

    [Display(Name = "فعال / غیرفعال")]
    [JsonPropertyName("IsActive")]
    public bool IsActive { get; set; }
}

/*
 * Shapes the result-entry screen for an admission. RenderAnsweringViewmodel holds the patient
 * header and the service events to answer. Each RenderServiceEventAnsweringViewmodel lists the
 * result fields of one service, and MasterServiceResultAnsweringViewmodel describes one field with
 * its type and unit. Entered values come back in the flat arrays of the top-level type.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Entities.HIS;

namespace ViewModels.HIS;

public class RenderAnsweringViewmodel
{
    [Display(Name = "شناسه پذیرش")]
    [JsonPropertyName("AdmissionId")]
    public long AdmissionId { get; set; }
    [Display(Name = "کد ملی")]
    [JsonPropertyName("NationalCode")]
    public string NationalCode { get; set; }
    [Display(Name = "نام بیمار")]
    [JsonPropertyName("نام بیمار")]
    public string FullName { get; set; }
    [Display(Name = "تاریخ مراجعه")]
    [JsonPropertyName("PersianDateIn")]
    public string PersianDateIn { get; set; }
    [Display(Name = "مکان مراجعه")]
    [JsonPropertyName("مکان مراجعه")]
    public string LocationName { get; set; }

    /// <summary>
    /// Not initialized here, so it is null until it is filled.
    /// </summary>
    public ICollection<RenderServiceEventAnsweringViewmodel> ServiceEvents { get; set; }

    /// <summary>
    /// These four are separate arrays, and nothing in the type ties their lengths together; any
    /// pairing by index is left to the code that reads them. This one uses the singular key
    /// "ServiceEventId".
    /// </summary>
    [Display(Name = "نام خدمت")]
    [JsonPropertyName("ServiceEventId")]
    public long[] ServiceEventIds { get; set; }
    [Display(Name = "نام خدمت")]
    [JsonPropertyName("MasterServiceIds")]
    public long[] MasterServiceIds { get; set; }
    [Display(Name = "نام خدمت")]
    [JsonPropertyName("MasterServiceResultIds")]
    public long[] MasterServiceResultIds { get; set; }
    /// <summary>
    /// Values arrive as strings whatever the field's ServiceResultType, so conversion is up to the
    /// reader.
    /// </summary>
    [Display(Name = "نام خدمت")]
    [JsonPropertyName("Amounts")]
    public string[] Amounts { get; set; }
}

public class RenderServiceEventAnsweringViewmodel
{
    /// <summary>
    /// Starts with an empty list, so callers can add results without a null check.
    /// </summary>
    public RenderServiceEventAnsweringViewmodel()
    {
        ResultViewModels = new List<MasterServiceResultAnsweringViewmodel>();
    }

    [Display(Name = "خدمات")]
    [JsonPropertyName("ServiceEventId")]
    public long ServiceEventId { get; set; }

    /// <summary>
    /// A single value serialized under the plural key "MasterServiceIds".
    /// </summary>
    [Display(Name = "نام خدمت")]
    [JsonPropertyName("MasterServiceIds")]
    public long MasterServiceId { get; set; }
    [Display(Name = "نام خدمت")]
    [JsonPropertyName("MasterServiceName")]
    public string MasterServiceName { get; set; }
    public ICollection<MasterServiceResultAnsweringViewmodel> ResultViewModels { get; set; }
}

public class MasterServiceResultAnsweringViewmodel
{
    [Display(Name = "شناسه")]
    [JsonPropertyName("MasterServiceResultId")]
    public long MasterServiceResultId { get; set; }

    [Display(Name = "عنوان")]
    [JsonPropertyName("Title")]
    public string Title { get; set; }

    [Display(Name = "نوع داده")]
    [JsonPropertyName("ServiceResultType")]
    public ServiceResultType ServiceResultType { get; set; }
    [Display(Name = "نوع داده")]
    [JsonPropertyName("ServiceResultTypeName")]
    public string ServiceResultTypeName { get; set; }

    [Display(Name = "واحد")]
    [JsonPropertyName("Unit")]
    public string Unit { get; set; }
}

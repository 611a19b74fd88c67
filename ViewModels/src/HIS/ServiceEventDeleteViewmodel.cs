/*
 * Holds the ids and names needed to delete a service event, and gives ServiceName a display label
 * while leaving it out of JSON.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS;

public class ServiceEventDeleteViewmodel
{
    public long ServiceEventId { get; set; }
    public long AdmissionId { get; set; }
    public string FullName { get; set; }
    [Display(Name = "نام خدمت")]
    [JsonIgnore]
    public string ServiceName { get; set; }
}

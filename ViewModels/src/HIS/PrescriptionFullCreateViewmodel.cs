/*
 * Binds the full prescription entry form: the admission and patient, the line being added
 * (service, quantity, dosage, order), the consumer drug list to pick from, and the lines already
 * on the prescription in Details.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.HIS.Views;

namespace ViewModels.HIS;

public class PrescriptionFullCreateViewmodel
{
    public long Id { get; set; }

    public long PrescId { get; set; }

    public int groupId { get; set; }

    /// <summary>
    /// Serialized under a Persian key rather than "AdmissionId", so JSON readers and writers must
    /// use that key.
    /// </summary>
    [Display(Name = "شناسه پذیرش")]
    [JsonPropertyName("شناسه")]
    public long AdmissionId { get; set; }
    [Display(Name = "نام بیمار")]
    [JsonPropertyName("FullName")]
    public string FullName { get; set; }
    [Display(Name = "دسته خدمت")]
    [JsonPropertyName("SubCategoryId")]
    public int SubCategoryId { get; set; }
    [Display(Name = "نام خدمت")]
    [JsonPropertyName("MasterServiceId")]
    public long MasterServiceId { get; set; }
    [Display(Name = "تعداد")]
    [JsonPropertyName("Qty")]
    public decimal Qty { get; set; }
    /// <summary>
    /// This field and DrugOrder are left out of System.Text.Json input and output, so they reach
    /// the server through form binding rather than through this type's JSON.
    /// </summary>
    [Display(Name = "نحوه مصرف")]
    [JsonIgnore]
    public int DrugDosageTypeId { get; set; }
    [Display(Name = "دستور مصرف")]
    [JsonIgnore]
    public string DrugOrder { get; set; }

    public List<ConsumerServicesView> ConsumerDrugs { get; set; }

    public List<PrescriptionDetailViewmodel> Details { get; set; }
}

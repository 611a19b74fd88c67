/*
 * Carries one prescription line being added for an admission, together with the lines already
 * recorded in Details; only FullName fixes its JSON key, and the other properties serialize under
 * their own names.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS;

public class PrescriptionCreateDetailViewmodel
{
    [Display(Name = "نام بیمار")]
    [JsonPropertyName("FullName")]
    public string FullName { get; set; }

    public long Id { get; set; }

    public long AdmissionId { get; set; }

    public int PatientId { get; set; }

    public int SubCategoryId { get; set; }

    public long MasterServiceId { get; set; }

    public decimal Qty { get; set; }

    public List<PrescriptionDetailViewmodel> Details { get; set; }
}

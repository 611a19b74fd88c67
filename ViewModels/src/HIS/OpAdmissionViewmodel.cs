/*
 * Describes one outpatient admission as a display row: patient identity, entry and exit times and
 * the treating doctor's name, reusing the patient rules and Persian JSON keys of the admission
 * form model.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Common.Attributes;

namespace ViewModels.HIS;

public class OpAdmissionViewmodel
{
    [Display(Name = "شناسه پذیرش")]
    [JsonPropertyName("Id")]
    public long Id { get; set; }

    /// <summary>
    /// شماره پذیرش
    /// </summary>
    [Display(Name = "شناسه پذیرش")]
    [JsonPropertyName("AdmissionId")]
    public long AdmissionId { get; set; }

    [Display(Name = "کد بیمار")]
    [Required(ErrorMessage = "بیمار شناسایی نشد")]
    [Range(1 , 2147483647 , ErrorMessage = "کد ملی + Enter")]
    [JsonPropertyName("شناسه بیمار")]
    public int PatientId { get; set; }


    /// <summary>
    /// Row has no validation attributes, defaults to 0 and is serialized under a Persian key.
    /// </summary>
    [JsonPropertyName("ردیف")]
    public int Row { get; set; } = 0;

    [Display(Name = "کد ملی")]
    [NationalCode]
    [JsonPropertyName("کد ملی")]
    public string NationalCode { get; set; }




    [Display(Name = "نام بیمار")]
    [JsonPropertyName("نام بیمار")]
    public string FullName { get; set; }

    [Display(Name = "بیمار ناشناس")]
    [JsonPropertyName("بیمار ناشناس")]
    public string UnknownPatientName { get; set; }




    /// <summary>
    /// Entry and exit times are kept as preformatted strings, so nothing here parses or checks them
    /// as dates.
    /// </summary>
    [Display(Name = "زمان ورود")]
    [JsonPropertyName("PersianDateIn")]
    public string PersianDateIn { get; set; }
    [Display(Name = "زمان خروج")]
    [JsonPropertyName("PersianDateOut")]
    public string PersianDateOut { get; set; }


    /// <summary>
    /// Only the doctor's name is carried here, not an id, so this model cannot be posted back as an
    /// admission form.
    /// </summary>
    [Display(Name = "معالج")]
    [JsonPropertyName("DoctorName")]
    public string DoctorName { get; set; }
}

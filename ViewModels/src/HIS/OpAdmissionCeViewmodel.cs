/*
 * Carries an outpatient admission form's patient identity, treating doctor and two provider ids,
 * with DataAnnotations rules for model validation and System.Text.Json names for serialization.
 * Several JSON keys are Persian text rather than the property name, so clients must send and read
 * those exact keys.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Common.Attributes;

namespace ViewModels.HIS;

public class OpAdmissionCeViewmodel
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

    /// <summary>
    /// Required never fails on a non-nullable int, so the Range lower bound of 1 is what rejects an
    /// unset patient, whose default is 0; the upper bound equals int.MaxValue.
    /// </summary>
    [Display(Name = "کد بیمار")]
    [Required(ErrorMessage = "بیمار شناسایی نشد")]
    [Range(1 , 2147483647 , ErrorMessage = "کد ملی + Enter")]
    [JsonPropertyName("شناسه بیمار")]
    public int PatientId { get; set; }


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


    [Display(Name = "معالج")]
    [JsonPropertyName("DoctorId")]
    public int DoctorId { get; set; }

    /// <summary>
    /// Provider ids are strings while DoctorId is an int, so they get no numeric range check.
    /// </summary>
    [Display(Name = "کارشناس 1")]
    [JsonPropertyName("ProviderId1")]
    public string ProviderId1 { get; set; }

    [Display(Name = "کارشناس 2")]
    [JsonPropertyName("ProviderId2")]
    public string ProviderId2 { get; set; }
}

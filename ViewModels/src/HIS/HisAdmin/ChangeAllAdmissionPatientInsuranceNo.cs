/*
 * Carries one patient's basic insurance number for an admission, with the patient and insurer
 * labels shown beside it. Validation attributes gate the patient and the number, and JSON
 * attributes rename or hide fields in serialized output.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS.HisAdmin
{
  public class ChangeAllAdmissionPatientInsuranceNo
  {
    public long AdmissionId { get; set; }
    public int InsurerId { get; set; }
    [Display(Name = "کد ملی")]
    public string NationalCode { get; set; }
    [Display(Name = "نام بیمار")]
    [JsonPropertyName("نام بیمار")]
    public string FullName { get; set; }
    [Display(Name = "کد بیمار")]
    [Required(ErrorMessage = "بیمار شناسایی نشد")]
    [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
    [JsonPropertyName("PatientID")]
    public int PatientID { get; set; }
    [Display(Name = "شماره بیمه پایه")]
    [JsonPropertyName("InsuranceNo")]
    [Required(ErrorMessage = "لطفا شماره بیمه را تعیین نمایید")]
    public string InsuranceNo { get; set; }
    [Display(Name = "بیمه گر")]
    [JsonPropertyName("بیمه گر")]
    public string InsurerName1 { get; set; }
    [Display(Name = "شماره برگه")]
    [JsonPropertyName("شماره برگه")]
    public int PageNo { get; set; }
    [Display(Name = "سریال /ش.معرفینامه")]
    [JsonIgnore]
    public string InsuranceSerialNo { get; set; }



  }
}

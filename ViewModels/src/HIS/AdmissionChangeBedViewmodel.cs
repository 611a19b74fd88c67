/*
 * Form and grid model for moving an admitted patient to another bed. The Last* fields and
 * LastBedId show the ward, room and bed the patient holds now, while WardId, RoomId and BedId
 * receive the new choice. JSON names come from JsonPropertyName and mix Persian and English keys.
 */
using Common.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HIS;

public class AdmissionChangeBedViewmodel
{
    public long Id { get; set; }
    public long AdmissionId { get; set; }
    /// <summary>
    /// The Range check is what rejects an unidentified patient. PatientID defaults to 0, which lies
    /// outside 1..int.MaxValue, so validation shows the hint message; Required alone never fails on
    /// an int.
    /// </summary>
    [Display(Name = "کد بیمار")]
    [Required(ErrorMessage = "بیمار شناسایی نشد")]
    [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
    [JsonPropertyName("شناسه بیمار")]
    public int PatientID { get; set; }      
    [JsonPropertyName("ردیف")]
    public int Row { get; set; } = 0;
    [Display(Name = "کد ملی")]
    [NationalCode]
    [JsonPropertyName("کد ملی")]
    public string NationalCode { get; set; }
    [Display(Name = "نام بیمار")]
    [JsonPropertyName("نام بیمار")]
    public string  FullName { get; set; }
    [Display(Name = "بیمار ناشناس")]
    [JsonPropertyName("بیمار ناشناس")]
    public string UnknownPatientName { get; set; }

    [Display(Name = "شماره پرونده")]
    [JsonPropertyName("RecordNo")]
    public string RecordNo { get; set; }
    [Display(Name = "بخش بستری")]
    [JsonPropertyName("LastWardName")]
    public string LastWardName { get; set; }
    [Display(Name = "اتاق")]
    [JsonPropertyName("RoomName")]
    public string LastRoomName { get; set; }
    [Display(Name = "تخت")]
    [JsonPropertyName("BedName")]
    public string LastBedName { get; set; }
    public int LastBedId { get; set; }

    /// <summary>
    /// As with RoomId and BedId, Required on an int accepts 0, so an unselected ward passes this
    /// attribute.
    /// </summary>
    [Display(Name = "بخش بستری")]
    [JsonPropertyName("WardId")]
    [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
    public int WardId { get; set; }

    [Display(Name = "اتاق")]
    [JsonPropertyName("RoomId")]
    [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
    public int RoomId { get; set; }

    [Display(Name = "تخت بستری")]
    [JsonPropertyName("BedId")]
    [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
    public int BedId { get; set; }
}

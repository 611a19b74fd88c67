/*
 * Staging record of one admission. It derives from BaseEntity and implements
 * IPushTempDataEntity<long>, matching both its long Id and long TraceId. Coded fields use enums.
 * Doctors are identified by registration number, and the patient's NationalCode sits beside
 * PatientID. Two navigation collections hold related service events and ward details, and push
 * metadata (PushDateTime, IpAddress, TraceId, ServerName) ends the class.
 */
using Entities.BaseEntities;
using Entities.HIS;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Entities.SyncData;

public class TempAdmission : BaseEntity,IPushTempDataEntity<long>
{
    public long Id { get; set; }
    /// <summary>
    /// Separate from the row's own Id; nothing here makes it unique across staging rows.
    /// </summary>
    public long AdmissionId { get; set; }
    /// <summary>
    /// Enum-typed, while AdmissionOnServer stores the same field as int.
    /// </summary>
    public AdmissionType AdmissionType { get; set; }
    public DateTime DateIn { get; set; }
    public DateTime? DateOut { get; set; }
    public DateTime VisitDate { get; set; }
    public DateTime? ValidityDate { get; set; }
    public int? PageNo { get; set; }
    public string InsuranceNo2 { get; set; }
    public string InsuranceSerialNo { get; set; }
    public string? InsuranceNo { get; set; }
    public string InsuranceSerialNo2 { get; set; }
    public int? Insurer1Percent { get; set; }
    public int? Insurer2Percent { get; set; }
    public string? UnknownPatientName { get; set; }
    public int AdmissionStatus { get; set; }
    public DischargeType DischargeType { get; set; }
    public AccountStatusType AccountStatusType { get; set; }
    public string? LastPosIdentifier { get; set; }
    public string? LastTerminalId { get; set; }
    public DateTime? InsuranceSectionCloseTime { get; set; }
    /// <summary>
    /// Under EF Core this sets the column length, and DataAnnotations validation rejects longer
    /// values, so a 501-character comment fails.
    /// </summary>
    [MaxLength(500)]
    public string? InsuranceSectionComment { get; set; }

    public string? InsuranceSystemSectionComment { get; set; }
    public int? TurnNo { get; set; }
    public int? PrintRates { get; set; }
    public bool? IsComplete { get; set; }
    /// <summary>
    /// Claim numbers are capped at 100 characters each.
    /// </summary>
    [MaxLength(100)]
    public string? Insurer1ClaimNumber { get; set; }
    [MaxLength(100)]
    public string? Insurer2ClaimNumber { get; set; }
    [MaxLength(50)]
    public string? PatientAccompanyName { get; set; }
    [MaxLength(50)]
    public string? PatientAccompanyPhoneNumber { get; set; }
    [MaxLength(500)]
    public string? InitialBiography { get; set; }
    public decimal? MaxCreditInsurer1 { get; set; }
    public decimal? MaxCreditInsurer2 { get; set; }
    /// <summary>
    /// Prescription code is capped at 20 characters.
    /// </summary>
    [MaxLength(20)]
    public string? PrescriptionCode { get; set; }
    public string? Sys { get; set; }
    public string? Dis { get; set; }
    public string? PulseRate { get; set; }
    public string? BS { get; set; }
    public DoctorVisitType? DoctorVisitType { get; set; }
    public DateTime? DoctorVisitDate { get; set; }
    /// <summary>
    /// IsSendData is a three-state flag, with SendDateSync and ReceivedDateSync as separate
    /// optional timestamps.
    /// </summary>
    public bool? IsSendData { get; set; }
    public DateTime? SendDateSync { get; set; }
    public DateTime? ReceivedDateSync { get; set; }
    public string? Fever { get; set; }

    /// <summary>
    /// Doctor registration number in place of the DoctorID that AdmissionOnServer carries.
    /// </summary>
    public int RegisterationNo { get; set; }
    /// <summary>
    /// System.Text.Json reads and writes this property under the Persian key given here rather than
    /// under AdmittingDoctorRegNo, so a payload using the C# name is not bound to it. The same
    /// applies to each JsonPropertyName below.
    /// </summary>
    [JsonPropertyName("پزشک بستری کننده")]
    public int? AdmittingDoctorRegNo { get; set; }
    [JsonPropertyName("پزشک ارجاع دهنده")]
    public int? ReferringDoctorRegNo { get; set; }
    [JsonPropertyName("معرف بیمار")]
    public int? IntroducerPatientId { get; set; }

    public string NationalCode { get; set; }
    public int PatientID { get; set; }
    public int LocationID { get; set; }
    [ForeignKey("InsurerID")]
    [JsonPropertyName("بیمه 1")]
    public int? InsurerID { get; set; }
    [ForeignKey("InsurerID2")]
    [JsonPropertyName("بیمه 2")]
    public int? InsurerID2 { get; set; }
    [JsonPropertyName("دلیل مراجعه")]
    public int? AdmissionReasonID { get; set; }
    [JsonPropertyName("دلیل لغو")]
    public int? CancelReasonID { get; set; }
    [JsonPropertyName("کارشناس1")]
    public string? ProviderID { get; set; }
    [JsonPropertyName("کارشناس2")]
    public string? ProviderID2 { get; set; }
    public long? AdmissionInfoId { get; set; }
    public VisitFamilyType? VisitFamilyType { get; set; }
    public int? ArrivalModeId { get; set; }
    /// <summary>
    /// Being virtual, both collections can be overridden by a generated proxy subclass.
    /// </summary>
    public virtual ICollection<TempServiceEvents> TempServiceEvents { get; set; }
    public virtual ICollection<TempAdmissionWardDetail> TempAdmissionWardDetail { get; set; }
    public DateTime? PushDateTime { get; set; }

    public string? InsertBy { get; set; }
    public string? IpAddress { get; set; }
    /// <summary>
    /// long TraceId, the same type as the interface's type argument.
    /// </summary>
    public long TraceId { get; set; }
    public string? ServerName { get; set; }
}

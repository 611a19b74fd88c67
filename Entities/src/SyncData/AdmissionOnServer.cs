/*
 * Flat record of one admission with many of the same fields as TempAdmission. The coded fields
 * (AdmissionType, DischargeType, AccountStatusType, VisitFamilyType, DoctorVisitType) are held as
 * int or int? rather than enums, and doctors are referenced by numeric id rather than registration
 * number. It has no base class, interface or attributes, so nothing here sets table mapping,
 * validation or JSON names.
 */
using Entities.BaseEntities;
using Entities.HIS;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Entities.SyncData;

public class AdmissionOnServer
{
    /// <summary>
    /// Key is long, the same width as TempAdmission.Id.
    /// </summary>
    public long Id { get; set; }
    /// <summary>
    /// Plain int where TempAdmission uses the AdmissionType enum; a numeric cast converts between
    /// the two.
    /// </summary>
    public int AdmissionType { get; set; }
    public DateTime DateIn { get; set; }
    /// <summary>
    /// Nullable, unlike DateIn, so a row can exist with no exit time.
    /// </summary>
    public DateTime? DateOut { get; set; }
    public DateTime VisitDate { get; set; }
    public int? PageNo { get; set; }
    public string? InsuranceNo { get; set; }
    public string? InsuranceSerialNo { get; set; }
    public string? InsuranceNo2 { get; set; }
    public string? InsuranceSerialNo2 { get; set; }
    public int? Insurer2Percent { get; set; }
    public int AdmissionStatus { get; set; }
    /// <summary>
    /// Doctor is referenced by numeric id here; TempAdmission carries RegisterationNo instead.
    /// </summary>
    public int DoctorID { get; set; }
    public int PatientID { get; set; }
    public int LocationID { get; set; }
    public int? InsurerID { get; set; }
    public int? InsurerID2 { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// InsertBy and InsertedBy (further down) are separate properties, and the same holds for
    /// UpdateBy and UpdatedBy; setting one leaves the other unchanged.
    /// </summary>
    public string? InsertBy { get; set; }
    public DateTime InsertDate { get; set; }
    public string? UpdateBy { get; set; }
    public DateTime? UpdateDate { get; set; }
    public string? DeleteBy { get; set; }
    public DateTime? DeleteDate { get; set; }
    public bool IsActive { get; set; }
    /// <summary>
    /// RowVersion is an ordinary long here, with no [Timestamp] or [ConcurrencyCheck] attribute on
    /// it.
    /// </summary>
    public long RowVersion { get; set; }
    public int? AdmissionReasonID { get; set; }
    public long? AdmissionInfoId { get; set; }
    public string? ProviderID { get; set; }
    public int? CancelReasonID { get; set; }
    public int DischargeType { get; set; }
    public string? GuidClient { get; set; }
    public string? GuidController { get; set; }
    public int? VisitFamilyType { get; set; }
    public string? ProviderID2 { get; set; }
    public DateTime? ValidityDate { get; set; }
    public int AccountStatusType { get; set; }
    public string? UnknownPatientName { get; set; }
    public int? Insurer1Percent { get; set; }
    public string? InsertedBy { get; set; }
    public string? UpdatedBy { get; set; }
    public string? LastPosIdentifier { get; set; }
    public DateTime? InsuranceSectionCloseTime { get; set; }
    public string? InsuranceSectionComment { get; set; }
    public int InsuranceSectionMonthEnum { get; set; }
    public string? InsuranceSystemSectionComment { get; set; }
    public int? PrintRates { get; set; }
    public int? TurnNo { get; set; }
    public string? LastTerminalId { get; set; }
    public string? InsertIpAddress { get; set; }
    public string? UpdateIpAddress { get; set; }
    public int? AdmissionLevelStatus { get; set; }
    /// <summary>
    /// Nullable bool, so it has three states: true, false, or null for not set.
    /// </summary>
    public bool? IsComplete { get; set; }
    public string? Insurer2ClaimNumber { get; set; }
    public int? AdmittingDoctorId { get; set; }
    public int? ArrivalModeId { get; set; }
    public int? IntroducerPatientId { get; set; }
    public int? ReferringDoctorId { get; set; }
    public string? InitialBiography { get; set; }
    public string? PatientAccompanyName { get; set; }
    public string? PatientAccompanyPhoneNumber { get; set; }
    /// <summary>
    /// decimal? keeps credit limits exact, with null meaning no limit value was supplied.
    /// </summary>
    public decimal? MaxCreditInsurer1 { get; set; }
    public decimal? MaxCreditInsurer2 { get; set; }
    public string? PrescriptionCode { get; set; }
    public string? Insurer1ClaimNumber { get; set; }
    public string? BS { get; set; }
    public string? Dis { get; set; }
    public string? PulseRate { get; set; }
    public string? Sys { get; set; }
    public DateTime? PupDateTime { get; set; }
    /// <summary>
    /// PupDateTime and PushedDateTime are independent nullable timestamps; nothing here links them.
    /// </summary>
    public DateTime? PushedDateTime { get; set; }
    public DateTime? DoctorVisitDate { get; set; }
    public int? DoctorVisitType { get; set; }
    public string? Fever { get; set; }
    /// <summary>
    /// long? here, while DoctorsOnServer declares BaseTableTraceId as int?.
    /// </summary>
    public long? BaseTableTraceId { get; set; }
}

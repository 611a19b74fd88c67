/*
 * Stores one patient admission and links it to the patient, location, doctors, insurers, staff
 * users and lookup rows, and to everything that hangs off a visit: service events, billing
 * accounts, discounts, card payments, ward stays, drug requests and prescriptions. Most relations
 * appear as a key property next to a navigation property of the referenced type, so a link can be
 * set either by id or by object. Properties marked with JsonPropertyName are written by
 * System.Text.Json under the Persian key given, not under the C# name. The last four properties
 * match those on AdmissionWardDetail, the other class here declared as IPupDataEntity<long?>.
 */
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Entities.Drugstores;
using static DateCoordinatorForReport;
using System.Text.Json.Serialization;

namespace Entities.HIS
{
    /// <summary>
    /// پذیرش
    /// </summary>
    [Description("پذیرش بیمار")]
    public class Admission : BaseEntity, IPupDataEntity<long?>
    {
        /// <summary>
        /// [Key] marks Id as the primary key explicitly.
        /// </summary>
        [Key]
        public long Id { get; set; }


        [JsonPropertyName("نوع پذیرش")]
        public AdmissionType AdmissionType { get; set; }
        public DateTime DateIn { get; set; }
        /// <summary>
        /// DateOut is nullable, so an admission can be saved without it, while DateIn must always
        /// hold a value.
        /// </summary>
        public DateTime? DateOut { get; set; }
        public DateTime VisitDate { get; set; }
        public DateTime? ValidityDate { get; set; }
        public int? PageNo { get; set; }

        public string? InsuranceNo2 { get; set; }
        public string? InsuranceSerialNo { get; set; }
        public string? InsuranceNo { get; set; }
        public string? InsuranceSerialNo2 { get; set; }
        /// <summary>
        /// The percentages are int?, so null (not given) is kept apart from 0.
        /// </summary>
        [JsonPropertyName("%بیمه پایه")]
        public int? Insurer1Percent { get; set; }
        [JsonPropertyName("%بیمه مکمل")]
        public int? Insurer2Percent { get; set; }
        [JsonPropertyName("بیمار مجهول")]
        public string? UnknownPatientName { get; set; }
        [JsonPropertyName("وضعیت مراجعه")]
        public AdmissionStatus AdmissionStatus { get; set; }
        [JsonPropertyName("وضعیت ترخیص")]
        public DischargeType DischargeType { get; set; }
        [JsonPropertyName("وضعیت حساب")]
        public AccountStatusType AccountStatusType { get; set; }

        public string? LastPosIdentifier { get; set; }
        public string? LastTerminalId { get; set; }
        public DateTime? InsuranceSectionCloseTime { get; set; }

        /// <summary>
        /// The user comment is capped at 500 characters; InsuranceSystemSectionComment below has no
        /// length cap.
        /// </summary>
        [MaxLength(500)]
        public string? InsuranceSectionComment { get; set; }
        public string? InsuranceSystemSectionComment { get; set; }
        public PersianMonthEnum InsuranceSectionMonthEnum { get; set; }

        public int? TurnNo { get; set; }
        public int? PrintRates { get; set; }
        public bool? IsComplete { get; set; }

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
        /// <summary>
        /// Both credit caps are decimal?, so null stays distinct from a cap of zero.
        /// </summary>
        public decimal? MaxCreditInsurer1 { get; set; }
        public decimal? MaxCreditInsurer2 { get; set; }
        [MaxLength(20)]
        public string? PrescriptionCode { get; set; }

        public string? Sys { get; set; }
        public string? Dis { get; set; }
        public string? PulseRate { get; set; }
        public string? BS { get; set; }
        public DoctorVisitType? DoctorVisitType { get; set; }
        public DateTime? DoctorVisitDate { get; set; }
        public string? Fever { get; set; }
        public DrugStatusType? DrugStatusType { get; set; }
        public DateTime? DrugDeliveredDateTime { get; set; }
        /// <summary>
        /// DoctorID is a non-nullable int, so every admission needs a doctor, while the admitting
        /// and referring doctors below are optional. Three navigations share the type Doctors, so
        /// each one is told apart only by its own key property.
        /// </summary>
        [JsonPropertyName("شناسه پزشک")]
        public int DoctorID { get; set; }
        public Doctors Doctors { get; set; }
        [JsonPropertyName("پزشک بستری کننده")]
        public int? AdmittingDoctorId { get; set; }
        public Doctors AdmittingDoctors { get; set; }
        [JsonPropertyName("پزشک ارجاع دهنده")]
        public int? ReferringDoctorId { get; set; }
        public Doctors ReferringDoctors { get; set; }
        [JsonPropertyName("معرف بیمار")]
        public int? IntroducerPatientId { get; set; }
        public IntroducerPatient IntroducerPatient { get; set; }
        /// <summary>
        /// PatientID and LocationID are non-nullable, so each admission must name both a patient
        /// and a location.
        /// </summary>
        public int PatientID { get; set; }
        public Patient Patients { get; set; }
        public int LocationID { get; set; }
        public Locations Locations { get; set; }

        /// <summary>
        /// Two separate relations point at Insurer; each ForeignKey attribute ties one of them to
        /// its own key, InsurerID or InsurerID2.
        /// </summary>
        [ForeignKey("InsurerID")]
        [JsonPropertyName("بیمه 1")]
        public int? InsurerID { get; set; }
        public Insurer Insurers { get; set; }

        [ForeignKey("InsurerID2")]
        [JsonPropertyName("بیمه 2")]
        public int? InsurerID2 { get; set; }
        public Insurer Insurers2 { get; set; }
        [JsonPropertyName("دلیل مراجعه")]
        public int? AdmissionReasonID { get; set; }
        public AdmissionReason AdmissionReason { get; set; }
        [JsonPropertyName("دلیل لغو")]
        public int? CancelReasonID { get; set; }
        public AdmissionCancelReason AdmissionCancelReason { get; set; }
        /// <summary>
        /// This JsonPropertyName still applies to ProviderID even though a blank line follows it.
        /// The provider keys are strings, like the User keys on CarDriver and HrRequest.
        /// </summary>
        [JsonPropertyName("کارشناس1")]

        public string? ProviderID { get; set; }
        public User Provider { get; set; }
        [JsonPropertyName("کارشناس2")]
        public string? ProviderID2 { get; set; }
        public User Provider2 { get; set; }

        /// <summary>
        /// This is the key for the AdmissionInformations navigation below. AdmissionInformations
        /// also holds its own AdmissionId pointing back here, so the link exists on both sides.
        /// </summary>
        public long? AdmissionInfoId { get; set; }
        public AdmissionInformations? AdmissionInformations { get; set; }

        public ICollection<ServiceEvent> ServiceEvents { get; set; }
        public ICollection<BillingAccount> BillingAccounts { get; set; }
        public ICollection<CashDiscount> CashDiscounts { get; set; }
        public VisitFamilyType? VisitFamilyType { get; set; }
        public ICollection<CashPaymentDetails> CashPaymentDetails { get; set; }
        public User InserterUser { get; set; }
        public User UpdaterUser { get; set; }
        public ICollection<WebServiceInsurance2Response> WebServiceInsurance2Response { get; set; }
        public ICollection<AdmissionWardDetail> AdmissionWardDetails { get; set; }
        public int? ArrivalModeId { get; set; }
        public ArrivalMode ArrivalMode { get; set; }

        public ICollection<OpAdmission> OpAdmission { get; set; }
        public ICollection<DrugsRequest>? DrugsRequests { get; set; }

        public ICollection<Prescription>? Prescription { get; set; }



        public DateTime? PupDateTime { get; set; }
        public DateTime? PushedDateTime { get; set; }
        public long? BaseTableTraceId { get; set; }
        public string? ClientName { get; set; }//نام کلاینتی که ایجاد کرده
    }
}

/*
 * Describes one row of the reception list as it is serialized to JSON. A row holds identifiers,
 * patient and doctor names, user stamps, money totals, status flags, insurers and visit details.
 * JsonPropertyName fixes each key regardless of the serializer's naming policy, while InsertDate,
 * DateIn and LocationID carry no attribute and follow the configured policy. Properties marked
 * WhenWritingNull leave their key out when null, so readers of the JSON must treat those keys as
 * optional.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging.Abstractions;

namespace ViewModels.HIS
{
    public class ReceptionTableView
    {
        /// <summary>
        /// Row is independent of Id and is set by whoever builds the list; nothing here numbers it.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("Id")]

        public long Id { get; set; }
        [JsonPropertyName("InsertedByUser")]
        public string InsertedByUser { get; set; }
        /// <summary>
        /// A row with no updating user simply lacks this key. InsertedByUser has no such condition,
        /// so its key is not dropped this way.
        /// </summary>
        [JsonPropertyName("UpdatedByUser")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string UpdatedByUser { get; set; }
        [JsonPropertyName("InsertedBy")]
        public string InsertedBy { get; set; }
        [JsonPropertyName("UpdatedBy")]
        public string UpdatedBy { get; set; }
        [JsonPropertyName("PersianDateIn")]
        public string PersianDateIn { get; set; }
        [JsonPropertyName("PersianVisitDate")]
        public string PersianVisitDate { get; set; }
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }
        [JsonPropertyName("DoctorName")]
        public string DoctorName { get; set; }
        [JsonPropertyName("PatientID")]
        public int PatientID { get; set; }
        [JsonPropertyName("DoctorID")]
        public int DoctorID { get; set; }
        [JsonPropertyName("Provider1")]
        public string Provider1 { get; set; }
        /// <summary>
        /// The four amounts are decimal, so fractional values stay exact in base ten. Each has no
        /// null state and reads 0 when unset.
        /// </summary>
        [Display(Name = "قابل پرداخت ها/بدهکار")]
        [JsonPropertyName("بدهکار")]
        public decimal PayAmounts { get; set; }
        [Display(Name = "پرداختی ها/بستانکار")]
        [JsonPropertyName("بستانکار")]
        public decimal PaidAmounts { get; set; }

        [Display(Name = "تخفیف")]
        [JsonPropertyName("تخفیف")]
        public decimal DiscountAmounts { get; set; }

        [Display(Name = "بازپرداخت")]
        [JsonPropertyName("بازپرداخت")]
        public decimal RefundAmounts { get; set; }

        [JsonPropertyName("ReasonName")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string ReasonName { get; set; }
        [JsonPropertyName("CancelReasonName")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string CancelReasonName { get; set; }
        /// <summary>
        /// IsActive and AccountStatusType are plain value types with no null state, so an unset
        /// status reads as false and 0.
        /// </summary>
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }
        [JsonPropertyName("AccountStatusType")]
        public int AccountStatusType { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unset value is DateTime.MinValue rather than null. The
        /// same holds for DateIn.
        /// </summary>
        public DateTime InsertDate { get; set; }
        [JsonPropertyName("Provider2")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Provider2 { get; set; }
        [JsonPropertyName("نام")]
        public string FirstName { get; set; }
        [JsonPropertyName("نام خانوادگی")]
        public string LastName { get; set; }
        public DateTime DateIn { get; set; }
        [JsonPropertyName("ProviderID2")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string ProviderID2 { get; set; }
        [JsonPropertyName("UnknownPatientName")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string UnknownPatientName { get; set; }
        public int LocationID { get; set; }

        [JsonPropertyName("InsurerName1")]
        public string InsurerName1 { get; set; }


        [JsonPropertyName("InsurerName2")]
        public string InsurerName2 { get; set; }
        [JsonPropertyName("PrintRates")]
        public int PrintRates { get; set; }
        [Display(Name = "تکمیل مراجعه")]
        [JsonPropertyName("IsCompleteAdmission")]
        public bool IsCompleteAdmission { get; set; }

        [JsonPropertyName("InitialBiography")]
        public string InitialBiography { get; set; }
        /// <summary>
        /// Nullable so that the null-skip can apply. A visit type of 0 is still written, and only
        /// null drops the key.
        /// </summary>
        [JsonPropertyName("DoctorVisitType")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]

        public int? DoctorVisitType { get; set; }
        [JsonPropertyName("DoctorVisitTypeName")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string DoctorVisitTypeName { get; set; }
        [JsonPropertyName("PersianDoctorVisitDate")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string PersianDoctorVisitDate { get; set; }
        [JsonPropertyName("DoctorUserId")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]

        public string DoctorUserId { get; set; }
        [JsonPropertyName("VisitFields")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]

        public string VisitFields { get; set; }
        /// <summary>
        /// Behaves like DoctorVisitType: a turn number of 0 is written, and null leaves the key
        /// out.
        /// </summary>
        [JsonPropertyName("TurnNo")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]

        public int? TurnNo { get; set; }

    }
}

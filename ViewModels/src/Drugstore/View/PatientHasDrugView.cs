/*
 * Holds one row describing a patient admission and its drug status: patient and doctor names,
 * national code, location, reason, admission date, account status, visit type, and the drug status
 * and delivery time. It does not inherit CommonViewmodel, so IsActive and Row are its own members.
 * Status values come as an int code plus a display name.
 */
using Common;
using Entities.Drugstores;
using Microsoft.AspNetCore.Http;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.Drugstore.View
{
    public class PatientHasDrugView
    {

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [JsonPropertyName("Id")]
        [DisplayName("شناسه")]
        public long Id { get; set; }

        [JsonPropertyName("AdmissionId")]
        [DisplayName("AdmissionId")]
        public long AdmissionId { get; set; }

        [JsonPropertyName("FullName")]
        [DisplayName("FullName")]
        public string FullName { get; set; }

        [JsonPropertyName("LocationID")]
        [DisplayName("LocationID")]
        public int LocationID { get; set; }

        [JsonPropertyName("NationalCode")]
        [DisplayName("NationalCode")]
        public string NationalCode { get; set; }

        [JsonPropertyName("ReasonName")]
        [DisplayName("ReasonName")]
        public string ReasonName { get; set; }

        [JsonPropertyName("DoctorName")]
        [DisplayName("شناسه")]
        public string DoctorName { get; set; }

        [JsonPropertyName("PersianDateIn")]
        [DisplayName("PersianDateIn")]
        public string PersianDateIn { get; set; }

        [JsonPropertyName("AccountStatusType")]
        [DisplayName("AccountStatusType")]
        public int AccountStatusType { get; set; }

        [JsonPropertyName("AccountStatusTypeName")]
        [DisplayName("AccountStatusTypeName")]
        public string AccountStatusTypeName { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue; PersianDateIn holds the display
        /// form and is not derived here.
        /// </summary>
        [JsonPropertyName("DateIn")]
        [DisplayName("DateIn")]
        public DateTime DateIn { get; set; }


        [JsonPropertyName("IsActive")]
        [DisplayName("IsActive")]
        public bool IsActive { get; set; }

        /// <summary>
        /// An int with no paired name field, unlike the account and drug status values.
        /// </summary>
        [JsonPropertyName("DoctorVisitType")]
        [DisplayName("DoctorVisitType")]
        public int DoctorVisitType { get; set; }

        /// <summary>
        /// Nullable, like DrugDeliveredDateTime, so a row can carry no drug status and no delivery
        /// time, unlike the non-nullable account status.
        /// </summary>
        [JsonPropertyName("DrugStatusType")]
        [DisplayName("DrugStatusType")]
        public int? DrugStatusType { get; set; }
        
        [JsonPropertyName("DrugStatusTypeName")]
        [DisplayName("DrugStatusTypeName")]
        public string DrugStatusTypeName { get; set; }
        
        [JsonPropertyName("DrugDeliveredDateTime")]
        [DisplayName("DrugDeliveredDateTime")]
        public DateTime? DrugDeliveredDateTime { get; set; }
    }
}

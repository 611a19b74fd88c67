/*
 * Carries one admission row as a flat, behaviour-free object for System.Text.Json, with a
 * JsonPropertyName attribute on every property to fix its wire key and many Display attributes to
 * supply UI labels. Most keys equal the property name, but AdmissionID goes out as "Id" and DateIn
 * as "DateIn1", so renaming a property leaves the JSON unchanged while editing an attribute
 * changes what clients receive. Dates appear both as preformatted strings (the P-prefixed members)
 * and, for DateIn, as a DateTime. The caller fills every value, because nothing here derives,
 * checks or links fields.
 */
using Entities.HIS;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ViewModels.HIS.Admission
{
    public class AdmissionListViewmodelEngJson
    {
        /// <summary>
        /// Sent as "Id", so clients must read "Id", not "AdmissionID"; changing this attribute
        /// breaks any consumer keyed on it.
        /// </summary>
        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("Id")]
        public long AdmissionID { get; set; }

        [Display(Name = "کد ملی")]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        [Display(Name = "نام ")]
        [JsonPropertyName("FirstName")]
        public string FirstName { get; set; }

        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("LastName")]
        public string LastName { get; set; }

        [Display(Name = "نام پدر")]
        [JsonPropertyName("FatherName")]
        public string FatherName { get; set; }

        /// <summary>
        /// Stored on its own: nothing here builds it from FirstName and LastName, so whoever fills
        /// the object must set it or it serializes as null.
        /// </summary>
        [Display(Name = "نام بیمار")]
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        [Display(Name = "Address")]
        [JsonPropertyName("Address")]
        public string? Address { get; set; }

        [Display(Name = "PhoneNumber")]
        [JsonPropertyName("PhoneNumber")]
        public string? PhoneNumber { get; set; }

        [Display(Name = "HomeTel")]
        [JsonPropertyName("HomeTel")]
        public string? HomeTel { get; set; }
        /// <summary>
        /// No Display attribute from here down to PFamilyRelationName, so label-driven views fall
        /// back to the property name for these members.
        /// </summary>
        [JsonPropertyName("Gender")]
        public string? Gender { get; set; }
        [JsonPropertyName("EducationLevelName")]
        public string? EducationLevelName { get; set; }
        [JsonPropertyName("MaritalStatusName")]
        public string? MaritalStatusName { get; set; }
        /// <summary>
        /// A date already formatted as text by the producer; no parsing or format check happens
        /// here, so the client gets the string exactly as it was set.
        /// </summary>
        [JsonPropertyName("PBirthDate")]
        public string PBirthDate { get; set; }
        [JsonPropertyName("FamilyRelationName")]
        public string? FamilyRelationName { get; set; }
        [Display(Name = "تاریخ مراجعه")]
        [JsonPropertyName("PDateIn")]
        public string? PDateIn { get; set; }

        /// <summary>
        /// The wire key "DateIn1" differs from the property name, and this DateTime exists
        /// alongside the PDateIn string; the two are set independently and nothing keeps them in
        /// agreement.
        /// </summary>
        [JsonPropertyName("DateIn1")]

        public DateTime DateIn { get; set; }

        [JsonPropertyName("DoctorName")]
        public string? DoctorName { get; set; }


        [JsonPropertyName("ProviderName")]
        public string? ProviderName { get; set; }

        [JsonPropertyName("ProviderName2")]
        public string? ProviderName2 { get; set; }

        /// <summary>
        /// A plain int, so a producer that never sets it serializes 0 rather than null.
        /// </summary>
        [JsonPropertyName("RegistrationNo")]
        public int RegistrationNo { get; set; }

        [JsonPropertyName("PVisitDate")]
        public string? PVisitDate { get; set; }

        [JsonPropertyName("PNextvisitDate")]
        public string? PNextvisitDate { get; set; }

        /// <summary>
        /// Held as a string, not a number, so any arithmetic on a session count needs parsing
        /// first.
        /// </summary>
        [JsonPropertyName("SessionQty")]
        public string? SessionQty { get; set; }
        [JsonPropertyName("Bimeh1")]
        public string? Bimeh1 { get; set; }
        [JsonPropertyName("Bimeh2")]
        public string? Bimeh2 { get; set; }
        [JsonPropertyName("InsurerName1")]
        public string? InsurerName1 { get; set; }
        [JsonPropertyName("InsurerName2")]
        public string? InsurerName2 { get; set; }
        [JsonPropertyName("JanbazOfficeName")]
        public string? JanbazOfficeName { get; set; }
        /// <summary>
        /// A string rather than a bool, so clients receive whatever text the producer wrote instead
        /// of true or false.
        /// </summary>
        [JsonPropertyName("IsCompleteCase")]
        public string IsCompleteCase { get; set; }

        [JsonPropertyName("ReasonName")]
        public string? ReasonName { get; set; }
        [Display(Name = "تاریخ نسخه")]
        [JsonPropertyName("PersianVisitDate")]
        public string PersianVisitDate { get; set; }

        [Display(Name = "شماره پرونده")]
        [JsonPropertyName("RecordNo")]
        public string? RecordNo { get; set; }

        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationName")]
        public string? LocationName { get; set; }
        /// <summary>
        /// Has the same Display name as LocationName, so a generated table shows two columns with
        /// identical headers.
        /// </summary>
        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("ParentLocationDisplayName")]
        public string? ParentLocationDisplayName { get; set; }



        [Display(Name = "تاریخ شروع")]
        [JsonPropertyName("PInfoStartDate")]
        public string? PInfoStartDate { get; set; }
        [Display(Name = "تاریخ پایان")]
        [JsonPropertyName("PInfoEndDate")]
        public string? PInfoEndDate { get; set; }
        [JsonPropertyName("PStartDate")]
        public string? PStartDate { get; set; }
        [JsonPropertyName("PEndDate")]
        public string? PEndDate { get; set; }

        [JsonPropertyName("PrintDateTime")]
        public string PrintDateTime { get; set; }

        [JsonPropertyName("PrintByUser")]
        public string PrintByUser { get; set; }

        /// <summary>
        /// The amount fields are decimal?, so null (written as JSON null) can mark "not computed"
        /// separately from an actual 0.
        /// </summary>
        [Display(Name = "مبلغ کل")]
        [JsonPropertyName("TotalAmount")]
        public decimal? TotalAmount { get; set; }

        [Display(Name = "سهم بیمار")]
        [JsonPropertyName("PatientAmount")]
        public decimal? PatientAmount { get; set; }
        [Display(Name = "سهم پایه")]
        [JsonPropertyName("Insurer1ShareAmount")]
        public decimal? Insurer1ShareAmount { get; set; }

        [Display(Name = "مبلغ بیمه پایه")]
        [JsonPropertyName("Insurer1TotalAmount")]
        public decimal? Insurer1TotalAmount { get; set; }
        [Display(Name = "قابل پرداخت")]
        [JsonPropertyName("PayAmount")]
        public decimal? PayAmount { get; set; }
        [Display(Name = "مبلغ بیمه مکمل")]
        [JsonPropertyName("Insurer2TotalAmount")]
        public decimal? Insurer2TotalAmount { get; set; }
        [Display(Name = "سهم بیمه مکمل")]
        [JsonPropertyName("Insurer2ShareAmount")]
        public decimal? Insurer2ShareAmount { get; set; }
        [Display(Name = "وضعیت حساب")]
        [JsonPropertyName("AccountStatusTypeName")]
        public string AccountStatusTypeName { get; set; }



        [Display(Name = "پرونده جانبازی")]
        [JsonPropertyName("JanbazCode")]
        public string? JanbazCode { get; set; }

        [Display(Name = "ویزیت خانواده")]
        [JsonPropertyName("VisitFamilyTypeName")]
        public string? VisitFamilyTypeName { get; set; }

        /// <summary>
        /// The int code and VisitFamilyTypeName above are set separately; nothing here derives one
        /// from the other.
        /// </summary>
        [Display(Name = " خانواده")]
        [JsonPropertyName("VisitFamilyType")]
        public int VisitFamilyType { get; set; }
        /// <summary>
        /// Nullable, so an admission without a recorded time serializes null instead of 00:00:00.
        /// </summary>
        [Display(Name = "ساعت شروع")]
        [JsonPropertyName("InfoStartTime")]
        public TimeSpan? InfoStartTime { get; set; }
        [Display(Name = "ساعت پایان")]
        [JsonPropertyName("InfoEndTime")]
        public TimeSpan? InfoEndTime { get; set; }

        [Display(Name = "PlaceOfServices")]
        [JsonPropertyName("PlaceOfServices")]
        public string? PlaceOfServices { get; set; }
        /// <summary>
        /// StartKM, EndKM and TotalKM are set independently: for StartKM 1200 and EndKM 1250,
        /// TotalKM only becomes 50 if the producer computes and assigns it.
        /// </summary>
        [Display(Name = "کیلومتر رفت")]
        [JsonPropertyName("StartKM")]
        public int StartKM { get; set; }
        [Display(Name = "کیلومتر برگشت")]
        [JsonPropertyName("EndKM")]
        public int EndKM { get; set; }
        [Display(Name = "مسافت")]
        [JsonPropertyName("TotalKM")]
        public int TotalKM { get; set; }
        [Display(Name = "مبدا")]
        [JsonPropertyName("StartPoint")]
        public string? StartPoint { get; set; }
        [Display(Name = "مقصد")]
        [JsonPropertyName("EndPoint")]
        public string? EndPoint { get; set; }
        /// <summary>
        /// An int count that defaults to 0 when unset.
        /// </summary>
        [Display(Name = "ماموریت")]
        [JsonPropertyName("MissionQty")]
        public int MissionQty { get; set; }
    }
}

/*
 * Holds one row of legacy patient history as a flat record of mostly string fields, including
 * dates kept as text rather than parsed. Most properties carry a Persian JSON key through
 * JsonPropertyName, so a JSON row is bound by those labels and not by the C# names. Properties
 * without that attribute fall back to their property names. A few fields (Row, RankNo, the
 * insurance numbers and the reception ids) stay outside the Persian-labelled set.
 */
namespace Entities.HIS;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using BaseEntities;
using Common.Attributes;
using Person;

/// <summary>
/// سوابق بیماران قدیمی 
/// </summary>
[Description("سوابق بیماران قدیمی ")]
public class CollectPatients : BaseEntity
{
    #region Property

    /// <summary>
    /// NotMapped keeps this counter out of the database table, but it is still read and written in
    /// JSON under its Persian key, so it only lives in memory and in serialized rows.
    /// </summary>
    [JsonPropertyName("ردیف")]
    [NotMapped]
    public int Row { get; set; }
    #region Identifier

    /// <summary>
    /// Key makes this the table's primary key, while in JSON the same value travels under the plain
    /// key "Id".
    /// </summary>
    [Key]
    [JsonPropertyName("Id")]
    public int BulkPatientId { get; set; }
    /// <summary>
    /// Has no JSON name or display label, so in JSON it appears under its own property name.
    /// </summary>
    public int LocationID { get; set; }

    #endregion Identifier

    #region Basic


    /// <summary>
    /// نام مرکز
    /// </summary>
    [Display(Name = "نام مرکز")]
    [JsonPropertyName("نام مرکز")]
    public string LocationName { get; set; }

    #endregion Basic

    #region Admission

    /// <summary>
    /// کد پذیرش
    /// </summary>
    [Display(Name = "کد پذیرش")]
    [JsonPropertyName("کد پذیرش")]
    public string ReceptionCode { get; set; }

    /// <summary>
    /// تاریخ پذیرش
    /// </summary>
    [Display(Name = "تاریخ پذیرش")]
    [JsonPropertyName("پذیرش")]
    public string ReceptionDate { get; set; }

    #endregion Admission

    #region Person

    /// <summary>
    /// نام
    /// </summary>
    [Display(Name = "نام")]
    [JsonPropertyName("نام")]
    public string FirstName { get; set; }

    /// <summary>
    /// نام خانوادگی
    /// </summary>
    [Display(Name = "نام خانوادگی")]
    [JsonPropertyName("نام خانوادگی")]
    public string LastName { get; set; }

    /// <summary>
    /// تاریخ تولد
    /// </summary>
    [Display(Name = "تاریخ تولد")]
    [JsonPropertyName("تولد")]
    public string BirthDate { get; set; }

    /// <summary>
    /// کد ملی
    /// </summary>
    #region attribute

    [Display(Name = "کد ملی")]
    [JsonPropertyName("کد ملی")]
    [Required(ErrorMessage = "کد ملی را وارد نمایید")]
    [NationalCode]

    #endregion attribute

    public string NationalCode { get; set; }

    /// <summary>
    /// Record number, shown and serialized under Persian labels, with no length limit set on this
    /// entity.
    /// </summary>
    [Display(Name = "شماره پرونده")]
    [JsonPropertyName("پرونده")]
    public string RecordNo { get; set; }

    /// <summary>
    /// نام پدر
    /// </summary>
    [Display(Name = "نام پدر")]
    [JsonPropertyName("پدر")]
    public string FatherName { get; set; }

    /// <summary>
    /// محل تولد
    /// </summary>
    [Display(Name = "محل تولد")]
    public string BirthPlace { get; set; }

    /// <summary>
    /// محل خدمت
    /// </summary>
    [Display(Name = "محل خدمت")]
    public string WorkPlace { get; set; }

    /// <summary>
    /// آدرس
    /// </summary>
    [Display(Name = "آدرس")]
    [JsonPropertyName("آدرس")]
    public string Address { get; set; }

    /// <summary>
    /// تلفن منزل
    /// </summary>
    [Display(Name = "تلفن منزل")]
    public string HomeTel { get; set; }

    /// <summary>
    /// تلفن همراه
    /// </summary>
    #region PhoneNumber

    [Display(Name = "تلفن همراه")]
    [JsonPropertyName("تلفن همراه")]

    #endregion PhoneNumber
    public string PhoneNumber { get; set; }

    /// <summary>
    /// کد جانبازی
    /// </summary>
    [Display(Name = "کد جانبازی")]
    [JsonPropertyName("کد جانبازی")]
    public string JanbazCode { get; set; }

    /// <summary>
    /// درصد جانبازی
    /// </summary>
    [Display(Name = "% جانبازی")]
    [JsonPropertyName("% جانبازی")]
    public int? JanbazPercent { get; set; }

    /// <summary>
    /// Nullable, so a row without this value stays null instead of becoming 0.
    /// </summary>
    public int? JanbaziLocationId { get; set; }
    /// <summary>
    /// Nullable like the field above; neither has a JSON name.
    /// </summary>
    public int? JanbaziCityID { get; set; }

    #region Insurance

    /// <summary>
    /// آخرین کد بیمه گر
    /// </summary>
    public int? LastInsurerId { get; set; }
    /// <summary>
    /// MaxLength(30) sizes the column and makes validation reject longer values; Patient allows 50
    /// for the same fields.
    /// </summary>
    [MaxLength(30)]
    public string LastInsuranceNo1 { get; set; }
    /// <summary>
    /// Same 30-character limit as the insurance number above.
    /// </summary>
    [MaxLength(30)]
    public string LastInsuranceSerialNo1 { get; set; }
    /// <summary>
    /// Second insurance number, also capped at 30 characters.
    /// </summary>
    [MaxLength(30)]
    public string LastInsuranceNo2 { get; set; }
    /// <summary>
    /// Second serial number, also capped at 30 characters.
    /// </summary>
    [MaxLength(30)]
    public string LastInsuranceSerialNo2 { get; set; }
    #endregion Insurance
    #endregion Person

    #endregion
    #region Merge

    /// <summary>
    /// کارشناس
    /// </summary>
    [Display(Name = "کارشناس")]
    [JsonPropertyName("کارشناس")]
    public string BeneficiaryName { get; set; }

    /// <summary>
    /// شماره پذیرش
    /// </summary>
    public string GlobalReceptionId { get; set; }

    /// <summary>
    /// شماره پذیرش
    /// </summary>
    public int ReceptionID { get; set; }

    /// <summary>
    /// Non-nullable, so a row that never sets it holds 0.
    /// </summary>
    public int RankNo { get; set; }
    #endregion
    /// <summary>
    /// Plain text with no length limit, display label or JSON name.
    /// </summary>
    public string InsuranceName { get; set; }
    /// <summary>
    /// Uses the GenderType enum rather than text, so incoming values must match one of its members.
    /// </summary>
    public GenderType Gender { get; set; }
}

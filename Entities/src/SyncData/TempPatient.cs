using Entities.BaseEntities;
using Entities.Person;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;


namespace Entities.SyncData;

/// <summary>
/// Staging record of one patient with identity, contact, insurance, family and Janbaz fields, a
/// photo and fingerprint, and push metadata. Display attributes give Persian UI labels, MaxLength
/// caps string lengths, and several identity-document fields are excluded from JSON.
/// </summary>
public class TempPatient : BaseEntity, IPushTempDataEntity<int>
{
    /// <summary>
    /// Id is long, while the interface is closed over int, the type of TraceId.
    /// </summary>
    public long Id { get; set; }
    [MaxLength(50)]
    [Display(Name = "نام")]
    public string FirstName { get; set; }
    [MaxLength(50)]
    [Display(Name = "نام خانوادگی")]
    public string LastName { get; set; }
    [Display(Name = "تاریخ تولد")]
    public DateTime? BirthDate { get; set; }
    /// <summary>
    /// Capped at 15 characters and nullable here, whereas TempAdmission declares NationalCode as
    /// non-nullable.
    /// </summary>
    [MaxLength(15)]
    [Display(Name = "کد ملی")]
    public string? NationalCode { get; set; }
    [MaxLength(50)]
    [Display(Name = "نام پدر")]
    public string? FatherName { get; set; }
    [MaxLength(50)]
    [Display(Name = "محل تولد")]
    public string? BirthPlace { get; set; }
    [MaxLength(50)]
    [Display(Name = "محل خدمت")]
    public string? WorkPlace { get; set; }
    [MaxLength(300)]
    [Display(Name = "آدرس")]
    public string? Address { get; set; }
    [MaxLength(50)]
    [Display(Name = "تلفن منزل")]
    public string? HomeTel { get; set; }
    [MaxLength(50)]
    [Display(Name = "تلفن ضروری 1")]
    public string? TelNo1 { get; set; }
    [MaxLength(15)]
    [Display(Name = "تلفن همراه")]
    public string? PhoneNumber { get; set; }
    /// <summary>
    /// System.Text.Json skips these properties when writing and ignores them when reading, so an
    /// instance built only from JSON leaves them null.
    /// </summary>
    [Display(Name = "شماره شناسنامه")]
    [JsonIgnore]
    public string? SHNo { get; set; }
    [Display(Name = "سری شناسنامه")]
    [JsonIgnore]
    public string? SHSeries { get; set; }
    [Display(Name = "سریال شناسنامه")]
    [JsonIgnore]
    public string? SHSerial { get; set; }
    [MaxLength(30)]
    [Display(Name = "محل صدور")]
    [JsonIgnore]
    public string? SHIssue { get; set; }
    /// <summary>
    /// The blank line does not detach these attributes, so PostalCode is also excluded from JSON.
    /// </summary>
    [Display(Name = "کد پستی")]
    [JsonIgnore]

    public string? PostalCode { get; set; }
    /// <summary>
    /// JanbazCode has no [JsonIgnore], so unlike the fields above it is serialized.
    /// </summary>
    [Display(Name = "کد جانبازی")]
    public string? JanbazCode { get; set; }
    [Display(Name = "%جانبازی")]
    public int? JanbazPercent { get; set; }
    public int? JanbaziLocationId { get; set; }
    public int? JanbaziCityID { get; set; }
    public int? LastInsurerId { get; set; }
    public int? LastInsurer2Id { get; set; }
    public int? LastJanbazOfficeId { get; set; }

    public bool? IsIsargar { get; set; }

    [MaxLength(50)]
    public string? LastInsuranceNo1 { get; set; }
    [MaxLength(50)]
    public string? LastInsuranceSerialNo1 { get; set; }
    [MaxLength(50)]
    public string? LastInsuranceNo2 { get; set; }
    [MaxLength(50)]
    public string? LastInsuranceSerialNo2 { get; set; }
    /// <summary>
    /// LastInsuranceSerialNo is a separate field from the numbered LastInsuranceSerialNo1 and
    /// LastInsuranceSerialNo2.
    /// </summary>
    [MaxLength(50)]
    public string? LastInsuranceSerialNo { get; set; }
    public string? FatherLastName { get; set; }
    public string? MotherFirstName { get; set; }
    public string? MotherLastName { get; set; }
    /// <summary>
    /// Non-nullable enums, so MaritalStatus and Gender hold 0 when never set.
    /// </summary>
    [Display(Name = "وضعیت تاهل")]
    public MaritalStatus MaritalStatus { get; set; }
    [Display(Name = "جنسیت")]
    public GenderType Gender { get; set; }
    [Display(Name = "تحصیل")]
    public int EducationLevel { get; set; }
    public int PersonJob { get; set; }
    public int? ProvinceId { get; set; }
    public int? CityId { get; set; }
    public int? CityDistrictId { get; set; }
    public int? AmputationLevelId { get; set; }
    public int? VisitFamilyType { get; set; }
    [Display(Name = "بیماری صعب العلاج")]
    public bool? IsDifficultDisease { get; set; }

    public string? BonyadRecordNo { get; set; }
    public int? RelationId { get; set; }
    public int? FamillyRelationId { get; set; }
    public bool? IsDead { get; set; }

    public DateTime? DeathTime { get; set; }

    public string? PersonCode { get; set; }

    public bool? IsForeigners { get; set; }
    public int? AlzheimerType { get; set; }
    public int? Religion { get; set; }
    public int? Cult { get; set; }
    public int? DependenceToHelp { get; set; }
    /// <summary>
    /// Column type "image" maps the bytes to SQL Server's image type; TempMedical.Image carries no
    /// such attribute.
    /// </summary>
    [Column(TypeName = "image")]
    public byte[]? Image { get; set; }

    [Column(TypeName = "image")]
    public byte[]? FingerPrint { get; set; }

    public DateTime? PushDateTime { get; set; }

    public string? InsertBy { get; set; }
    /// <summary>
    /// Non-nullable, so an unset InsertDate is DateTime.MinValue rather than null.
    /// </summary>
    public DateTime InsertDate { get; set; }
    public string? IpAddress { get; set; }
    public int TraceId { get; set; }
    public string? ServerName { get; set; }
}

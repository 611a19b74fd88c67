namespace Entities.HIS;

using BaseEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Person;
using Common.Attributes;
using CRM;

/// <summary>
/// بیماران
/// </summary>
[Description("بیماران")]
public class Patient : BaseEntity, BaseEntities.IPupDataEntity<int?>
{
    #region Property

    /// <summary>
    /// شناسه
    /// </summary>
    [Key]
    public int Id { get; set; }

    /// <summary>
    /// نام
    /// </summary>
    [Display(Name = "نام")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [MinLength(2)]
    [MaxLength(50)]
    public string FirstName { get; set; }

    /// <summary>
    /// نام خانوادگی
    /// </summary>
    [Display(Name = "نام خانوادگی")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [MinLength(2)]
    [MaxLength(50)]
    public string LastName { get; set; }

    /// <summary>
    /// تاریخ تولد
    /// </summary>
    [Display(Name = "تاریخ تولد")]
    public DateTime? BirthDate { get; set; }

    /// <summary>
    /// کد ملی
    /// </summary>
    [Display(Name = "کد ملی")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [MinLength(10)]
    [MaxLength(10)]
    public string NationalCode { get; set; }

    /// <summary>
    /// نام پدر
    /// </summary>
    [Display(Name = "نام پدر")]
    [MaxLength(50)]
    public string FatherName { get; set; }

    /// <summary>
    /// محل تولد
    /// </summary>
    [Display(Name = "محل تولد")]
    [MaxLength(50)]
    public string BirthPlace { get; set; }

    /// <summary>
    /// محل خدمت
    /// </summary>
    [Display(Name = "محل خدمت")]
    [MaxLength(50)]
    public string WorkPlace { get; set; }

    /// <summary>
    /// آدرس محل سکونت
    /// </summary>
    [Display(Name = "آدرس")]
    [MaxLength(300)]
    public string Address { get; set; }

    /// <summary>
    /// تلفن منزل
    /// </summary>
    [Display(Name = "تلفن منزل")]
    [MaxLength(50)]
    public string HomeTel { get; set; }

    /// <summary>
    /// تلفن ضروری 1 ثابت
    /// </summary>
    [Display(Name = "تلفن ضروری 1")]
    [MaxLength(50)]
    public string TelNo1 { get; set; }

    /// <summary>
    /// تلفن همراه
    /// </summary>
    [Display(Name = "تلفن همراه")]
    [MaxLength(15)]
    [PhoneNumberValidation]
    public string PhoneNumber { get; set; }
        

    /// <summary>
    /// شماره شناسنامه
    /// </summary>
    [Display(Name = "شماره شناسنامه")]
    [System.Text.Json.Serialization.JsonIgnore]
    public string SHNo { get; set; }

    /// <summary>
    /// سری شناسنامه
    /// </summary>
    [Display(Name = "سری شناسنامه")]
    [System.Text.Json.Serialization.JsonIgnore]
    public string SHSeries { get; set; }

    /// <summary>
    /// سریال شناسنامه
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [Display(Name = "سریال شناسنامه")]
    public string SHSerial { get; set; }

    /// <summary>
    /// محل صدور شناسنامه
    /// </summary>
    [Display(Name = "محل صدور")]
    [System.Text.Json.Serialization.JsonIgnore]
    [MaxLength(30)]
    public string SHIssue { get; set; }

    /// <summary>
    /// کد پستی
    /// </summary>
    [Display(Name = "کد پستی")]
    [System.Text.Json.Serialization.JsonIgnore]
    public string PostalCode { get; set; }

    /// <summary>
    /// کد جانبازی
    /// </summary>
    [Display(Name = "کد جانبازی")]
    public string JanbazCode { get; set; }

    /// <summary>
    /// درصد جانبازی
    /// </summary>
    [Display(Name = "%جانبازی")]
    public int? JanbazPercent { get; set; }

    /// <summary>
    /// کلید ایجاد کننده کد جانبازی
    /// </summary>
    public int? JanbaziLocationId { get; set; }

    /// <summary>
    /// شهر استان کد جانبازی
    /// </summary>
    public int? JanbaziCityID { get; set; }

    /// <summary>
    /// آخرین کد بیمه گر
    /// </summary>
    public int? LastInsurerId { get; set; }

    /// <summary>
    /// Second insurer and veteran office of the latest admission; null when none was recorded.
    /// </summary>
    public int? LastInsurer2Id { get; set; }
    public int? LastJanbazOfficeId { get; set; }
    /// <summary>
    /// Null means not recorded, distinct from false.
    /// </summary>
    public bool? IsIsargar { get; set; }
    /// <summary>
    /// آخرین شماره بیمه بیمار
    /// </summary>
    [MaxLength(50)]
    public string LastInsuranceNo1 { get; set; }
    /// <summary>
    /// آخرین سریال دفترچه بیمه بیمار
    /// </summary>
    [MaxLength(50)]
    public string LastInsuranceSerialNo1 { get; set; }

    /// <summary>
    /// آخرین شماره بیمه بیمار سپس
    /// </summary>
    [MaxLength(50)]
    public string LastInsuranceNo2 { get; set; }
    /// <summary>
    /// آخرین سریال دفترچه بیمه بیمار سپس
    /// </summary>
    [MaxLength(50)]
    public string LastInsuranceSerialNo2 { get; set; }
    /// <summary>
    /// آخرین سریال دفترچه بیمه بیمار
    /// </summary>
    [MaxLength(50)]
    public string LastInsuranceSerialNo { get; set; }
    /// <summary>
    /// Parent names with no length limit, unlike FatherName which is capped at 50.
    /// </summary>
    public string FatherLastName { get; set; }
    public string MotherFirstName { get; set; }
    public string MotherLastName { get; set; }

    /// <summary>
    /// وضعیت تاهل
    /// </summary>

    [Display(Name = "وضعیت تاهل")]
   public MaritalStatus MaritalStatus { get; set; }

    /// <summary>
    /// جنسیت
    /// </summary>
    [Display(Name = "جنسیت")]
    public GenderType Gender { get; set; }

    /// <summary>
    /// تحصیلات
    /// </summary>
    [Display(Name = "تحصیل")]
    public EducationLevel EducationLevel { get; set; }
    /// <summary>
    /// Occupation enum; not nullable, so an unset value stores the enum default.
    /// </summary>
    public PersonJob PersonJob { get; set; }

    /// <summary>
    /// کلید استان محل سکونت
    /// </summary>
    public int? ProvinceId { get; set; }

    /// <summary>
    /// استان محل سکونت
    /// </summary>
    public Province Province { get; set; }

    /// <summary>
    /// کلید شهر محل سکونت
    /// </summary>
    public int? CityId { get; set; }

    /// <summary>
    /// شهر محل سکونت
    /// </summary>
    public City City { get; set; }

    /// <summary>
    /// کلید منطقه محل سکونت
    /// </summary>
    public int? CityDistrictId { get; set; }

    /// <summary>
    /// منطقه محل سکونت
    /// </summary>
    public CityDistrict CityDistrict { get; set; }

    /// <summary>
    /// کلید سطح قطع عضو
    /// </summary>
    public int? AmputationLevelId { get; set; }

    /// <summary>
    /// سطح قطع عضو
    /// </summary>
    public AmputationLevel AmputationLevel { get; set; }

    /// <summary>
    /// نوع ویزیت خانواده
    /// </summary>
    public VisitFamilyType? VisitFamilyType { get; set; }

    /// <summary>
    /// بیماری صعب العلاج است
    /// </summary>
    [Display(Name = "بیماری صعب العلاج")]
    public bool? IsDifficultDisease { get; set; }

    /// <summary>
    /// جانباز یا آزاده بنیاد شهید
    /// </summary>
    public string BonyadRecordNo { get; set; }

    /// <summary>
    /// کلید نوع ارتباط با مسئول خانواده از جدول نوع ارتباط
    /// </summary>
    public int? RelationId { get; set; }
    /// <summary>
    /// Foreign key for FamillyRelation; RelationId above is a separate column and is not tied to
    /// this navigation.
    /// </summary>
    public int? FamillyRelationId { get; set; }
    public FamillyRelation FamillyRelation { get; set; }
    /// <summary>
    /// DeathTime is only meaningful when IsDead is true; nothing here enforces that pairing.
    /// </summary>
    public bool? IsDead { get; set; }
    public DateTime? DeathTime { get; set; }
    /// <summary>
    /// کد پرسنلی
    /// </summary>
    public string PersonCode { get; set; }
    /// <summary>
    /// تبعه خارجی
    /// </summary>
    public bool? IsForeigners { get; set; }
    /// <summary>
    /// Nullable enums, so null means unknown rather than the first enum member.
    /// </summary>
    public LowModerateAcute? AlzheimerType { get; set; }
    public Religion? Religion { get; set; }
    public Cult? Cult { get; set; }
    public LowModerateAcute? DependenceToHelp { get; set; }
    /// <summary>
    /// Stored in the legacy SQL Server image column type; the arrays are loaded with every Patient
    /// query unless projected away.
    /// </summary>
    [Column(TypeName = "image")]
    public byte[] Image { get; set; }
    [Column(TypeName = "image")]
    public byte[] FingerPrint { get; set; }
    public Nationality? Nationality { get; set; }
    /// <summary>
    /// PassportNo is typically set for foreign nationals; no validation ties it to Nationality.
    /// </summary>
    public string? PassportNo { get; set; }
    public DeathPlace? DeathPlace { get; set; }
    public string? DeathCity { get; set; }
    [Column(TypeName = "image")]
    public byte[] PassportImage { get; set; }
    [Column(TypeName = "image")]
    public byte[] DeathImage { get; set; }
    #endregion

    #region NavigationProperty

    /// <summary>
    /// ارتباط با جدول پذیرش
    /// </summary>
    public ICollection<Admission> Admissions { get; set; }


    /// <summary>
    /// ارتباط با جدول پرونده های بیماران
    /// </summary>
    public ICollection<PatientRecords> PatientRecords { get; set; }

    /// <summary>
    /// ارتباط با تاریخچه بیماری های بیماران
    /// </summary>
    public ICollection<PatientDiseaseHistory> PatientDiseaseHistories { get; set; }

    /// <summary>
    /// ارتباط با تاریخچه جراحی های بیماران
    /// </summary>
    public ICollection<PatientSurgeryHistory> PatientSurgeryHistories { get; set; }

    /// <summary>
    /// اشاره گر به نوبت دهی بیماران
    /// </summary>
    public ICollection<TurnRatingReception> TurnRatingReception { get; set; }

    /// <summary>
    /// اشاره گر به سهمیه نوبت دهی بیماران
    /// </summary>
    public ICollection<TurnRatingQuota> TurnRatingQuota { get; set; }
    /// <summary>
    /// CRM customer rows linked to this patient.
    /// </summary>
    public ICollection<CrmCustomer> CrmCustomers { get; set; }
    #region Implement IPupDataEntity

    /// <summary>
    /// زمان ایجاد شدن پاپ کلیدی
    /// </summary>
    public DateTime? PupDateTime { get; set; }

    /// <summary>
    /// زمان ارسال
    /// </summary>
    public DateTime? PushedDateTime { get; set; }

    /// <summary>
    /// کلید پاپ
    /// </summary>
    public int? BaseTableTraceId { get; set; }

    #endregion
    #endregion
    #region Property

    /// <summary>
    /// کلید اصلی کلاینت ایجاد شده در خطا
    /// </summary>
    public string ClientName { get; set; }

    #endregion
}

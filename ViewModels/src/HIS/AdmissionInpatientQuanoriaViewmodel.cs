/*
 * Carries one inpatient admission through model binding, validation and JSON: the patient's
 * identity and personal details, the visit, admit and discharge dates as strings, the ward, room
 * and bed, the doctors, the base and supplementary insurance, and care notes. It has no logic of
 * its own. DataAnnotations attributes, including the custom NationalCode and PhoneNumberValidation
 * checks, decide what validation accepts. System.Text.Json attributes fix each JSON key, and many
 * keys are Persian labels. A property with a plain JsonIgnore is neither written to JSON nor read
 * from a JSON body, so only form binding or code can fill it.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Common.Attributes;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Http;
using Entities.Person;
using System;

namespace ViewModels.HIS;

/// <summary>
/// Among the first members, PatientId's Range starting at 1 makes the default 0 a validation error,
/// so a post with no identified patient is refused. RecordNoDisable has a JsonPropertyName but also
/// a plain JsonIgnore, which wins, so it never appears in JSON either way.
/// </summary>
public class AdmissionInpatientQuanoriaViewmodel
{
    //Admission
    ///<summary>کد مراجعه</summary>
    [Display(Name = "شناسه پذیرش")]
    [JsonPropertyName("AdmissionId")]
    public long AdmissionID { get; set; }
    //Admission1
    ///<summary>کد پذیرش</summary>
    [Display(Name = "شناسه")]
    [JsonPropertyName("Id")]
    public long Id { get; set; }
    //Patient
    ///<summary>کد بیمار</summary>
    [Display(Name = "کد بیمار")]
    [Required(ErrorMessage = "بیمار شناسایی نشد")]
    [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
    [JsonPropertyName("PatientId")]
    public int PatientId { get; set; }

    //Admission1
    [JsonPropertyName("ردیف")]
    public int Row { get; set; }


    ///<summary>کدملی</summary>
    [NationalCode]
    [Display(Name = "کد ملی")]
    [JsonPropertyName("کد ملی")]
    public string NationalCode { get; set; }

    ///<summary>نام</summary>
    [Display(Name = "نام بیمار")]
    [JsonPropertyName("نام بیمار")]
    public string? FullName { get; set; }

    ///<summary>نام ناشناس</summary>
    [Display(Name = "بیمار ناشناس")]
    [JsonPropertyName("بیمار ناشناس")]
    public string? UnknownPatientName { get; set; }


    [Display(Name = "تاریخ مراجعه")]
    [JsonPropertyName("مراجعه")]
    public string? PersianDateIn { get; set; }

    /// <summary>
    /// Required rejects null, empty and whitespace-only text for this and the discharge date; the
    /// date text itself is not parsed at this level.
    /// </summary>
    [Display(Name = "تاریخ بستری")]
    [Required]
    [JsonPropertyName("PersianAdmitDate")]
    public string? PersianAdmitDate { get; set; }

    [Display(Name = "تاریخ ترخیص")]
    [Required]
    [JsonPropertyName("PersianDischargeDate")]
    public string? PersianDischargeDate { get; set; }


    ///<summary>شماره پرونده</summary>
    [Display(Name = "شماره پرونده")]
    [JsonPropertyName("ش پرونده")]
    [JsonIgnore]
    public string? RecordNoDisable { get; set; }


    ///<summary>شماره پرونده</summary>
    [Display(Name = "شماره پرونده")]
    [JsonPropertyName("شماره پرونده")]
    public string? RecordNo { get; set; }

    ///<summary>توضیحات</summary>
    [Display(Name = "توضیحات")]
    [JsonPropertyName("توضیحات")]
    public string? AdmissionDescription { get; set; }

    /// <summary>
    /// These three have no JsonPropertyName, so their keys follow the serializer's naming policy
    /// for the C# names. With no validation attribute, 0 and the enum default pass.
    /// </summary>
    public int LocationId { get; set; }
    public int ParentLocationId { get; set; }
    public LocationReceptionType locationReceptionType { get; set; }

    //Admission


    [Display(Name = "بخش بستری")]
    [JsonPropertyName("WardId")]
    public int WardId { get; set; }
    /// <summary>
    /// The room and the bed each travel as an id plus a display name. The ids have no Range, so
    /// validation accepts 0.
    /// </summary>
    [Display(Name = "اتاق")]
    [JsonPropertyName("RoomId")]
    public int RoomId { get; set; }
    [Display(Name = "اتاق")]
    [JsonPropertyName("RoomName")]
    public string? RoomName { get; set; }
    [Display(Name = "تخت بستری")]
    [JsonPropertyName("BedId")]
    public int BedId { get; set; }
    [Display(Name = "تخت")]
    [JsonPropertyName("BedName")]
    public string? BedName { get; set; }

    ///<summary>کد پزشک بستری کننده</summary>
    [Display(Name = "پزشک بستری کننده")]
    [JsonIgnore]
    [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
    public int AdmittingDoctorId { get; set; }

    ///<summary>کد پزشک پذیرش</summary>
    [Display(Name = "پزشک معالج")]
    [JsonIgnore]
    [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
    public int DoctorId { get; set; }
    /// <summary>
    /// This name is the only doctor field in JSON. AdmittingDoctorId and DoctorId above and
    /// ReferringDoctorId below are excluded both ways by JsonIgnore.
    /// </summary>
    [Display(Name = "پزشک ")]
    [JsonPropertyName("پزشک")]
    public string? DoctorName { get; set; }

    ///<summary>پزشک ارجاع</summary>
    [Display(Name = "پزشک ارجاع")]
    [JsonIgnore]
    [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
    public int ReferringDoctorId { get; set; }


    ///<summary>شماره برگه</summary>
    [Display(Name = "ش.برگه")]
    [Required]
    [Range(0, 10000)]
    [JsonPropertyName("ش.برگه")]
    public int PageNo { get; set; }

    ///<summary>تاریخ اعتبار بیمه</summary>
    [Display(Name = "اعتبار بیمه")]
    [Required]
    [JsonPropertyName("اعتبار بیمه")]
    public string? PersianInsurerValidityDate { get; set; }

    ///<summary>سازمان بیمه</summary>
    [Display(Name = "بیمه پایه")]
    [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
    public int InsurerId { get; set; }



    ///<summary>سازمان بیمه</summary>
    [Display(Name = "بیمه پایه")]
    [JsonPropertyName("بیمه پایه")]
    public string InsurerName { get; set; }

    ///<summary>شماره بیمه</summary>
    [Display(Name = "شماره بیمه پایه")]
    [JsonIgnore]
    public string? InsuranceNo { get; set; }



    ///<summary>شماره سیرال اول</summary>
    [Display(Name = "سریال / معرفینامه")]
    [JsonIgnore]
    public string? InsuranceSerialNo1 { get; set; }

    ///<summary>درصد بیمه اول</summary>
    [Display(Name = "درصد بیمه ")]
    [JsonPropertyName("%_مکمل")]
    public int Insurer1Percent { get; set; }

    ///<summary>شماره بیمه دوم</summary>
    [Display(Name = "ش. بیمه ")]
    [JsonIgnore]
    public string? InsuranceNo2 { get; set; }

    ///<summary>سازمان بیمه دوم</summary>
    [Display(Name = "بیمه مکمل")]
    [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
    public int InsurerId2 { get; set; }



    ///<summary>سازمان بیمه دوم</summary>
    [Display(Name = "بیمه مکمل")]
    [JsonPropertyName("بیمه مکمل")]
    public string InsurerName2 { get; set; }


    ///<summary>درصد بیمه دوم</summary>
    [Display(Name = "درصد بیمه مکمل")]
    [JsonPropertyName("%مکمل")]
    public int Insurer2Percent { get; set; }

    ///<summary>سریال بیمه دوم</summary>
    [Display(Name = "سریال بیمه مکمل")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? InsuranceSerialNo2 { get; set; }

    ///<summary>ایثارگر</summary>
    [Display(Name = "ایثارگری")]
    [JsonPropertyName("ایثارگری")]
    public bool IsIsargar { get; set; }

    ///<summary>کد علت مراجعه</summary>
    [Display(Name = "علت مراجعه")]
    [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
    public int? ReasonId { get; set; }

    /// <summary>
    /// Pairs with the nullable ReasonId above, whose Required attribute fails validation when it is
    /// null. ReasonId has no JsonPropertyName, so its key comes from the naming policy.
    /// </summary>
    [JsonPropertyName("ReasonName")]
    public string? ReasonName { get; set; }

    /// <summary>
    /// As with RecordNoDisable, the plain JsonIgnore overrides the JsonPropertyName, so this key is
    /// never written or read.
    /// </summary>
    [Display(Name = "کد پرسنلی")]
    [JsonPropertyName("کد پرسنلی")]
    [JsonIgnore]
    public string? PersonCode { get; set; }


    /// <summary>
    /// Being excluded from JSON both ways, this flag stays false unless form binding or code sets
    /// it.
    /// </summary>
    [JsonIgnore]
    public bool EnableSaveRelatedAdmissionInfo { get; set; }


    /// <summary>
    /// A one-letter name such as "A" passes Required but fails MinLength(2), and 51 characters
    /// fails MaxLength(50). The same limits apply to LastName.
    /// </summary>
    [Display(Name = "نام")]
    [JsonPropertyName("نام")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [MinLength(2)]
    [MaxLength(50)]
    public string? FirstName { get; set; }
    [Display(Name = "نام خانوادگی")]
    [JsonPropertyName("نام خانوادگی")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [MinLength(2)]
    [MaxLength(50)]
    public string LastName { get; set; }

    /// <summary>
    /// The birth date exists twice, as this required string and as the DateTime BirthDate below
    /// under the same display label. Nothing in the class keeps the two in step.
    /// </summary>
    [Display(Name = "تاریخ تولد")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [JsonPropertyName("تاریخ تولد")]
    public string? PersianBirthDate { get; set; }


    /// <summary>
    /// Non-nullable, with no validation, so a JSON body without it leaves default(DateTime).
    /// </summary>
    [Display(Name = "تاریخ تولد")]
    [JsonPropertyName("BirthDate")]
    public DateTime BirthDate { get; set; }

    [Display(Name = "نام پدر")]
    [MaxLength(50)]
    [JsonPropertyName("نام پدر")]
    [Required(ErrorMessage = "وارد کردن {0} الزامی است")]
    public string? FatherName { get; set; }


    /// <summary>
    /// Validation requires a value, yet WhenWritingNull drops this key from JSON output whenever it
    /// is null. Reading the key still works.
    /// </summary>
    [Display(Name = "تلفن همراه")]
    [JsonPropertyName("تلفن همراه")]
    [PhoneNumberValidation]
    [Required(ErrorMessage = "وارد کردن {0} الزامی است")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? PhoneNumber { get; set; }


    /// <summary>
    /// Gender, EducationLevel and PersonJob are enums under a plain JsonIgnore, so they reach the
    /// model only through form binding or code.
    /// </summary>
    [Display(Name = "جنسیت")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [JsonIgnore]

    public GenderType Gender { get; set; }
    [Display(Name = "تحصیل")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [JsonIgnore]

    public EducationLevel EducationLevel { get; set; }


    [Display(Name = "شغل")]
    [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
    [JsonIgnore]

    public PersonJob PersonJob { get; set; }

    [Display(Name = "وضعیت تاهل")]
    public MaritalStatus MaritalStatus { get; set; }


    /// <summary>
    /// Allows up to 300 characters. The key is left out of JSON output when the value is null, the
    /// same pattern as SHIssue below.
    /// </summary>
    [Display(Name = "آدرس")]
    [MaxLength(300)]
    [JsonPropertyName("آدرس")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Address { get; set; }


    [Display(Name = "نسبت")]
    [JsonPropertyName("نسبت")]

    public int FamilyRelationId { get; set; }


    /// <summary>
    /// An IFormFile is filled by model binding from a multipart upload, not from JSON text.
    /// </summary>
    [Display(Name = "تصویر مراجعه کننده")]
    [JsonPropertyName("تصویر")]
    public IFormFile? Image { get; set; }

    /// <summary> محل صدور شناسنامه</summary>
    [Display(Name = "محل صدور شناسنامه")]
    [MaxLength(50)]
    [JsonPropertyName("محل صدور")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? SHIssue { get; set; }


    /// <summary>
    /// Both credit ceilings are nullable decimals kept out of JSON, so null stays distinct from a
    /// ceiling of 0.
    /// </summary>
    [Display(Name = "سقف بیمه 1")]
    [JsonIgnore]
    public decimal? MaxCreditInsurer1 { get; set; }

    [Display(Name = "سقف بیمه 2")]
    [JsonIgnore]
    public decimal? MaxCreditInsurer2 { get; set; }

    /// <summary>
    /// AdmissionType and the nullable DischargeType below have no attributes, so their keys come
    /// from the naming policy and a null DischargeType passes.
    /// </summary>
    public AdmissionType AdmissionType { get; set; }




    /// <summary>
    /// AccountStatusType is a plain int here, not an enum, and is written under its own name like
    /// IsActive.
    /// </summary>
    [JsonPropertyName("IsActive")]
    public bool IsActive { get; set; }

    [JsonPropertyName("AccountStatusType")]
    public int AccountStatusType { get; set; }


    public DischargeType? DischargeType { get; set; } 

    /// <summary> ویارەیا مەرکیندی </summary>	
    [Display(Name = "نوع آلزایمر")]
    [JsonPropertyName("AlzheimerType")]
    
    public LowModerateAcute? AlzheimerType { get; set; }


    /// <summary>  مەزهەب </summary>	
    [Display(Name = "دین")]
    [JsonPropertyName("Religion")]
    
    public Religion? Religion { get; set; }

    /// <summary>  شەریعەت </summary>	
    [Display(Name = "مذهب")]
    [JsonPropertyName("Cult")]
    
    public Cult? Cult { get; set; }


    /// <summary> پاشکەزیبوون بۆ هاوکاریکردن </summary>	
    [Display(Name = "میزان وابستگی")]
    [JsonPropertyName("DependenceToHelp")]
    
    public LowModerateAcute? DependenceToHelp { get; set; }



    [MaxLength(50)]
    [Display(Name = "نام همراه بیمار")]
    [JsonPropertyName("PatientAccompanyName")]
    public string? PatientAccompanyName { get; set; }


    /// <summary>
    /// The JSON key is spelled PatientAccompanyPhonNumber, so clients must send and read that
    /// spelling, not the C# name.
    /// </summary>
    [MaxLength(50)]
    [Display(Name = "تلفن همراه بیمار")]
    [JsonPropertyName("PatientAccompanyPhonNumber")]
    public string? PatientAccompanyPhoneNumber { get; set; }


    /// <summary>
    /// Optional, like the accompanying person's fields above, and capped at 50 characters.
    /// </summary>
    [MaxLength(50)]
    [Display(Name = "تلفن ضروری")]
    [JsonPropertyName("TelNo1")]
    public string? TelNo1 { get; set; }


    /// <summary>
    /// The 500-character cap is the longest text limit in the class.
    /// </summary>
    [MaxLength(500)]
    [Display(Name = "شرح حال اولیه")]
    [JsonPropertyName("InitialBiography")]
    public string? InitialBiography { get; set; }

    [MaxLength(50)]
    [Display(Name = "محل کار")]
    [JsonPropertyName("WorkPlace")]
    public string? WorkPlace { get; set; }



    [MaxLength(50)]
    [Display(Name = "محل تولد")]
    [JsonPropertyName("BirthPlace")]
    public string? BirthPlace { get; set; }


}

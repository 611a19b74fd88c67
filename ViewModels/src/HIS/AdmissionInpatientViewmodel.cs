/*
 * Carries one inpatient admission in full: patient identity and personal data, visit dates, ward,
 * room and bed, doctors, primary and supplementary insurers, and display columns such as the
 * doctor, room, bed and insurer names. It builds on AdmissionInfoViewModel and holds no logic.
 * DataAnnotations decide what model binding accepts, and each {0} in an ErrorMessage is filled
 * from the Display name. JsonPropertyName and JsonIgnore set how System.Text.Json names, keeps or
 * drops each property. Several values come as an id paired with a display string, such as RoomId
 * with RoomName and BedId with BedName, and each half of a pair is set independently.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Common.Attributes;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace ViewModels.HIS
{
    public class AdmissionInpatientViewmodel : AdmissionInfoViewModel
    {
        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("AdmissionId")]
        public long AdmissionID { get; set; }

        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        /// <summary>
        /// A PatientId of 0 falls outside Range(1, int.MaxValue) and fails with the Range message,
        /// while any value from 1 upward passes.
        /// </summary>
        [Display(Name = "کد بیمار")]
        [Required(ErrorMessage = "بیمار شناسایی نشد")]
        [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
        [JsonPropertyName("PatientId")]
        public int PatientId { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "کد ملی")]
        [NationalCode]
        [JsonPropertyName("کد ملی")]
        public string NationalCode { get; set; }

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }
        [Display(Name = "بیمار ناشناس")]
        [JsonPropertyName("بیمار ناشناس")]
        public string UnknownPatientName { get; set; }


        [Display(Name = "تاریخ مراجعه")]
        [JsonPropertyName("مراجعه")]
        public string PersianDateIn { get; set; }

        /// <summary>
        /// PersianAdmitDate and PersianDischargeDate are Required strings, so null or empty text
        /// fails validation; their content is not parsed or compared here.
        /// </summary>
        [Display(Name = "تاریخ بستری")]
        [Required]
        [JsonPropertyName("PersianAdmitDate")]
        public string PersianAdmitDate { get; set; }

        
        
        [Display(Name = "تاریخ ترخیص")]
        [Required]
        [JsonPropertyName("PersianDischargeDate")]
        public string PersianDischargeDate { get; set; }

        
        /// <summary>
        /// Unconditional JsonIgnore keeps this property out of JSON both ways, so the
        /// JsonPropertyName above it never applies.
        /// </summary>
        [Display(Name = "شماره پرونده")]
        [JsonPropertyName("ش پرونده")]
        [JsonIgnore]
        public string RecordNoDisable { get; set; }

        [Display(Name = "شماره پرونده")]
        [JsonPropertyName("شماره پرونده")]
        public string RecordNo { get; set; }
        
        [Display(Name = "توضیحات")]
        [JsonPropertyName("توضیحات")]
        public string AdmissionDescription { get; set; }

        public int LocationId { get; set; }

        public int ParentLocationId { get; set; }

        public LocationReceptionType locationReceptionType { get; set; }

        [Display(Name = "بخش بستری")]
        [JsonPropertyName("WardId")]
        public int WardId { get; set; }

        [Display(Name = "اتاق")]
        [JsonPropertyName("RoomId")]
        public int RoomId { get; set; }

        [Display(Name = "اتاق")]
        [JsonPropertyName("RoomName")]
        public string RoomName { get; set; }

        [Display(Name = "تخت بستری")]
        [JsonPropertyName("BedId")]
        public int BedId { get; set; }

        [Display(Name = "تخت")]
        [JsonPropertyName("BedName")]
        public string BedName { get; set; }

        /// <summary>
        /// JsonIgnore hides the doctor ids from JSON only, so binding still fills them and Required
        /// still runs; DoctorName is the string that JSON shows.
        /// </summary>
        [Display(Name = "پزشک بستری کننده")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int AdmittingDoctorId { get; set; }

        [Display(Name = "پزشک معالج")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int DoctorId { get; set; }

        [Display(Name = "پزشک ")]
        [JsonPropertyName("پزشک")]
        public string DoctorName { get; set; }

        [Display(Name = "پزشک ارجاع")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int ReferringDoctorId { get; set; }

        /// <summary>
        /// PageNo must lie between 0 and 10000 inclusive, so 10000 passes and 10001 or -1 fail.
        /// </summary>
        [Display(Name = "ش.برگه")]
        [Required]
        [Range(0, 10000)]
        [JsonPropertyName("ش.برگه")]
        public int PageNo { get; set; }

        [Display(Name = "اعتبار بیمه")]
        [Required]
        [JsonPropertyName("اعتبار بیمه")]
        public string PersianInsurerValidityDate { get; set; }

        /// <summary>
        /// InsurerId and InsurerId2 are Required ints with no JSON attributes of their own, while
        /// InsurerName and InsurerName2 carry the insurer text under custom JSON names.
        /// </summary>
        [Display(Name = "بیمه پایه")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int InsurerId { get; set; }

        [Display(Name = "بیمه پایه")]
        [JsonPropertyName("بیمه پایه")]
        public string InsurerName { get; set; }

        [Display(Name = "شماره بیمه پایه")]
        [JsonIgnore]
        public string InsuranceNo { get; set; }

        [Display(Name = "سریال / معرفینامه")]
        [JsonIgnore]
        public string InsuranceSerialNo1 { get; set; }

        /// <summary>
        /// The two percent fields use distinct JSON names, because System.Text.Json rejects two
        /// serialized properties that share one name.
        /// </summary>
        [Display(Name = "درصد بیمه ")]
        [JsonPropertyName("%_مکمل")]
        public int Insurer1Percent { get; set; }

        [Display(Name = "ش. بیمه ")]
        [JsonIgnore]
        public string InsuranceNo2 { get; set; }

        [Display(Name = "بیمه مکمل")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int InsurerId2 { get; set; }

        [Display(Name = "بیمه مکمل")]
        [JsonPropertyName("بیمه مکمل")]
        public string InsurerName2 { get; set; }

        [Display(Name = "درصد بیمه مکمل")]
        [JsonPropertyName("%مکمل")]
        public int Insurer2Percent { get; set; }

        [Display(Name = "سریال بیمه مکمل")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string InsuranceSerialNo2 { get; set; }

        [Display(Name = "ایثارگری")]
        [JsonPropertyName("ایثارگری")]
        public bool IsIsargar { get; set; }

        [Display(Name = "علت مراجعه")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int? ReasonId { get; set; }

        [JsonPropertyName("ReasonName")]
        public string ReasonName { get; set; }

        [Display(Name = "کد پرسنلی")]
        [JsonPropertyName("کد پرسنلی")]
        [JsonIgnore]
        public string PersonCode { get; set; }

        /// <summary>
        /// JsonIgnore keeps this flag out of JSON in both directions, so only binding or code sets
        /// it.
        /// </summary>
        [JsonIgnore]
        public bool EnableSaveRelatedAdmissionInfo { get; set; }

        /// <summary>
        /// With MinLength(2) and MaxLength(50), "a" fails, "ab" passes and 51 characters fail; null
        /// skips both length checks but fails Required, and LastName follows the same rules.
        /// </summary>
        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        public string FirstName { get; set; }

        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        public string LastName { get; set; }

        /// <summary>
        /// PersianBirthDate is the Required text entry, while BirthDate is a DateTime with no
        /// validation, and nothing in this type keeps the two in step.
        /// </summary>
        [Display(Name = "تاریخ تولد")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [JsonPropertyName("تاریخ تولد")]
        public string PersianBirthDate { get; set; }

        [Display(Name = "تاریخ تولد")]
        [JsonPropertyName("BirthDate")]
        public DateTime BirthDate { get; set; }

        [Display(Name = "نام پدر")]
        [MaxLength(50)]
        [JsonPropertyName("نام پدر")]
        [Required(ErrorMessage = "وارد کردن {0} الزامی است")]
        public string FatherName { get; set; }


        /// <summary>
        /// PhoneNumberValidation from Common.Attributes runs together with Required, and in JSON
        /// the number appears under the name above only when it is not null.
        /// </summary>
        [Display(Name = "تلفن همراه")]
        [JsonPropertyName("تلفن همراه")]
        [PhoneNumberValidation]
        [Required(ErrorMessage = "وارد کردن {0} الزامی است")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gender, EducationLevel and PersonJob are validated on binding but are never written to
        /// or read from JSON.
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
        /// An address longer than 300 characters fails validation, and a null address is left out
        /// of the JSON output.
        /// </summary>
        [Display(Name = "آدرس")]
        [MaxLength(300)]
        [JsonPropertyName("آدرس")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Address { get; set; }

        [Display(Name = "نسبت")]
        [JsonPropertyName("نسبت")]
        public int FamilyRelationId { get; set; }

        public AdmissionType AdmissionType { get; set; }


        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }


        /// <summary>
        /// AccountStatusType is a plain int, so JSON carries it as a number with no name attached.
        /// </summary>
        [JsonPropertyName("AccountStatusType")]
        public int AccountStatusType { get; set; }

        /// <summary>
        /// The type is nullable, so an unset value stays null instead of taking the enum's zero
        /// value; Religion, Cult and DependenceToHelp behave the same way.
        /// </summary>
        [Display(Name = "نوع آلزایمر")]
        [JsonPropertyName("AlzheimerType")]
        public LowModerateAcute? AlzheimerType { get; set; }

        [Display(Name = "دین")]
        [JsonPropertyName("Religion")]
        public Religion? Religion { get; set; }

        [Display(Name = "مذهب")]
        [JsonPropertyName("Cult")]
        public Cult ? Cult { get; set; }


        [Display(Name = "میزان وابستگی")]
        [JsonPropertyName("DependenceToHelp")]
        public LowModerateAcute? DependenceToHelp { get; set; }

        [MaxLength(50)]
        [Display(Name = "نام همراه بیمار")]
        [JsonPropertyName("PatientAccompanyName")]
        public string PatientAccompanyName { get; set; }

        /// <summary>
        /// Its JSON name differs by one letter from the edit model's, so JSON written by one model
        /// does not fill this field in the other.
        /// </summary>
        [MaxLength(50)]
        [Display(Name = "تلفن همراه بیمار")]
        [JsonPropertyName("PatientAccompanyPhonNumber")]
        public string PatientAccompanyPhoneNumber { get; set; }


        [MaxLength(50)]
        [Display(Name = "تلفن ضروری")]
        [JsonPropertyName("TelNo1")]
        public string TelNo1 { get; set; }

        [MaxLength(500)]
        [Display(Name = "شرح حال اولیه")]
        [JsonPropertyName("InitialBiography")]
        public string InitialBiography { get; set; }

        [MaxLength(50)]
        [Display(Name = "محل کار")]
        [JsonPropertyName("WorkPlace")]
        public string WorkPlace { get; set; }

        [MaxLength(50)]
        [Display(Name = "محل تولد")]
        [JsonPropertyName("BirthPlace")]
        public string BirthPlace { get; set; }

        /// <summary>
        /// ASP.NET Core fills an IFormFile from a file part of a multipart form post.
        /// </summary>
        [Display(Name = "تصویر مراجعه کننده")]
        [JsonPropertyName("تصویر")]
        public IFormFile Image { get; set; }

        /// <summary>
        /// SHIssue is capped at 50 characters and is omitted from JSON when it is null.
        /// </summary>
        [Display(Name = "محل صدور شناسنامه")]
        [MaxLength(50)]
        [JsonPropertyName("محل صدور")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string SHIssue { get; set; }


        /// <summary>
        /// The caps are nullable decimals, so a missing cap stays null, which differs from a cap of
        /// 0; both caps are kept out of JSON.
        /// </summary>
        [Display(Name = "سقف بیمه 1")]
        [JsonIgnore]
        public decimal? MaxCreditInsurer1 { get; set; }


        [Display(Name = "سقف بیمه 2")]
        [JsonIgnore]
        public decimal? MaxCreditInsurer2 { get; set; }

        /// <summary>
        /// DischargeType has no attributes and stays null until a value is assigned.
        /// </summary>
        public DischargeType? DischargeType { get; set; }

        /// <summary>
        /// The nurse station's row: the patient's first and last name, the admission time, the
        /// insurers' tracking and claim numbers, the user who admitted and the time the row counts
        /// in a work shift.
        /// </summary>
        public string PatientName { get; set; }
        public string PatientFamily { get; set; }
        /// <summary>
        /// DateIn and AdmissionTime are DateTime values kept beside the Persian date strings above,
        /// and nothing in this type derives one from the other.
        /// </summary>
        public DateTime DateIn { get; set; }
        public DateTime AdmissionTime { get; set; }
        public string IssueTrackingCode { get; set; }
        public string RasaServiceId { get; set; }
        public string AdmissionUserId { get; set; }
        public string AdmissionUserName { get; set; }
        public DateTime ShiftDateTime { get; set; }

   }
}

/*
 * Holds an admission record together with its patient. It covers identity and demographics,
 * location, doctor and providers, and base and supplementary insurance. It also covers amounts
 * owed and paid, ward, room and bed, and the chosen service. It holds no logic of its own, so
 * DataAnnotations attributes define validation and use the Display name in the {0} slot of
 * messages, while System.Text.Json attributes set most JSON keys. Several selections come as an id
 * paired with a text field, such as LocationId with LocationName or InsurerID with InsurerName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Common.Attributes;
using Entities.HIS;
using Entities.Person;

namespace ViewModels.HIS
{
    public class AdmissionWithPatientViewModel : AdmissionInfoViewModel
    {
        /// <summary>
        /// Serialized under the key Id, so JSON readers see Id rather than AdmissionID.
        /// </summary>
        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("Id")]
        public long AdmissionID { get; set; }

        #region Patient
        /// <summary>
        /// The default of 0 fails Range with its own message, which Required cannot catch for a
        /// non-nullable int.
        /// </summary>
        [Display(Name = "کد بیمار")]
        [Required(ErrorMessage = "بیمار شناسایی نشد")]
        [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
        [JsonPropertyName("شناسه بیمار")]
        public int PatientId { get; set; }
        /// <summary>
        /// A row number with no validation, serialized under its own key.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        /// <summary>
        /// Both Required and NationalCodeAttribute apply here, whereas the free admission model has
        /// no Required on its national code. The message asks for the code without dashes or
        /// spaces.
        /// </summary>
        [Display(Name = "کد ملی")]
        [JsonPropertyName("کد ملی")]
        [NationalCodeAttribute]
        [Required(ErrorMessage = "کد ملی را بدون خط و فاصله وارد نمایید")]
        public string NationalCode { get; set; }
        /// <summary>
        /// Non-nullable here, so a missing value reads as false.
        /// </summary>
        [Display(Name = "اتباع خارجی")]
        [JsonPropertyName("اتباع خارجی")]
        public bool IsForeigners { get; set; }
        public string Image { get; set; }
        [Display(Name = "نام بیمار")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }
        [Display(Name = "بیمار ناشناس")]
        [JsonPropertyName("بیمار ناشناس")]
        public string UnknownPatientName { get; set; }
        /// <summary>
        /// Entry, exit and visit dates are held as strings, and only the visit date is Required, so
        /// a null or blank value fails only there.
        /// </summary>
        [Display(Name = "تاریخ ورود")]
        [JsonPropertyName("ورود")]
        public string PersianDateIn { get; set; }
        [Display(Name = "تاریخ خروج")]
        [JsonPropertyName("خروج")]
        public string PersianDateOut { get; set; }
        [Display(Name = "تاریخ ویزیت")]
        [Required]
        [JsonPropertyName("نسخه")]
        public string PersianVisitDate { get; set; }
        /// <summary>
        /// Plain JsonIgnore keeps this out of JSON both ways; RecordNo below is the record number
        /// that is serialized.
        /// </summary>
        [Display(Name = "شماره پرونده")]
        [JsonPropertyName("ش پرونده")]
        [System.Text.Json.Serialization.JsonIgnore]
        public string RecordNoDisable { get; set; }
        [Display(Name = "شماره پرونده")]
        [JsonPropertyName("شماره پرونده")]
        public string RecordNo { get; set; }
        [JsonIgnore]
        public bool ShowDescription { get; set; }
        [Display(Name = "توضیحات")]
        [JsonPropertyName("توضیحات")]
        public string AdmissionDescription { get; set; }
        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }
        [JsonIgnore]
        public int ParentLocationId { get; set; }
        /// <summary>
        /// Text counterpart of LocationId, serialized under its own key, while LocationId keeps the
        /// key LocationId.
        /// </summary>
        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("مکان مراجعه")]
        public string LocationName { get; set; }
        [Display(Name = "تخصص ")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int EducationLevelId { get; set; }
        /// <summary>
        /// The doctor id stays out of JSON; Doctors below carries the doctor as text under its own
        /// key.
        /// </summary>
        [Display(Name = "پزشک ")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int DoctorId { get; set; }
        [Display(Name = "پزشک ")]
        [JsonPropertyName("پزشک")]
        public string Doctors { get; set; }
        /// <summary>
        /// Required rejects null, empty or whitespace strings. Unlike ProviderId2, this id has no
        /// JsonIgnore, so it serializes under its property name.
        /// </summary>
        [Required(ErrorMessage = "کارشناس ؟؟")]
        [Display(Name = "کارشناس / راننده")]
        public string ProviderId { get; set; }
        [Display(Name = "کارشناس ")]
        [JsonPropertyName("کارشناس")]
        public string ProviderName { get; set; }
        [Display(Name = "کارشناس دوم / پرستار ")]
        [JsonIgnore]
        public string ProviderId2 { get; set; }
        [Display(Name = "کارشناس دوم ")]
        [JsonPropertyName("کارشناس دوم")]
        public string ProviderName2 { get; set; }
        #endregion

        #region Admission
        /// <summary>
        /// Range bounds are inclusive, so 0 and 10000 pass and 10001 fails.
        /// </summary>
        [Display(Name = "ش.برگه")]
        [Range(0, 10000)]
        [JsonPropertyName("ش.برگه")]
        public int PageNo { get; set; }
        [Display(Name = "اعتبار بیمه")]
        [JsonPropertyName("اعتبار بیمه")]
        public string PersianInsurerValidityDate { get; set; }



        /// <summary>
        /// With no JSON attribute, the id serializes under its property name next to InsurerName
        /// and its Persian key.
        /// </summary>
        [Display(Name = "بیمه پایه")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int InsurerID { get; set; }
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
        /// The two percentage keys differ only in their digit, %1 here and %2 for the supplementary
        /// insurer.
        /// </summary>
        [Display(Name = "% بیمه")]
        [JsonPropertyName("%1مکمل")]
        public int? Insurer1Percent { get; set; }
        /// <summary>
        /// The credit limits of both insurers are nullable decimals kept out of JSON.
        /// </summary>
        [Display(Name = "سقف بیمه ")]
        [JsonIgnore]
        public decimal? MaxCreditInsurer1 { get; set; }



        #region بیمه مکمل

        [Display(Name = "ش. بیمه ")]
        [JsonIgnore]
        public string InsuranceNo2 { get; set; }
        [Display(Name = "بیمه مکمل")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int InsurerID2 { get; set; }
        [Display(Name = "بیمه مکمل")]
        [JsonPropertyName("بیمه مکمل")]
        public string InsurerName2 { get; set; }
        [Display(Name = "%مکمل")]
        [JsonPropertyName("%2مکمل")]
        public int? Insurer2Percent { get; set; }
        /// <summary>
        /// Omitted from JSON output only when null, unlike the other insurance numbers, which plain
        /// JsonIgnore always leaves out.
        /// </summary>
        [Display(Name = "سریال بیمه مکمل")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string InsuranceSerialNo2 { get; set; }
        [Display(Name = "سقف بیمه مکمل")]
        [JsonIgnore]
        public decimal? MaxCreditInsurer2 { get; set; }
        #endregion
        #endregion
        [Display(Name = "ایثارگری")]
        [JsonPropertyName("ایثارگری")]
        public bool IsIsargar { get; set; }

        [Display(Name = "نوبت")]
        [JsonPropertyName("نوبت")]
        public int? TurnNo { get; set; }




        [Display(Name = "علت مراجعه")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int? ReasonID { get; set; }
        [Display(Name = "دلیل مراجعه")]
        [JsonPropertyName("دلیل مراجعه")]
        public string ReasonName { get; set; }
        [JsonPropertyName("PatientID")]
        public int patientID { get; set; }
        [Display(Name = "تکمیل")]
        [JsonPropertyName("IsComplete")]
        public bool IsComplete { get; set; }
        [Display(Name = "پرداخت")]
        [JsonPropertyName("IsCleared")]
        public bool IsCleared { get; set; }
        /// <summary>
        /// The amount owed and the amount paid are held as separate decimals; nothing here computes
        /// a balance from them.
        /// </summary>
        [Display(Name = "قابل پرداخت ها/بدهکار")]
        [JsonPropertyName("بدهکار")]
        public decimal PayAmounts { get; set; }
        [Display(Name = "پرداختی ها/بستانکار")]
        [JsonPropertyName("بستانکار")]
        public decimal PaidAmounts { get; set; }
        /// <summary>
        /// Nullable, so an unset value is null; plain JsonIgnore keeps it out of JSON both ways.
        /// </summary>
        [Display(Name = "ویزیت خانواده")]
        [JsonPropertyName("ویزیت خانواده")]
        [JsonIgnore]
        public VisitFamilyType? JanbazFamilyVisitType { get; set; }

        /// <summary>
        /// A date string with no attributes, serialized under its property name and never
        /// validated.
        /// </summary>
        public string LastAdmissionVisitDate { get; set; }

        [JsonIgnore]
        public bool EnableSaveRelatedAdmissionInfo { get; set; }
        [JsonIgnore]
        public bool ShowServiceHistoryOnAdmit { get; set; }
        /// <summary>
        /// Serialized under the key IsNoneDoctor, so JSON clients must use that name rather than
        /// DisableDoctor.
        /// </summary>
        [Display(Name = "IsNoneDoctor")]
        [JsonPropertyName("IsNoneDoctor")]
        public bool DisableDoctor { get; set; }
        [Display(Name = "EnableSecondProvider")]
        [JsonPropertyName("EnableSecondProvider")]
        public bool EnableSecondProvider { get; set; }
    
   #region ثبت نام تغییر یافته
        /// <summary>
        /// Required catches null and blank, and the length bounds then allow 2 to 50 characters, so
        /// "A" fails.
        /// </summary>
        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [System.ComponentModel.DataAnnotations.MinLength(2)]
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string FirstName { get; set; }
        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [System.ComponentModel.DataAnnotations.MinLength(2)]
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string LastName { set; get; }
        [Display(Name = "تاریخ تولد")]
        [JsonPropertyName("تاریخ تولد")]
        public string PersianBirthDate { get; set; }

        /// <summary>
        /// Optional: only MaxLength(50) applies, and MaxLength lets null through.
        /// </summary>
        [Display(Name = "نام پدر")]
        [MaxLength(50)]
        [JsonPropertyName("نام پدر")]
        public string FatherName { get; set; }

        #region مشخصات تماس
        /// <summary>
        /// Required on input, but WhenWritingNull drops the key from output when the value is null.
        /// </summary>
        [Display(Name = "تلفن همراه")]
        [JsonPropertyName("تلفن همراه")]
        [PhoneNumberValidation]
        [System.Text.Json.Serialization.JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        [Required(ErrorMessage = "وارد کردن {0} الزامی است")]
        public string PhoneNumber { get; set; }
        /// <summary>
        /// No JSON attribute or validation, so it serializes under its property name and may be
        /// null.
        /// </summary>
        [Display(Name = "تلفن ضروری")]
        public string TelNo1 { get; set; }

        #endregion
        /// <summary>
        /// Gender, education and job are excluded from JSON but are still checked by Required
        /// during validation.
        /// </summary>
        [Display(Name = "جنسیت")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [System.Text.Json.Serialization.JsonIgnore]
        public GenderType Gender { get; set; }


        [Display(Name = "تحصیل")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [System.Text.Json.Serialization.JsonIgnore]
        public EducationLevel EducationLevel { get; set; }


        [Display(Name = "شغل")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [System.Text.Json.Serialization.JsonIgnore]
        public PersonJob PersonJob { get; set; }
        /// <summary>
        /// No validation and no JSON renaming.
        /// </summary>
        [Display(Name = "وضعیت تاهل")]
        public MaritalStatus MaritalStatus { get; set; }

        [Display(Name = "آدرس")]
        [MaxLength(300)]
        [JsonPropertyName("آدرس")]
        [System.Text.Json.Serialization.JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Address { get; set; }

        /// <summary>
        /// An int with no Range, so the default of 0 passes validation.
        /// </summary>
        [Display(Name = "نسبت")]
        [JsonPropertyName("نسبت")]
        public int FamilyRelationId { get; set; }

        /// <summary>
        /// The JSON key matches the property name, while the Display label covers both a personnel
        /// code and a prescription.
        /// </summary>
        [Display(Name = "کد پرسنلی / نسخه")]
        [JsonPropertyName("PersonCode")]
        public string PersonCode { get; set; }
        #endregion

        #region توضیحات پذیرش
        public AdmissionType AdmissionType { get; set; }
        /// <summary>
        /// Ward, room and bed ids serialize under Persian keys and have no validation, so 0 passes
        /// for each.
        /// </summary>
        [Display(Name = "بخش")]
        [JsonPropertyName("بخش")]
        public int WardId { get; set; }
        [Display(Name = "اتاق")]
        [JsonPropertyName("اتاق")]
        public int RoomId { get; set; }
        [Display(Name = "تخت")]
        [JsonPropertyName("تخت")]
        public int BedId { get; set; }
        [Display(Name = "دسته خدمت")]
        [JsonIgnore]
        public int SubCategoryID { get; set; }
        /// <summary>
        /// The JSON key "MasterServiceId" differs from the name of the MSID list property below. Both cannot
        /// serialize under one key without a conflict, so keep the two distinct when changing
        /// either.
        /// </summary>
        [Display(Name = "نام خدمت")]
        [JsonPropertyName("MasterServiceId")]
        [Required(ErrorMessage = "خدمت را انتخاب نمایید")]
        [Range(1, long.MaxValue)]
        public long MasterServiceId { get; set; }
        public List<long> MSID { get; set; }
        /// <summary>
        /// The lower bound of 1 rejects zero and negatives, so Qty = 0 fails and Qty = 2 passes.
        /// </summary>
        [Display(Name = "تعداد")]
        [JsonPropertyName("تعداد")]
        [Required(ErrorMessage = "تعداد ؟")]
        [Range(1, int.MaxValue)]
        public decimal Qty { get; set; }

        [Display(Name = "دندانپزشکی")]
        [JsonPropertyName("دندانپزشکی")]
        public bool? IsDental { get; set; }
        [Display(Name = "شماره دندان")]
        [JsonPropertyName("شماره دندان")]
        public ToothNo? ToothNo { get; set; }
        [Display(Name = "جهت دندان/فک")]
        [JsonPropertyName("جهت دندان/فک")]
        public DentalDirection? DentalDirection { get; set; }
       /// <summary>
       /// AlzheimerType and DependenceToHelp share the type LowModerateAcute; both are nullable, so
       /// an unset level is null.
       /// </summary>
       [Display(Name = "نوع آلزایمر")]
        [JsonPropertyName("AlzheimerType")]
        public LowModerateAcute? AlzheimerType { get; set; }

        [Display(Name = "دین")]
        [JsonPropertyName("Religion")]
        public Religion? Religion { get; set; }

        [Display(Name = "مذهب")]
        [JsonPropertyName("Cult")]
        public Cult? Cult { get; set; }

        [Display(Name = "میزان وابستگی")]
        [JsonPropertyName("DependenceToHelp")]
        public LowModerateAcute? DependenceToHelp { get; set; }

        [MaxLength(50)]
        [Display(Name = "نام همراه")]
        [JsonPropertyName("PatientAccompanyName")]
        public string PatientAccompanyName { get; set; }
        /// <summary>
        /// The JSON key is spelled PatientAccompanyPhonNumber, not like the property name, so
        /// clients must send and expect that exact key.
        /// </summary>
        [MaxLength(50)]
        [Display(Name = "تلفن همراه")]
        [JsonPropertyName("PatientAccompanyPhonNumber")]
        public string PatientAccompanyPhoneNumber { get; set; }
        /// <summary>
        /// Null passes; text longer than 500 characters fails MaxLength.
        /// </summary>
        [MaxLength(500)]
        [Display(Name = "شرح حال اولیه")]
        [JsonPropertyName("InitialBiography")]
        public string InitialBiography { get; set; }
        [MaxLength(50)]
        [Display(Name = "محل کار")]
        [JsonPropertyName("WorkPlace")]
        public string WorkPlace { get; set; }
        /// <summary>
        /// English JSON key SHIssue; null passes, and more than 50 characters fails.
        /// </summary>
        [MaxLength(50)]
        [Display(Name = "محل صدور شناسنامه")]
        [JsonPropertyName("SHIssue")]
        public string SHIssue { get; set; }
        [Display(Name = "توضیحات بیمار")]
        [JsonPropertyName("PatientDescription")]
        public string PatientDescription { get; set; }
        #endregion
        /// <summary>
        /// Serialized under its property name; there is no initializer, so it stays null until
        /// assigned.
        /// </summary>
        public List<AutomaticServiceOnReceptionViewmodel> AutomaticServiceList { get; set; }
    }
}

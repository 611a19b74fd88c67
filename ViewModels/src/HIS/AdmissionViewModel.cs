using Entities.HIS;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using Common.Attributes;

namespace ViewModels.HIS
{
    /// <summary>
    /// View model behind the patient admission screens. Each date is held twice: a DateTime that
    /// JSON output skips, and a Persian-calendar string that is serialized. Many JSON names are
    /// Persian labels, so renaming a JsonPropertyName changes the keys any client reading the
    /// output depends on.
    /// </summary>
    public class AdmissionViewModel : AdmissionInfoViewModel
    {
        /// <summary>
        /// These four fields only back the nullable enum properties further down; the getters and
        /// setters add no logic, so null means the value was never chosen.
        /// </summary>
        private LowModerateAcute? dependenceToHelp;
        private Cult? cult;
        private Religion? religion;
        private LowModerateAcute? alzheimerType;


        /// <summary>
        /// Parameterless constructor, required for model binding and JSON deserialization; every
        /// property keeps its default, so LocationId stays 0.
        /// </summary>
        public AdmissionViewModel()
        {
        }
        /// <summary>
        /// Presets the location an admission screen opens for; all other properties keep their
        /// defaults.
        /// </summary>
        public AdmissionViewModel(int locationid)
        {
            LocationId = locationid;
        }
        #region ViewModel Properties
        /// <summary>
        /// شناسه پذیرش
        /// </summary>        
        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        /// <summary>
        /// شناسه پذیرش
        /// </summary>
        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("شناسه")]
        public long AdmissionID { get; set; }



        /// <summary>
        /// ردیف
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        /// <summary>
        /// شماره پرونده رسا
        /// </summary>
        [Display(Name = "شماره پرونده رسا")]
        [JsonPropertyName("شماره پرونده رسا")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string RasaClaimNumber { get; set; }
        /// <summary>
        /// کد ملی
        /// </summary>
        [Display(Name = "کد ملی")]
        [NationalCodeAttribute]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        /// <summary>
        /// نام و نام خانوادگی بیمار
        /// </summary>
        [Display(Name = "نام بیمار")]
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        /// <summary>
        /// نام بیمار
        /// </summary>
        [Display(Name = "نام بیمار")]
        [JsonPropertyName("FirstName")]
        [JsonIgnore]
        public string FirstName { get; set; }

        /// <summary>
        /// نام بیمار
        /// </summary>
        [Display(Name = "نام بیمار")]
        [JsonPropertyName("LastName")]
        [JsonIgnore]
        public string LastName { get; set; }

        /// <summary>
        /// نام بیمار ناشناس
        /// </summary>
        [Display(Name = "نام بیمار ناشناس")]
        [JsonPropertyName("UnknownPatientName")]
        [JsonIgnore]
        public string UnknownPatientName { get; set; }


        /// <summary>
        /// تاریخ مراجعه    
        /// </summary>
        [Display(Name = "تاریخ مراجعه")]
        [JsonIgnore]
        public DateTime DateIn { get; set; }

        /// <summary>
        /// تاریخ مراجعه
        /// </summary>
        [Display(Name = "تاریخ مراجعه")]
        [JsonPropertyName("PersianDateIn")]
        public string PersianDateIn { get; set; }




        /// <summary>
        /// تاریخ ترخیص
        /// </summary>
        [Display(Name = "تاریخ ترخیص")]
        [JsonIgnore]
        public DateTime DateOut { get; set; }

        /// <summary>
        /// تاریخ ترخیص
        /// </summary>
        [Display(Name = "ترخیص")]
        [JsonPropertyName("PersianDateOut")]
        public string PersianDateOut { get; set; }


        /// <summary>
        /// تاریخ نسخه
        /// </summary>
        [Display(Name = "تاریخ نسخه")]
        [JsonIgnore]
        public DateTime VisitDate { get; set; }

        /// <summary>
        /// تاریخ نسخه
        /// </summary>
        [Display(Name = "تاریخ نسخه")]
        [Required]
        [JsonPropertyName("PersianVisitDate")]
        public string PersianVisitDate { get; set; }

        /// <summary>
        /// اعتبار بیمه
        /// </summary>
        [Display(Name = "اعتبار بیمه")]
        [JsonPropertyName("اعتبار بیمه")]
        public string PersianInsurerValidityDate { get; set; }

        /// <summary>
        /// شماره پرونده
        /// </summary>
        [Display(Name = "شماره پرونده")]
        [JsonPropertyName("شماره پرونده")]
        public string RecordNo { get; set; }



        /// <summary>
        /// کد بیمار
        /// </summary>
        [Display(Name = "کد بیمار")]
        [Required(ErrorMessage = "بیمار شناسایی نشد")]
        [Range(1, int.MaxValue, ErrorMessage = "کد ملی + Enter")]
        [JsonPropertyName("PatientID")]
        public int PatientId { get; set; }




        /// <summary>
        /// بخش مربوط به پذیرش 
        /// </summary>
        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationID")]
        public int LocationId { get; set; }



        /// <summary>
        /// بخش 
        /// </summary>
        [JsonIgnore]
        public int ParentLocationID { get; set; }


        /// <summary>
        /// بخش مربوط به پذیرش 
        /// </summary>
        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("مکان مراجعه")]
        public string LocationName { get; set; }






        /// <summary>
        /// پزشک
        /// </summary>
        [Display(Name = "پزشک ")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]

        public int DoctorId { get; set; }


        /// <summary>
        /// پزشک
        /// </summary>
        [Display(Name = "پزشک ")]
        [JsonPropertyName("پزشک")]
        public string Doctors { get; set; }


        /// <summary>
        /// پرستار
        /// </summary>
        [Display(Name = "کارشناس / راننده")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public string ProviderID { get; set; }

        /// <summary>
        /// پرستار
        /// </summary>
        [Display(Name = "کارشناس دوم  ")]
        [JsonPropertyName("کارشناس")]
        public string ProviderName { get; set; }




        /// <summary>
        /// پرستار2
        /// </summary>
        [Display(Name = "کارشناس دوم / پرستار")]
        [JsonIgnore]
        public string ProviderID2 { get; set; }
        /// <summary>
        /// پرستار2
        /// </summary>
        [Display(Name = "کارشناس دوم ")]
        [JsonPropertyName("کارشناس دوم")]
        public string ProviderName2 { get; set; }

        /// <summary>
        /// شماره برگه
        /// </summary>
        [Display(Name = "ش.برگه")]
        [Required]
        [Range(0, 10_000)]
        [JsonPropertyName("ش.برگه")]
        public int PageNo { get; set; }


        /// <summary>
        /// بیمه پایه    
        /// </summary>
        [Display(Name = "بیمه پایه")]
        [JsonIgnore]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int InsurerID { get; set; }


        /// <summary>
        /// بیمه پایه    
        /// </summary>
        [Display(Name = "بیمه پایه")]
        [JsonPropertyName("بیمه پایه")]
        public string InsurerName { get; set; }


        /// <summary>
        /// شماره بیمه پایه
        /// </summary>
        [Display(Name = "شماره بیمه پایه")]
        [JsonPropertyName("InsuranceNo")]
        public string InsuranceNo { get; set; }

        /// <summary>
        /// سریال بیمه پایه
        /// </summary>
        [Display(Name = "سریال / معرفینامه")]
        [JsonIgnore]
        public string InsuranceSerialNo { get; set; }

        /// <summary>
        /// درصد پوشش بیمه پایه    
        /// </summary>
        [Display(Name = "% بیمه")]
        [JsonPropertyName("%_مکمل")]
        public int? Insurer1Percent { get; set; }



        /// <summary>
        /// شماره بیمه مکمل
        /// </summary>
        [Display(Name = "ش. بیمه مکمل")]
        [JsonIgnore]
        public string InsuranceNo2 { get; set; }


        /// <summary>
        /// بیمه تکمیلی
        /// </summary>
        [Display(Name = "بیمه مکمل")]
        [JsonIgnore]
        public int? InsurerID2 { get; set; }


        /// <summary>
        /// توپیح : نام بیمه مکلممی باشد که حتما در زمان پذیرش باید وارد شود و بقیه بیمه ها خیر
        /// </summary>
        [Display(Name = "بیمه مکمل")]
        [JsonPropertyName("بیمه مکمل")]
        public string InsurerName2 { get; set; }

        /// <summary>
        /// درصد پشتیبانی بیمه
        /// </summary>
        [Display(Name = "% مکمل")]
        [JsonPropertyName("%مکمل")]
        public int Insurer2Percent { get; set; }

        /// <summary>
        /// سریال بیمه تکمیلی
        /// </summary>
        [Display(Name = "سریال بیمه مکمل")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string InsuranceSerialNo2 { get; set; }











        /// <summary>
        /// آیا این بیمار ایثارگر است؟
        /// </summary>
        [Display(Name = "ایثارگری")]
        [JsonPropertyName("ایثارگری")]
        public bool IsIsargar { get; set; }


        /// <summary>
        /// علت مراجع
        /// </summary>
        [Display(Name = "علت مراجعه")]
        [Required(ErrorMessage = "انتخاب {0} الزامی است ")]
        public int? ReasonID { get; set; }

        /// <summary>
        /// علت مراجع
        /// </summary>
        [Display(Name = "دلیل مراجعه")]
        [JsonPropertyName("دلیل مراجعه")]
        public string ReasonName { get; set; }





        /// <summary>
        /// تیک
        /// </summary>
        [Display(Name = "تکمیل مراجعه")]
        [JsonPropertyName("IsCompleteAdmission")]
        public bool IsCompleteAdmission { get; set; }



        /// <summary>
        /// تیک
        /// </summary>
        [Display(Name = "تکمیل پرونده")]
        [JsonPropertyName("IsCompleteAdmissionInfo")]
        public bool IsCompleteAdmissionInfo { get; set; }




        /// <summary>
        /// تیک
        /// </summary>
        [Display(Name = "پرداخت")]
        [JsonPropertyName("IsCleared")]
        public bool IsCleared { get; set; }




        /// <summary>
        /// مبلغ بدهکار
        /// </summary>
        [Display(Name = "قابل پرداخت ها/بدهکار")]
        [JsonPropertyName("بدهکار")]
        public decimal PayAmounts { get; set; }

        /// <summary>
        /// پرداخت شده
        /// </summary>
        [Display(Name = "پرداختی ها/بستانکار")]
        [JsonPropertyName("بستانکار")]
        public decimal PaidAmounts { get; set; }



        /// <summary>
        /// تخفیف
        /// </summary>
        [Display(Name = "تخفیف")]
        [JsonPropertyName("تخفیف")]
        public decimal DiscountAmounts { get; set; }

        /// <summary>
        /// بازپرداخت
        /// </summary>
        [Display(Name = "بازپرداخت")]
        [JsonPropertyName("بازپرداخت")]
        public decimal Refund { get; set; }


        /// <summary>
        /// ویزیت خانواده
        /// </summary>
        [Display(Name = "ویزیت خانواده")]
        [JsonPropertyName("ویزیت خانواده")]
        [JsonIgnore]
        public VisitFamilyType? JanbazFamilyVisitType { get; set; }


        /// <summary>
        /// امکان ذخیره پزشک مربوط و راابطه بیمار
        /// </summary>

        [JsonIgnore]
        public bool EnableSaveRelatedAdmissionInfo { get; set; }

        /// <summary>
        /// نمایش لیست خدمات در صفحه پذیرش
        /// </summary>
        [JsonIgnore]
        public bool ShowServiceListOnAdmit { get; set; }


        /// <summary>
        /// فعالسازی یا عدم فعالسازی پزشک درخواست کننده
        /// </summary>
        [Display(Name = "IsNoneDoctor")]
        [JsonPropertyName("IsNoneDoctor")]
        public bool DisableDoctor { get; set; }


        /// <summary>
        /// Display and JSON names here match the property name; the Persian labels used elsewhere
        /// do not apply to this flag.
        /// </summary>
        [Display(Name = "EnableSecondProvider")]
        [JsonPropertyName("EnableSecondProvider")]
        public bool EnableSecondProvider { get; set; }

        /// <summary>
        /// توضیحات
        /// </summary>
        [Display(Name = "توضیحات : ")]
        [JsonPropertyName("توضیحات")]
        public string Description { get; set; }




        /// <summary>
        /// وضعیت
        /// </summary>
        [Display(Name = "وضعیت")]
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }


        /// <summary>
        /// وضعیت حساب اوریجینال برای لیست بیماران صفرحسابی
        /// </summary>
        [Display(Name = "وضعیت حساب")]
        [JsonPropertyName("AccountStatusType")]
        public int AccountStatusType { get; set; }


        /// <summary>
        /// وضعیت حساب
        /// </summary>
        [Display(Name = "وضعیت حساب")]
        [JsonPropertyName("حساب")]
        public string AccountStatusTypeName { get; set; }


        /// <summary>
        /// کاربرای که تغییرات ایجاد کرده
        /// </summary>
        [Display(Name = "پذیرش")]
        [JsonPropertyName("پذیرش")]
        public string InsertBy { get; set; }

        /// <summary>
        /// کاربرای که تغییرات ایجاد کرده
        /// </summary>
        [Display(Name = "ویرایش")]
        [JsonPropertyName("ویرایش")]
        public string UpdateBy { get; set; }

        /// <summary>
        /// Carries neither Display nor JsonPropertyName, so it serializes under its own name and
        /// shows its bare name wherever a label is generated.
        /// </summary>
        public DateTime InsertDate { get; set; }

        /// <summary>
        /// دلیل لغو پذیرش
        /// </summary>
        [Display(Name = "دلیل لغو بیمار")]
        [JsonPropertyName("CancelReasonName")]
        public string CancelReasonName { get; set; }








        /// <summary>
        /// نوع پذیرش که فال قابل تغییر در پذیرش ایجاد شد
        /// </summary>
        public AdmissionType AdmissionType { get; set; }

        /// <summary>
        /// نوع آلزایمر
        /// </summary>
        [Display(Name = "نوع آلزایمر")]
        [JsonPropertyName("AlzheimerType")]
        public LowModerateAcute? AlzheimerType { get => alzheimerType; set => alzheimerType = value; }

        /// <summary>
        /// دین
        /// </summary>
        [Display(Name = "دین")]
        [JsonPropertyName("Religion")]
        public Religion? Religion { get => religion; set => religion = value; }

        /// <summary>
        /// مذهب
        /// </summary>
        [Display(Name = "مذهب")]
        [JsonPropertyName("Cult")]
        public Cult? Cult { get => cult; set => cult = value; }


        /// <summary>
        /// میزان وابستگی
        /// </summary>
        [Display(Name = "میزان وابستگی")]
        [JsonPropertyName("DependenceToHelp")]
        public LowModerateAcute? DependenceToHelp { get => dependenceToHelp; set => dependenceToHelp = value; }
        /// <summary>
        /// MaxLength(50) is checked during model validation; a longer value makes ModelState
        /// invalid rather than being cut short.
        /// </summary>
        [Display(Name = "نام همراه")]
        [JsonPropertyName("PatientAccompanyName")]
        [MaxLength(50)]
        public string PatientAccompanyName { get; set; }
        /// <summary>
        /// The JSON key is spelled differently from the property name, so a client must send and
        /// read "PatientAccompanyPhonNumber" exactly as written.
        /// </summary>
        [Display(Name = "تلفن همراه")]
        [JsonPropertyName("PatientAccompanyPhonNumber")]
        [MaxLength(50)]
        public string PatientAccompanyPhoneNumber { get; set; }        
        /// <summary>
        /// شرح حال اولیه
        /// </summary>
        [Display(Name = "شرح حال اولیه")]
        [JsonPropertyName("InitialBiography")]
        [MaxLength(500)]
        public string InitialBiography { get; set; }
        /// <summary>
        /// Has no attributes, so it is not required and serializes under its own name.
        /// </summary>
        public string PersonCode { get; set; }
        /// <summary>
        /// Only the JSON key is fixed here; there is no range check, so any int, including 0 or a
        /// negative value, passes validation.
        /// </summary>
        [JsonPropertyName("PrintRates")]
        public int PrintRates { get; set; }

        /// <summary>
        /// Coverage cap for the base insurer. It is nullable and JSON output skips it, so null
        /// means no cap was loaded, which is not the same as a cap of 0.
        /// </summary>
        [Display(Name = "سقف بیمه ")]
        [JsonIgnore]
        public decimal? MaxCreditInsurer1 { get; set; }

        /// <summary>
        /// Same as the base cap but for the supplementary insurer; it shares the same display
        /// label, so the two can only be told apart by where they sit on the page.
        /// </summary>
        [Display(Name = "سقف بیمه ")]
        [JsonIgnore]
        public decimal? MaxCreditInsurer2 { get; set; }



        /// <summary>
        /// اسکن مدارک بیمار
        /// </summary>
        [Display(Name = "اسکن مدارک")]
        [JsonPropertyName("HasMedicalDoc")]
        public bool HasMedicalDoc { get; set; }



        #endregion ViewModel Properties
    }
}

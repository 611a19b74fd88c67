/*
 * Defines the shapes that patient, payment-device and prescription data take between forms,
 * validation and JSON output. The annotations do two jobs at once. Display, Required, MinLength,
 * MaxLength and the custom validators drive model validation and its messages. JsonPropertyName
 * and JsonIgnore decide which members are serialized and under which keys, most of them Persian. A
 * recurring pattern pairs a typed member (an enum, an id or a DateTime) that is kept out of JSON
 * with a string member that carries the readable value under its own key. The only logic is the
 * payment-device constructor; every other member is plain get/set state filled by other code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using Common.Attributes;
using Entities.HIS;
using Entities.Person;
using Common;
using Entities;
using Microsoft.AspNetCore.Http;
using ViewModels.ReportRequiermentsViewModels;

namespace ViewModels.HIS
{
    /// <summary>
    /// Patient data for forms, validation and listings. Typed members feed the form and the storage
    /// side, and their string twins feed the serialized output, so a change to one member of a pair
    /// usually needs the matching change on the other.
    /// </summary>
    public class PatientViewModel
    {

        /// <summary>
        /// Serialized as "Id" rather than "PatientId". This is the same key that
        /// CollectPatientsviewmodel uses for its own key, so JSON consumers see the identifier
        /// under one name.
        /// </summary>
        [JsonPropertyName("Id")]
        public int? PatientId { get; set; }


        /// <summary>
        /// Required fills {0} in its message with the Display name. A null or empty value fails
        /// Required, and a one-letter value such as "A" passes Required but fails MinLength(2); 2
        /// to 50 characters are accepted.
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

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }

        /// <summary>
        /// Never written to JSON. The member that is validated as required in a form is the
        /// Persian-calendar string below, not this DateTime.
        /// </summary>
        [Display(Name = "تاریخ  تولد")]
        [JsonIgnore]
        public DateTime BirthDate { get; set; }
        /// <summary>
        /// The PersianDate validator checks the format of this string. Because it is Required, a
        /// patient without a birth date fails validation even when BirthDate holds a value.
        /// </summary>
        [Display(Name = "تاریخ تولد")]
        [PersianDate]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [JsonPropertyName("تاریخ تولد")]
        public string PersianBirthDate { get; set; }

        [Display(Name = "کد ملی")]
        [NationalCode]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        /// <summary>
        /// With WhenWritingNull, this key is left out of the JSON entirely when no code is set,
        /// rather than being written as null.
        /// </summary>
        [Display(Name = "کد جانبازی")]
        [JsonPropertyName("کد جانبازی")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string JanbazCode { get; set; }

        /// <summary>
        /// Nullable so that "no percentage" can be told apart from 0. When it is null, the key is
        /// omitted from the output, but a value of 0 is still written.
        /// </summary>
        [Display(Name = "%جانبازی")]
        [JsonPropertyName("%جانبازی")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? JanbazPercent { get; set; }


        [Display(Name = "نام پدر")]
        [MaxLength(50)]
        [JsonPropertyName("نام پدر")]
        [Required(ErrorMessage = "وارد کردن {0} الزامی است")]
        public string FatherName { get; set; }

        [Display(Name = "محل تولد")]
        [MaxLength(50)]
        [JsonPropertyName("محل تولد")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string BirthPlace { get; set; }

        [Display(Name = "محل کار")]
        [MaxLength(50)]
        [JsonPropertyName("محل کار")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? WorkPlace { get; set; }

        [Display(Name = "آدرس")]
        [MaxLength(300)]
        [JsonPropertyName("آدرس")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? Address { get; set; }

        [Display(Name = "تلفن منزل")]
        [MaxLength(11)]
        [JsonPropertyName("تلفن منزل")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? HomeTel { get; set; }

        /// <summary>
        /// This member is Required for validation, yet with WhenWritingNull it simply disappears
        /// from serialized output when it is null, so readers of the JSON must tolerate the key
        /// being absent.
        /// </summary>
        [Display(Name = "تلفن همراه")]
        [JsonPropertyName("تلفن همراه")]
        [PhoneNumberValidation]
        [Required(ErrorMessage = "وارد کردن {0} الزامی است")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        [MaxLength(11)]
        public string PhoneNumber { get; set; }

        [Display(Name = "تلفن ضروری 1")]
        [JsonPropertyName("تلفن ضروری 1")]
        [MaxLength(11)]
        public string TelNo1 { get; set; }

        /// <summary>
        /// Held as text rather than a number, so any formatting of the age is done by whatever code
        /// fills it.
        /// </summary>
        [Display(Name = "سن")]
        [JsonPropertyName("سن")]
        public string Age { get; set; }

        [Display(Name = "آخرین بیمه")]
        [JsonPropertyName("آخرین بیمه")]
        [JsonIgnore]
        public Int32? LatestInsurerId { get; set; }

        [Display(Name = "شماره پرونده")]
        [JsonPropertyName("شماره پرونده")]
        public string? RecordNo { get; set; }


        /// <summary>
        /// The typed enum is excluded from JSON. Its readable form travels in the lowercase
        /// maritalStatus member under the shorter key "تاهل", so the two keys never collide.
        /// </summary>
        [Display(Name = "وضعیت تاهل")]
        [JsonPropertyName("وضعیت تاهل")]
        [JsonIgnore]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        public MaritalStatus MaritalStatus { get; set; }

        /// <summary>
        /// C# is case-sensitive, so this is a separate property from MaritalStatus. Setting one
        /// never updates the other.
        /// </summary>
        [Display(Name = "وضعیت تاهل")]
        [JsonPropertyName("تاهل")]
        public string maritalStatus { get; set; }


        /// <summary>
        /// Gender and gender declare the same JSON key. Serialization works only because this enum
        /// member is ignored; if JsonIgnore were removed here, System.Text.Json would throw on the
        /// duplicate property name.
        /// </summary>
        [Display(Name = "جنسیت")]
        [JsonPropertyName("جنسیت")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [JsonIgnore]
        public GenderType Gender { get; set; }

        [Display(Name = "جنسیت")]
        [JsonPropertyName("جنسیت")]
        public string gender { get; set; }


        [Display(Name = "تحصیلات")]
        [JsonPropertyName("تحصیلات")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [JsonIgnore]
        public EducationLevel EducationLevel { get; set; }

        [Display(Name = "تحصیل")]
        [JsonPropertyName("تحصیل")]
        public string educationLevel { get; set; }

        /// <summary>
        /// Kept out of JSON, just like the other enum members; its text goes out through personJob
        /// under the key "شغل".
        /// </summary>
        [Display(Name = "شغل")]
        [JsonPropertyName("عنوان شغل")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [JsonIgnore]
        public PersonJob PersonJob { get; set; }

        [Display(Name = "شغل")]
        [JsonPropertyName("شغل")]
        public string personJob { get; set; }

        [Display(Name = "وضعیت")]
        [JsonPropertyName("وضعیت")]
        public bool IsActive { get; set; }

        [Display(Name = "ایثارگری")]
        [JsonPropertyName("ایثارگری")]
        public bool IsIsargar { get; set; }

        /// <summary>
        /// The id is ignored in JSON, and AmputationLevelName carries the readable level instead.
        /// </summary>
        [Display(Name = " نقص عضو")]
        [JsonPropertyName(" نقص عضو")]
        [JsonIgnore]
        public int? AmputationLevelId { get; set; }

        [Display(Name = "سطح نقص عضو")]
        [JsonPropertyName("سطح نقص عضو")]
        public string AmputationLevelName { get; set; }

        [Display(Name = "صعب العلاج")]
        [JsonPropertyName("صعب العلاج")]
        public bool IsDifficultDisease { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        /// <summary>
        /// Virtual, so a derived view model can override it. It is omitted from JSON when it is
        /// null.
        /// </summary>
        [Display(Name = "توضیحات")]
        [JsonPropertyName("توضیحات")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public virtual string Description { get; set; }

        [JsonIgnore]
        public Int32? LocationID { get; set; }

        [Display(Name = "شماره شناسنامه")]
        [JsonIgnore]
        public string SHNo { get; set; }

        [Display(Name = "سری شناسنامه")]
        [JsonIgnore]
        public string SHSeries { get; set; }

        [Display(Name = "محل صدور")]
        [MaxLength(50)]
        [JsonPropertyName("محل صدور")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string SHIssue { get; set; }

        [Display(Name = "ویزیت خانواده")]
        [JsonPropertyName("ویزیت خانواده")]
        public VisitFamilyType? JanbazFamilyVisitType { get; set; }

        [Display(Name = "پرونده بنیاد")]
        [JsonIgnore]
        public string BonyadRecordNo { get; set; }


        /// <summary>
        /// CityId and CityName share the key "شهر". Only CityName is serialized; dropping
        /// JsonIgnore here would cause a duplicate-key failure at serialization time.
        /// </summary>
        [Display(Name = "شهر")]
        [JsonPropertyName("شهر")]
        [JsonIgnore]
        public int? CityId { get; set; }

        [Display(Name = "شهر")]
        [JsonPropertyName("شهر")]
        public string CityName { get; set; }


        [Display(Name = "استان")]
        [JsonIgnore]
        public int? ProvinceId { get; set; }

        /// <summary>
        /// Although it has a JsonPropertyName, the unconditional JsonIgnore wins, so the province
        /// name never appears in serialized output.
        /// </summary>
        [Display(Name = "استان")]
        [JsonPropertyName("استان")]
        [JsonIgnore]
        public string ProvinceName { get; set; }


        [Display(Name = "محل")]
        [JsonIgnore]
        public int? CityDistrictId { get; set; }

        /// <summary>
        /// Excluded from JSON, like its id above. The district is available only to form and
        /// display code.
        /// </summary>
        [Display(Name = "محل")]
        [JsonPropertyName("محل")]
        [JsonIgnore]
        public string CityDistrict { get; set; }

        /// <summary>
        /// Dead and IsDead below are independent flags. Code that sets one must set the other
        /// itself if both are read.
        /// </summary>
        [Display(Name = "فوت")]
        [JsonPropertyName("فوت")]
        public bool Dead { get; set; }

        [Display(Name = "نسبت")]
        [JsonPropertyName("نسبت")]
        public int FamilyRelationId { get; set; }

        /// <summary>
        /// The object graph of histories is kept out of JSON. The plain id arrays and tree view
        /// models below are excluded as well.
        /// </summary>
        [JsonIgnore]
        public ICollection<PatientDiseaseHistory> PatientDiseaseHistories { get; set; }

        /// <summary>
        /// Holds the disease ids picked in the form, separate from PatientDiseaseHistories. Nothing
        /// here keeps the two in step.
        /// </summary>
        [JsonIgnore]
        public int[] DiseaseIds { get; set; }

        [JsonIgnore]
        public TreeviewWithIdsViewmodel DiseaseTreeviewWithIdsViewmodel { get; set; }

        [JsonIgnore]
        public ICollection<SurgeryHistory> SurgeryHistories { get; set; }

        [JsonIgnore]
        public int[] SurgeryIds { get; set; }

        [JsonIgnore]
        public TreeviewWithIdsViewmodel SurgeryTreeviewWithIdsViewmodel { get; set; }

        /// <summary>
        /// This member has no JSON attributes, so it is serialized under its C# name (subject to
        /// the serializer's naming policy). That is also true of PersianDeathTime, DeathTime,
        /// PersonCode, ImageBase64 and IsCoveredIhio.
        /// </summary>
        [Display(Name = "فوت")]
        public bool IsDead { get; set; }

        [Display(Name = "تاریخ فوت")]
        public string PersianDeathTime { get; set; }
        /// <summary>
        /// A nullable DateTime: null means no death time is recorded, next to the Persian-calendar
        /// text in PersianDeathTime.
        /// </summary>
        public DateTime? DeathTime { get; set; }

        [Display(Name = "کد پرسنلی")]
        public string PersonCode { get; set; }

        [Display(Name = "تاریخ مراجعه")]
        [JsonPropertyName("تاریخ مراجعه")]
        public string PersianDateIn { get; set; }

        [Display(Name = "تاریخ ویزیت")]
        [JsonPropertyName("تاریخ ویزیت")]
        public string PersianVisitDate { get; set; }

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
        [Display(Name = "نام همراه بیمار")]
        [JsonPropertyName("PatientAccompanyName")]
        public string PatientAccompanyName { get; set; }

        [MaxLength(50)]
        [Display(Name = "تلفن همراه بیمار")]
        [JsonPropertyName("PatientAccompanyPhonNumber")]
        public string PatientAccompanyPhoneNumber { get; set; }
        /// <summary>
        /// The text form of an image sits beside the uploaded IFormFile below. The same pairing is
        /// repeated for the passport and death images.
        /// </summary>
        public string ImageBase64 { get; set; }
        [Display(Name = "تصویر مراجعه کننده")]
        [JsonPropertyName("تصویر")]
        public IFormFile Image { get; set; }
        public bool IsCoveredIhio { get; set; }


        [Display(Name = "ملیت")]
        [JsonPropertyName("Nationality")]
        public Nationality? Nationality { get; set; }

        [Display(Name = "شماره گذرنامه")]
        [JsonPropertyName("PassportNo")]
        public string? PassportNo { get; set; }

        [Display(Name = "محل فوت")]
        [JsonPropertyName("DeathPlace")]
        public DeathPlace? DeathPlace { get; set; }

        [Display(Name = "شهر محل فوت")]
        [JsonPropertyName("DeathCity")]
        public string? DeathCity { get; set; }

        /// <summary>
        /// Nullable upload fields, so a form posted without these files still binds.
        /// </summary>
        [Display(Name = "تصویر گذرنامه")]
        [JsonPropertyName("تصویر گذرنامه")]
        public IFormFile? PassportImage { get; set; }
        public string? PassportImageBase64 { get; set; }

        [Display(Name = "تصویر فوتی")]
        [JsonPropertyName("تصویر فوتی")]
        public IFormFile? DeathImage { get; set; }
        public string? DeathImageBase64 { get; set; }




    }

    /// <summary>
    /// Carries every patient field plus an inpatient record-number string.
    /// </summary>
    public class InPatientViewModel : PatientViewModel
    {
        [Display(Name = "شماره پرونده")]
        public string? PatientRecord { get; set; }

    }

    public class OutPatientViewModel : PatientViewModel
    {
        [Display(Name = "پرونده سرپایی")]
        public string? OutPatientRecord { get; set; }


    }
    /// <summary>
    /// Emergency variant. It adds an emergency record number and declares TelNo1 again.
    /// </summary>
    public class EmgPatientViewModel : PatientViewModel
    {
        [Display(Name = "پرونده اورژانس")]
        public string? EmgPatientRecord { get; set; }


        /// <summary>
        /// This declaration hides the base TelNo1, so it is a second, separately stored value. Code
        /// that holds the object as PatientViewModel reads and writes the base one, which has the
        /// key "تلفن ضروری 1"; code that holds it as EmgPatientViewModel uses this one, which has
        /// no JsonPropertyName.
        /// </summary>
        [Display(Name = "تلفن ضروری 1")]
        [MaxLength(11)]
        public string? TelNo1 { get; set; }

    }

    /// <summary>
    /// Used to gather patients by national code. The code is Required and checked by NationalCode,
    /// while the name fields are optional.
    /// </summary>
    public class CollectPatientsviewmodel
    {
        [Display(Name = "کد ملی")]
        [Required(ErrorMessage = "کد ملی را وارد نمایید")]
        [NationalCode]
        public string? NationalCode { get; set; }

        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        public string? FirstName { get; set; }

        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        public string? LastName { get; set; }

        /// <summary>
        /// Marked as the key and serialized as "Id", matching the identifier key used by
        /// PatientViewModel.
        /// </summary>
        [Key]
        [JsonPropertyName("Id")]
        public int BulkPatientId { get; set; }

    }

    /// <summary>
    /// A plain link between a patient and a disease, with no validation or JSON naming, so all four
    /// members serialize under their C# names.
    /// </summary>
    public class PatientDiseaseHistoryViewmodel
    {
        public int Id { get; set; }
        public int PatientId { get; set; }
        public string? FullName { get; set; }
        public int DiseaseId { get; set; }


    }
    /// <summary>
    /// A reduced patient row for listings. It repeats the validation rules of the matching
    /// PatientViewModel members, so a change to a length or a required rule there has to be made
    /// here as well.
    /// </summary>
    public class PatientIndexAllViewmodel
    {
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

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

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("نام بیمار")]
        public string FullName { get; set; }

        [Display(Name = "نام پدر")]
        [MaxLength(50)]
        [JsonPropertyName("نام پدر")]
        [Required(ErrorMessage = "وارد کردن {0} الزامی است")]
        public string FatherName { get; set; }

        [Display(Name = "تاریخ تولد")]
        [PersianDate]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [JsonPropertyName("تاریخ تولد")]
        public string PersianBirthDate { get; set; }

        [Display(Name = "کد ملی")]
        [NationalCode]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        [Display(Name = "تلفن همراه")]
        [JsonPropertyName("تلفن همراه")]
        [PhoneNumberValidation]
        [Required(ErrorMessage = "وارد کردن {0} الزامی است")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        [MaxLength(11)]
        public string PhoneNumber { get; set; }

        [Display(Name = "سن")]
        [JsonPropertyName("سن")]
        public string Age { get; set; }

    }

    /// <summary>
    /// Describes a payment device. Each enum (device type, PSP type) travels alongside a separate
    /// display-name string, and both members of each pair are serialized.
    /// </summary>
    public class PaymentDeviceViewmodel : CommonViewModels.CommonViewmodel
    {
        /// <summary>
        /// The parameterless constructor lets binders and deserializers create an instance and then
        /// fill the properties.
        /// </summary>
        public PaymentDeviceViewmodel() { }
        /// <summary>
        /// Presets only LocationId, for example new PaymentDeviceViewmodel(7) starting with
        /// LocationId 7 and every other member at its default.
        /// </summary>
        public PaymentDeviceViewmodel(int locationId)
        {
            this.LocationId = locationId;
        }

        [JsonPropertyName("Id")]
        public int Id { get; set; }

        [JsonPropertyName("TerminalId")]
        public string TerminalId { get; set; }

        [JsonPropertyName("Title")]
        public string Title { get; set; }

        [JsonPropertyName("IPAddress")]
        public string IPAddress { get; set; }


        [JsonPropertyName("SubNetMask")]
        public string SubNetMask { get; set; }

        [JsonPropertyName("CashPaymentDeviceType")]
        public CashPaymentDeviceType CashPaymentDeviceType { get; set; }

        [JsonPropertyName("DeviceTypeName")]
        public string DeviceTypeName { get; set; }

        [JsonPropertyName("PSPType")]
        public PSPType PSPType { get; set; }

        [JsonPropertyName("PSPName")]
        public string PSPName { get; set; }

        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }

        [Display(Name = "مکان")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }

        [JsonPropertyName("Row")]
        public int Row { get; set; }

    }

    /// <summary>
    /// A row for prescription listings. The status appears twice: as text for display and as an int
    /// code for logic, and both carry Required.
    /// </summary>
    public class PrescriptionIndexViewmodel
    {

        #region props

        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("شناسه")]
        public long AdmissionId { get; set; }

        [Display(Name = "کد ملی")]
        [NationalCode]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        [Display(Name = "تاریخ درخواست")]
        [Required]
        [JsonPropertyName("PersianInsertDate")]
        public string PersianInsertDate { get; set; }

        [Display(Name = "وضعیت")]
        [Required]
        [JsonPropertyName("PrescriptionStatusTypeName")]
        public string PrescriptionStatusTypeName { get; set; }

        /// <summary>
        /// The status code is serialized under its own key, separate from
        /// PrescriptionStatusTypeName, so clients can filter on the number while showing the text.
        /// </summary>
        [Display(Name = "وضعیت")]
        [Required]
        [JsonPropertyName("PrescriptionStatusType")]
        public int PrescriptionStatusType { get; set; }

        #endregion

    }

    /// <summary>
    /// Input for creating a prescription, tied to an admission, a service group category and a
    /// patient.
    /// </summary>
    public class PrescriptionCreateViewmodel 
    {
        #region props
        /// <summary>
        /// Id and ReturnId have no attributes, so they are serialized under their C# names, and
        /// neither is validated.
        /// </summary>
        public long Id { get; set; }

        public long ReturnId { get; set; }

        [Display(Name = "شناسه پذیرش")]
        [JsonPropertyName("شناسه")]
        public long AdmissionId { get; set; }

        [Display(Name = "کد ملی")]
        [NationalCode]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        [Display(Name = "گروه خدمت")]
        [JsonPropertyName("GroupCategoryId")]
        public int GroupCategoryId { get; set; }

        public int PatientId { get; set; }
        #endregion

    }
}

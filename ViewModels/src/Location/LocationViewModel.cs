/*
 * Defines the shapes in which locations, their activity types, images and trees pass between
 * server and UI. Most classes mix Display and validation attributes for forms with
 * System.Text.Json attributes that rename keys, often to Persian labels, or drop fields from the
 * output. LocationViewModel pairs enums hidden from JSON with string properties that carry their
 * readable names. The tree classes nest children of their own type in a subs list, and those with
 * a constructor create that list up front so nodes can be appended without a null check.
 */
using Entities.LocationsEntities;
using Entities.Person;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.Location
{
    /// <summary>
    /// Full editable record of one location, used both as a form model and as a JSON row. Keys come
    /// from JsonPropertyName where given; properties without it are written under their C# names as
    /// the serializer's naming policy turns them out, and those with plain JsonIgnore never appear.
    /// </summary>
    public class LocationViewModel
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        [Display(Name = "قسمت")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [JsonPropertyName("قسمت")]
        public string LocationName { get; set; }

        /// <summary>
        /// WhenWritingNull drops the key only when the address is null; an empty string is still
        /// written.
        /// </summary>
        [Display(Name = "لوگو")]
        [JsonPropertyName("لوگو")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string IconAddress { get; set; }

        [JsonIgnore]
        public string Image { get; set; }

        /// <summary>
        /// Being nullable, a missing bed count is omitted by WhenWritingNull rather than written as
        /// 0.
        /// </summary>
        [Display(Name = "تخت مصوب")]
        [JsonPropertyName("تخت مصوب")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? ApprovedBeds { get; set; }

        [Display(Name = "تخت فعال")]
        [JsonPropertyName("تخت فعال")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? ActiveBeds { get; set; }

        /// <summary>
        /// Null is written as a JSON null under PID, since this property has no ignore condition.
        /// </summary>
        [JsonPropertyName("PID")]
        public int? ParentLocationId { get; set; }

        [Display(Name = "مدیریت")]
        [JsonPropertyName("مدیریت")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string ParentLocationName { get; set; }

        /// <summary>
        /// Entity list kept out of JSON, so serializing this view model does not walk into the
        /// entity graph.
        /// </summary>
        [JsonIgnore]
        public virtual List<Locations> locations { get; set; }


        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        /// <summary>
        /// The enum itself is hidden from JSON; baseLocationType further down carries the string
        /// written in its place. The two names differ only by case and a trailing s.
        /// </summary>
        [Display(Name = "نوع مرکز")]
        [JsonIgnore]
        public BaseLocationType baseLocationTypes { get; set; }

        /// <summary>
        /// These admission flags stay out of JSON rows, unlike the nullable copies in
        /// LocationViewModelSmall, which are written under short keys.
        /// </summary>
        [Display(Name = "پذیرش بستری")]
        [JsonIgnore]
        public bool InPatientAdmit { get; set; }

        [Display(Name = "پذیرش سرپایی")]
        [JsonIgnore]
        public bool OutPatientAdmit { get; set; }

        [Display(Name = "پذیرش اورژانس")]
        [JsonIgnore]
        public bool UnderCarePatientAdmit { get; set; }
        [Display(Name = "نوع فعالیت")]
        [JsonIgnore]
        public string LocationActivityType { get; set; }
        [JsonIgnore]
        public int LocationActivityTypeId { get; set; }

        [Display(Name = "رسا کد نوع مرکز درمانی")]
        public string RasaLocationCode { get; set; }

        [JsonPropertyName("نوع")]
        public string baseLocationType { get; set; }
        public string RelatedLink { get; set; }

        /// <summary>
        /// Nullable enum hidden from JSON; LocationReceptionTypeName supplies the readable value
        /// under its own key, and null means no reception type is set.
        /// </summary>
        [Display(Name = "نوع پذیرش")]
        [JsonIgnore]
        public LocationReceptionType? LocationReceptionType { get; set; }
        [JsonPropertyName("نوع پذیرش")]
        public string LocationReceptionTypeName { get; set; }

        [Display(Name = "نام نمایشی")]
        [JsonPropertyName("نام نمایشی")]
        public string LocationDisplayName { get; set; }

        [Display(Name = "نام مدیر")]
        [JsonPropertyName("نام مسئول")]
        public string ManagerName { get; set; }
        [Display(Name = "عنوان مدیریت")]
        [JsonPropertyName("عنوان مسئول")]
        public string ManagerTitle { get; set; }

        /// <summary>
        /// Uses a JSON key distinct from TechnicalManagerTitle below, since System.Text.Json rejects
        /// two properties with one name.
        /// </summary>
        [Display(Name = "عنوان مسئول فنی")]
        [JsonPropertyName("نام مسئول فنی")]
        public string TechnicalManagerFirstName { get; set; }

        [Display(Name = "نام مسئول منابع انسانی")]
        [JsonPropertyName("نام خانوادگی مسئول فنی")]
        public string HrMangerName { get; set; }

        [Display(Name = "کد ملی مسئول فنی")]
        [JsonPropertyName("کد ملی مسئول فنی")]
        public string TechnicalManagerNationalCode { get; set; }
        [Display(Name = "نظام پزشکی مسئول فنی")]
        [JsonPropertyName("نظام پزشکی مسئول فنی")]
        public string TechnicalManagerRegisteration { get; set; }
        [Display(Name = "عنوان مسئول فنی")]
        [JsonPropertyName("عنوان مسئول فنی")]
        public string TechnicalManagerTitle { get; set; }

        [Display(Name = "کد مرکز xml مسلح")]
        [JsonPropertyName("کد مرکز xml مسلح")]
        public string ArmyLocationCode { get; set; }

        [Display(Name = "نام فایل xml مسلح")]
        [JsonPropertyName("نام فایلxml مسلح")]
        public string ArmyFileName { get; set; }
        [Display(Name = "پوشه گزارش")]
        [JsonPropertyName("پوشه گزارش")]
        public string ReportsFolder { get; set; }

        [Display(Name = "ایجاد پرونده مستقل ")]
        [JsonPropertyName("پرونده مستقل")]
        public bool IsSepratedDocuments { get; set; }

        /// <summary>
        /// Kept as a string, so leading zeros or non-digit characters pass through unchanged;
        /// nothing here parses it.
        /// </summary>
        [Display(Name = "شروع شماره پرونده")]
        [JsonPropertyName("شروع ش.پرونده")]
        public string NextRecordNo { get; set; }

        [Display(Name = "عدم نمایش پزشک")]
        [JsonIgnore]
        public bool DisableDoctor { get; set; }

        [Display(Name = "عدم نمایش ش.پرونده")]
        [JsonIgnore]
        public bool NotShowRecordNoOnAdmission { get; set; }

        [Display(Name = "فعال کردن کارشناس دوم")]
        [JsonIgnore]
        public bool EnableSecondProvider { get; set; }

        [Display(Name = "نمایش و ذخیره اطلاعات تکمیلی مراجعه حین پذیرش")]
        [JsonIgnore]
        public bool EnableSaveRelatedAdmissionInfo { get; set; }

        [Display(Name = "غیر فعال کردن پزشک")]
        public bool IsDisableDoctor { get; set; }

        /// <summary>
        /// The server, database and SP name strings here have no JSON attributes and are written
        /// with every serialized row.
        /// </summary>
        [Display(Name = "سرور منابع انسانی")]
        public string FishSalaryServerAddress { get; set; }

        [Display(Name = "نام پایگاه داده")]
        public string FishSalaryDbName { get; set; }
      

        [Display(Name = "SP فیش حقوقی")]
        public string FishSalarySpName { get; set; }

        [Display(Name = "SP لیست کارکنان")]
        public string FishSalaryPersonSpName { get; set; }

        [Display(Name = "SP حکم و قرارداد")]
        public string Hokm { get; set; }
        [Display(Name = "نمایش آدرس هنگام ثبت خدمت بیماران")]
        public bool ShowAddress { get; set; }

        /// <summary>
        /// No JSON attributes, so System.Text.Json writes this enum as its number unless a string
        /// enum converter is configured.
        /// </summary>
        [Display(Name = "نام و تعداد خدمات دریافتی 'سال جاری' مراجعین سرپایی ")]
        public ShowServiceListOnAdmit ShowServiceListOnAdmit { get; set; }

        /// <summary>
        /// Null leaves the print limit unset; no attribute sets a bound, so 0 or negative values
        /// are accepted.
        /// </summary>
        [Display(Name = "تعداد دفعات چاپ قبض صندوق")]
        public int? MaxPrintCashierFish { get; set; }

        /// <summary>
        /// Ids and subs have no JSON attributes; subs has no initializer, so it stays null until
        /// assigned and is then written as a nested array of full view models.
        /// </summary>
        public int[] Ids { get; set; }
        public List<LocationViewModel> subs { get; set; }

        [Display(Name = " نمایش خدمات هنگام ثبت خدمت از n روز قبل مراجعه بستری")]
        public int? DayToShowServiceList { get; set; }

        [Display(Name = "نمایش خدمات خودکار درهنگام پذیرش")]
        public bool EnableAutomaticServiceOnReception { get; set; }

        [Display(Name = "کد نوع مرکز در جافام بانک ملی")]
        public BmiLocationCode BmiLocationCode { get; set; }

        /// <summary>
        /// WhenWritingNull has no effect on a non-nullable bool, which is never null, so this key
        /// is always written; DefaultGenderType below is nullable and is omitted when null.
        /// </summary>
        [Display(Name = "فعال شدن ویزیت پزشک درمانگاه")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public bool EnableDoctorVisit { get; set; }

        [Display(Name = "جنسیت پیش فرض هنگام پذیرش")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public GenderType? DefaultGenderType { get; set; }
    }

    /// <summary>
    /// Lighter location row for lists and trees, carrying the admission flags as nullable values
    /// and the location type in both enum and name form.
    /// </summary>
    public class LocationViewModelSmall
    {
        /// <summary>
        /// Creates an empty child list so tree-building code can append at once; subs is hidden
        /// from JSON, so the nesting does not appear in serialized output.
        /// </summary>
        public LocationViewModelSmall()
        {
            subs = new List<LocationViewModelSmall>();
        }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        /// <summary>
        /// An explicit key equal to the property name keeps it fixed as IsActive even under a
        /// camel-case naming policy.
        /// </summary>
        [Display(Name = "وضعیت")]
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }

        [JsonPropertyName("Id")]
        public int LocationID { get; set; }

        [Display(Name = "قسمت")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }

        [Display(Name = "تخت مصوب")]
        [JsonPropertyName("تخت مصوب")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? ApprovedBeds { get; set; }

        [Display(Name = "تخت فعال")]
        [JsonPropertyName("تخت فعال")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? ActiveBeds { get; set; }

        [JsonPropertyName("نوع")]
        public string BaseLocationTypeName { get; set; }
        /// <summary>
        /// Not ignored, so the enum is written as a number next to BaseLocationTypeName.
        /// </summary>
        public BaseLocationType BaseLocationType { get; set; }

        [Display(Name = "نوع پذیرش")]
        public LocationReceptionType? LocationReceptionType { get; set; }

        [Display(Name = "نوع پذیرش")]
        [JsonPropertyName("LocationReceptionTypeName")]
        public string LocationReceptionTypeName { get; set; }

        /// <summary>
        /// Three forms of the reception type sit side by side, the nullable enum, its name and an
        /// int id, each under its own key; nothing here keeps them in agreement.
        /// </summary>
        [Display(Name = "نوع پذیرش")]
        [JsonPropertyName("LocationReceptionTypeId")]
        public int LocationReceptionTypeId { get; set; }

        /// <summary>
        /// Lower-case pid here, against PID in LocationViewModel, so a reader of either shape must
        /// use that shape's key.
        /// </summary>
        [JsonPropertyName("pid")]
        public int? ParentLocationID { get; set; }

        [Display(Name = "مدیریت")]
        [JsonPropertyName("مدیریت")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string ParentLocationName { get; set; }

        [JsonIgnore]
        public List<LocationViewModelSmall> subs { get; set; }

        public BedStatusType BedStatusType { get; set; }

        /// <summary>
        /// bool? keeps three states; null is written as a JSON null under these short keys, since
        /// no ignore condition is set.
        /// </summary>
        [Display(Name = "پ-تکمیلی")]
        [JsonPropertyName("SaveRelated")]
        public bool? EnableSaveRelatedAdmissionInfo { get; set; }

        [Display(Name = "پ-بستری")]
        [JsonPropertyName("InP")]
        public bool? InPatientAdmit { get; set; }

        [Display(Name = "پ-سرپایی")]
        [JsonPropertyName("OutP")]
        public bool? OutPatientAdmit { get; set; }

        [Display(Name = "پ-اورژانس")]
        [JsonPropertyName("UnCare")]
        public bool? UnderCarePatientAdmit { get; set; }
    }

    /// <summary>
    /// Minimal location record with name, parent and image; explicit keys pin the JSON names
    /// regardless of naming policy.
    /// </summary>
    public class LocationNameViewmodel
    {
        [Display(Name = "وضعیت")]
        [JsonPropertyName("IsActive")]
        public bool IsActive { get; set; }

        [JsonPropertyName("Id")]
        public int LocationId { get; set; }

        [Display(Name = "قسمت")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [JsonPropertyName("LocationName")]
        public string LocationName { get; set; }
        [JsonPropertyName("ParentLocationId")]
        public int? ParentLocationId { get; set; }

        [Display(Name = "مدیریت")]
        [JsonPropertyName("ParentLocationName")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string ParentLocationName { get; set; }
        /// <summary>
        /// The attribute still applies to Image despite the blank line before the property.
        /// </summary>
        [JsonPropertyName("Image")]

        public string Image { get; set; }

        [Display(Name = "نوع مرکز")]
        [JsonIgnore]
        public BaseLocationType baseLocationTypes { get; set; }

    }

    /// <summary>
    /// Endpoint and login settings for four outside services, six fields each under a Rasa, Sada,
    /// Tamin or Salamat prefix. With no JSON or validation attributes, every value is written under
    /// its property name, and each IsActive is nullable, with null distinct from false.
    /// </summary>
    public class LocationForeignServiceViewmodel
    {
        public int Id { get; set; }
        public string LocationName { get; set; }
        public string RasaUserName { get; set; }
        public string RasaPassword { get; set; }
        public string RasaEconomicCode { get; set; }
        public string RasaWebServiceAddress { get; set; }
        public bool? RasaIsActive { get; set; }
        public string RasaRelatedInsurerId { get; set; }
        public string SadaUserName { get; set; }
        public string SadaPassword { get; set; }
        public string SadaEconomicCode { get; set; }
        public string SadaWebServiceAddress { get; set; }
        public bool? SadaIsActive { get; set; }
        public string SadaRelatedInsurerId { get; set; }
        public string TaminUserName { get; set; }
        public string TaminPassword { get; set; }
        public string TaminEconomicCode { get; set; }
        public string TaminWebServiceAddress { get; set; }
        public bool? TaminIsActive { get; set; }
        public string TaminRelatedInsurerId { get; set; }
        public string SalamatUserName { get; set; }
        public string SalamatPassword { get; set; }
        public string SalamatEconomicCode { get; set; }
        public string SalamatWebServiceAddress { get; set; }
        public bool? SalamatIsActive { get; set; }
        public string SalamatRelatedInsurerId { get; set; }
    }

    /// <summary>
    /// Activity type edited through a form that uploads its logo file as Image; Id is nullable, so
    /// a form without an id still binds.
    /// </summary>
    public class LocationActivityTypeViewModel
    {
        [JsonPropertyName("Id")]
        public int? Id { get; set; }

        [Display(Name = "قسمت")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        [JsonPropertyName("قسمت")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string ActivityName { get; set; }

        [Display(Name = "لوگو")]
        [JsonPropertyName("لوگو")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string IconAddress { get; set; }

        [JsonIgnore]
        public Microsoft.AspNetCore.Http.IFormFile Image { get; set; }

        /// <summary>
        /// Plain JsonIgnore overrides the PID name, so the parent id is never read or written as
        /// JSON.
        /// </summary>
        [JsonPropertyName("PID")]
        [JsonIgnore]
        public int? ParentActivityID { get; set; }

        [Display(Name = "مدیریت")]
        [JsonPropertyName("مدیریت")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string ParentLocationName { get; set; }

        /// <summary>
        /// Unlike in LocationViewModel, this entity list has no JsonIgnore, so it is serialized
        /// whenever this view model is.
        /// </summary>
        public virtual List<Locations> locations { get; set; }


        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
    }
    /// <summary>
    /// Upload payload for a location image; Required rejects a post with no file, and ImageByte is
    /// a separate slot for raw bytes.
    /// </summary>
    public class ImageLocationViewModel
    {
        public int LocationID { get; set; }

        [Required(ErrorMessage = "وارد نمودن تصویر الزامی است.")]
        public Microsoft.AspNetCore.Http.IFormFile Image { get; set; }
        public byte[] ImageByte { get; set; }

    }
    /// <summary>
    /// Location tree node with a nullable parent id, optional primary and secondary types and an
    /// IsBranch flag; lower-case id and title are serialized as spelled unless a naming policy
    /// changes them.
    /// </summary>
    public class LocationsTreeView
    {
        public LocationsTreeView()
        {
            subs = new List<LocationsTreeView>();
        }
        public int id { get; set; }
        public int? ParentLocationID { get; set; }
        public string title { get; set; }
        public List<LocationsTreeView> subs { get; set; }
        public BaseLocationType? baseLocationType { get; set; }
        public SecondaryLocationType? SecondaryLocationType { get; set; }
        public bool IsBranch { get; set; }
    }

    public class TreeViewLocationComboTree
    {
        public TreeViewLocationComboTree()
        {
            subs = new List<TreeViewLocationComboTree>();
        }
        public int id { get; set; }
        public string title { get; set; }
        public List<TreeViewLocationComboTree> subs { get; set; }    
    }


    public class LocationTypeViewModel
    {
        public int LocationID { get; set; }
        public string LocationName { get; set; }
    }

    /// <summary>
    /// The parent id is a non-nullable int, so an unset parent reads as 0 rather than null.
    /// </summary>
    public class LocationsActivityTypeTreeView
    {
        public LocationsActivityTypeTreeView()
        {
            subs = new List<LocationsActivityTypeTreeView>();
        }
        public int id { get; set; }
        public int ParentLocationID { get; set; }
        public string title { get; set; }
        public List<LocationsActivityTypeTreeView> subs { get; set; }
    }
}

/*
 * Defines view models that carry admission report filters and rows for the admission-reason,
 * automatic-service and routine-service screens between views, model binding and JSON. Their only
 * logic is constructors that preset a location or parent id. Most properties fix their JSON key
 * with JsonPropertyName, so serialized names stay the same whatever naming policy the serializer
 * is given. Display names feed labels and the '{0}' slot of the Required error messages. Report
 * filters come in pairs: an array of chosen ids next to a TreeViewmodel holding that picker's
 * options. Date bounds are plain strings that nothing here parses or compares.
 */
using Entities.HIS;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.ReportRequiermentsViewModels;


namespace ViewModels.HIS
{
    /// <summary>
    /// Only PersianVisitDateFrom, PersianVisitDateTo and LocationIds carry Required, so validation
    /// fails without those three, while every other filter may stay null, false or zero.
    /// </summary>
    public class AdmissionParamsViewModel
    {
        [JsonPropertyName("AdmissionID")]
        public long AdmissionID { get; set; }

        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }

        [Display(Name = "کد ملی")]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        [Display(Name = "نام بیمار")]
        [JsonPropertyName("FullName")]
        public string FullName { get; set; }

        [Display(Name = "نام ")]
        [JsonPropertyName("FirstName")]
        public string FirstName { get; set; }

        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("LastName")]
        public string LastName { get; set; }

        /// <summary>
        /// Carries no JsonPropertyName, so this wrapper's own key follows the serializer's naming
        /// policy. Its inner bounds keep their fixed keys.
        /// </summary>
        public DateInFromTo DateIn { get; set; }

        /// <summary>
        /// The nested VisitDateFromTo and the flat PersianVisitDateFrom/To below use the same JSON
        /// keys but at different depths, so both can appear in one payload without clashing; only
        /// the flat pair is required.
        /// </summary>
        public VisitDateFromTo VisitDateFromTo { get; set; }
        [Display(Name = "پذیرش از")]
        [Required(ErrorMessage = "وارد کردن '{0}' الزامی است")]
        [JsonPropertyName("PersianVisitDateFrom")]
        public string PersianVisitDateFrom { get; set; }

        [Display(Name = "پذیرش تا")]
        [Required(ErrorMessage = "وارد کردن '{0}' الزامی است")]
        [JsonPropertyName("PersianVisitDateTo")]
        public string PersianVisitDateTo { get; set; }

        /// <summary>
        /// The discharge bounds also exist twice, nested here and as the flat PersianDateOutFrom/To
        /// below, and neither copy is required.
        /// </summary>
        public DateOutFromTo DateOutFromTo { get; set; }

        /// <summary>
        /// آیا بر اساس تاریخ پذیرش جستجو انجام شود؟
        /// </summary>
        public bool SearchByAdmitDate { get; set; } = false;

        /// <summary>
        /// آیا بر اساس تاریخ ترخیص جستجو انجام شود؟
        /// </summary>
        public bool SearchByDischargeDate { get; set; } = false;
        [Display(Name = "ترخیص از")]
        [JsonPropertyName("PersianDateOutFrom")]
        public string PersianDateOutFrom { get; set; }

        [Display(Name = "ترخیص تا")]
        [JsonPropertyName("PersianDateOutTo")]
        public string PersianDateOutTo { get; set; }

        [Display(Name = "مراجعه بعدی از")]
        [JsonPropertyName("PersianNextVisitDateFrom")]
        public string PersianNextVisitDateFrom { get; set; }

        [Display(Name = "مراجعه بعدی تا")]
        [JsonPropertyName("PersianNextVisitDateTo")]
        public string PersianNextVisitDateTo { get; set; }
        /// <summary>
        /// For an array, Required only rejects null, so an empty LocationIds still passes this
        /// attribute.
        /// </summary>
        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationIds")]
        [Required(ErrorMessage = "انتخاب کردن '{0}' الزامی است")]
        public int[] LocationIds { get; set; }

        /// <summary>
        /// Holds the options offered for locations, while LocationIds holds the chosen values; the
        /// other id/list pairs below follow the same split.
        /// </summary>
        [JsonPropertyName("LocationsList")]
        public TreeViewmodel<int> LocationsList { get; set; }

        [Display(Name = "پزشک ")]
        [JsonPropertyName("DoctorIds")]
        public int[] DoctorIds { get; set; }

        [JsonPropertyName("DoctorsList")]
        public TreeViewmodel<int> DoctorsList { get; set; }

        [Display(Name = "تخصص پزشک ")]
        [JsonPropertyName("DoctorFieldIds")]
        public int[] DoctorFieldIds { get; set; }

        [JsonPropertyName("DoctorsFields")]
        public TreeViewmodel<int> DoctorsFields { get; set; }


        /// <summary>
        /// Provider ids are strings, unlike the int id filters, which is why their option tree is a
        /// TreeViewmodel&lt;string&gt;. One ProvidersList exists for both ProviderIds and
        /// ProviderIds2.
        /// </summary>
        [Display(Name = "کارشناس ")]
        [JsonPropertyName("ProviderIds")]
        public string[] ProviderIds { get; set; }

        [Display(Name = "کارشناس دوم ")]
        [JsonPropertyName("ProviderIds2")]
        public string[] ProviderIds2 { get; set; }

        [JsonPropertyName("ProvidersList")]
        public TreeViewmodel<string> ProvidersList { get; set; }


        [Display(Name = "بیمه پایه")]
        [JsonPropertyName("InsurerIds")]
        public int[] InsurerIds { get; set; }

        [JsonPropertyName("InsurerList")]
        public TreeViewmodel<int> InsurerList { get; set; }

        /// <summary>
        /// The JSON key is InsurerID2, not InsurerIds2, so a JSON client must use that spelling for
        /// this array to bind.
        /// </summary>
        [Display(Name = "بیمه مکمل")]
        [JsonPropertyName("InsurerID2")]

        public int[] InsurerIds2 { get; set; }


        [JsonPropertyName("InsurerList2")]
        public TreeViewmodel<int> InsurerList2 { get; set; }

        [Display(Name = "علت مراجعه")]
        [JsonPropertyName("ReasonIds")]
        public int[] ReasonIds { get; set; }

        [JsonPropertyName("ReasonsList")]
        public TreeViewmodel<int> ReasonsList { get; set; }

        [Display(Name = "گروه خدمت")]
        [JsonPropertyName("GroupIds")]
        public int[] GroupIds { get; set; }

        [JsonPropertyName("GroupCategoriesList")]
        public TreeViewmodel<int> GroupCategoriesList { get; set; }

        [Display(Name = "دسته خدمت")]
        [JsonPropertyName("SubCategoryIds")]
        public int[] SubCategoryIds { get; set; }

        [JsonPropertyName("SubCategoriesList")]
        public TreeViewmodel<int> SubCategoriesList { get; set; }



        /// <summary>
        /// IsComplete and IsCleared are non-nullable bools, so an omitted value binds as false and
        /// cannot be told apart from an explicit false.
        /// </summary>
        [Display(Name = "تکمیل")]
        [JsonPropertyName("IsComplete")]
        public bool IsComplete { get; set; }

        [Display(Name = "پرداخت")]
        [JsonPropertyName("IsCleared")]
        public bool IsCleared { get; set; }

        [Display(Name = "منطقه بنیاد")]
        [JsonPropertyName("JanbazOfficeIds")]
        public int[] JanbazOfficeIds { get; set; }

        [JsonPropertyName("JanbazOfficesList")]
        public TreeViewmodel<int> JanbazOfficesList { get; set; }
        /// <summary>
        /// A SelectList, the MVC type for dropdown options, with no JsonPropertyName; the single
        /// chosen report is the int ReportId.
        /// </summary>
        public SelectList ReportIds { get; set; }

        [Display(Name = "نام گزارش")]

        public int ReportId { get; set; }

        /// <summary>
        /// ReportName through StoredProcedureName carry no JSON attributes, so their keys follow
        /// the naming policy. IsUsingStoredProcedure starts false, and StoredProcedureName stays
        /// null until something sets it.
        /// </summary>
        public string ReportName { get; set; }
        public string ReportFileName { get; set; }
        public bool IsUsingStoredProcedure { get; set; } = false;
        public string StoredProcedureName { get; set; }
        /// <summary>
        /// AccountStatusType and DischargeType are non-nullable enums, so when omitted they hold
        /// whichever member has the value 0.
        /// </summary>
        [Display(Name = "وضعیت حساب")]
        public AccountStatusType AccountStatusType { get; set; }
        [Display(Name = "وضعیت ترخیص")]
        public DischargeType DischargeType { get; set; }

        [Display(Name = "وضعیت")]
        public bool IsActive { get; set; }

        /// <summary>
        /// JsonIgnore keeps viewName out of System.Text.Json reading and writing, but form model
        /// binding does not look at this attribute.
        /// </summary>
        [JsonIgnore]
        public string viewName { get; set; }

        /// <summary>
        /// Nullable, so null means no usage type was given, unlike the enum filters above, which
        /// always hold a value.
        /// </summary>
        public Entities.ReportsEntities.ReportUsageType? ReportUsageType { get; set; }

        [Display(Name = "نوع فلاپی")]
        [JsonPropertyName("FloppyTypeId")]
        public int FloppyTypeId { get; set; }

    }



    /// <summary>
    /// The three from/to holders have no validation attributes, so even when nested in a parameter
    /// class they add no Required rules.
    /// </summary>
    public class DateInFromTo
    {
        [Display(Name = "مراجعه از")]
        [JsonPropertyName("PersianDateInFrom")]
        public string PersianDateInFrom { get; set; }

        [Display(Name = "مراجعه تا")]
        [JsonPropertyName("PersianDateInTo")]
        public string PersianDateInTo { get; set; }

    }

    /// <summary>
    /// Its keys are the same as the flat visit-date properties on AdmissionParamsViewModel, but the
    /// Display captions differ from theirs.
    /// </summary>
    public class VisitDateFromTo
    {
        [Display(Name = "نسخه از")]
        [JsonPropertyName("PersianVisitDateFrom")]
        public string PersianVisitDateFrom { get; set; }

        [Display(Name = "نسخه تا")]
        [JsonPropertyName("PersianVisitDateTo")]
        public string PersianVisitDateTo { get; set; }

    }
    public class DateOutFromTo
    {
        [Display(Name = "ترخیص از")]
        [JsonPropertyName("PersianDateOutFrom")]
        public string PersianDateOutFrom { get; set; }

        [Display(Name = "ترخیص تا")]
        [JsonPropertyName("PersianDateOutTo")]
        public string PersianDateOutTo { get; set; }

    }

    /// <summary>
    /// Reuses AdmissionParamsViewModel's JSON keys for every field the two share, so a payload
    /// built for one binds those fields on the other. Here the visit range exists only as the
    /// nested object, and only LocationIds is required.
    /// </summary>
    public class ArmyOutPatientParams
    {
        public VisitDateFromTo VisitDateFromTo { get; set; }

        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationIds")]
        [Required(ErrorMessage = "انتخاب کردن '{0}' الزامی است")]
        public int[] LocationIds { get; set; }

        [JsonPropertyName("LocationsList")]
        public TreeViewmodel<int> LocationsList { get; set; }

        [Display(Name = "بیمه پایه")]
        [JsonPropertyName("InsurerIds")]
        public int[] InsurerIds { get; set; }

        [JsonPropertyName("InsurerList")]
        public TreeViewmodel<int> InsurerList { get; set; }

        [Display(Name = "گروه خدمت")]
        [JsonPropertyName("GroupIds")]
        public int[] GroupIds { get; set; }

        [JsonPropertyName("GroupCategoriesList")]
        public TreeViewmodel<int> GroupCategoriesList { get; set; }

        [Display(Name = "دسته خدمت")]
        [JsonPropertyName("SubCategoryIds")]
        public int[] SubCategoryIds { get; set; }

        [JsonPropertyName("SubCategoriesList")]
        public TreeViewmodel<int> SubCategoriesList { get; set; }

        [Display(Name = "نوع فلاپی")]
        [JsonPropertyName("FloppyTypeId")]
        public int FloppyTypeId { get; set; }

       
    }
    /// <summary>
    /// The parameterless constructor lets model binding and JSON deserialization create the object
    /// before setting properties. The int overload presets LocationID for a new row.
    /// </summary>
    public class AdmissionReasonViewmodel
    {
        public AdmissionReasonViewmodel()
        {
        }

        public AdmissionReasonViewmodel(int locationId)
        {
            LocationID = locationId;
        }

        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        /// <summary>
        /// Serialized under a Persian key rather than "Row". The other row classes below do the
        /// same.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        /// <summary>
        /// The JSON key is the same Persian text as the Display name. For a string, Required
        /// rejects null, empty and whitespace-only values.
        /// </summary>
        [Display(Name = "علت مراجعه")]
        [JsonPropertyName("علت مراجعه")]
        [Required(ErrorMessage = "{0} تکمیل نمایید")]
        public string ReasonName { get; set; }

        /// <summary>
        /// Has no JsonPropertyName, so its key follows the naming policy. It is also spelled
        /// LocationID, while the service classes use LocationId.
        /// </summary>
        public int LocationID { get; set; }


        /// <summary>
        /// Serialized under the Persian caption of the reasons table's state column, which that
        /// table (AdmissionReasons/_Table) reads.
        /// </summary>
        [Display(Name = "وضعیت فعال / غیر فعال")]
        [JsonPropertyName("وضعیت")]
        public bool IsActive { get; set; }

    }
    /// <summary>
    /// A titled, location-bound service set with a schedule in AutomaticServicePeriod and an IsBed
    /// flag. AutomaticServiceDetailViewmodel rows carry an AutomaticServiceId and
    /// AutomaticServiceName.
    /// </summary>
    public class AutomaticServiceViewmodel
    {
        public AutomaticServiceViewmodel()
        {
        }

        public AutomaticServiceViewmodel(int locationId)
        {
            LocationId = locationId;
        }

        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "عنوان")]
        [JsonPropertyName("Title")]
        [Required(ErrorMessage = "{0} تکمیل نمایید")]
        public string Title { get; set; }

        public int LocationId { get; set; }
        /// <summary>
        /// The enum goes out under its own key, while AutomaticServicePeriodName is sent as
        /// PeriodName. Both share one Display caption, and nothing here keeps the text in step with
        /// the enum.
        /// </summary>
        [Display(Name = "زمان بندی")]
        [JsonPropertyName("AutomaticServicePeriod")]
        public AutomaticServicePeriod AutomaticServicePeriod { get; set; }

        [Display(Name = "زمان بندی")]
        [JsonPropertyName("PeriodName")]
        public string AutomaticServicePeriodName { get; set; }
        [Display(Name = "محاسبه خدمات پرستاری")]
        [JsonPropertyName("IsBed")]
        public bool IsBed { get; set; }

        /// <summary>
        /// The JSON key is the full Persian Display caption, so table code must read the state
        /// under that exact text, which differs from the shorter key AdmissionReasonViewmodel uses.
        /// </summary>
        [Display(Name = "وضعیت فعال / غیر فعال")]
        [JsonPropertyName("وضعیت فعال / غیر فعال")]
        public bool IsActive { get; set; }

    }

    /// <summary>
    /// The int constructor sets AutomaticServiceId, the owning service's id, not Id, so Id stays 0
    /// unless it is set separately.
    /// </summary>
    public class AutomaticServiceDetailViewmodel
    {
        public AutomaticServiceDetailViewmodel()
        {
        }

        public AutomaticServiceDetailViewmodel(int id)
        {
            AutomaticServiceId = id;
        }


        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int Id { get; set; }


        /// <summary>
        /// Shares its Display caption with Id, so generated labels for the two read the same.
        /// </summary>
        [Display(Name = "شناسه")]
        [JsonPropertyName("AutomaticServiceId")]
        public int AutomaticServiceId { get; set; }

        [Display(Name = "عنوان")]
        [JsonPropertyName("AutomaticServiceName")]
        public string AutomaticServiceName { get; set; }



        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "نام خدمت")]
        [JsonPropertyName("MasterServiceId")]
        [Required(ErrorMessage = "{0} تکمیل نمایید")]
        public long MasterServiceId { get; set; }

        [Display(Name = "نام خدمت")]
        [JsonPropertyName("MasterServiceName")]
        public string MasterServiceName { get; set; }

        [Display(Name = "نام در کتاب")]
        [JsonPropertyName("DisplayServiceName")]
        public string DisplayServiceName { get; set; }

        [Display(Name = "کد ملی")]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        /// <summary>
        /// Qty is decimal, so fractional quantities such as 0.5 are representable; an omitted value
        /// binds as 0.
        /// </summary>
        [Display(Name = "تعداد")]
        [JsonPropertyName("Qty")]
        public decimal Qty { get; set; }
    }

    /// <summary>
    /// Only a service id, name and quantity. MasterServiceId has no JsonPropertyName, so its key
    /// follows the naming policy while the other two are fixed.
    /// </summary>
    public class AutomaticServiceOnReceptionViewmodel
    {


        [Display(Name = "نام خدمت")]
        public long MasterServiceId { get; set; }

        [Display(Name = "نام خدمت")]
        [JsonPropertyName("MasterServiceName")]
        public string MasterServiceName { get; set; }


        [Display(Name = "تعداد")]
        [JsonPropertyName("Qty")]
        public decimal Qty { get; set; }





    }
    /// <summary>
    /// Same header shape as AutomaticServiceViewmodel without the schedule or IsBed. The int
    /// constructor presets LocationId.
    /// </summary>
    public class RoutineServiceViewmodel
    {
        public RoutineServiceViewmodel()
        {
        }

        public RoutineServiceViewmodel(int locationId)
        {
            LocationId = locationId;
        }

        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "عنوان")]
        [JsonPropertyName("Title")]
        [Required(ErrorMessage = "{0} تکمیل نمایید")]
        public string Title { get; set; }

        public int LocationId { get; set; }


        [Display(Name = "وضعیت فعال / غیر فعال")]
        [JsonPropertyName("وضعیت فعال / غیر فعال")]
        public bool IsActive { get; set; }

    }
    /// <summary>
    /// As with the automatic-service rows, the int constructor fills RoutineServiceId, not Id.
    /// </summary>
    public class RoutineServiceDetailViewmodel
    {
        public RoutineServiceDetailViewmodel()
        {
        }

        public RoutineServiceDetailViewmodel(int id)
        {
            RoutineServiceId = id;
        }


        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public int Id { get; set; }


        [Display(Name = "شناسه")]
        [JsonPropertyName("RoutineServiceId")]
        public int RoutineServiceId { get; set; }

        [Display(Name = "عنوان")]
        [JsonPropertyName("RoutineServiceName")]
        public string RoutineServiceName { get; set; }



        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "نام خدمت")]
        [JsonPropertyName("MasterServiceId")]
        [Required(ErrorMessage = "{0} تکمیل نمایید")]
        public long MasterServiceId { get; set; }

        [Display(Name = "نام خدمت")]
        [JsonPropertyName("MasterServiceName")]
        public string MasterServiceName { get; set; }

        [Display(Name = "نام در کتاب")]
        [JsonPropertyName("DisplayServiceName")]
        public string DisplayServiceName { get; set; }

        [Display(Name = "کد ملی")]
        [JsonPropertyName("NationalCode")]
        public string NationalCode { get; set; }

        [Display(Name = "تعداد")]
        [JsonPropertyName("Qty")]
        public decimal Qty { get; set; }
    }

    /// <summary>
    /// Holds scalar service fields next to the arrays MasterServiceIds, Qtys and IsChecked. Nothing
    /// in this class relates the arrays to each other or checks that their lengths match.
    /// </summary>
    public class RoutineServiceDetailRequestViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("RoutineServiceId")]
        public int RoutineServiceId { get; set; }

        [Display(Name = "عنوان")]
        [JsonPropertyName("RoutineServiceName")]
        public string RoutineServiceName { get; set; }



        /// <summary>
        /// Required sits only on the scalar MasterServiceId. MasterServiceIds, Qtys and IsChecked
        /// have no validation, so null or empty arrays pass.
        /// </summary>
        [Display(Name = "نام خدمت")]
        [JsonPropertyName("MasterServiceId")]
        [Required(ErrorMessage = "{0} تکمیل نمایید")]
        public long MasterServiceId { get; set; }

        [Display(Name = "نام خدمت")]
        [JsonPropertyName("MasterServiceIds")]
        public long[] MasterServiceIds { get; set; }
        [Display(Name = "نام خدمت")]
        [JsonPropertyName("MasterServiceName")]
        public string MasterServiceName { get; set; }

        [Display(Name = "نام در کتاب")]
        [JsonPropertyName("DisplayServiceName")]
        public string DisplayServiceName { get; set; }



        [Display(Name = "تعداد")]
        [JsonPropertyName("Qty")]
        public decimal Qty { get; set; }

        /// <summary>
        /// Qtys uses the same Display caption as the scalar Qty, just as MasterServiceIds repeats
        /// MasterServiceName's caption.
        /// </summary>
        [Display(Name = "تعداد")]
        [JsonPropertyName("Qtys")]
        public decimal[] Qtys { get; set; }

        [Display(Name = "")]
        [JsonPropertyName("IsChecked")]
        public bool[] IsChecked { get; set; }
    }
}

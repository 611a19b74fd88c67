/*
 * Describes one service event on an admission: its quantity, prices, insurer shares, dental and
 * transport details, and a list of more rows of the same type. Data annotations drive form labels
 * and validation. System.Text.Json attributes decide which properties reach JSON and under which
 * key, and JsonIgnore members are used only for binding. Because the type nests itself through
 * ServiceList, one instance can serve as a form model and also hold the rows shown with it.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Common;
using Entities.HIS;
using Entities.LocationsEntities;

namespace ViewModels.HIS;

public class ServiceEventViewmodel : CommonViewModels.CommonViewmodel
{
    /// <summary>
    /// Starts ServiceList empty, so callers can add rows without a null check.
    /// </summary>
    public ServiceEventViewmodel()
    {
        ServiceList = new List<ServiceEventViewmodel>();
    }
    /// <summary>
    /// Stores the given list itself rather than a copy, so a change made through either reference
    /// shows in both; passing null leaves ServiceList null.
    /// </summary>
    public ServiceEventViewmodel(List<ServiceEventViewmodel> serviceEventsList)
    {
        ServiceList = serviceEventsList;
    }

    [JsonPropertyName("GuidClient")]
    public string GuidClient { get; set; }
    [Display(Name = "SID")]
    [JsonPropertyName("Id")]
    public long ServiceEventId { get; set; }
    /// <summary>
    /// Left out of JSON output but still bound and validated from forms.
    /// </summary>
    [Display(Name = "AID")]
    [JsonIgnore]
    [Required]
    public long AdmissionId { get; set; }

    [JsonPropertyName("AdmissionIsActive")]
    public bool AdmissionIsActive { get; set; }

    [JsonIgnore]
    public int LocationId { get; set; }


    [JsonPropertyName("ردیف")]
    public int Row { get; set; }

    /// <summary>
    /// Required alone cannot reject a missing value on a non-nullable long, because it defaults to
    /// 0 rather than null. The Range lower bound of 1 is what makes 0 invalid, and long.MaxValue
    /// selects RangeAttribute's double overload.
    /// </summary>
    [Display(Name = "خدمت")]
    [JsonPropertyName("MSID")]
    [Required(ErrorMessage = "خدمت را انتخاب نمایید")]
    [Range(1, long.MaxValue)]
    public long MasterServiceId { get; set; }

    /// <summary>
    /// A list of master service ids kept alongside the single MasterServiceId and left out of JSON.
    /// </summary>
    [JsonIgnore]
    public List<long> MSID { get; set; }

    [Display(Name = "نام خدمت")]
    [JsonPropertyName("ServiceName")]
    public string ServiceName { get; set; }
    [Display(Name = "نام نمایشی خدمت")]
    [JsonPropertyName("FullServiceName")]
    public string FullServiceName { get; set; }

    [Display(Name = "کد خدمت")]
    [JsonPropertyName("NationalCode")]
    public string NationalCode { get; set; }

    /// <summary>
    /// The Range bounds are ints while Qty is decimal, so a quantity of zero or a negative quantity
    /// fails validation.
    /// </summary>
    [Display(Name = "تعداد")]
    [JsonPropertyName("تعداد")]
    [Required(ErrorMessage = "تعداد ؟")]
    [Range(minimum: 1, maximum: int.MaxValue)]
    public decimal Qty { get; set; }
    /// <summary>
    /// TotalAmount, Amount, PayAmount and the nullable PaidAmount and Mandeh are stored as given,
    /// and nothing here computes one from another.
    /// </summary>
    [Display(Name = "مبلغ کل")]
    [JsonPropertyName("مبلغ کل")]
    public decimal TotalAmount { get; set; }
    [Display(Name = "مبلغ / فی")]
    [JsonPropertyName("مبلغ / فی")]
    public decimal Amount { get; set; }
    [Display(Name = "قابل پرداخت")]
    [JsonPropertyName("قابل پرداخت")]
    public decimal PayAmount { get; set; }
    [Display(Name = "پرداختی")]
    [JsonPropertyName("پرداختی")]
    public decimal? PaidAmount { get; set; }
    [Display(Name = "مانده")]
    [JsonPropertyName("مانده")]
    public decimal? Mandeh { get; set; }

    /// <summary>
    /// The first insurer's amounts are nullable, so a service with no first-insurer figures can
    /// hold null instead of 0.
    /// </summary>
    [Display(Name = "مبلغ بیمه")]
    [JsonPropertyName("مبلغ بیمه")]
    public decimal? Insurer1Amount { get; set; }

    [Display(Name = "کل بیمه")]
    [JsonPropertyName("کل بیمه")]
    public decimal? Insurer1TotalAmount { get; set; }

    [Display(Name = "سهم پایه")]
    [JsonPropertyName("سهم بیمه پایه")]
    public decimal? Insurer1ShareAmount { get; set; }

    [Display(Name = "فرانشیز")]
    [JsonPropertyName("فرانشیز بیمار")]
    public decimal? PatientAmount { get; set; }
    /// <summary>
    /// Insurer1Percent has no attributes, so JSON writes it under its own name, unlike
    /// Insurer2Percent below, which is ignored.
    /// </summary>
    public int Insurer1Percent { get; set; }

    [Display(Name = " مبلغ مکمل")]
    [JsonPropertyName("مبلغ مکمل")]
    public decimal? Insurer2Amount { get; set; }

    [Display(Name = " کل مکمل")]
    [JsonPropertyName("کل بیمه مکمل")]
    public decimal? Insurer2TotalAmount { get; set; }

    [Display(Name = "سهم مکمل")]
    [JsonPropertyName("سهم بیمه مکمل")]
    public decimal? Insurer2ShareAmount { get; set; }

    [Display(Name = "درصد مکمل")]
    [JsonIgnore]
    public int Insurer2Percent { get; set; }

    [Display(Name = "سقف مکمل")]
    [JsonIgnore]
    public decimal? Insurer2LimitAmount { get; set; }

    [Display(Name = "گروه خدمت")]
    [JsonIgnore]
    public int GroupCategoryId { get; set; }

    [Display(Name = "دسته خدمت")]
    [JsonIgnore]

    public int SubCategoryId { get; set; }

    [Display(Name = "بیمه پایه")]
    [JsonIgnore]
    public int InsurerId { get; set; }

    public bool IsActiveWebService1 { get; set; }
    public bool IsActiveWebService2 { get; set; }

    public InsuranceWebServiceType Insurer1ServiceType { get; set; }
    public InsuranceWebServiceType Insurer2ServiceType { get; set; }

    [Display(Name = "بیمه مکمل")]
    [JsonIgnore]
    public int InsurerId2 { get; set; }
    [JsonIgnore]
    public int DoctorFieldId { get; set; }

    /// <summary>
    /// Child rows of the same type; no attribute excludes this list, so JSON writes it and each
    /// row's own list nests inside it.
    /// </summary>
    public List<ServiceEventViewmodel> ServiceList { get; set; }

    [JsonIgnore]
    public string FullName { get; set; }

    /// <summary>
    /// The dental fields are nullable, so a non-dental service can leave them null instead of
    /// holding a default tooth or direction.
    /// </summary>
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
    /// A non-nullable enum, so it holds the enum's zero value when nothing is bound.
    /// </summary>
    [Display(Name = "LocationReceptionType")]
    [JsonPropertyName("LocationReceptionType")]
    public LocationReceptionType LocationReceptionType { get; set; }

    public bool ShowAddress { get; set; }
    /// <summary>
    /// StartKM and EndKM are plain ints with no range check, so any pair of values binds.
    /// </summary>
    [Display(Name = "کیلومتر رفت")]
    [JsonPropertyName("کیلومتر رفت")]
    public int StartKM { get; set; }
    [Display(Name = "کیلومتر برگشت")]
    [JsonPropertyName("کیلومتر برگشت")]
    public int EndKM { get; set; }
    [Display(Name = "خودرو")]
    [JsonPropertyName("خودرو")]
    public int? CarId { get; set; }

    [Display(Name = "مبدا")]
    [JsonPropertyName("مبدا")]
    public string StartPoint { get; set; }
    [Display(Name = "مقصد")]
    [JsonPropertyName("مقصد")]
    public string EndPoint { get; set; }

    [Display(Name = "VisitFamily")]
    [JsonPropertyName("VisitFamilly")]
    public VisitFamilyType? VisitFamilyType { get; set; }

    [Display(Name = "ایجاد")]
    [JsonPropertyName("ایجاد")]
    public string InsertBy { get; set; }

    [Display(Name = "ویرایش")]
    [JsonPropertyName("ویرایش")]
    public string UpdateBy { get; set; }

    [Display(Name = "کسورات پایه")]
    public decimal? DeductionsAmount1 { get; set; }

    [Display(Name = "کسورات مکمل")]
    public decimal? DeductionsAmount2 { get; set; }
    public bool IsNotCoveredByInsurer1 { get; set; }
    public bool IsNotCoveredByInsurer2 { get; set; }
    public AccountStatusType AccountStatusType { get; set; }
    public string Insurer1ClaimNumber { get; set; }
    public string Insurer2ClaimNumber { get; set; }
    /// <summary>
    /// ShowOnlyTodayService, DayToShowServiceList and the provider fields below have no JSON
    /// attributes and are written under their C# names.
    /// </summary>
    public bool ShowOnlyTodayService { get; set; }
    public AdmissionType AdmissionType { get; set; }

    [Display(Name = "نقش انجام دهنده")]
    public int? RoleId { get; set; }
    [Display(Name = " انجام دهنده")]
    public string ServiceEventProviderId { get; set; }
    public int? DayToShowServiceList { get; set; }
    /// <summary>
    /// Nullable history detail ids for the first and second insurer; each is null when none is set.
    /// </summary>
    public int? InsurerHistoryDetailId1 { get; set; }
    public int? InsurerHistoryDetailId2 { get; set; }
}

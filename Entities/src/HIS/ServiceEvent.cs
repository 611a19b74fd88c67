/*
 * Records one service given during an admission: which MasterService, how many, the amounts, and
 * how they split between a first insurer, a second insurer and the patient. It also carries dental
 * details and optional links to an OpAdmission, a DrugsRequest or a PrescriptionDetail.
 * ServiceEvent is the hub, and ServiceEventResult, ServiceEventWebServiceMessage and
 * ServiceEventWebServiceLog each carry a ServiceEventId back to it. No property computes another,
 * so every amount, percent and flag holds whatever the saving code sets. JsonPropertyName
 * attributes fix the keys System.Text.Json writes and reads.
 */
using Entities.BaseEntities;
using Entities.Drugstores;
using Entities.IdentityEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Entities.HIS;

[Description("خدمات مراجعه کننده")]
public class ServiceEvent : BaseEntity, IPupDataEntity<long?>
{
    [Key]
    public long Id { get; set; }

    /// <summary>
    /// MasterServiceId has a JSON name but AdmissionId has none, so AdmissionId serializes under
    /// its property name.
    /// </summary>
    [JsonPropertyName("ش-خدمت")]
    public long MasterServiceId { get; set; }
    public MasterService MasterService { get; set; } = null!;


    [Display(Name = "شناسه مراجعه")]
    public long AdmissionId { get; set; }
    public Admission Admission { get; set; } = null!;


    /// <summary>
    /// Qty, TotalAmount, Amount and PayAmount are plain decimals. Nothing here ties TotalAmount to
    /// Qty times Amount, so a caller changing one must update the others.
    /// </summary>
    [Display(Name = "تعداد")]
    [JsonPropertyName("تعداد")]
    public decimal Qty { get; set; }
    [Display(Name = "مبلغ کل")]
    [JsonPropertyName("مبلغ کل")]
    public decimal TotalAmount { get; set; }
    [Display(Name = "فی")]
    [JsonPropertyName("قی")]
    public decimal Amount { get; set; }
    [Display(Name = "قابل پرداخت")]
    [JsonPropertyName("قابل پرداخت")]
    public decimal PayAmount { get; set; }


    /// <summary>
    /// Insurer1Percent is a non-nullable int, so an event without a first insurer still stores 0,
    /// while the second insurer's percent and all the insurer amounts can be null.
    /// </summary>
    [Display(Name = "% بیمه 1")]
    [JsonPropertyName("%بیمه 1")]
    public int Insurer1Percent { get; set; }

    [Display(Name = "فی بیمه 1")]
    [JsonPropertyName("فی بیمه 1")]
    public decimal? Insurer1Amount { get; set; }

    [Display(Name = "کل بیمه 1")]
    [JsonPropertyName("کل بیمه 1")]
    public decimal? Insurer1TotalAmount { get; set; }

    [Display(Name = "سهم بیمه 1")]
    [JsonPropertyName("سهم بیمه 1")]
    public decimal? Insurer1ShareAmount { get; set; }

    [Display(Name = "فرانشیز")]
    [JsonPropertyName("فرانشیز")]
    public decimal? PatientAmount { get; set; }

    [Display(Name = "فی بیمه 2")]
    [JsonPropertyName("فی بیمه 2")]
    public decimal? Insurer2Amount { get; set; }

    [Display(Name = "کل بیمه 2")]
    [JsonPropertyName("کل بیمه 2")]
    public decimal? Insurer2TotalAmount { get; set; }

    [Display(Name = "سهم بیمه 2")]
    [JsonPropertyName("سهم بیمه 2")]
    public decimal? Insurer2ShareAmount { get; set; }

    [Display(Name = "% بیمه 2")]
    [JsonPropertyName("%بیمه 2")]
    public int? Insurer2Percent { get; set; }

    [Display(Name = "سقف بیمه 2")]
    [JsonPropertyName("سقف بیمه 2")]
    public decimal? Insurer2LimitAmount { get; set; }

    [Display(Name = "فرانشیز بیمه 2")]
    [JsonPropertyName("فرانشیز بیمه 2")]
    public decimal? FranchiseAmount { get; set; }

    /// <summary>
    /// IsDental is a nullable bool, so null and false are distinct stored states. ToothNo,
    /// DentalDirection and VisitFamilyType are likewise nullable.
    /// </summary>
    [Display(Name = "دندان")]
    [JsonPropertyName("دندان")]
    public bool? IsDental { get; set; }
    [Display(Name = "شماره دندان")]
    public ToothNo? ToothNo { get; set; } //اگر دان روزه باشه باید نال باشه
    [Display(Name = "جهت فک")]
    public DentalDirection? DentalDirection { get; set; }

    [Display(Name = "ویزیت خانواده")]
    public VisitFamilyType? VisitFamilyType { get; set; } //اگر دان روزه باشه باید نال باشه

    public User InserterUser { get; set; } = null!;

    public User UpdaterUser { get; set; } = null!;

    /// <summary>
    /// IsNotCoverdByInsurer1 and IsNotCoverdByInsurer2 are nullable bools, so null is a third state
    /// next to true and false.
    /// </summary>
    [Display(Name = "تحت پوشش بیمه 1")]
    public bool? IsNotCoverdByInsurer1 { get; set; }

    [Display(Name = "تحت پوشش بیمه 2")]
    public bool? IsNotCoverdByInsurer2 { get; set; }


    public ICollection<ServiceEventWebServiceLog> ServiceEventWebServiceLogs { get; set; } = null!;

    [Display(Name = "کسورات پایه")]
    public decimal? DeductionsAmount1 { get; set; }

    [Display(Name = "کسورات مکمل")]
    public decimal? DeductionsAmount2 { get; set; }

    public ICollection<ServiceEventProvider> ServiceEventProviders { get; set; } = null!;

    /// <summary>
    /// Each insurer slot has its own nullable InsurerHistoryDetail key and navigation. The
    /// navigations start as null and stay null unless the related row is loaded.
    /// </summary>
    public int? InsurerHistoryDetailId1 { get; set; }
    public InsurerHistoryDetail InsurerHistoryDetails1 { get; set; } = null!;

    public int? InsurerHistoryDetailId2 { get; set; }
    public InsurerHistoryDetail InsurerHistoryDetails2 { get; set; } = null!;

    /// <summary>
    /// KP1, KT1 and KA1 match KP2, KT2 and KA2 except for the suffix. All six are nullable and are
    /// set only from outside this class.
    /// </summary>
    public decimal? KP1 { get; set; }
    public decimal? KT1 { get; set; }
    public decimal? KA1 { get; set; }

    public decimal? KP2 { get; set; }
    public decimal? KT2 { get; set; }
    public decimal? KA2 { get; set; }

    /// <summary>
    /// OpAdmissionId, DrugsRequestId, DrugDosageTypeId and PrescriptionDetailId are nullable, so an
    /// event may link to none of them. Their navigations then hold null despite the non-nullable
    /// type.
    /// </summary>
    public long? OpAdmissionId { get; set; }
    public OpAdmission OpAdmission { get; set; } = null!;

    public long? DrugsRequestId { get; set; }
    public DrugsRequest DrugsRequest { get; set; } = null!;

    public ICollection<ServiceEventResult> ServiceEventResult { get; set; } = null!;

    public ICollection<ServiceEventWebServiceMessage> ServiceEventWebServiceMessage { get; set; } = null!;

    [MaxLength(500)]
    public string? DrugOrder { get; set; }


    public int? DrugDosageTypeId { get; set; }
    public DrugDosageType DrugDosageType { get; set; } = null!;


    public long? PrescriptionDetailId { get; set; }
    public PrescriptionDetail PrescriptionDetail { get; set; } = null!;
    public DateTime? PupDateTime { get; set; }
    public DateTime? PushedDateTime { get; set; }
    public long? BaseTableTraceId { get; set; }

    public string? ClientName { get; set; }



}



/// <summary>
/// Holds one result for a service event, naming the MasterService and the MasterServiceResult it
/// answers. Amount is text rather than a number.
/// </summary>
public class ServiceEventResult : BaseEntity
{
    public long Id { get; set; }
    public long ServiceEventId { get; set; }
    public ServiceEvent ServiceEvent { get; set; } = null!;

    public long MasterServiceId { get; set; }
    public MasterService MasterService { get; set; } = null!;
    public long MasterServiceResultId { get; set; }
    public MasterServiceResult MasterServiceResult { get; set; } = null!;
    public string Amount { get; set; } = null!;

}

/// <summary>
/// Stores a code, a text and a type returned for a service event, keyed by a Guid rather than a
/// long.
/// </summary>
public class ServiceEventWebServiceMessage : BaseEntity
{
    public Guid Id { get; set; }
    public long ServiceEventId { get; set; }
    public ServiceEvent ServiceEvent { get; set; } = null!;

    public string Code { get; set; } = null!;
    public string Text { get; set; } = null!;
    public string Type { get; set; } = null!;
}

/// <summary>
/// Logs one insurance inquiry made for a service event: session, economic and terminology codes,
/// policy and contract data, coverage name, remaining limit and franchise percent.
/// </summary>
public class ServiceEventWebServiceLog : BaseEntity
{
    public long Id { get; set; }
    public string? SessionCode { get; set; }
    public string? EconomicCode { get; set; }
    public string? TerminologyCode { get; set; }

    [Display(Name = "کد ملی بیمه شده اصلی")]
    public string? MainInsuredNationalCode { get; set; }

    [Display(Name = "نام شرکت بیمه گر")]
    public string? InsurerCompanyName { get; set; }

    [Display(Name = "شماره بیمه نامه")]
    public string? PolicyNumber { get; set; }

    [Display(Name = "تاریخ شروع پوشش")]
    public DateTime? PolicyStartDate { get; set; }

    [Display(Name = "تاریخ پایان پوشش")]
    public DateTime? PolicyEndDate { get; set; }

    [Display(Name = "شماره قراداد")]
    public string? ContractNumber { get; set; }

    [Display(Name = "وضعیت قراداد")]
    public string? ContractStatus { get; set; }

    [Display(Name = "بیمه گر پایه")]
    public string? FirstInsuranceCompany { get; set; }

    [Display(Name = "نام تعهد")]
    public string? CoverageName { get; set; }

    /// <summary>
    /// CoverageRemainedAmount and FranchisePercent are non-nullable, so a log saved without them
    /// stores 0. Every text and date field in this class may be null.
    /// </summary>
    [Display(Name = "باقی مانده سقف")]
    public long CoverageRemainedAmount { get; set; }

    [Display(Name = "درصد فرانشیز")]
    public int FranchisePercent { get; set; }

    public long ServiceEventId { get; set; }
    public ServiceEvent ServiceEvents { get; set; } = null!;
}

/*
 * Temporary sync row for one service delivered within an admission. It carries pricing, two
 * insurer shares, dental details, deductions and optional links to drug requests or prescriptions.
 * JSON names are Persian labels, so a payload written or read elsewhere must use those exact keys.
 * Push metadata at the end records the sender's IP, server, trace id and time.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Entities.BaseEntities;
using Entities.HIS;

namespace Entities.SyncData;

public class TempServiceEvents : BaseEntity, IPushTempDataEntity<long>
{
    public long Id { get; set; }

    #region خدمت

    /// <summary>
    /// MasterServiceId is serialized under a Persian key, while ClientMasterServiceId has no
    /// attribute and keeps its own name.
    /// </summary>
    [JsonPropertyName("ش-خدمت")]
    public long MasterServiceId { get; set; }
    public long ClientMasterServiceId { get; set; }

    #endregion


    #region مشخصات خدمت

    [Display(Name = "شناسه مراجعه")]
    public long AdmissionId { get; set; }
    public TempAdmission? TempAdmission { get; set; }

    #region تعداد و بها

    /// <summary>
    /// Quantities and amounts are decimal, so fractional quantities and exact money values both
    /// fit.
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

    #endregion

    #region بیمه 1

    /// <summary>
    /// The insurer 1 percent is a non-nullable int, while every insurer 2 field, including its
    /// percent, is nullable, so a service row can leave the second insurer empty.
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

    #endregion

    #region بیمه 2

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

    [Display(Name = "دندان")]
    [JsonPropertyName("دندان")]
    public bool? IsDental { get; set; }

    #endregion

    /// <summary>
    /// Tooth number and jaw direction are nullable enums, so rows without dental detail leave them
    /// null.
    /// </summary>
    [Display(Name = "شماره دندان")]
    public ToothNo? ToothNo { get; set; }


    [Display(Name = "جهت فک")]
    public DentalDirection? DentalDirection { get; set; }
    [Display(Name = "ویزیت خانواده")]
    public VisitFamilyType? VisitFamilyType { get; set; }

    /// <summary>
    /// Nullable flags, one per insurer; null leaves coverage unstated.
    /// </summary>
    [Display(Name = "تحت پوشش بیمه 1")]
    public bool? IsNotCoverdByInsurer1 { get; set; }

    [Display(Name = "تحت پوشش بیمه 2")]
    public bool? IsNotCoverdByInsurer2 { get; set; }

    [Display(Name = "کسورات پایه")]
    public decimal? DeductionsAmount1 { get; set; }

    [Display(Name = "کسورات مکمل")]
    public decimal? DeductionsAmount2 { get; set; }

    /// <summary>
    /// Optional ids, one per insurer, pointing into insurer history detail records.
    /// </summary>
    public int? InsurerHistoryDetailId1 { get; set; }
    public int? InsurerHistoryDetailId2 { get; set; }

    public decimal? KP1 { get; set; }
    public decimal? KT1 { get; set; }
    public decimal? KA1 { get; set; }
    public decimal? KP2 { get; set; }
    public decimal? KT2 { get; set; }
    public decimal? KA2 { get; set; }

    /// <summary>
    /// Optional links tie the service to an OpAdmissionId, a drug request or a prescription detail;
    /// DrugOrder text is capped at 500 characters.
    /// </summary>
    public long? OpAdmissionId { get; set; }
    public long? DrugsRequestId { get; set; }
    [MaxLength(500)]
    public string? DrugOrder { get; set; }
    public int? DrugDosageTypeId { get; set; }

    public long? PrescriptionDetailId { get; set; }
    #endregion


    #region ثبت کننده خدمت

    public DateTime? PushDateTime { get; set; }
    public string? InsertBy { get; set; }
    public string IpAddress { get; set; }
    public long TraceId { get; set; }
    public string ServerName { get; set; }

    #endregion

    public string MasterServiceIntegratedCode { get; set; }


}

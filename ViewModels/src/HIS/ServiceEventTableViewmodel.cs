/*
 * One row of an admission's service-event grid: the service and quantity entered, the unit and
 * total amounts, the payable, paid and remaining figures, and base and supplementary insurer
 * amounts with dental details. Validation attributes guard the service and the quantity on entry.
 * JsonIgnore keeps the location, the supplementary percent and limit, and the category ids out of
 * the JSON, though they remain available on the server.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Entities.HIS;
using ViewModels.CommonViewModels;

namespace ViewModels.HIS;

public class ServiceEventTableViewmodel : CommonViewmodel
{
    /// <summary>
    /// Grid row number, serialized under a Persian key.
    /// </summary>
    [JsonPropertyName("ردیف")]
    public int Row { get; set; }
    /// <summary>
    /// Serialized as "Id", so clients see the service event id under that name.
    /// </summary>
    [Display(Name = "SID")]
    [JsonPropertyName("Id")]
    public long ServiceEventId { get; set; }

    [Display(Name = "AID")]
    [JsonPropertyName("AdmissionId")]
    public long AdmissionId { get; set; }

    /// <summary>
    /// The range starts at 1, so the default value 0 fails validation.
    /// </summary>
    [Display(Name = "خدمت")]
    [JsonPropertyName("MSID")]
    [Required(ErrorMessage = "خدمت را انتخاب نمایید")]
    [Range(1,long.MaxValue)]
    public long MasterServiceId { get; set; }

    /// <summary>
    /// Ignored in JSON but still available to form binding and server-side code.
    /// </summary>
    [JsonIgnore]
    public int LocationId { get; set; }

    [Display(Name = "نام خدمت")]
    [JsonPropertyName("ServiceName")]
    public string ServiceName { get; set; }

    [Display(Name = "بیمه پایه / مکمل")]
    [JsonPropertyName("InsurerNames")]
    public string InsurerNames { get; set; }

    [Display(Name = "نام نمایشی خدمت")]
    [JsonPropertyName("FullServiceName")]
    public string FullServiceName { get; set; }

    [Display(Name = "کد خدمت")]
    [JsonPropertyName("NationalCode")]
    public string NationalCode { get; set; }

    /// <summary>
    /// A range of 1 to int.MaxValue rejects zero and negative quantities.
    /// </summary>
    [Display(Name = "تعداد")]
    [JsonPropertyName("تعداد")]
    [Required(ErrorMessage = "تعداد ؟")]
    [Range(1, int.MaxValue)]
    public decimal Qty { get; set; }

    [Display(Name = "مبلغ کل")]
    [JsonPropertyName("مبلغ کل")]
    public decimal TotalAmount { get; set; }

    [Display(Name = "مبلغ / فی")]
    [JsonPropertyName("مبلغ / فی")]
    public decimal Amount { get; set; }

    [Display(Name = "قابل پرداخت")]
    [JsonPropertyName("قابل پرداخت")]
    public decimal PayAmount { get; set; }

    /// <summary>
    /// Nullable, so a missing figure stays distinct from zero; the insurer amounts below follow the
    /// same rule.
    /// </summary>
    [Display(Name = "پرداختی")]
    [JsonPropertyName("پرداختی")]
    public decimal? PaidAmount { get; set; }

    [Display(Name = "مانده")]
    [JsonPropertyName("مانده")]
    public decimal? Mandeh { get; set; }

    [Display(Name = "مبلغ بیمه")]
    [JsonPropertyName("مبلغ بیمه")]
    public decimal? Insurer1Amount { get; set; }

    [Display(Name = "کل بیمه")]
    [JsonPropertyName("کل بیمه")]
    public decimal? Insurer1TotalAmount { get; set; }

    [Display(Name = "سهم پایه")]
    [JsonPropertyName("سهم پایه")]
    public decimal? Insurer1ShareAmount { get; set; }

    /// <summary>
    /// The display name and the JSON key differ here, so labels and serialized keys are not
    /// interchangeable.
    /// </summary>
    [Display(Name = "فرانشیز")]
    [JsonPropertyName("فرانشیز بیمار")]
    public decimal? PatientAmount { get; set; }

    [Display(Name = " مبلغ مکمل")]
    [JsonPropertyName("مبلغ مکمل")]
    public decimal? Insurer2Amount { get; set; }

    [Display(Name = " کل مکمل")]
    [JsonPropertyName("کل بیمه مکمل")]
    public decimal? Insurer2TotalAmount { get; set; }

    [Display(Name = "سهم مکمل")]
    [JsonPropertyName("سهم مکمل")]
    public decimal? Insurer2ShareAmount { get; set; }

    /// <summary>
    /// This field and the three after it are left out of JSON.
    /// </summary>
    [Display(Name = "درصد مکمل")]
    [JsonIgnore]
    public int Insurer2Percent { get; set; }

    [Display(Name = "سقف مکمل")]
    [JsonIgnore]
    public decimal? Insurer2LimitAmount { get; set; }

    [Display(Name = "گروه خدمت")]
    [JsonIgnore]
    public int GroupCategoryID { get; set; }

    [Display(Name = "دسته خدمت")]
    [JsonIgnore]
    public int SubCategoryID { get; set; }

    [Display(Name = "دندانپزشکی")]
    [JsonPropertyName("دندانپزشکی")]
    public bool? IsDental { get; set; }

    /// <summary>
    /// Nullable enums, so a row can leave the tooth and the direction unset.
    /// </summary>
    [Display(Name = "شماره دندان")]
    [JsonPropertyName("شماره دندان")]
    public ToothNo? ToothNo { get; set; }

    [Display(Name = "جهت دندان/فک")]
    [JsonPropertyName("جهت دندان/فک")]
    public DentalDirection? DentalDirection { get; set; }

    [Display(Name = "زمان ایجاد")]
    [JsonPropertyName("زمان ایجاد")]
    public string PersianInsertDate { get; set; }

}

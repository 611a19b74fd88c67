/*
 * Row model for listing HR requests, with each property written under the name in its
 * JsonPropertyName. Next to the raw request type it carries the type and status as text, the
 * insert date as a Persian string, the staff member's and the location's names, and who viewed or
 * printed the request. It inherits CommonViewmodel and has no validation attributes.
 */
using Entities.Hr;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.HumanResourceViewmodels;

public class HrRequestViewmodel : CommonViewmodel
{
    /// درخواست-ایجاد
    #region Ce

    [JsonPropertyName("ردیف")]
    public int       Row                    { get; set; } = 0;
    /// <summary>
    /// Id is a long here, while HrRequestCeViewmodel uses an int.
    /// </summary>
    [JsonPropertyName("Id")]
    public long      Id                     { get; set; } = 0;
    [Display(Name = "زمان ایجاد")]
    [JsonPropertyName("PersianInsertDate")]
    public string    PersianInsertDate      { get; set; }
    [Display(Name = "گیرنده نامه / عنوان")]
    [JsonPropertyName("Title")]
    public string    Title                  { get; set; }
    [Display(Name = "نام کامل ضمانت شونده")]
    [JsonPropertyName("PayrRollFullName")]
    public string    PayrRollFullName       { get; set; }
    [Display(Name = "کد ملی ")]
    [JsonPropertyName("PayrRollNationalCode")]
    public string     PayrRollNationalCode  { get; set; }
    [Display(Name = "تعداد اقساط")]
    [JsonPropertyName("Installments")]
    public int        Installments          { get; set; }
    [Display(Name = "حقوق")]
    [JsonPropertyName("Amount")]
    public double     Amount                { get; set; }
    [Display(Name = "نوع درخواست")]
    [JsonPropertyName("HrRequestType")]
    public HrRequestType HrRequestType      { get; set; }
    /// <summary>
    /// HrRequestTypeName and HrRequestStatusTypeName hold the type and status as text next to their
    /// numeric forms, and each pair shares one Display name.
    /// </summary>
    [Display(Name = "نوع درخواست")]
    [JsonPropertyName("HrRequestTypeName")]
    public string HrRequestTypeName         { get; set; }
    [Display(Name = "وضعیت درخواست")]
    [JsonPropertyName("HrRequestStatusTypeName")]
    public string HrRequestStatusTypeName   { get; set; }
    /// <summary>
    /// Status is kept as an int here, unlike the HrRequestStatusType enum in HrRequestCeViewmodel,
    /// so moving a value between the two needs a cast.
    /// </summary>
    [Display(Name = "وضعیت درخواست")]
    [JsonPropertyName("HrRequestStatusType")]
    public int HrRequestStatusType          { get; set; }
    [Display(Name = "پرسنل")]
    [JsonPropertyName("UserId")]
    public string     UserId                { get; set; }

    #region ViewedOrPrint
    /// <summary>
    /// مشاهده آزمایشی / مشاهده شده
    /// </summary>
    [Display(Name = "زمان مشاهده")]
    [JsonPropertyName("ViewedDate")]
    public string ViewedDate                { get; set; }
    [Display(Name = "مشاهده توسط")]
    [JsonPropertyName("ViewedBy")]
    public string ViewedBy                  { get; set; }

    [Display(Name = "زمان چاپ")]
    [JsonPropertyName("PrintDate")]
    public string PrintDate                 { get; set; }
    [Display(Name = "چاپ توسط")]
    [JsonPropertyName("PrintBy")]
    public string PrintBy                   { get; set; }
    #endregion

    /// <summary>
    /// PersonFullName and LocationName are readable names held alongside UserId.
    /// </summary>
    [Display(Name = "پرسنل")]
    [JsonPropertyName("PersonFullName")]
    public string PersonFullName            { get; set; }
    [Display(Name = "مرکز")]
    [JsonPropertyName("LocationName")]
    public string LocationName              { get; set; }

    #endregion
}

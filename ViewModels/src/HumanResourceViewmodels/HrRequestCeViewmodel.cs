/*
 * Create and edit model for a human-resources request. It holds a title, the guaranteed person's
 * name and national code, an installment count, an amount, the request type and status, the
 * requesting staff member, and who viewed or printed the request and when. It inherits
 * CommonViewmodel, and LocationId and ButtonValue sit outside the JSON-named block with no
 * JsonPropertyName.
 */
using Entities.Hr;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.HumanResourceViewmodels;

public class HrRequestCeViewmodel : CommonViewmodel
{
    public HrRequestCeViewmodel()
    {
    }

    /// <summary>
    /// A call to new HrRequestCeViewmodel() binds to the parameterless constructor, not to this one
    /// with its default argument, so HrRequestType then stays at the enum's zero value. Passing a
    /// type, as in new HrRequestCeViewmodel(someType), sets it.
    /// </summary>
    public HrRequestCeViewmodel(HrRequestType requestType = HrRequestType.None)
    {
        HrRequestType = requestType;
    }
    /// درخواست-ایجاد
    #region Ce

    [JsonPropertyName("ردیف")]
    public int       Row                    { get; set; } = 0;
    [JsonPropertyName("Id")]
    public int       Id                     { get; set; } = 0;
    /// <summary>
    /// Title is the only property in this class marked Required, so every other field may be left
    /// empty.
    /// </summary>
    [Display(Name = "عنوان")]
    [JsonPropertyName("Title")]
    [Required(ErrorMessage = "لطفا {0} را تکمیل فرمایید")]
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
    /// <summary>
    /// Salary has no Display or JSON name, so it follows the serializer's naming policy; the
    /// property labelled with the salary Display name is Amount.
    /// </summary>
    public double Salary {get;set;}
    [Display(Name = "حقوق")]
    [JsonPropertyName("Amount")]
    public double     Amount                { get; set; }
    [Display(Name = "نوع درخواست")]
    [JsonPropertyName("HrRequestType")]
    public HrRequestType HrRequestType      { get; set; }
    [Display(Name = "وضعیت درخواست")]
    [JsonPropertyName("HrRequestStatusType")]
    public HrRequestStatusType HrRequestStatusType    { get; set; }
    [Display(Name = "پرسنل")]
    [JsonPropertyName("UserId")]
    public string     UserId                { get; set; }
    [Display(Name = "پرسنل")]
    [JsonPropertyName("PersonFullName")]
    public string PersonFullName            { get; set; }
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

    #endregion

    public int LocationId { get; set; } = 0;
    public string ButtonValue { get; set; } = null;
}

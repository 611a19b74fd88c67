using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.ReportsEntities;

/// <summary>
/// Values are grouped by the menu areas in the comments: 0 to 51 cover admission and cashier, 60 to
/// 64 cover discharge and invoices, 90 to 95 cover staff letters and 96 the payslip.
/// </summary>
public enum ReportUsageType
{
    // پذیرش/مدیریت پذیرش/گزارشات
    [Display(Name = "مراجعین سرپایی")] 
    AdmissionList = 0, 

    /// <summary>
    /// This is the only member with a Description attribute. Description comes from
    /// System.ComponentModel and is read separately from Display.
    /// </summary>
    [Display(Name = "مراجعه / جدول پذیرش بیمار سرپایی")] 
    [Description("A")]
    OutpAdmission = 1 ,

    [Display(Name = "صندوق")] 
    CashierList = 2 ,

    [Display(Name = "محل انجام خدمت")] 
    Locations = 3,

    [Display(Name = "کاربران")] 
    Users = 4,

    // انجام خدمات / صندوق 
    [Display(Name = "قبض صندوق")] 
    Cashier = 5 ,

    [Display(Name = "مراجعه / جدول پذیرش بستری")] 
    InpAdmission = 11 ,
    
    [Display(Name = "مراجعه سرپایی/ نسخه دارو تجهیزات")] 
    OutPAdmissionDrugFish = 15 ,

    [Display(Name = "عملکرد انجام خدمت")] 
    DoService = 40 ,

    [Display(Name = "عملکرد ثبت خدمت")] 
    InsertService = 41 ,
 
    [Display(Name = "صندوق - عملیات ")] 
    CashFunction = 51,
 
    
    // ترخیص و بیمه/مدیریت ترخیص
    [Display(Name = "ترخیص")] 
    DischargeList = 60,

    [Display(Name = "صورتحساب سرپایی")] 
    OutpInvoice = 61 ,

    [Display(Name = "صورتحساب بستری")] 
    InpInvoice = 62 ,
    
    [Display(Name = "صورتحساب تحت نظر اورژانس")] 
    EMGInvoice = 64 ,


 

    // امور کارکنان  
    [Display(Name = "اشتغال به کار")] OnWork = 90 ,
    [Display(Name = "کسر از حقوق")] PayRoll = 91 ,
    [Display(Name = "ضمانت")] Gaurantee = 92,
    [Display(Name = "درخواست عمومی")] GeneralRequest = 93,
    [Display(Name = "درخواست حج")] HajRequest = 94,
    [Display(Name = "درخواست وام")] LoanRequest = 95,

    // منابع انسانی/فیش حقوقی
    [Display(Name = "فیش حقوقی")] FishSalary = 96,
}

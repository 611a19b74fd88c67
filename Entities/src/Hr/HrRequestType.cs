using System.ComponentModel.DataAnnotations;

namespace Entities.Hr;

/// <summary>
/// These carry the same labels as ReportUsageType 90 to 95 but are numbered from 0. Converting
/// between the two adds or subtracts 90.
/// </summary>
public enum HrRequestType
{
    [Display(Name = "نامشخص")]
    None = -1,

    [Display(Name = "اشتغال به کار")]
    OnWork = 0,

    [Display(Name = "کسر از حقوق")]
    PayRoll=1,

    [Display(Name = "ضمانت")]
    Gaurantee =2,

    [Display(Name = "درخواست عمومی")]
    Other = 3,

    [Display(Name = "درخواست حج")]
    Hajj = 4,

    [Display(Name = "درخواست وام")]
    Loan = 5
}

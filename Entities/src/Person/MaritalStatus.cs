/*
 * Marital states, with UnDefine at 0 as the unset default, then divorced, married, single, widowed
 * and temporary at 1 to 5.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.Person;

public enum MaritalStatus
{
    [Display(Name = "تعیین نشده")]
    UnDefine = 0,

    [Display(Name = "طلاق")]
    Divorce = 1,

    [Display(Name = "متاهل")]
    Married = 2,

    [Display(Name = " مجرد")]
    UnMarried = 3,

    [Display(Name = "همسر فوت شده")]
    Lone = 4,

    [Display(Name = "موقت")]
    Temp = 5,

}

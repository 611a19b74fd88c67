/*
 * Gender values run from 1 to 3, plus UnDefined at 9; 0 matches no member.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.Person;

public enum GenderType
{
    [Display(Name = "آقا")]
    Male = 1,

    [Display(Name = "خانم")]
    Female = 2,

    [Display(Name = "دو جنسیتی / نامشخص")]
    UnkNown = 3,

    [Display(Name = "تعیین نشده")]
    UnDefined = 9,
            
}

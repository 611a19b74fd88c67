/*
 * Education levels in rising order from Unknown at zero, each with a Persian display name. Zero is
 * also the value an unset field of this type holds.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.Person;

public enum EducationLevel
{
    [Display(Name = "نامشخص")]
    Unknown = 0,
    [Display(Name = "زیر دیپلم")]
    Unmatriculated = 1,
    [Display(Name = "دیپلم")]
    Diploma = 2,
    [Display(Name = "فوق دیپلم")]
    Post_Diploma = 3,
    [Display(Name = "لیسانس")]
    Bachelor = 4,
    [Display(Name = "فوق لیسانس")]
    Master = 5,
    [Display(Name = "دکترا")]
    Doctorate = 6
}

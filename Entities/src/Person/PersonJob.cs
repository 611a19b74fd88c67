/*
 * Occupation choices, each with a Persian display name. Unknown is zero, so it is the value an
 * unset field holds.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.Person;

public enum PersonJob
{
    [Display(Name = "نامشخص")]
    Unknown = 0,
    [Display(Name = "کارمند")]
    Employee = 1,
    [Display(Name = "آزاد")]
    SelfEmployed = 2,
    [Display(Name = "محصل")]
    Student = 3,
    [Display(Name = "خانه دار")]
    Housewife = 4,
    [Display(Name = "بازنشسته")]
    Retired = 5,
    [Display(Name = "بیکار")]
    Unemployed = 6
}

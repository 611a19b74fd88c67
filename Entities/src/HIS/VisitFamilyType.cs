/*
 * Odd or even, with None at 0 as the unset default.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS;

public enum VisitFamilyType 
{
    [Display(Name= "-")]
    None = 0,

    [Display(Name = "فرد")]
    Odd = 1,

    [Display(Name = "زوج")]
    Even = 2
}

using System.ComponentModel.DataAnnotations;

namespace Entities.Person;

/// <summary>
/// There is no zero member, so the unset default 0 matches no name.
/// </summary>
public enum AssistType
{
    [Display(Name = "موظف")]
    Movazaf = 1,

    [Display(Name = "اضافه کار")]
    EzafehKar = 2,

    [Display(Name = "شرکتی")]
    Sherkati = 3,

    [Display(Name = "طرف قرارداد")]
    GhararDad = 5,

    /// <summary>
    /// A patient, not staff: the rows the turn-rating patient-list report reads.
    /// </summary>
    [Display(Name = "بیمار")]
    Patient = 4
}

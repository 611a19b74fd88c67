/*
 * Two turn kinds, at 3 and 4; an unset field's 0 names neither.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS;

public enum TurnRatingType
{
    [Display(Name = "نوبت دهی")]
    TurnRating = 3,

    [Display(Name = "سهمیه")] 
    Qouta = 4
}

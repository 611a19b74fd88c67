/*
 * States of a turn request, numbered 0 to 5 with Persian display labels; an unset field holds 0,
 * Requested.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS;

public enum TurnRateStatus
{
    [Display(Name = "درخواست شده")]
    Requested = 0,

    [Display(Name = "در حال بررسی")] 
    Pending = 1,

    [Display(Name = "تکمیل خرید")] 
    Completed = 2,

    [Display(Name = "تماس")] 
    Called = 3,

    [Display(Name = "انجام شده")]
    Done = 4,

    [Display(Name = "لغو شده")]
    Rejected = 5

}

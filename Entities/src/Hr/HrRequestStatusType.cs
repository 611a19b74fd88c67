/*
 * HR request states run from Requested, the 0 default, through Viewed and Printed to Confirmed at
 * 3.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.Hr;

public enum HrRequestStatusType
{
    [Display(Name = "درخواست شده")]
    Requested = 0,

    [Display(Name = "مشاهده شده")] 
    Viewed = 1,

    [Display(Name = "چاپ شده")] 
    Printed = 2,

    [Display(Name = "تایید شده")]
    Confirmed = 3,
}

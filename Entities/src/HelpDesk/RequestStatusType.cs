/*
 * Help-desk request states are numbered 1, 2, 3 and 5; no member has 4 or 0.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.HelpDesk;

public enum RequestStatusType
{
    [Display(Name = "درخواست شده")]
    Requested = 1,

    [Display(Name = "در حال انجام")] 
    Doing = 2,

    [Display(Name = "انجام شده")] 
    Done = 3,
    
    [Display(Name = "رد شده")]
    Rejected = 5
}

/*
 * Help-desk priorities rise from Low at 1 to Urgent at 4; 0 names no member.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.HelpDesk;

public enum RequestPriorityType
{
    [Display(Name = "کم")] 
    Low = 1,

    [Display(Name = "عادی")] 
    Normal = 2,

    [Display(Name = "فوری")] 
    High = 3,

    [Display(Name = "بحرانی")] 
    Urgent = 4
}

/*
 * Message states run from Draft, the 0 default, through Sent and Read to Reply at 3.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.InternalMessenger;

public enum MessageStatusType
{
    [Display(Name = "پیش نویس")]
    Draft = 0,

    [Display(Name = "ارسال شده")] 
    Sent = 1,

    [Display(Name = "خوانده شده")]
    Read = 2,

    [Display(Name = "پاسخ داده شده")] 
    Reply = 3
}

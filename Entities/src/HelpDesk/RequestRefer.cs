/*
 * Whether a help-desk request has been referred; unset fields default to NoneRefered.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.HelpDesk;

public enum RequestRefer
{
    [Display(Name = "ارجاع نشده")]
    NoneRefered = 0,

    [Display(Name = "ارجاع شده")]
    Refered = 1
}

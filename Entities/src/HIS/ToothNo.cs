/*
 * Numbers teeth 1 to 8, each displayed as its own value in text, so the label shown equals the
 * stored number.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS;

public enum ToothNo
{
    [Display(Name = "1")] Ghodami1 = 1,

    [Display(Name = "2")] Ghodami2 = 2,

    [Display(Name = "3")] Ghodami3 = 3,

    [Display(Name = "4")] Khalfi1 = 4,

    [Display(Name = "5")] Khalfi2 = 5,

    [Display(Name = "6")] Khalfi3 = 6,

    [Display(Name = "7")] Khalfi4 = 7,

    [Display(Name = "8")] Aghl = 8

}

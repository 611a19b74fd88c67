/*
 * Two request kinds, values 0 and 1, each carrying a display label.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels.HIS.BmiHealthService;

public enum BmiValidityType
{
    [Display(Name = "استعلام")]
    Validity,
    [Display(Name = "پذیرش نسخه")]
    Submit
}

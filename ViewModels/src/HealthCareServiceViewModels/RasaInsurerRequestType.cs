/*
 * Insurer codes are explicit and not contiguous: 0, 1 and 3. Value 2 has no name.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels.HealthCareServiceViewModels;

public enum RasaInsurerRequestType
{
    [Display(Name = "بیمه دی")]
    Day = 0,

    [Display(Name = "آتیه سازان حافظ")]
    AtiyehSazan = 1,

    [Display(Name = "ایران")]
    Iran = 3
}

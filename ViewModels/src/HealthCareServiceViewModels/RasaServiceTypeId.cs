/*
 * Service type ids are explicitly 1 and 2, so the default 0 has no member.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels.HealthCareServiceViewModels;

public enum RasaServiceTypeId
{
    [Display(Name = "سرپایی")]
    OutPatient = 1,

    [Display(Name = "بستری")]
    InPatient = 2
}

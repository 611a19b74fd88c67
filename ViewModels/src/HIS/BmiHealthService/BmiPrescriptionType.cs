/*
 * Two prescription page kinds, values 0 and 1, each with a display label.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels.HIS.BmiHealthService;

public enum BmiPrescriptionType
{
    [Display(Name = "سبز : خدمات")]
    service_page,

    [Display(Name = "صورتی : ویزیت")]
    doctor_page
}

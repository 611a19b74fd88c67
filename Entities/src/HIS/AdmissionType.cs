/*
 * Admission kinds with Persian display names. GetPermitLocationsByAdmissionAsync maps each kind to
 * a location admit flag.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.HIS
{
    public enum AdmissionType
    {
        [Display(Name = "سرپایی")]
        Clinic = 1,
        [Display(Name = "اورژانس")]
        Emergency = 2,
        [Display(Name = "بستری")]
        Inpatient = 3
    }
}

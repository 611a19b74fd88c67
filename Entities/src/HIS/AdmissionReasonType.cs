/*
 * Categories of admission reason code with English Display labels. Values run 0–6, and
 * NoneStandard is what an unset field reads as.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.HIS
{
    public enum AdmissionReasonType
    {
        [Display(Name = "NoneStandardCode")]
        NoneStandard = 0,
        [Display(Name = "Process code")]
        ProcessCode = 1,
        [Display(Name = "Symptom/Complaints")]
        Symptom = 2,
        [Display(Name = "Infections")]
        Infections = 3,
        [Display(Name = "Injuries")]
        Injuries = 4,
        [Display(Name = "Other")]
        Other = 5,
        [Display(Name = "OtherDignosis")]
        OtherDignosis = 6
    }
}

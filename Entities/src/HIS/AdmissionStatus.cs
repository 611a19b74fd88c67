using System.ComponentModel.DataAnnotations;

namespace Entities.HIS
{
    /// <summary>
    /// Whether the admission has been sent on (to the ward, the insurer or the central server).
    /// </summary>
    public enum AdmissionStatus
    {
        [Display(Name = "ارسال نشده")]
        NotSent = 0,
        [Display(Name = "ارسال شده")]
        Send = 1
    }
}

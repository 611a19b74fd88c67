/*
 * Input for discharging a patient and opening a new admission: the target section, the new
 * admission date and the discharge date, with both dates as Persian strings.
 */
using Common.Attributes;
using System.ComponentModel.DataAnnotations;

namespace ViewModels.HIS;

public class DischargeAndReAdmitViewmodel
{
    [Display(Name = "انتخاب بخش")]
    public int LocationId { get; set; }
    [Display(Name = "تاریخ پذیرش جدید")]
    public string PersianNewAdmissionDate { get; set; }

    /// <summary>
    /// تاریخ ترخیص
    /// </summary>
    [Display(Name = "تاریخ ترخیص")]
    public string PersianDischargeDate { get; set; }
}

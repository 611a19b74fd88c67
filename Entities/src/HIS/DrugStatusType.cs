/*
 * Prescription delivery status: Open (0) is the default and Delivered (1) the only other value.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.HIS;
public enum DrugStatusType
{
    [Display(Name = "نسخه های باز")]
    Open = 0,
    [Display(Name = "تحویل داده شده")]
    Delivered = 1
}

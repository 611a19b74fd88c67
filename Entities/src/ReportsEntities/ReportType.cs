/*
 * Whether a report is general, the 0 default, or private.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.ReportsEntities;

public enum ReportType
{
    [Display(Name = "عمومی")] 
    General = 0,

    [Display(Name = "اختصاصی")]
    Private = 1,
}

/*
 * Shows a report as a chart at 1 or a grid at 2.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.ReportsEntities;

public enum ReportResultTypes
{
    [Display(Name = "نموداری")]
    Chart = 1,

    [Display(Name = "جدول")]
    Grid = 2,

}

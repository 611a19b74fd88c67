/*
 * Chooses Persian (1) or Gregorian (2) dates for a report; 0 names neither.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.ReportsEntities;

public enum ReportCalendarTypesParameter
{
    [Display(Name = "تاریخ شمسی")] 
    Persian = 1,

    [Display(Name = "تاریخ میلادی")] 
    Gregorian = 2,

    
}

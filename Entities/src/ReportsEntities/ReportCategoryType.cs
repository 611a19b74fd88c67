/*
 * Report category: medical, the 0 default, or financial or administrative.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.ReportsEntities;

public enum ReportCategoryType
{
    [Display(Name = "درمانی")] Medical = 0,

    [Display(Name = "مالی")] Finance = 1,

    [Display(Name = "اداری")] Office = 2
}

/*
 * Filter for a report over a range of prescription dates. It holds two required Persian date
 * strings, a dropdown of reports with the chosen ReportId, and the location. It also carries
 * report settings: a file name, a flag for using a stored procedure with that procedure's name, a
 * from–to visit date pair and an optional usage type.
 */
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;
using ViewModels.HIS;

namespace ViewModels.HumanResourceViewmodels;

public class UserProccedsDoServiceViewmodel : CommonViewmodel
{
    [Display(Name = "نسخه از")]
    [Required(ErrorMessage = "وارد کردن '{0}' الزامی است")]
    [JsonPropertyName("PersianVisitDateFrom")]
    public string PersianVisitDateFrom { get; set; }
    [Display(Name = "نسخه تا")]
    [Required(ErrorMessage = "وارد کردن '{0}' الزامی است")]
    [JsonPropertyName("PersianVisitDateTo")]
    public string PersianVisitDateTo { get; set; }

    /// <summary>
    /// SelectList feeds the report dropdown, and the chosen value binds to ReportId.
    /// </summary>
    public SelectList ReportIds { get; set; }
    [Display(Name = "نام گزارش")]
    public int ReportId { get; set; }
    public int LocationId { get; set; } 

    public string ReportFileName { get; set; }

    public bool IsUsingStoredProcedure { get; set; }

    public string StoredProcedureName { get; set; }
    public VisitDateFromTo VisitDateFromTo { get; set; }

    public ReportUsageType? ReportUsageType { get; set; }
}

/*
 * Links a report to a location with its number, file name, usage type and category type. It also
 * holds a flag and a stored procedure name for reports produced that way.
 */
using Entities.ReportsEntities;
using System.ComponentModel.DataAnnotations;

namespace ViewModels.ReportRequiermentsViewModels
{
    public class LocationReportsViewmodel
    {
        [Display(Name = "گزارش")]
        public int ReportId { get; set; }

        [Display(Name = "شماره")]
        public string ReportNo { get; set; }


        [Display(Name = "نام گزارش")]
        public string FileName { get; set; }
        public int LocationId { get; set; }

        public ReportUsageType ReportUsageType { get; set; }

        public ReportCategoryType ReportCategoryType { get; set; }

        public bool IsUsingStoredProcedure { get; set; }

        public string StoredProcedureName { get; set; }
    }
}

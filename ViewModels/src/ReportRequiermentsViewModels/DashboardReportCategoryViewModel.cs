/*
 * Describes a dashboard report definition for edit forms and JSON grids: name, parent group,
 * display flags, result and period types, location type and category. Several values appear twice,
 * once as an enum or bool for binding and once as a string for display under its own JSON key.
 */
using static DateCoordinatorForReport;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.ReportRequiermentsViewModels
{
    public class DashboardReportCategoryViewModel
    {
        [JsonPropertyName("Id")]
        public int? ReportId { get; set; }

        [Display(Name = "گزارش")]
        [JsonPropertyName("گزارش")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        public string ReportName { get; set; }

        /// <summary>
        /// JsonIgnore keeps the parent id out of serialized JSON, so JSON readers see the group
        /// only through ParentReportName.
        /// </summary>
        [JsonPropertyName("PID")]
        [JsonIgnore]
        public int? ParentReportID { get; set; }

        [Display(Name = "گروه")]
        [JsonPropertyName("گروه")]
        public string ParentReportName { get; set; }

        [JsonPropertyName("Description")]
        public string Description { get; set; }

        [Display(Name = "نمایش در داشبورد مدیریتی")]
        [JsonPropertyName("ShowInManagement")]
        public bool CanShowInManagementDashboard { get; set; }

        /// <summary>
        /// Text counterpart of CanShowInManagementDashboard, serialized under its own key. Both
        /// properties share one display name.
        /// </summary>
        [Display(Name = "نمایش در داشبورد مدیریتی")]
        [JsonPropertyName("CanShowInManagement")]
        public string CanShowInManagement { get; set; }

        [Display(Name = "محاسبه درصدی تخت")]
        [JsonPropertyName("محاسبه درصد تخت")]
        public bool CalculatePercent { get; set; }

        [JsonPropertyName("ReportAxis")]
        public string ReportAxis { get; set; }

        [JsonPropertyName("ReportResultType")]
        public ReportResultTypes ReportResultType { get; set; }

        /// <summary>
        /// Text form of ReportResultType. It is a separate auto-property, so setting either one
        /// leaves the other unchanged.
        /// </summary>
        [JsonPropertyName("نوع")]
        public string ReportResultTypes { get; set; }

        [JsonPropertyName("ReportPeriodType")]
        public ReportPeriodTypes ReportPeriodType { get; set; }

        [JsonPropertyName("نوع مرکز")]
        public BaseLocationType BaseLocationType { get; set; }

        [JsonPropertyName("ReportCategoryType")]
        public ReportCategoryType ReportCategoryType { get; set; }

        [JsonPropertyName("نوع گروه")]
        public string ReportCategoryTypeName { get; set; }

        /// <summary>
        /// Text form of ReportPeriodType. Like the other string twins, it must be filled alongside
        /// the enum.
        /// </summary>
        [JsonPropertyName("زمان")]
        public string ReportPeriodTypes { get; set; }

        /// <summary>
        /// Entity list of groups, excluded from JSON output.
        /// </summary>
        [JsonIgnore]
        public virtual List<DashboardReportCategory> ReportGroups { get; set; }

        [JsonPropertyName("LocationID")]
        public int LocationID { get; set; }

        [Display(Name = "لینک فرم مرتبط")]
        [JsonPropertyName("RelatedLink")]
        public string RelatedLink { get; set; }


        /// <summary>
        /// Row number for grid display, serialized under its own key.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
    }
}

/*
 * Defines a dashboard report node. Reports form a tree through a nullable parent id. Each node
 * links to the stored procedure rows and stored data points that feed it.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using Entities.BaseEntities;
using static DateCoordinatorForReport;
using Entities.ReportsEntities;

namespace Entities.LocationsEntities;
[Description("تعریف گزارشهای مدیریتی")]
public class DashboardReportCategory : BaseEntity
{
    
    /// <summary>
    /// The key is serialized to JSON as "Id" rather than "ReportID", so clients read the report key
    /// under that name.
    /// </summary>
    [JsonPropertyName("Id")]
    public int ReportID { get; set; }

    [JsonPropertyName("ReportName")]
    public string ReportName { get; set; }

    public string ReportAxis { get; set; }
    public bool? CanShowInManagmentDashboard { get; set; }
    public bool? CalculatePercent { get; set; }

    public ReportResultTypes ReportResultType { get; set; }

    public ReportPeriodTypes ReportPeriodType { get; set; }

    public ReportCategoryType? ReportCategoryType { get; set; }

    /// <summary>
    /// Kept out of JSON, so serializing a report does not pull in its procedure rows.
    /// </summary>
    [JsonIgnore]
    public List<LocationDashbordSP> LocationDashbordSPs { get; set; }

    /// <summary>
    /// Null for a top-level report; otherwise it holds the ReportID of the Parent row.
    /// </summary>
    [ForeignKey(nameof(Parent))]
    public int? ParentReportID { get; set; }

    public virtual DashboardReportCategory? Parent { get; set; }

    public virtual ICollection<DashboardReportCategory> ReportCategory { get; set; }

    public virtual ICollection<ReportsData> ReportsData { get; set; }
    public string RelatedLink { get; set; }
}

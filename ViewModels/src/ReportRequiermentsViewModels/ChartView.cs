/*
 * Carries one chart data point, a label and a numeric value serialized under the keys "name" and
 * "y", tagged with its report's period type, result type, report name and related link.
 */
using static DateCoordinatorForReport;
using Entities.ReportsEntities;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.ReportRequiermentsViewModels
{
    public class ChartView
    {
        [Key]
        public int ChartViewId { get; set; }
        [JsonPropertyName("name")]
        public string StringValue { get; set; }
        [JsonPropertyName("y")]
        public double dblValue { get; set; }

        public ReportPeriodTypes ReportPeriodType { get; set; }

        public ReportResultTypes ReportResultType { get; set; }
        public string ReportName { get; set; }
        public string RelatedLink { get; set; }
    }
}

/*
 * Flat row for one computed report result at a location: report and parent ids, the result as a
 * string, result and period types, a string date range, a series name, a drill-down string and a
 * related link.
 */
using Entities.ReportsEntities;
using System.Text.Json.Serialization;

namespace ViewModels.ReportRequiermentsViewModels
{
    public class ReportIndexedViewModel
    {
        public int ReportID { get; set; }
        public int ParentReportID { get; set; }
        public int LocationID { get; set; }
        public string LocationName { get; set; }
        public string ReportResult { get; set; }
        public string ReportName { get; set; }
        public ReportResultTypes ReportResultType { get; set; }
        public DateCoordinatorForReport.ReportPeriodTypes ReportPeriodType { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string SeriesName { get; set; }
        public string DrillDown { get; set; }
        public string RelatedLink { get; set; }
    }
}

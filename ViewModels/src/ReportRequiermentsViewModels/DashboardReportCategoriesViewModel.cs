/*
 * Flat record that pairs a report and its parent with a location, and adds the result type, a
 * from/to date range kept as strings, and a related link.
 */
using Entities.ReportsEntities;

namespace ViewModels.ReportRequiermentsViewModels
{
    public class DashboardReportCategoriesViewModel
    {
        public int ParentReportId { get; set; }
        public int ReportId { get; set; }
        public int LocationId { get; set; }
        public string LocationName { get; set; }
        public string ReportName { get; set; }

        public ReportResultTypes ReportResultTypes { get; set; }

        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string RelatedLink { get; set; }


    }
}

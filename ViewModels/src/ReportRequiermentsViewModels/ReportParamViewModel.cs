/*
 * Input for running a report: a string date range, a report id and a location id.
 */
namespace ViewModels.ReportRequiermentsViewModels
{
    public class ReportParamViewModel
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public int ReportID { get; set; }
        public int LocationID { get; set; }
    }
}

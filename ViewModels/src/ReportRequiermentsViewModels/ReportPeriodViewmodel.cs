namespace ViewModels.ReportRequiermentsViewModels
{
    /// <summary>
    /// A report's period: from a day to a day.
    /// </summary>
    public class ReportPeriodViewmodel
    {
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
    }
}

/*
 * Minimal chart point, with a label in name and a value in y.
 */
namespace ViewModels.ReportRequiermentsViewModels
{
    public class ReportChart
    {
        public string name { get; set; }
        public double y { get; set; }
    }
}

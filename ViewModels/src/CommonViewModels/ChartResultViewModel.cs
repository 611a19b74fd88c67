/*
 * Holds one chart point: a label with a main number and two extra values.
 */
namespace ViewModels.CommonViewModels
{
    public class ChartResultViewModel
    {
        public double data { get; set; }
        public double value1 { get; set; }
        public double value2 { get; set; }
        public string label { get; set; }

    }
}

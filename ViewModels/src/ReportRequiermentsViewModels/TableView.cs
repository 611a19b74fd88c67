/*
 * Generic table row for report output: three string and two numeric fields, plus period, group,
 * report, axis, department and link details.
 */
using Entities.ReportsEntities;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.ReportRequiermentsViewModels
{
    public class TableView
    {
        [Key]
        public int ViewId { get; set; }
        /// <summary>
        /// The first two string fields serialize as name and y, the keys used by chart points,
        /// though y here holds text.
        /// </summary>
        [JsonPropertyName("name")]
        public string strField1 { get; set; }
        [JsonPropertyName("y")]
        public string strField2 { get; set; }
        public string strField3 { get; set; }
        public double dblField1 { get; set; }
        public double dblField2 { get; set; }

        public DateCoordinatorForReport.ReportPeriodTypes ReportPeriodType { get; set; }
        public string GroupName { get; set; }
        public string ReportName { get; set; }
        public string ReportAxis { get; set; }
        public string DepartmentName { get; set; }
        public string RelatedLink { get; set; }
    }
}

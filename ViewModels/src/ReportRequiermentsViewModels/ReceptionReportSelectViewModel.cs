/*
 * Carries the choice of a reception report: report id and name, location, admission id, optional
 * usage type and category type. The constructors prefill either the location alone or the
 * admission, report and usage type.
 */
using Entities.ReportsEntities;
using System.ComponentModel.DataAnnotations;

namespace ViewModels.ReportRequiermentsViewModels
{
    public class ReceptionReportSelectViewModel
    {
        public ReceptionReportSelectViewModel()
        {
        }

        public ReceptionReportSelectViewModel(int locationId)
        {
            LocationId = locationId;
        }

        /// <summary>
        /// ReportUsageType is nullable, so callers may pass null for it.
        /// </summary>
        public ReceptionReportSelectViewModel(long admissionId, int reportId , ReportUsageType? reportUsageType)
        {
            AdmissionID = admissionId;
            ReportId = reportId;
            ReportUsageType = reportUsageType;
        }

        [Display(Name = "نام گزارش")]
        public int ReportId { get; set; }

        [Display(Name = "نام گزارش")]
        public string ReportName { get; set; }

        public int LocationId { get; set; }

        public long AdmissionID { get; set; }

        public ReportUsageType? ReportUsageType { get; set; }

        public ReportCategoryType ReportCategoryType { get; set; }
    }
}

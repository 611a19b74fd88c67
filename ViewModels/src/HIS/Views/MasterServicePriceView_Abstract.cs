/*
 * Slim price row holding a subset of MasterServicePriceView's properties under the same names and
 * types. There is no inheritance between the two and no pattern on TotalAmount here, so copying
 * needs a field-by-field mapping.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace ViewModels.HIS.Views
{
    public class MasterServicePriceView_Abstract
    {
        public decimal TotalAmount { get; set; }

        public Int64 MasterServiceId { get; set; }

        public string HistoryName { get; set; }
        public DateTime ApplyDate { get; set; }
        public int LocationId { get; set; }
        public int OutPatientPercentage { get; set; }
        public bool? HasStar { get; set; }
        public bool? HasSign { get; set; }
        public bool? HasAddition { get; set; }

        public int InsurerId { get; set; }
        public int? InsuranceBoxId { get; set; }
        public bool? HasDiffrence { get; set; }
        public int? DiffrentInsurerPercent { get; set; }
        public bool? IsDiffrentInsurerPercent { get; set; }
    }

}

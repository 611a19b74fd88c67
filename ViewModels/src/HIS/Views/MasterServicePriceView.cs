/*
 * Flat price row for one master service under an insurer history entry at a location. It carries
 * total and insurer amounts, the professional, technical and anesthesia values and factors, and
 * the patient-share percentages.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace ViewModels.HIS.Views
{
    /// <summary>
    /// Only TotalAmount carries a validation rule. The pattern accepts 12.5 or 12,50 but rejects
    /// 12.345 and -3, since neither a third decimal nor a minus sign fits. Under a culture that
    /// writes decimals with a comma the text form is 12,5, which the comma branch covers.
    /// </summary>
    public class MasterServicePriceView
    {

        /// <summary>
        /// The pattern needs at least one digit, then optionally a dot or comma and at most two decimals. It checks the
        /// text form of the value, so a whole number written as "100" without a separator passes.
        /// </summary>
        [RegularExpression(@"^\d+([.,]\d{0,2})?$")]
        public decimal TotalAmount { get; set; }

        public decimal Total { get; set; }
        /// <summary>
        /// InsurerAmount is nullable while Total and TotalAmount are not, so only the insurer part
        /// can be missing.
        /// </summary>
        public decimal? InsurerAmount { get; set; }

        public Int64 MasterServiceId { get; set; }

        public string NationalCode { get; set; }
        public string ServiceName { get; set; }
        public int InsurerHistoryId { get; set; }
        public int InsurerHistoryDetailId { get; set; }
        public int InsurersLocationsId { get; set; }
        public string HistoryName { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime ApplyDate { get; set; }
        public decimal ProfessionalValue { get; set; }
        public decimal TechnicalValue { get; set; }
        public decimal AnesthesiaValue { get; set; }
        public decimal FixedCostValue { get; set; }
        public bool IsFixedCost { get; set; }
        public int LocationId { get; set; }
        public string LocationName { get; set; }
        public string InsurerName { get; set; }
        /// <summary>
        /// Percentages are whole ints, so a share such as 12.5 cannot be held.
        /// </summary>
        public int InPatientPercentage { get; set; }
        public int OutPatientPercentage { get; set; }
        public int UnderCarePatientPercentage { get; set; }
        public bool? HasStar { get; set; }
        public bool? HasSign { get; set; }
        public bool? HasAddition { get; set; }
        public string RvuServiceName { get; set; }
        /// <summary>
        /// KProfessional, KTechnical and KAnesthesia are nullable while KP, KT and KA are not, and
        /// the class does not fill one set from the other.
        /// </summary>
        public decimal? KProfessional { get; set; }
        public decimal? KTechnical { get; set; }
        public decimal? KAnesthesia { get; set; }
        public int? Release { get; set; }
        public decimal KP { get; set; }
        public decimal KT { get; set; }
        public decimal KA { get; set; }
        public int InsurerId { get; set; }
        public int InsurerType { get; set; }
        public int? DiffrentInsurerPercent { get; set; }
        public bool? IsDiffrentInsurerPercent { get; set; }
        public int? InsuranceBoxId { get; set; }
        public bool? HasDiffrence { get; set; }
        public int GroupCategoryId { get; set; }
        public int SubCategoryId { get; set; }
        public bool IsActive { get; set; }
        public string RasaServiceCode { get; set; }
        public string SubCategoryName { get; set; }
        public string DisplayServiceName { get; set; }
        public bool msIsActive { get; set; }
        public bool? IsDrug { get; set; }

    }
}

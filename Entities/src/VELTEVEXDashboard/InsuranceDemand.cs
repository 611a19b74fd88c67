/*
 * Tracks insurance claim settlement figures per location, insurance box and financial year. A
 * Persian month and a Persian date string are stored beside the Gregorian settle date.
 * FinancialYear rows group the demands of one year.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Entities.BaseEntities;
using static DateCoordinatorForReport;
using Entities.HIS;
using Entities.LocationsEntities;

namespace Entities.VELTEVEXDashboard
{
    [Description("مطالبات بیمه")]
    public class InsuranceDemand : BaseEntity
    {
        public int InsuranceDemandId { get; set; }
        public double Sent { get; set; }//ارسال شده
        public double Progressing { get; set; }//در حال بررسی
        public double Acceptance { get; set; }//تایید شده
        public double Deficitions { get; set; }//مغایرت ها
        public double Rejected { get; set; }//قطع پرداخت
        public double Prepayment { get; set; }//پرداخت شده همراه مغایرت
        public double Payment { get; set; }//خالص واریزی
        public double Remaining { get; set; }//تسویه نشده
        public DateTime SettleDate { get; set; }
        /// <summary>
        /// Serialized and displayed under a Persian month label rather than the property name.
        /// </summary>
        [JsonPropertyName("ماه")]
        [Display(Name = "ماه")]
        public PersianMonthEnum PersianMonth { get; set; }

        public string? PersianSettleDate { get; set; }
        public int LocationID { get; set; }
        public Locations Locations { get; set; }
        /// <summary>
        /// The insurance box and financial year links are nullable, so a demand can be stored
        /// without either.
        /// </summary>
        public int? InsuranceBoxId { get; set; }
        public InsuranceBox InsuranceBoxes { get; set; }
        public int? FinancialYearID { get; set; }
        public FinancialYear FinancialYear { get; set; }

    }

    [Description("تعریف سال مالی")]
    public class FinancialYear : BaseEntity
    {
        public int FinancialYearId { get; set; }
        /// <summary>
        /// Plain int year number; nothing here restricts its range.
        /// </summary>
        public int Year_ { get; set; }
        public ICollection<InsuranceDemand> InsuranceDemands { get; set; }
    }


}

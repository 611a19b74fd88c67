/*
 * One dated balance snapshot for a bank branch account at a location, splitting money into cash,
 * transferred and uncommitted amounts.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using Entities.BaseEntities;
using Entities.LocationsEntities;

namespace Entities.PublicEntities
{
    [Description("موجودی حساب")]
    public class BankCash : BaseEntity
    {
        public long Id { get; set; }
        public DateTime ReportDate { get; set; }
        /// <summary>
        /// Decimal keeps these monetary amounts exact, unlike the double amounts used in other
        /// entities.
        /// </summary>
        public decimal CashAmount { get; set; }
        public decimal TransferAmount { get; set; }
        public decimal UnCommitAmount { get; set; }

        public int BankBranchId { get; set; }
        public BankBranch BankBranch { get; set; }

        public int LocationId { get; set; }
        public Locations Locations { get; set; }
    }
}

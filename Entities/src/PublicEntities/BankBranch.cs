/*
 * A branch account under one bank, holding a branch name and an account number. It is owned by a
 * location and collects the cash balance rows recorded against it.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using Entities.BaseEntities;
using Entities.LocationsEntities;

namespace Entities.PublicEntities
{
    [Description("حسابهای بانکی")]
    public class BankBranch : BaseEntity
    {
        public int Id { get; set; }

        public string BranchName { get; set; }

        public string AccountNo { get; set; }

        public int BankId { get; set; }
        public Bank Banks { get; set; }
        public int LocationId { get; set; }
        public Locations Locations { get; set; }
        public ICollection<BankCash> BankCash { get; set; }
    }
}

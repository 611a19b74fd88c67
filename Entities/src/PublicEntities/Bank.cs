/*
 * A named bank and the rows that refer to it: doctors, branch accounts and cash balance records,
 * each exposed as a collection navigation.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Entities.BaseEntities;
using Entities.HIS;

namespace Entities.PublicEntities
{
    [Description("بانکها")]
    public class Bank : BaseEntity
    {
        public int Id { get; set; }
        public string BankName { get; set; }

        public ICollection<Doctors> Doctors { get; set; }
        public ICollection<BankBranch> BankBranches { get; set; }
        public ICollection<BankCash> BankCash { get; set; }
    }
}

/*
 * A single amount posted to one admission, tagged with a CashOperationType. It links to Cash rows
 * through the Cash collection and to one CashDiscount.
 */
using Entities.BaseEntities;
using Entities.IdentityEntities;
using System.Collections.Generic;

namespace Entities.HIS
{
    public class BillingAccount : BaseEntity
    {
        public long Id { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// AdmissionId is non-nullable, so every billing entry belongs to an admission.
        /// </summary>
        public long AdmissionId { get; set; }
        public Admission Admission { get; set; }

        public CashOperationType CashOperationType { get; set; }
        public long? CashId { get; set; }
        public ICollection<Cash> Cash { get; set; }
        public User InserterUser { get; set; }
        public User UpdaterUser { get; set; }
        public CashDiscount CashDiscounts { get; set; }



    }
}

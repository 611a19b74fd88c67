/*
 * One cash transaction at a location with its number, amount, operation type and payment type. It
 * can be tied to a billing account through BillingId and holds the card-terminal data of the
 * payment.
 */
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using System.Collections.Generic;

namespace Entities.HIS
{
    /// <summary>
    ///  دریافت نقدی
    /// </summary>
    public class Cash : BaseEntity
    {
        public long Id { get; set; }
        public int CashNo { get; set; }
        public decimal Amount { get; set; }
        public CashOperationType CashOperationType { get; set; }
        public PaymentType PaymentType { get; set; }
        public int LocationId { get; set; }
        public Locations Locations { get; set; }
        /// <summary>
        /// BillingId is nullable, so a cash row can exist without a billing account.
        /// </summary>
        public long? BillingId { get; set; }
        public BillingAccount BillingAccounts { get; set; }
        public User InserterUser { get; set; }
        public User UpdaterUser { get; set; }
        public string? TerminalID { get; set; }
        public string? ResNum { get; set; }
        public string? RefrenceData { get; set; }
        /// <summary>
        /// Each CashPaymentDetails row has a required CashId, so every detail belongs to exactly
        /// one Cash.
        /// </summary>
        public ICollection<CashPaymentDetails> CashPaymentDetails { get; set; }


    }
}

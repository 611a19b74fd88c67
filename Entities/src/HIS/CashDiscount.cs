using Entities.BaseEntities;

namespace Entities.HIS
{
    /// <summary>
    ///  تخفیف نقدی
    /// </summary>
    public class CashDiscount : BaseEntity
    {
        public long Id { get; set; }
        public decimal Amount { get; set; }
        public decimal? LastAmount { get; set; }
        public int ParentLocationId { get; set; }// بخش انجام خدمت
        public int LocationId { get; set; }// بخشی که خدمت مورد تخفیف قرار می گیرد می توانند یکسان باشند
        public int CashDiscountTypeId{ get; set; }
        public CashDiscountType CashDiscountType { get; set; }
        /// <summary>
        /// BillingId is optional, so a discount may exist without a billing account.
        /// </summary>
        public long? BillingId { get; set; }
        public BillingAccount BillingAccounts { get; set; }
       
    }
}

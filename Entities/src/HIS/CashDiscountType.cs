/*
 * Lookup of discount types; CashDiscounts lists the discounts of each type.
 */
using Entities.BaseEntities;
using System.Collections.Generic;

namespace Entities.HIS
{
    public class CashDiscountType : BaseEntity
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public ICollection<CashDiscount> CashDiscounts { get; set; }
    }
}

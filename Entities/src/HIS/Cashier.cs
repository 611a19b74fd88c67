/*
 * Cashier enums: the card payment provider, how a payment is made, whether a cash operation is
 * income, refund or discount, and the payment device used.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.HIS
{
    public enum PSPType
    {
        [Display(Name = "سامان کیش")]
        SamanKish = 0,
        [Display(Name = "به پرداخت")]
        BehPardakht = 1,
    }

    public enum PaymentType
    {
        [Display(Name = "نقدی")]
        Cash = 0,
        [Display(Name = "کارت خوان")]
        POS = 1,
        [Display(Name = "کش لس")]
        CashLess = 2,
        [Display(Name = "کارت خوان سیار")]
        POSPortable = 3,
    }

    public enum CashOperationType
    {
        [Display(Name = "دریافت")]
        Income = 0,
        [Display(Name = "بازپرداخت")]
        Refund = 1,
        [Display(Name = "تخفیف")]
        Discount = 2,
    }

    /// <summary>
    /// CashLess is 1 here but 2 in PaymentType, so the two enums cannot be converted by casting the
    /// integer.
    /// </summary>
    public enum CashPaymentDeviceType
    {
        [Display(Name = "PCPos")]
        PCPos = 0,
        [Display(Name = "CashLess")]
        CashLess = 1,
    }

}

/*
 * Money direction: payment at 1, receipt at 2, or a balance carried from the previous period at 5.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.VELTEVEXDashboard;

public enum DepositType
{
    [Display(Name = "پرداخت")]
    Payment = 1,
    [Display(Name = "دریافت")]
    Received = 2,
    [Display(Name = "از دوره قبل ...")]
    Remained = 5
}

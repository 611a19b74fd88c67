/*
 * Describes one payment made against a tax invoice: switch, acceptor and terminal numbers, payment
 * method, tracking and card numbers, payer id, time and amount. The class and each property carry
 * the Persian label that marks them as payment information, and no value is checked here.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.TaxEntities
{
    [DisplayName("")]
    [Description("اطلاعات پرداخت")]
    public class Payment
    {
        [DisplayName("شماره سوییچ پرداخت")]
        [Description("اطلاعات پرداخت")]
        public string iinn { get; set; }

        [DisplayName("شماره پذیرنده فروشگاهی")]
        [Description("اطلاعات پرداخت")]
        public string acn { get; set; }

        [DisplayName("شماره پایانه")]
        [Description("اطلاعات پرداخت")]
        public string trmn { get; set; }

        [DisplayName("روش پرداخت")]
        [Description("اطلاعات پرداخت")]
        public int pmt { get; set; }

        [DisplayName("شماره پیگیری/شماره مرجع")]
        [Description("اطلاعات پرداخت")]
        public string trn { get; set; }

        [DisplayName("شماره کارت پرداخت کننده صورتحساب")]
        [Description("اطلاعات پرداخت")]
        public string pcn { get; set; }

        [DisplayName("شماره/شناسه ملی/کد فراگیر اتباع غیر ایرانی پرداخت کننده صورتحساب")]
        [Description("اطلاعات پرداخت")]
        public string pid { get; set; }

        /// <summary>
        /// pdt is a DateTime, whereas Header stores its times as longs, so the two must be
        /// converted before they can be compared.
        /// </summary>
        [DisplayName("تاریخ و زمان پرداخت")]
        [Description("اطلاعات پرداخت")]

        public DateTime pdt { get; set; }

        [DisplayName("مبلغ پرداختی")]
        [Description("اطلاعات پرداخت")]
        public double pv { get; set; }
    }
}

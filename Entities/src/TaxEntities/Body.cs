/*
 * Describes one line item of a tax invoice. Each property carries a Persian DisplayName label and
 * the same Description value, which groups it with the other line-item fields the way Header and
 * Payment use their own group values. Amounts, rates and quantities are all doubles. Every text
 * field is a plain string with no length bound, unlike Header, which sets MaxLength on several
 * fields. No total is computed here: values such as the amount after discount or the value-added
 * tax amount are stored as given, not derived from fee, quantity or rate.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.TaxEntities
{
    public class Body
    {
        [DisplayName("شناسه کاال/خدمت")]
        [Description("بدنه")]
        public string sstid { get; set; }

        [DisplayName("شرح کاال/خدمت")]
        [Description("بدنه")]
        public string sstt { get; set; }

        [DisplayName("تعداد/مقدار")]
        [Description("بدنه")]
        public double am { get; set; }

        [DisplayName("واحد اندازه گیری")]
        [Description("بدنه")]
        public string mu { get; set; }

        [DisplayName("وزن خالص")]
        [Description("بدنه")]
        public double nw { get; set; }

        [DisplayName("مبلغ واحد")]
        [Description("بدنه")]
        public double fee { get; set; }

        [DisplayName("میزان ارز")]
        [Description("بدنه")]
        public double cfee { get; set; }

        [DisplayName("نوع ارز")]
        [Description("بدنه")]
        public string cut { get; set; }

        [DisplayName("نرخ برابری ارز با ریال")]
        [Description("بدنه")]
        public double exr { get; set; }

        [DisplayName("ارزش ریالی کالا")]
        [Description("بدنه")]
        public double ssrv { get; set; }

        [DisplayName("ارزش ارزی  کالا")]
        [Description("بدنه")]
        public double sscv { get; set; }

        /// <summary>
        /// prdis, dis and adis are labelled as the amount before discount, the discount and the
        /// amount after it. The class does not check or compute adis from the other two.
        /// </summary>
        [DisplayName("مبلغ قبل از تخفیف")]
        [Description("بدنه")]
        public double prdis { get; set; }

        [DisplayName("مبلغ تخفیف")]
        [Description("بدنه")]
        public double dis { get; set; }

        [DisplayName("مبلغ بعد از تخفیف")]
        [Description("بدنه")]
        public double adis { get; set; }

        /// <summary>
        /// vra is labelled as the value-added tax rate and vam as its amount. Both are independent
        /// doubles, so vam is never recalculated from vra here.
        /// </summary>
        [DisplayName("نرخ مالیات بر ارزش افزوده")]
        [Description("بدنه")]
        public double vra { get; set; }

        [DisplayName("مبلغ مالیات بر ارزش افزوده")]
        [Description("بدنه")]
        public double vam { get; set; }

        [DisplayName("موضوع سایرمالیات و عوارض")]
        [Description("بدنه")]
        public string odt { get; set; }

        [DisplayName("نرخ سایرمالیات و عوارض")]
        [Description("بدنه")]
        public double odr { get; set; }

        [DisplayName("مبلغ سایرمالیات و عوارض")]
        [Description("بدنه")]
        public double odam { get; set; }

        [DisplayName("موضوع سایر وجوه قانونی")]
        [Description("بدنه")]
        public string olt { get; set; }

        [DisplayName("نرخ سایر وجوه قانونی")]
        [Description("بدنه")]
        public double olr { get; set; }

        [DisplayName("مبلغ سایر وجوه قانونی")]
        [Description("بدنه")]
        public double olam { get; set; }

        [DisplayName("اجرت ساخت")]
        [Description("بدنه")]
        public double consfee { get; set; }

        [DisplayName("سود فروشنده")]
        [Description("بدنه")]
        public double spro { get; set; }

        [DisplayName("حق العمل")]
        [Description("بدنه")]
        public double bros { get; set; }

        /// <summary>
        /// tcpbs is labelled as the total of construction fee, commission and seller profit,
        /// matching consfee, bros and spro above, but it is stored separately rather than summed.
        /// </summary>
        [DisplayName("جمع کل اجرت، حقالعمل و سود")]
        [Description("بدنه")]
        public double tcpbs { get; set; }

        [DisplayName("سهم نقدی از پرداخت")]
        [Description("بدنه")]
        public double cop { get; set; }

        [DisplayName("سهم مالیات بر ارزش افزوده از پرداخت")]
        [Description("بدنه")]
        public double vop { get; set; }

        [DisplayName("شناسه یکتای ثبت قرارداد حق العمل کاری")]
        [Description("بدنه")]
        public string bsrn { get; set; }

        [DisplayName("مبلغ کل کاال/خدمت")]
        [Description("بدنه")]
        public double tsstam { get; set; }

        [DisplayName("تفاوت نرخ خرید و فروش ارز/ کارمزد فروش ارز")]
        [Description("بدنه")]
        public double pspd { get; set; }

      
    }
}

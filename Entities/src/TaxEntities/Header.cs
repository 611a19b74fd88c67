/*
 * Describes the header of a tax invoice: identifiers, issue and creation times, invoice type and
 * pattern, seller and buyer identities, customs data and invoice-wide totals. Every property
 * carries a Persian DisplayName and a Description value marking it as a header field. Several
 * string fields also carry MaxLength, which bounds their length wherever data annotations are
 * validated; the other strings have no bound. Totals are stored as given and are not summed from
 * the Body lines.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.TaxEntities
{
    public class Header
    {
        [DisplayName("شماره منحصر به فرد مالیاتی")]
        [Description("سرآمد")]
        [MaxLength(22)]
        public string taxid { get; set; }

        /// <summary>
        /// indatim and Indati2m are longs rather than DateTime, so each time is carried as a number
        /// whose unit this class does not fix.
        /// </summary>
        [DisplayName("تاریخ و زمان صدور")]
        [Description("سرآمد")]

        public long indatim { get; set; }

        [DisplayName("تاریخ و زمان ایجاد صورتحساب")]
        [Description("سرآمد")]
        public long Indati2m { get; set; }

        /// <summary>
        /// inty, inp and ins are labelled as invoice type, pattern and subject. They are stored as
        /// plain ints, with no allowed set declared here.
        /// </summary>
        [DisplayName("نوع صورتحساب")]
        [Description("سرآمد")]
        public int inty { get; set; }

        [DisplayName("سریال صورتحساب داخلی حافظه مالیاتی")]
        [Description("سرآمد")]
        [MaxLength(10)]
        public string inno { get; set; }

        /// <summary>
        /// Has the same 22-character bound as taxid and is labelled as the tax number of the
        /// referenced invoice.
        /// </summary>
        [DisplayName("شماره منحصر به فرد مالیاتی صورتحساب مرجع")]
        [Description("سرآمد")]
        [MaxLength(22)]
        public string irtaxid { get; set; }

        [DisplayName("الگوی صورتحساب")]
        [Description("سرآمد")]
        public int inp { get; set; }

        [DisplayName("موضوع صورتحساب")]
        [Description("سرآمد")]
        public int ins { get; set; }

        [DisplayName("شماره اقتصادی فروشنده")]
        [Description("سرآمد")]
        [MaxLength(14)]
        public string tins { get; set; }

        [DisplayName("نوع شخص خریدار")]
        [Description("سرآمد")]
        public int tob { get; set; }

        [DisplayName("شماره/شناسه ملی/شناسه مشارکت مدنی/کد فراگیر")]
        [Description("سرآمد")]
        public string bid { get; set; }

        [DisplayName("شماره اقتصادی خریدار")]
        [Description("سرآمد")]
        public string tinb { get; set; }

        [DisplayName("کد شعبه فروشنده")]
        [Description("سرآمد")]
        public string sbc { get; set; }

        [DisplayName("کد پستی خریدار")]
        [Description("سرآمد")]
        [MaxLength(10)]
        public string bpc { get; set; }

        [DisplayName("کد شعبه خریدار")]
        [Description("سرآمد")]
        [MaxLength(4)]
        public string bbc { get; set; }

        [DisplayName("نوع پرواز")]
        [Description("سرآمد")]
        public int ft { get; set; }

        [DisplayName("شماره گذرنامه خریدار")]
        [Description("سرآمد")]
        [MaxLength(9)]
        public string bpn { get; set; }

        [DisplayName("شماره پروانه گمرکی")]
        [Description("سرآمد")]
        [MaxLength(14)]
        public string scln { get; set; }

        [DisplayName("کد گمرک محل اظهار فروشنده")]
        [Description("سرآمد")]
        [MaxLength(5)]
        public string scc { get; set; }

        /// <summary>
        /// cdcn allows up to 111 characters, far more than the other bounded fields, while cdcd,
        /// its declaration date, is an int rather than a date type.
        /// </summary>
        [DisplayName("شمارهکوتاژاظهارنامهگمرکی")]
        [Description("سرآمد")]
        [MaxLength(111)]
        public string cdcn { get; set; }

        [DisplayName("تاریخ کوتاژ اظهارنامه گمرکی")]
        [Description("سرآمد")]
        public int cdcd { get; set; }

        [DisplayName("شناسه یکتای ثبت قرارداد فروشنده")]
        [Description("سرآمد")]
        public string crn { get; set; }

        [DisplayName("شماره اشتراک/ شناسه قبضبهره بردار")]
        [Description("سرآمد")]
        public string billid { get; set; }

        [DisplayName("مجموع مبلغ قبل از کسرتخفیف")]
        [Description("سرآمد")]
        public double tprdis { get; set; }

        [DisplayName("مجموع تخفیفات")]
        [Description("سرآمد")]
        public double tdis { get; set; }

        [DisplayName("مجموع مبلغ پس از کسر تخفیف")]
        [Description("سرآمد")]
        public double tadis { get; set; }

        [DisplayName("مجموع مالیات بر ارزش افزوده")]
        [Description("سرآمد")]
        public double tvam { get; set; }

        [DisplayName("مجموع سایر مالیات، عوارض و وجوه قانونی")]
        [Description("سرآمد")]
        public double todam { get; set; }

        /// <summary>
        /// tbill is labelled as the invoice total. Like the other t-prefixed totals, it is a stored
        /// double with no link to the Body list, so keeping it equal to the line sums is left to
        /// the code that sets it.
        /// </summary>
        [DisplayName("مجموع صورتحساب")]
        [Description("سرآمد")]
        public double tbill { get; set; }

        [DisplayName("مجموع وزن خالص")]
        [Description("سرآمد")]
        public double tonw { get; set; }

        [DisplayName("مجموع ارزش ریالی")]
        [Description("سرآمد")]
        public double torv { get; set; }

        [DisplayName("مجموع ارزش ارزی")]
        [Description("سرآمد")]
        public double tocv { get; set; }

        [DisplayName("روش تسویه")]
        [Description("سرآمد")]
        public int setm { get; set; }

        /// <summary>
        /// cap and insp are labelled as the cash and credit amounts under settlement method setm.
        /// Nothing here checks that they add up to the total.
        /// </summary>
        [DisplayName("مبلغ پرداختی نقدی")]
        [Description("سرآمد")]
        public double cap { get; set; }

        [DisplayName("مبلغ نسیه")]
        [Description("سرآمد")]
        public double insp { get; set; }

        [DisplayName("مجموع سهم مالیات بر ارزش افزوده از پرداخت")]
        [Description("سرآمد")]
        public double tvop { get; set; }

        [DisplayName("مالیات موضوع ماده17")]
        [Description("سرآمد")]
        public double tax17 { get; set; }
    }
}

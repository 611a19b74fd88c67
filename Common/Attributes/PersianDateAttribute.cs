/*
 * Validates a Persian date typed as text. It splits the text on slash or dash into year, month and
 * day, and checks each part against the Persian calendar.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace Common.Attributes
{
    /// <summary>
    /// A Persian (solar hijri) date written yyyy/MM/dd that exists in the Persian calendar. An
    /// empty value passes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public class PersianDateAttribute : ValidationAttribute
    {
        /// <summary>
        /// The framework shows this base message whenever IsValid returns false.
        /// </summary>
        public PersianDateAttribute() : base("تاریخ وارد شده معتبر نیست")
        {
        }

        public override bool IsValid(object value)
        {
            var text = value?.ToString();
            if (string.IsNullOrWhiteSpace(text))
                return true;
            // A dash is accepted as well as a slash, so 1402-01-15 is read like 1402/01/15.
            var parts = text.Trim().Split('/', '-');
            if (parts.Length != 3 || !int.TryParse(parts[0], out var year) || !int.TryParse(parts[1], out var month) || !int.TryParse(parts[2], out var day))
                return false;
            var calendar = new PersianCalendar();
            // The && chain checks year and month first, so GetDaysInMonth is never called with an
            // out-of-range value. Day 30 of month 12 passes only in a year where
            // GetDaysInMonth(year, 12) returns 30.
            return year is >= 1 and <= 9377 && month is >= 1 and <= 12 && day >= 1 && day <= calendar.GetDaysInMonth(year, month);
        }
    }
}

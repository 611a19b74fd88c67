using System.Globalization;

namespace Common.Utilities
{
    public static class DateTimeExtensions
    {
        private static readonly PersianCalendar Persian = new();

        /// <summary>
        /// The date in the Persian calendar, written with the yyyy, MM, dd, HH, mm and ss parts of
        /// <paramref name="format"/>; an empty format gives yyyy/MM/dd.
        /// </summary>
        public static string ConvertMiladiToShamsi(this DateTime date, string format = "yyyy/MM/dd")
        {
            if (string.IsNullOrEmpty(format))
                format = "yyyy/MM/dd";
            return format.Replace("yyyy", Persian.GetYear(date).ToString("0000"))
                .Replace("MM", Persian.GetMonth(date).ToString("00"))
                .Replace("dd", Persian.GetDayOfMonth(date).ToString("00"))
                .Replace("HH", date.Hour.ToString("00"))
                .Replace("mm", date.Minute.ToString("00"))
                .Replace("ss", date.Second.ToString("00"));
        }

        public static string ConvertMiladiToShamsi(this DateTime? date, string format = "yyyy/MM/dd")
        {
            return date?.ConvertMiladiToShamsi(format);
        }

        /// <summary>
        /// A Persian date yyyy/MM/dd, optionally followed by HH:mm[:ss], as a Gregorian DateTime;
        /// null when it isn't one. Without a time it is the start of the day, or with
        /// <paramref name="endOfDay"/> its last second.
        /// </summary>
        public static DateTime? ConvertShamsiToMiladi(this string persianDate, bool endOfDay = false)
        {
            if (string.IsNullOrWhiteSpace(persianDate))
                return null;
            var parts = persianDate.Fa2En().Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var date = parts[0].Split('/', '-');
            var time = parts.Length > 1 ? parts[1].Split(':') : endOfDay ? ["23", "59", "59"] : [];
            try
            {
                return Persian.ToDateTime(int.Parse(date[0]), int.Parse(date[1]), int.Parse(date[2]),
                    time.Length > 0 ? int.Parse(time[0]) : 0, time.Length > 1 ? int.Parse(time[1]) : 0,
                    time.Length > 2 ? int.Parse(time[2]) : 0, 0);
            }
            catch (Exception e) when (e is FormatException or ArgumentOutOfRangeException or IndexOutOfRangeException or OverflowException)
            {
                return null;
            }
        }

        /// <summary>
        /// The Persian month of today.
        /// </summary>
        public static DateCoordinatorForReport.PersianMonthEnum GetPersianThisMonthEnum()
        {
            return (DateCoordinatorForReport.PersianMonthEnum)Persian.GetMonth(DateTime.Today);
        }

        /// <summary>
        /// The whole years from a birth date to today, as text; empty when there is no date.
        /// </summary>
        public static string GetAge(this DateTime? birthDate)
        {
            if (birthDate == null)
                return "";
            var today = DateTime.Today;
            var age = today.Year - birthDate.Value.Year;
            if (birthDate.Value.Date > today.AddYears(-age))
                age--;
            return age.ToString();
        }

        /// <summary>
        /// The date that a search text holds, written as a Persian date; null when it holds none.
        /// </summary>
        public static DateTime? GetDateTimeForSearch(this string searchText)
        {
            return searchText.ConvertShamsiToMiladi();
        }
    }
}

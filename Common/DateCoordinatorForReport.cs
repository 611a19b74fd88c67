using System.ComponentModel.DataAnnotations;
using System.Globalization;

/// <summary>
/// Turns a report period into the "FromDate" and "ToDate" bounds that reports and stored
/// procedures take, in the Persian or the Gregorian calendar.
/// </summary>
public static class DateCoordinatorForReport
{
    public enum PersianMonthEnum
    {
        [Display(Name = "انتخاب نشده")]
        NullOrEmpty = 0,
        فروردین = 1,
        اردیبهشت = 2,
        خرداد = 3,
        تیر = 4,
        مرداد = 5,
        شهریور = 6,
        مهر = 7,
        آبان = 8,
        آذر = 9,
        دی = 10,
        بهمن = 11,
        اسفند = 12
    }

    public enum ReportPeriodTypes
    {
        [Display(Name = "امروز")]
        Today = 0,
        [Display(Name = "از ابتدای ماه تا امروز")]
        FromMonthStartToDateNow = 1
    }

    private static readonly PersianCalendar Persian = new();

    /// <summary>
    /// The first day of the period and today, as Persian dates yyyy/MM/dd. A month starts on the
    /// first day of the Persian month.
    /// </summary>
    public static Dictionary<string, string> FromDateToDateForPersianDate(ReportPeriodTypes reportPeriodType)
    {
        var (from, to) = Period(reportPeriodType);
        return new Dictionary<string, string> { ["FromDate"] = ToPersian(from), ["ToDate"] = ToPersian(to) };
    }

    /// <summary>
    /// The first and the last moment of the period as Gregorian dates (yyyy-MM-dd), with the
    /// times 00:00:00 and 23:59:59 when <paramref name="withTime"/> is set; "PFromDate" and
    /// "PToDate" are the same days as Persian dates, for showing.
    /// </summary>
    public static Dictionary<string, string> FromDateToDateForMiladyDate(ReportPeriodTypes reportPeriodType = ReportPeriodTypes.FromMonthStartToDateNow, bool withTime = true)
    {
        var (from, to) = Period(reportPeriodType);
        return Milady(from, to, withTime);
    }

    /// <summary>
    /// The last <paramref name="days"/> days before today, up to today.
    /// </summary>
    public static Dictionary<string, string> FromDateToDateForMiladyDate(int days, bool withTime = true)
    {
        return Milady(DateTime.Today.AddDays(-days), DateTime.Today, withTime);
    }

    private static (DateTime From, DateTime To) Period(ReportPeriodTypes reportPeriodType)
    {
        var today = DateTime.Today;
        return reportPeriodType switch
        {
            ReportPeriodTypes.FromMonthStartToDateNow => (today.AddDays(1 - Persian.GetDayOfMonth(today)), today),
            _ => (today, today)
        };
    }

    private static Dictionary<string, string> Milady(DateTime from, DateTime to, bool withTime)
    {
        var format = withTime ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd";
        return new Dictionary<string, string>
        {
            ["FromDate"] = from.Date.ToString(format, CultureInfo.InvariantCulture),
            ["ToDate"] = to.Date.AddDays(1).AddSeconds(-1).ToString(format, CultureInfo.InvariantCulture),
            ["PFromDate"] = ToPersian(from),
            ["PToDate"] = ToPersian(to)
        };
    }

    private static string ToPersian(DateTime date) =>
        $"{Persian.GetYear(date):0000}/{Persian.GetMonth(date):00}/{Persian.GetDayOfMonth(date):00}";
}

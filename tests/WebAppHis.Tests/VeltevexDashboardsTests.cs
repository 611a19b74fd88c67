/*
 * Exercises the VELTEVEX dashboard pages end to end against the in-process web app. Each test
 * signs in a fresh Browser at the first centre and writes rows straight into the database with
 * factory.Add: report groups, reports, a centre's procedures and stored figures. It then requests
 * whole pages or ajax fragments and checks the markup or JSON left in browser.LastPage.
 * factory.Query reads the database back to confirm side effects, such as the emptied figures table
 * or the dashboard view log. WebAppFactory is an xUnit class fixture, so one instance, and the
 * rows added to it, is shared by every test in the class.
 */
using System.Net;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// VELTEVEX: the HR dashboard, the overall dashboard, the integrated dashboard, Rahkaran's
/// orthosis invoices and the treatment deputy's live dashboard. The figures
/// and procedures come from the centres' own servers and Rahkaran, which can't be had here: the
/// stored figures (ReportsData), the report categories and a centre's procedures are added directly.
/// </summary>
public class VeltevexDashboardsTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Each call makes a new Browser and signs it in at the first centre. It returns that centre's
    /// row so tests can build URLs and expected markup from its Id and LocationName.
    /// </summary>
    private async Task<(Browser Browser, Locations Centre)> SignedIn()
    {
        var browser = new Browser(factory);
        return (browser, await browser.SignInAtFirstCentre());
    }

    /// <summary>
    /// A report group, a report of it and the report's procedure at the centre. The procedure's
    /// server is a named pipe, which fails at once here (a TCP address that answers nothing would
    /// wait out the connection's timeout).
    /// </summary>
    private DashboardReportCategory AddProcedure(int centreId, string name, ReportCategoryType type)
    {
        // The group is added first because the report points at it through ParentReportID. The
        // procedure row then ties centre, group and report together, and its name embeds the
        // report id so each procedure is distinct.
        var group = factory.Add(new DashboardReportCategory { ReportName = "گروه " + name, ReportCategoryType = type, IsActive = true });
        var report = factory.Add(new DashboardReportCategory { ReportName = name, ParentReportID = group.ReportID, ReportCategoryType = type, IsActive = true });
        factory.Add(new LocationDashbordSP
        {
            LocationID = centreId, ParentReportId = group.ReportID, ReportId = report.ReportID, IPAddress = "np:centre-db", DbName = "Hospital",
            DbUserName = "dash", DbPassword = "secret", ProcedureName = "sp_" + report.ReportID, CalendarType = ReportCalendarTypesParameter.Gregorian, IsActive = true
        });
        // Returns the report rather than the procedure, since tests look things up and build URLs
        // by ReportID.
        return report;
    }

    /// <summary>
    /// Writes one stored figure, where name and y are a point's label and value. InsertDate is
    /// fixed to 2024-03-25, which is 1403/01/06 in the Persian calendar, the date the overall
    /// dashboard prints.
    /// </summary>
    private ReportsData AddFigure(int procedureId, int reportId, string report, int locationId, string location, string name, double y) =>
        factory.Add(new ReportsData
        {
            ProcedureID = procedureId, ReportID = reportId, ReportName = report, LocationID = locationId, LocationName = location,
            name = name, y = y, InsertDate = new DateTime(2024, 3, 25)
        });

    [Fact]
    public async Task HrDashboardOffersTheCentresWithOfficeReportsAndLoadsTheirGroups()
    {
        var (browser, centre) = await SignedIn();
        // Before any office procedure exists, the page still answers OK and shows its "no office
        // report for any centre" message.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/VELTEVEX/HrDashboard")).StatusCode);
        Assert.Contains("گزارش اداری برای هیچ مرکزی تعریف نشده است.", browser.LastPage);

        var report = AddProcedure(centre.Id, "کارکنان حاضر", ReportCategoryType.Office);
        await browser.Get("/VELTEVEX/HrDashboard");
        // Once an office procedure exists, its centre is offered as an option, and the page links
        // to GetReportCategories for loading that centre's groups.
        Assert.Contains($"<option value=\"{centre.Id}\">{centre.LocationName}</option>", browser.LastPage);
        Assert.Contains("/VELTEVEX/ViewDashboard/GetReportCategories?id=", browser.LastPage);

        // categoryType=2 finds the office procedure just added, and the links it returns keep
        // categoryType=2. categoryType=1 finds none for this centre and answers the "no report
        // defined" message.
        await browser.Get($"/VELTEVEX/ViewDashboard/GetReportCategories?id={centre.Id}&categoryType=2", ajax: true);
        Assert.Contains("گروه کارکنان حاضر", browser.LastPage);
        Assert.Contains("categoryType=2", browser.LastPage);
        await browser.Get($"/VELTEVEX/ViewDashboard/GetReportSubCategories?id={centre.Id}&categoryType=2", ajax: true);
        Assert.Contains($"data-report=\"{report.ReportID}\" data-name=\"کارکنان حاضر\"", browser.LastPage);
        await browser.Get($"/VELTEVEX/ViewDashboard/GetReportCategories?id={centre.Id}&categoryType=1", ajax: true);
        Assert.Contains("گزارشی برای این مرکز تعریف نشده است.", browser.LastPage);
    }

    [Fact]
    public async Task OverallDashboardShowsTheStoredFiguresOfEachProcedure()
    {
        var (browser, centre) = await SignedIn();
        // Two figures of the same procedure and report form one table, titled by the centre name
        // followed by the report name.
        AddFigure(7101, 71, "پذیرش ماهانه", centre.Id, centre.LocationName, "فروردین", 10);
        AddFigure(7101, 71, "پذیرش ماهانه", centre.Id, centre.LocationName, "اردیبهشت", 24);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/VELTEVEX/VELTEVEXDashboard")).StatusCode);
        Assert.Contains($"{centre.LocationName} پذیرش ماهانه", browser.LastPage);
        Assert.Contains("<td>اردیبهشت</td>", browser.LastPage);
        Assert.Contains("<td>24</td>", browser.LastPage);
        // 1403/01/06 is AddFigure's fixed InsertDate of 2024-03-25, shown in the Persian calendar.
        Assert.Contains("1403/01/06", browser.LastPage);
    }

    [Fact]
    public async Task IntegratedDashboardSumsEachReportByCentreAndShowsThePoints()
    {
        var (browser, _) = await SignedIn();
        // Centre 9001 has two figures of report 81, 5 and 7, which the integrated view sums to 12.
        // Centre 9002 has one figure of 4 under another procedure of the same report.
        AddFigure(8101, 81, "درآمد روزانه", 9001, "مرکز الف", "سرپایی", 5);
        AddFigure(8101, 81, "درآمد روزانه", 9001, "مرکز الف", "بستری", 7);
        AddFigure(8102, 81, "درآمد روزانه", 9002, "مرکز ب", "سرپایی", 4);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/VELTEVEX/VeltevexIntegratedDashboard")).StatusCode);
        Assert.Contains("درآمد روزانه", browser.LastPage);
        Assert.Matches(@"<td>مرکز الف</td>\s*<td>12</td>", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/VELTEVEX/VeltevexIntegratedDashboard/Index2")).StatusCode);
        // Index2 labels the row with the location name followed directly by the report id (مرکز
        // الف + 81). It writes each point as a ['name',value] pair, HTML-encoded so the
        // apostrophes appear as &#x27;.
        Assert.Contains("<td>مرکز الف81</td>", browser.LastPage);
        Assert.Contains("[&#x27;بستری&#x27;,7]", browser.LastPage);
    }

    [Fact]
    public async Task WithTheFiguresRemovedTheIntegratedDashboardSaysTheyWillBeFetched()
    {
        var (browser, centre) = await SignedIn();
        AddFigure(8201, 82, "تخت اشغالی", centre.Id, centre.LocationName, "امروز", 3);
        // RemoveReportsData answers the literal true and leaves no ReportsData row at all, not
        // only this test's rows.
        await browser.Get("/VELTEVEX/VeltevexIntegratedDashboard/RemoveReportsData", ajax: true);
        Assert.Equal("true", browser.LastPage);
        Assert.False(factory.Query(db => db.ReportsData.Any()));

        // With no figures, the integrated dashboard shows a no-data message that adds that the
        // centres' data will arrive soon. Both overall dashboard views show the shorter no-data
        // text.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/VELTEVEX/VeltevexIntegratedDashboard")).StatusCode);
        Assert.Contains("داده ای برای نمایش وجود ندارد. داده مراکز به زودی دریافت خواهد شد.", browser.LastPage);
        foreach (var page in new[] { "/VELTEVEX/VELTEVEXDashboard", "/VELTEVEX/VELTEVEXDashboard/Indexed" })
        {
            Assert.Equal(HttpStatusCode.OK, (await browser.Get(page)).StatusCode);
            Assert.Contains("داده ای برای نمایش وجود ندارد.", browser.LastPage);
        }
    }

    [Fact]
    public async Task InvoicePageOpensAndAShortSearchAnswersAnEmptyList()
    {
        var (browser, _) = await SignedIn();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/VELTEVEX/VeltevexInvoice")).StatusCode);
        Assert.Contains("/VELTEVEX/VeltevexInvoice/GetData", browser.LastPage);
        // An empty search and a two-character one both answer the JSON {total:0, rows:[]}.
        foreach (var search in new[] { "", "ab" })
        {
            await browser.Get($"/VELTEVEX/VeltevexInvoice/GetData?search={search}&offset=0&limit=50", ajax: true);
            Assert.Equal("{\"total\":0,\"rows\":[]}", browser.LastPage);
        }
    }

    [Fact]
    public async Task TreatmentDashboardLeadsFromACentreToItsReportsResult()
    {
        var (browser, centre) = await SignedIn();
        var report = AddProcedure(centre.Id, "بیماران بستری", ReportCategoryType.Medical);
        // Both ViewDashboard views list the centre with its id in a data-id attribute.
        foreach (var page in new[] { "/VELTEVEX/ViewDashboard", "/VELTEVEX/ViewDashboard/Indexed" })
        {
            Assert.Equal(HttpStatusCode.OK, (await browser.Get(page)).StatusCode);
            Assert.Contains($"data-id=\"{centre.Id}\"", browser.LastPage);
        }

        // With no categoryType given, the medical procedure added above is found.
        await browser.Get($"/VELTEVEX/ViewDashboard/GetReportCategories?id={centre.Id}", ajax: true);
        Assert.Contains("گروه بیماران بستری", browser.LastPage);
        await browser.Get($"/VELTEVEX/ViewDashboard/GetReportSubCategories?id={centre.Id}", ajax: true);
        Assert.Contains($"data-report=\"{report.ReportID}\"", browser.LastPage);

        // The centre's server can't be reached: the report shows with no rows, and the view is logged.
        await browser.Get($"/VELTEVEX/ViewDashboard/ExecuteReportsByCategoryType?locationId={centre.Id}&reportId={report.ReportID}&reportName=بیماران بستری", ajax: true);
        // The card title joins the report name and the centre name with " - ". The no-response
        // message follows from the named-pipe connection failing.
        Assert.Contains($"بیماران بستری - {centre.LocationName}", browser.LastPage);
        Assert.Contains("پاسخی از سرور مرکز دریافت نشد.", browser.LastPage);
        Assert.True(factory.Query(db => db.DashboardViewLog.Any(l => l.ReportId == report.ReportID && l.LocationId == centre.Id)));
    }

    [Fact]
    public async Task AReportRunForChosenDatesShowsThemOnTheCardOfEachCalendar()
    {
        var (browser, centre) = await SignedIn();
        var report = AddProcedure(centre.Id, "پذیرش بازه", ReportCategoryType.Medical);
        // The Gregorian procedure that AddProcedure made is read back, so a second,
        // Persian-calendar procedure can share its group and report.
        var gregorian = factory.Query(db => db.LocationDashbordSP.Single(p => p.ReportId == report.ReportID));
        factory.Add(new LocationDashbordSP
        {
            LocationID = centre.Id, ParentReportId = gregorian.ParentReportId, ReportId = report.ReportID, IPAddress = "np:centre-db", DbName = "Hospital",
            DbUserName = "dash", DbPassword = "secret", ProcedureName = "sp_persian", CalendarType = ReportCalendarTypesParameter.Persian, IsActive = true
        });
        // The range is given in Persian dates.
        var response = await browser.Get($"/VELTEVEX/ViewDashboard/ExecuteReportsByCategoryType?locationId={centre.Id}&reportId={report.ReportID}&fromdate=1403/01/01&todate=1403/01/15", ajax: true);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // Split yields one more part than there are matches, so 2 means the range text appears
        // exactly twice: once on the card of each calendar's procedure.
        Assert.Equal(2, browser.LastPage.Split("از 1403/01/01 تا 1403/01/15").Length - 1);
    }

    [Fact]
    public async Task AReportOrCentreWithoutProceduresAnswersThatNoneIsDefined()
    {
        var (browser, centre) = await SignedIn();
        // A new active centre that has no procedures.
        var other = factory.Add(new Locations { LocationName = "مرکز بی گزارش", IsActive = true });
        await browser.Get($"/VELTEVEX/ViewDashboard/GetReportCategories?id={other.Id}", ajax: true);
        Assert.Contains("گزارشی برای این مرکز تعریف نشده است.", browser.LastPage);
        await browser.Get($"/VELTEVEX/ViewDashboard/GetReportSubCategories?id={other.Id}", ajax: true);
        Assert.Contains("گزارشی برای این مرکز تعریف نشده است.", browser.LastPage);
        // id=0 answers a JSON string rather than the HTML message.
        await browser.Get("/VELTEVEX/ViewDashboard/GetReportCategories?id=0", ajax: true);
        Assert.Equal("\"موردی یافت نشد\"", browser.LastPage);

        // Each of the three execute actions answers OK with the "report not defined for this
        // centre" message when no procedure has the given report id.
        foreach (var action in new[] { "ExecuteReportsByCategoryType", "ExecuteReportsByLocationIdReportId", "ExecuteReportsByCategoryTypePartial" })
        {
            Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/VELTEVEX/ViewDashboard/{action}?locationId={centre.Id}&reportId=987654", ajax: true)).StatusCode);
            Assert.Contains("این گزارش برای این مرکز تعریف نشده است.", browser.LastPage);
        }
    }
}

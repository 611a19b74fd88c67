/*
 * Runs the smaller Admin screens through a signed-in Browser: memory cache keys, API help pages,
 * released versions, the dashboard, report categories, financial years and location activity
 * types. The create-and-edit tests follow one order. They open the form as an ajax Get with id 0
 * and post it without an Id to create a row, then read that row through factory.Query to learn its
 * generated key. Next they open the form with that key and post again with the Id to edit it. Grid
 * data is checked in the JSON returned by GetData or GetSP, which are paged by offset and limit.
 */
using System.Net;
using Data;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The Admin screens of the cache keys, the API help pages, released versions, the admin
/// dashboard, the management report categories, financial years and location activity types.
/// </summary>
public class AdminScreensTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Returns a new Browser signed in at the first centre, so each test starts from its own
    /// session.
    /// </summary>
    private async Task<Browser> AdminAtWork()
    {
        var browser = new Browser(factory);
        var first = await browser.SignInAtFirstCentre();
        return browser;
    }

    [Fact]
    public async Task AdminListsTheMemoryCacheKeys()
    {
        var browser = await AdminAtWork();
        // The cache is resolved from the app's own service provider, so a key set here is the one
        // the pages must list.
        factory.Services.GetRequiredService<IMemoryCache>().Set("InsurersLocationList_77", "بیمه ها");

        // Both Index1 and Index must list the cache key, each requested as an ajax call.
        foreach (var action in new[] { "Index1", "Index" })
        {
            Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Admin/Admins/{action}", ajax: true)).StatusCode);
            Assert.Contains("InsurersLocationList_77", browser.LastPage);
        }
    }

    [Fact]
    public async Task TheApiHelpPagesDescribeEachCall()
    {
        var browser = await AdminAtWork();
        // Each help page must show the route of its call; the {locationId} placeholder is shown
        // literally.
        foreach (var (page, call) in new[]
                 {
                     ("GetToken", "/api/v1/Token/GetToken"), ("CreatePatient", "/api/v1/Admit/CreatePatient"),
                     ("GetLocations", "/api/v1/Admit/GetLocations"), ("GetIndebt", "/api/v1/Admit/GetIndebted/{locationId}")
                 })
        {
            Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Admin/ApiAccess/{page}")).StatusCode);
            Assert.Contains(call, browser.LastPage);
        }
    }

    [Fact]
    public async Task AdminRecordsAReleasedVersionAndEditsIt()
    {
        var browser = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/AppVersionHistory")).StatusCode);
        Assert.Contains("data-data-field=\"data\"", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/AppVersionHistory/Render?id=0", ajax: true)).StatusCode);
        // The version is posted without an Id, so it is created. Its publish date is given in the
        // Persian calendar.
        await browser.Post("/Admin/AppVersionHistory/CreateOrUpdate", new()
        {
            ["Name"] = "نسخه بهار", ["MajorVersion"] = "2", ["MiddleVersion"] = "1", ["MinorVersion"] = "5",
            ["UpdateType"] = "1", ["PersianPublishDate"] = "1403/01/15", ["Description"] = "پذیرش سریع"
        });
        var version = factory.Query(db => db.AppVersionHistories.Single(v => v.Name == "نسخه بهار"));
        // The Persian date is stored as its Gregorian equivalent. IsActive is true even though the
        // form did not post it.
        Assert.Equal((2, 1, 5, new DateTime(2024, 4, 3), true), (version.MajorVersion, version.MiddleVersion, version.MinorVersion, version.PublishDate, version.IsActive));
        await browser.Get("/Admin/AppVersionHistory/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("\"name\":\"نسخه بهار\"", browser.LastPage);
        // The grid shows UpdateType 1 by its name and turns the stored date back into the same
        // Persian text that was posted.
        Assert.Contains("\"UpdateTypeName\":\"بروزرسانی نرم افزار\"", browser.LastPage);
        Assert.Contains("\"PersianPublishDate\":\"1403/01/15\"", browser.LastPage);

        await browser.Get($"/Admin/AppVersionHistory/Render?id={version.Id}", ajax: true);
        Assert.Contains("value=\"1403/01/15\"", browser.LastPage);
        // This edit posts the Id and sets IsActive to false, which the check below must see
        // stored.
        await browser.Post("/Admin/AppVersionHistory/CreateOrUpdate", new()
        {
            ["Id"] = version.Id.ToString(), ["Name"] = "نسخه بهار", ["MajorVersion"] = "2", ["MiddleVersion"] = "2", ["MinorVersion"] = "0",
            ["UpdateType"] = "0", ["PersianPublishDate"] = "1403/01/15", ["IsActive"] = "false"
        });
        var edited = factory.Query(db => db.AppVersionHistories.Single(v => v.Id == version.Id));
        Assert.Equal((2, 0, new DateTime(2024, 4, 3), false), (edited.MiddleVersion, edited.MinorVersion, edited.PublishDate, edited.IsActive));
    }

    [Fact]
    public async Task ALongVersionNameOrAnUnknownRecordIsAnsweredWithItsMessage()
    {
        var browser = await AdminAtWork();
        await browser.Get("/Admin/AppVersionHistory/Render?id=0", ajax: true);
        // The name is 101 characters long, one more than the limit. The form comes back with a
        // hidden IsValid of False and the length message, with its quotes HTML-encoded.
        await browser.Post("/Admin/AppVersionHistory/CreateOrUpdate", new() { ["Name"] = new string('ن', 101), ["MajorVersion"] = "1" });
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);
        Assert.Contains("maximum length of &#x27;100&#x27;", browser.LastPage);
        Assert.False(factory.Query(db => db.AppVersionHistories.Any(v => v.Name.Length > 100)));

        // An id with no row still answers OK and shows the invalid-data message, for both screens.
        foreach (var url in new[] { "/Admin/AppVersionHistory/Render?id=9999", "/Admin/FinancialYear/Render?id=9999" })
        {
            Assert.Equal(HttpStatusCode.OK, (await browser.Get(url, ajax: true)).StatusCode);
            Assert.Contains("داده ها معتبر نیستند", browser.LastPage);
        }
    }

    [Fact]
    public async Task TheAdminDashboardOpensAndIsLogged()
    {
        var browser = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/Dashboard")).StatusCode);
        Assert.Contains("/Admin/FinancialYear", browser.LastPage);
        // Opening the dashboard must add a visit row under controller "Dashboard" with the page
        // title asserted.
        Assert.True(factory.Query(db => db.UserVisitedPageHistory.Any(h => h.ControllerName == "Dashboard" && h.Name == "تعریف گزارشهای مدیریتی")));
    }

    [Fact]
    public async Task AdminBuildsTheReportCategoryTree()
    {
        var browser = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/DashboardReportCategory")).StatusCode);
        Assert.Contains("/Admin/DashboardReportCategory/GetSP", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/DashboardReportCategory/CreateOrUpdate?reportid=0", ajax: true)).StatusCode);
        // No ParentReportName is posted, so the report is saved as a top-level group and
        // ParentReportID stays null.
        await browser.Post("/Admin/DashboardReportCategory/CreateOrUpdate", new()
        {
            ["ReportName"] = "گزارشهای پذیرش", ["ReportResultType"] = "1", ["ReportPeriodType"] = "0", ["ReportCategoryType"] = "0"
        });
        var group = factory.Query(db => db.DashboardReportCategories.Single(r => r.ReportName == "گزارشهای پذیرش"));
        Assert.Null(group.ParentReportID);

        await browser.Get("/Admin/DashboardReportCategory/CreateOrUpdate?reportid=0", ajax: true);
        // Once saved, the group appears as an option by its name, which is the value the next post
        // uses.
        Assert.Contains("<option value=\"گزارشهای پذیرش\">", browser.LastPage);
        // The parent is posted by name and must be stored as the group's ReportID. The
        // CanShowInManagementDashboard field lands in the property spelled
        // CanShowInManagmentDashboard.
        await browser.Post("/Admin/DashboardReportCategory/CreateOrUpdate", new()
        {
            ["ReportName"] = "تعداد پذیرش روزانه", ["ParentReportName"] = "گزارشهای پذیرش", ["ReportResultType"] = "2",
            ["ReportPeriodType"] = "1", ["ReportCategoryType"] = "0", ["CanShowInManagementDashboard"] = "true", ["RelatedLink"] = "/HIS/Admission", ["Description"] = "پذیرش های هر روز"
        });
        var report = factory.Query(db => db.DashboardReportCategories.Single(r => r.ReportName == "تعداد پذیرش روزانه"));
        Assert.Equal((group.ReportID, true, "پذیرش های هر روز"), (report.ParentReportID, report.CanShowInManagmentDashboard, report.Description));
        // The search term is part of the child's name only. The row found must show the parent's
        // name in its group column and period type 1 as its text.
        await browser.Get("/Admin/DashboardReportCategory/GetSP?offset=0&limit=50&search=روزانه", ajax: true);
        Assert.Contains("\"گروه\":\"گزارشهای پذیرش\"", browser.LastPage);
        Assert.Contains("\"زمان\":\"از ابتدای ماه تا امروز\"", browser.LastPage);
        await browser.Get("/Admin/DashboardReportCategory/GetSP?offset=0&limit=50&sort=ReportName&order=desc", ajax: true);
        // Sorted by ReportName in descending order, the group's row must come before the child's
        // row.
        Assert.True(browser.LastPage.IndexOf("\"گزارش\":\"گزارشهای پذیرش\"") < browser.LastPage.IndexOf("\"گزارش\":\"تعداد پذیرش روزانه\""));

        // A group name that doesn't exist yet makes that group.
        await browser.Get($"/Admin/DashboardReportCategory/CreateOrUpdate?reportid={report.ReportID}", ajax: true);
        Assert.Contains("value=\"گزارشهای پذیرش\"", browser.LastPage);
        Assert.Contains("پذیرش های هر روز</textarea>", browser.LastPage);
        // The posted parent name matches no report, so the edit creates that group and moves the
        // report under it. ReportCategoryType 1 is stored as Finance.
        await browser.Post("/Admin/DashboardReportCategory/CreateOrUpdate", new()
        {
            ["ReportId"] = report.ReportID.ToString(), ["ReportName"] = "تعداد پذیرش روزانه", ["ParentReportName"] = "گزارشهای روزانه",
            ["ReportResultType"] = "1", ["ReportPeriodType"] = "0", ["ReportCategoryType"] = "1"
        });
        var newGroup = factory.Query(db => db.DashboardReportCategories.Single(r => r.ReportName == "گزارشهای روزانه"));
        var edited = factory.Query(db => db.DashboardReportCategories.Single(r => r.ReportID == report.ReportID));
        Assert.Equal((newGroup.ReportID, Entities.ReportsEntities.ReportCategoryType.Finance), (edited.ParentReportID, edited.ReportCategoryType));
    }

    [Fact]
    public async Task ADuplicateOrMissingReportNameIsRefused()
    {
        var browser = await AdminAtWork();
        // The second name differs only by a doubled inner space and a trailing space. It is still
        // refused as a duplicate, so only one row starting with that word is saved.
        foreach (var name in new[] { "درآمد ماهانه", "درآمد  ماهانه " })
        {
            await browser.Get("/Admin/DashboardReportCategory/CreateOrUpdate?reportid=0", ajax: true);
            await browser.Post("/Admin/DashboardReportCategory/CreateOrUpdate", new() { ["ReportName"] = name, ["ReportResultType"] = "1" });
        }
        Assert.Contains("نام تکراری است.", browser.LastPage);
        Assert.Equal(1, factory.Query(db => db.DashboardReportCategories.Count(r => r.ReportName.StartsWith("درآمد"))));

        await browser.Get("/Admin/DashboardReportCategory/CreateOrUpdate?reportid=0", ajax: true);
        // An empty ReportName is refused with the required-field message.
        await browser.Post("/Admin/DashboardReportCategory/CreateOrUpdate", new() { ["ReportName"] = "", ["ReportResultType"] = "1" });
        Assert.Contains("وارد نمودن گزارش الزامی است.", browser.LastPage);
    }

    [Fact]
    public async Task AdminAddsAFinancialYearAndEditsIt()
    {
        var browser = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/FinancialYear")).StatusCode);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/FinancialYear/Render?id=0", ajax: true)).StatusCode);
        // The year is created without IsActive, which is then stored as true. Its key is
        // FinancialYearId, while the edit form posts it as "Id".
        await browser.Post("/Admin/FinancialYear/CreateOrUpdate", new() { ["Year_"] = "1403", ["Description"] = "سال جاری" });
        var year = factory.Query(db => db.FinancialYears.Single(y => y.Year_ == 1403));
        Assert.Equal(("سال جاری", true), (year.Description, year.IsActive));
        await browser.Get("/Admin/FinancialYear/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("\"Year_\":1403", browser.LastPage);

        await browser.Get($"/Admin/FinancialYear/Render?id={year.FinancialYearId}", ajax: true);
        Assert.Contains("value=\"1403\"", browser.LastPage);
        // The edit changes the year, the description and IsActive, and all three must be stored.
        await browser.Post("/Admin/FinancialYear/CreateOrUpdate", new()
        {
            ["Id"] = year.FinancialYearId.ToString(), ["Year_"] = "1404", ["Description"] = "سال آینده", ["IsActive"] = "false"
        });
        var edited = factory.Query(db => db.FinancialYears.Single(y => y.FinancialYearId == year.FinancialYearId));
        Assert.Equal((1404, "سال آینده", false), (edited.Year_, edited.Description, edited.IsActive));
    }

    [Fact]
    public async Task AdminKeepsTheLocationActivityTypes()
    {
        var browser = await AdminAtWork();
        await browser.Get("/Admin/LocationActivityTypes");
        Assert.Contains("درمانی", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/LocationActivityTypes/Create")).StatusCode);
        // A good create answers with a redirect. The new type gets parent 1 and IsActive true.
        var created = await browser.Post("/Admin/LocationActivityTypes/Create", new() { ["ActivityName"] = "تصویربرداری", ["ParentActivityTypeID"] = "1" });
        Assert.Equal(HttpStatusCode.Redirect, created.StatusCode);
        var type = factory.Query(db => db.LocationActivityTypes.Single(t => t.ActivityName == "تصویربرداری"));
        Assert.Equal((1, true), (type.ParentActivityTypeID, type.IsActive));
        await browser.Get($"/Admin/LocationActivityTypes/Details/{type.Id}");
        Assert.Contains("تصویربرداری", browser.LastPage);

        await browser.Get($"/Admin/LocationActivityTypes/Edit/{type.Id}");
        // The edit form must preselect the current parent, 1, in its list.
        Assert.Contains("<option selected=\"selected\" value=\"1\">درمانی</option>", browser.LastPage);
        var edited = await browser.Post($"/Admin/LocationActivityTypes/Edit/{type.Id}", new()
        {
            ["Id"] = type.Id.ToString(), ["ActivityName"] = "رادیولوژی", ["ParentActivityTypeID"] = "2", ["IsActive"] = "true"
        });
        Assert.Equal(HttpStatusCode.Redirect, edited.StatusCode);
        var saved = factory.Query(db => db.LocationActivityTypes.Single(t => t.Id == type.Id));
        Assert.Equal(("رادیولوژی", 2), (saved.ActivityName, saved.ParentActivityTypeID));

        await browser.Get($"/Admin/LocationActivityTypes/Delete/{type.Id}");
        Assert.Contains("رادیولوژی", browser.LastPage);
        // The delete confirmation is posted with an empty form. The id in the path is enough to
        // remove the row.
        await browser.Post($"/Admin/LocationActivityTypes/Delete/{type.Id}", new());
        Assert.False(factory.Query(db => db.LocationActivityTypes.Any(t => t.Id == type.Id)));
    }
}

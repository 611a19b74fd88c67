/*
 * Drives the human-resources area end to end through a signed-in Browser against the
 * WebAppFactory's app, then checks the stored rows through factory.Query. Each test signs the
 * admin in at the first centre with AdminAtWork and seeds rows with AddStaff, AddRequest and
 * AddReport. It then walks the pages in the order a user would: it GETs the list or the Render
 * form, POSTs the form, and reads back either the JSON grid or the row. All tests share one
 * factory through the class fixture, so every seeded user name, title and description is distinct,
 * which lets Single and Any find only that test's rows.
 */
using System.Net;
using Entities.Hr;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.Person;
using Entities.ReportsEntities;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// Human resources: the payslip months, a payslip (whose payroll server can't be had here: the
/// local paths only), the staff's own requests, the officers' review and print, the HR page with
/// the birthdays, and the staff performance report.
/// </summary>
public class HumanResourcesTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Prefix of every URL in these tests; each path below is appended to it.
    /// </summary>
    private const string Area = "/HumanResources";

    /// <summary>
    /// Returns the centre along with the browser so tests can check that LocationId is stamped from
    /// the centre chosen at sign-in.
    /// </summary>
    private async Task<(Browser Browser, Locations Centre)> AdminAtWork()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        return (browser, centre);
    }

    /// <summary>
    /// Queried afresh on every use. Single throws if there is no user whose normalized name is
    /// ADMIN, or more than one.
    /// </summary>
    private string AdminId => factory.Query(db => db.Users.Single(u => u.NormalizedUserName == "ADMIN").Id);

    private User AddStaff(string userName, string lastName, Action<User> more = null)
    {
        // Code is "77" followed by the name's length, so "hr-staff" (8 characters) gives "778".
        // The optional callback runs before the insert, so any dates or marital status it sets are
        // stored with the user.
        var user = new User { UserName = userName, FirstName = "سارا", LastName = lastName, IsActive = true, Code = "77" + userName.Length };
        more?.Invoke(user);
        return factory.Add(user);
    }

    /// <summary>
    /// Defaults to a Loan in Requested status with fixed sums (50,000,000 over 12 installments).
    /// The caller chooses the owner and the centre, which lets tests seed requests that belong to
    /// someone else.
    /// </summary>
    private HrRequest AddRequest(string userId, int centreId, string title, HrRequestStatusType status = HrRequestStatusType.Requested,
        HrRequestType type = HrRequestType.Loan) =>
        factory.Add(new HrRequest
        {
            UserId = userId, LocationId = centreId, Title = title, HrRequestType = type, HrRequestStatusType = status,
            Amount = 50000000, Installments = 12, PayRollFullName = "علی ضامن", PayRollNationalCode = "0012345678"
        });

    /// <summary>A report of the usage type that the admin's role may use.</summary>
    private Reports AddReport(ReportUsageType usageType, string fileName, bool usingStoredProcedure = false)
    {
        // Grants the admin's role access to the new report. It then drops the "LocationReports"
        // cache entry, so the next page load rebuilds the report list with this report in it;
        // otherwise a list cached by an earlier test could leave it out.
        var report = factory.Add(new Reports
        {
            ReportNo = "1", DisplayName = "گزارش " + fileName, FileName = fileName, UsageType = usageType, ReportType = ReportType.General,
            IsUsingStoredProcedure = usingStoredProcedure
        });
        // Takes only the admin's first role, so if the admin held several roles, only that one
        // would be granted the report.
        var adminRole = factory.Query(db => db.UserRoles.First(r => r.UserId == AdminId).RoleId);
        factory.Add(new ReportAccess { ReportsId = report.Id, RoleId = adminRole });
        factory.Services.GetRequiredService<IMemoryCache>().Remove("LocationReports");
        return report;
    }

    [Fact]
    public async Task AnOfficerOpensAPayslipMonthAndClosesIt()
    {
        var (browser, centre) = await AdminAtWork();
        // The list page first, then the blank form (id=0) over ajax; the month drop-down on that
        // form must offer مهر.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + "/ActivateShowFish")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + "/ActivateShowFish/Render?id=0", ajax: true)).StatusCode);
        Assert.Contains("مهر", browser.LastPage);

        // With no Id field the post creates a new row, here year 1403, month 7.
        await browser.Post(Area + "/ActivateShowFish/CreateOrUpdate", new() { ["Year_"] = "1403", ["PersianMonth"] = "7", ["Description"] = "فیش مهر" });
        var month = factory.Query(db => db.ActivateFishSalary.Single(f => f.Description == "فیش مهر"));
        // The centre comes from the sign-in rather than the form, and a new month starts active.
        Assert.Equal((1403, centre.Id, true), (month.Year_, month.LocationId, month.IsActive));
        await browser.Get(Area + "/ActivateShowFish/GetData?offset=0&limit=50", ajax: true);
        // The grid's JSON uses Persian keys, so the year appears under the key سال.
        Assert.Contains("\"سال\":1403", browser.LastPage);

        await browser.Get(Area + $"/ActivateShowFish/Render?id={month.Id}", ajax: true);
        Assert.Contains("فیش مهر", browser.LastPage);
        // The same form with the row's Id updates that row instead of adding one, and IsActive
        // false closes the month.
        await browser.Post(Area + "/ActivateShowFish/CreateOrUpdate", new()
        {
            ["Id"] = month.Id.ToString(), ["Year_"] = "1403", ["PersianMonth"] = "7", ["Description"] = "فیش مهر", ["IsActive"] = "false"
        });
        Assert.False(factory.Query(db => db.ActivateFishSalary.Single(f => f.Id == month.Id).IsActive));
    }

    [Fact]
    public async Task APayslipYearOutOfRangeIsRefused()
    {
        var (browser, _) = await AdminAtWork();
        await browser.Get(Area + "/ActivateShowFish/Render?id=0", ajax: true);
        // A Gregorian-style year of 2024 is refused. The form comes back with the hidden IsValid
        // set to False, the refusal names 1410, and no row is written.
        await browser.Post(Area + "/ActivateShowFish/CreateOrUpdate", new() { ["Year_"] = "2024", ["PersianMonth"] = "1", ["Description"] = "سال میلادی" });
        Assert.Contains("1410", browser.LastPage);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);
        Assert.False(factory.Query(db => db.ActivateFishSalary.Any(f => f.Description == "سال میلادی")));
    }

    [Fact]
    public async Task AStaffMemberAsksForAPayslipOfAMonthNotOpen()
    {
        var (browser, _) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + "/FishSalaryRahkarans")).StatusCode);
        Assert.Contains("action=\"/HumanResources/FishSalaryRahkarans/Details\"", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + "/FishSalaryRahkarans/Details")).StatusCode);

        // No payslip month is open for 1402/5, so the post redirects instead of showing a slip;
        // following that redirect shows the not-found message.
        var response = await browser.Post(Area + "/FishSalaryRahkarans/Details", new() { ["year"] = "1402", ["month"] = "5" });
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        await browser.Get(response.Headers.Location!.OriginalString);
        Assert.Contains("اطلاعات مورد نظر پیدا نشد و یا آماده نمایش نیست", browser.LastPage);

        // PrintPage embeds the GetReport URL carrying the same date, and GetReport renders a
        // report named Fish1.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + "/FishSalaryRahkarans/PrintPage?date=1402-05")).StatusCode);
        Assert.Contains("/HumanResources/FishSalaryRahkarans/GetReport?date=1402-05", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + "/FishSalaryRahkarans/GetReport?date=1402-05")).StatusCode);
        Assert.Contains("Fish1", browser.LastPage);
    }

    [Fact]
    public async Task AStaffMemberFilesARequestEditsAndDeletesIt()
    {
        var (browser, centre) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + "/HrRequest")).StatusCode);
        Assert.Contains("درخواست وام", browser.LastPage);
        // The requestType query value preselects that type in the form's drop-down.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + $"/HrRequest/Render?id=0&requestType={(int)HrRequestType.Loan}", ajax: true)).StatusCode);
        Assert.Contains($"<option selected=\"selected\" value=\"{(int)HrRequestType.Loan}\">", browser.LastPage);

        // The form carries no owner, centre or status. The asserts below show these come from the
        // signed-in user and centre, with the status set to Requested.
        await browser.Post(Area + "/HrRequest/CreateOrUpdate", new()
        {
            ["Title"] = "بانک ملت", ["HrRequestType"] = ((int)HrRequestType.Loan).ToString(), ["Amount"] = "30000000", ["Installments"] = "10",
            ["PayrRollFullName"] = "مینا ضامن", ["PayrRollNationalCode"] = "0098765432"
        });
        var request = factory.Query(db => db.HrRequest.Single(r => r.Title == "بانک ملت"));
        Assert.Equal((AdminId, centre.Id, HrRequestStatusType.Requested, 10), (request.UserId, request.LocationId, request.HrRequestStatusType, request.Installments));
        await browser.Get(Area + "/HrRequest/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("مینا ضامن", browser.LastPage);

        await browser.Get(Area + $"/HrRequest/Render?id={request.Id}", ajax: true);
        Assert.Contains("بانک ملت", browser.LastPage);
        // The edit post leaves out the guarantor fields; only the title and the installments (10
        // to 20) are checked afterwards.
        await browser.Post(Area + "/HrRequest/CreateOrUpdate", new()
        {
            ["Id"] = request.Id.ToString(), ["Title"] = "بانک سپه", ["HrRequestType"] = ((int)HrRequestType.Loan).ToString(), ["Amount"] = "30000000", ["Installments"] = "20"
        });
        Assert.Equal(("بانک سپه", 20), factory.Query(db => db.HrRequest.Where(r => r.Id == request.Id).Select(r => ValueTuple.Create(r.Title, r.Installments)).Single()));

        // The GET returns a confirmation form holding the hidden Id, and only the POST removes the
        // row.
        await browser.Get(Area + $"/HrRequest/Delete?id={request.Id}", ajax: true);
        Assert.Contains($"name=\"Id\" value=\"{request.Id}\"", browser.LastPage);
        await browser.Post(Area + "/HrRequest/Delete", new() { ["Id"] = request.Id.ToString() });
        Assert.False(factory.Query(db => db.HrRequest.Any(r => r.Id == request.Id)));
    }

    [Fact]
    public async Task ARequestNeedsATitleAndIsKeptFromChangeOnceAnsweredOrNotOwn()
    {
        var (browser, centre) = await AdminAtWork();
        await browser.Get(Area + "/HrRequest/Render?id=0&requestType=3", ajax: true);
        // With the title missing, the validation message comes back and nothing is saved.
        await browser.Post(Area + "/HrRequest/CreateOrUpdate", new() { ["HrRequestType"] = "3", ["Description"] = "بی عنوان" });
        Assert.Contains("لطفا عنوان را تکمیل فرمایید", browser.LastPage);
        Assert.False(factory.Query(db => db.HrRequest.Any(r => r.Description == "بی عنوان")));

        // Once a request is Confirmed, both the edit post and the delete form answer that editing
        // is allowed only in Requested status, and the stored title stays unchanged.
        var answered = AddRequest(AdminId, centre.Id, "پاسخ داده", HrRequestStatusType.Confirmed);
        await browser.Post(Area + "/HrRequest/CreateOrUpdate", new() { ["Id"] = answered.Id.ToString(), ["Title"] = "تغییر", ["HrRequestType"] = "5" });
        Assert.Contains("فقط در وضعیت درخواست شده قابلیت ویرایش وجود دارد", browser.LastPage);
        await browser.Get(Area + $"/HrRequest/Delete?id={answered.Id}", ajax: true);
        Assert.Contains("فقط در وضعیت درخواست شده قابلیت ویرایش وجود دارد", browser.LastPage);
        Assert.Equal("پاسخ داده", factory.Query(db => db.HrRequest.Single(r => r.Id == answered.Id).Title));

        // Someone else's request is treated as missing: Render calls it not valid, and the delete
        // post says it was already deleted, yet the row remains.
        var othersRequest = AddRequest(AddStaff("hr-other", "دیگری").Id, centre.Id, "درخواست دیگری");
        await browser.Get(Area + $"/HrRequest/Render?id={othersRequest.Id}", ajax: true);
        Assert.Contains("این درخواست معتبر نیست", browser.LastPage);
        await browser.Get(Area + $"/HrRequest/Delete?id={othersRequest.Id}", ajax: true);
        await browser.Post(Area + "/HrRequest/Delete", new() { ["Id"] = othersRequest.Id.ToString() });
        Assert.Contains("این درخواست قبلا حذف شده است", browser.LastPage);
        Assert.True(factory.Query(db => db.HrRequest.Any(r => r.Id == othersRequest.Id)));
    }

    [Fact]
    public async Task AnOfficerReviewsConfirmsAndPrintsAStaffRequest()
    {
        var (browser, centre) = await AdminAtWork();
        // A staff member's request in Requested status, plus a LoanRequest report so that printing
        // has a template to use.
        var staff = AddStaff("hr-staff", "کارمند");
        var request = AddRequest(staff.Id, centre.Id, "بانک تجارت");
        AddReport(ReportUsageType.LoanRequest, "LoanLetter.mrt");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + "/HumanResource/IndexRequest")).StatusCode);
        Assert.Contains("GetDataHrRequest", browser.LastPage);
        await browser.Get(Area + "/HumanResource/GetDataHrRequest?offset=0&limit=50", ajax: true);
        Assert.Contains("بانک تجارت", browser.LastPage);

        // Opening the review records the officer in ViewedBy.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + $"/HumanResource/RenderRequest?id={request.Id}", ajax: true)).StatusCode);
        Assert.Contains("کارمند", browser.LastPage);
        Assert.Equal(AdminId, factory.Query(db => db.HrRequest.Single(r => r.Id == request.Id).ViewedBy));
        // A post with no ButtonValue saves the edited title, sets the status to Confirmed and
        // records the officer in PrintBy.
        await browser.Post(Area + "/HumanResource/CreateOrUpdateRequest", new()
        {
            ["Id"] = request.Id.ToString(), ["Title"] = "بانک تجارت شعبه مرکزی", ["Amount"] = "50000000", ["PayrRollFullName"] = "علی ضامن"
        });
        var confirmed = factory.Query(db => db.HrRequest.Single(r => r.Id == request.Id));
        Assert.Equal((HrRequestStatusType.Confirmed, AdminId, "بانک تجارت شعبه مرکزی"), (confirmed.HrRequestStatusType, confirmed.PrintBy, confirmed.Title));
        // The statusType filter narrows the officers' grid to Confirmed requests.
        await browser.Get(Area + $"/HumanResource/GetDataHrRequest?offset=0&limit=50&statusType={(int)HrRequestStatusType.Confirmed}", ajax: true);
        Assert.Contains("شعبه مرکزی", browser.LastPage);

        await browser.Get(Area + $"/HumanResource/RenderRequest?id={request.Id}", ajax: true);
        // With ButtonValue set to چاپ, the post redirects to the print; the print renders the
        // LoanLetter report and leaves the request in Printed status.
        var response = await browser.Post(Area + "/HumanResource/CreateOrUpdateRequest", new()
        {
            ["Id"] = request.Id.ToString(), ["Title"] = "بانک تجارت شعبه مرکزی", ["ButtonValue"] = "چاپ"
        });
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(response.Headers.Location!.OriginalString)).StatusCode);
        Assert.Contains("LoanLetter", browser.LastPage);
        Assert.Equal(HrRequestStatusType.Printed, factory.Query(db => db.HrRequest.Single(r => r.Id == request.Id).HrRequestStatusType));
    }

    [Fact]
    public async Task AReviewOrPrintOfNoRequestOrWithNoReportIsAnswered()
    {
        var (browser, centre) = await AdminAtWork();
        // id=0 matches no request, so the review form answers that the request was already
        // answered or deleted.
        await browser.Get(Area + "/HumanResource/RenderRequest?id=0", ajax: true);
        Assert.Contains("درخواست قبلا پاسخ داده شده و یا حذف شده است", browser.LastPage);
        // An Id with no row behind it is refused as not valid.
        await browser.Post(Area + "/HumanResource/CreateOrUpdateRequest", new() { ["Id"] = "987654", ["Title"] = "ناموجود" });
        Assert.Contains("این درخواست معتبر نیست!", browser.LastPage);

        // No report is seeded for the Hajj type, so Print answers that no report is defined.
        var request = AddRequest(AdminId, centre.Id, "بی گزارش", type: HrRequestType.Hajj);
        await browser.Get(Area + $"/HumanResource/Print?id={request.Id}");
        Assert.Contains("گزارش تعریف نشده است", browser.LastPage);
    }

    [Fact]
    public async Task TheHrPageShowsTheStaffBirthdaysAndMarriages()
    {
        var (browser, _) = await AdminAtWork();
        // Born on today's date thirty years back, and married today plus ten hours. GetBirthDate
        // lists both, so matching is by day, not by year or time.
        AddStaff("hr-birthday", "متولد امروز", u => u.BirthDate = DateTime.Today.AddYears(-30));
        AddStaff("hr-married", "تازه داماد", u => { u.MaritalStatus = MaritalStatus.Married; u.MarriageDate = DateTime.Today.AddHours(10); });
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + "/HumanResource")).StatusCode);
        Assert.Contains("/HumanResources/HumanResource/GetBirthDate", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + "/HumanResource/GetBirthDate", ajax: true)).StatusCode);
        Assert.Contains("متولد امروز", browser.LastPage);
        Assert.Contains("تازه داماد", browser.LastPage);
    }

    [Fact]
    public async Task AnOfficerPrintsTheStaffPerformanceReport()
    {
        var (browser, _) = await AdminAtWork();
        // A DoService report appears in the page's report choice under its DisplayName.
        var report = AddReport(ReportUsageType.DoService, "StaffProceeds.mrt");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + "/UserProceeds/UserProccedsDoService")).StatusCode);
        Assert.Contains(report.DisplayName, browser.LastPage);

        // The چاپ submit returns a page pointing at GetReport, and GetReport then renders the
        // StaffProceeds report.
        await browser.Post(Area + "/UserProceeds/UserProccedsDoService", new()
        {
            ["PersianVisitDateFrom"] = "1403/01/01", ["PersianVisitDateTo"] = "1403/01/31", ["ReportId"] = report.Id.ToString(), ["submitButton"] = "چاپ"
        });
        Assert.Contains("/HumanResources/UserProceeds/GetReport", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(Area + "/UserProceeds/GetReport")).StatusCode);
        Assert.Contains("StaffProceeds", browser.LastPage);
    }

    [Fact]
    public async Task APerformanceReportAsATableNeedsDatesAndAReportThatReadsData()
    {
        var (browser, _) = await AdminAtWork();
        var withData = AddReport(ReportUsageType.DoService, "ProceedsRows.mrt", usingStoredProcedure: true);
        var withoutData = AddReport(ReportUsageType.DoService, "ProceedsEmpty.mrt");
        // Loads the page before every post, follows at most one redirect, and returns the text of
        // the page that was reached.
        async Task<string> Post(Dictionary<string, string> form)
        {
            await browser.Get(Area + "/UserProceeds/UserProccedsDoService");
            var response = await browser.Post(Area + "/UserProceeds/UserProccedsDoService", form);
            if (response.StatusCode != HttpStatusCode.Redirect)
                return browser.LastPage;
            await browser.Get(response.Headers.Location!.OriginalString);
            return browser.LastPage;
        }

        // With no dates, the inputs are sent back with a request to check them.
        Assert.Contains("ورودی ها را بررسی نمایید", await Post(new() { ["ReportId"] = withData.Id.ToString(), ["submitButton"] = "جدول" }));
        // A ReportId with no report behind it is answered with the not-defined message.
        Assert.Contains("گزارش تعریف نشده است", await Post(new()
        {
            ["PersianVisitDateFrom"] = "1403/01/01", ["PersianVisitDateTo"] = "1403/01/31", ["ReportId"] = "987654", ["submitButton"] = "جدول"
        }));
        // A report that does not use a stored procedure yields the not-found message for the table
        // view.
        Assert.Contains("اطلاعات مورد نظر پیدا نشد", await Post(new()
        {
            ["PersianVisitDateFrom"] = "1403/01/01", ["PersianVisitDateTo"] = "1403/01/31", ["ReportId"] = withoutData.Id.ToString(), ["submitButton"] = "جدول"
        }));
        // A report whose procedure is not named reads no rows: the table says so.
        Assert.Contains("داده ای برای نمایش وجود ندارد.", await Post(new()
        {
            ["PersianVisitDateFrom"] = "1403/01/01", ["PersianVisitDateTo"] = "1403/01/31", ["ReportId"] = withData.Id.ToString(), ["submitButton"] = "جدول"
        }));
        // LastPage still holds the last post's result, which is the table page with its
        // performance-report heading.
        Assert.Contains("نمایش جدولی گزارش عملکرد", browser.LastPage);
    }
}

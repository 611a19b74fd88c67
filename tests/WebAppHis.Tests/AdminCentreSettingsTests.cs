/*
 * Drives the admin screens through a signed-in Browser against the test web host, then checks the
 * pages it gets back and the rows it reads through factory.Query. Rows a test needs beforehand are
 * seeded with factory.Add, so each test builds its own data and does not depend on the others.
 * Forms with a file go through PostWithFile, which takes the antiforgery token from the last page,
 * so each such post follows a GET of the form's page. Tests that write under the web root record
 * what was there and remove only what they added, in a finally block, so a failed assertion does
 * not leave files behind.
 */
using System.Net;
using System.Text.RegularExpressions;
using Data;
using Entities.HIS;
using Entities.HomeEntities;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// Admin: insurers, links to local applications with their logos, a centre's dashboard
/// procedures, a location's reports, a centre's logo and SMS account, POS terminals and system
/// report files. Insurance funds and
/// dashboard report categories belong to other screens: they are added through PortalDbContext.
/// </summary>
public class AdminCentreSettingsTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// File content used as an uploaded logo; the tests compare what the app stores or serves with
    /// these exact bytes.
    /// </summary>
    private static readonly byte[] Png = [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3];

    /// <summary>
    /// Each call builds a new Browser, so every test has its own session; the centre it signs in at
    /// becomes the location of the records the test creates.
    /// </summary>
    private async Task<(Browser Browser, Locations Centre)> SignedIn()
    {
        var browser = new Browser(factory);
        var first = await browser.SignInAtFirstCentre();
        return (browser, first);
    }

    /// <summary>
    /// Read from the running host, so the file checks look where the app itself writes uploads.
    /// </summary>
    private string WebRoot => factory.Services.GetRequiredService<IWebHostEnvironment>().WebRootPath;

    /// <summary>
    /// Posts a form with a file as the browser's FormData does, with the antiforgery token of the
    /// last page; answers the status and the page.
    /// </summary>
    private static async Task<(HttpStatusCode Status, string Page)> PostWithFile(Browser browser, string url,
        Dictionary<string, string> fields, string fileField, string fileName, byte[] bytes)
    {
        // The form parts are built by hand because this request is sent straight through
        // browser.Client rather than through the Browser's own post helper.
        var content = new MultipartFormDataContent();
        // The token is written into the caller's dictionary, which is why callers that reuse a
        // dictionary pass a copy made with new(fields).
        fields["__RequestVerificationToken"] = Regex.Match(browser.LastPage, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        foreach (var field in fields)
            content.Add(new StringContent(field.Value), field.Key);
        // Callers pass null bytes to test a missing file; the form then has no file part at all.
        if (bytes != null)
            content.Add(new ByteArrayContent(bytes), fileField, fileName);
        var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
        // Marks the post as an ajax request, as the screen's own script sends it.
        request.Headers.Add("X-Requested-With", "XMLHttpRequest");
        // The answer is read here and returned, since this request does not go through the Browser
        // and its LastPage.
        var response = await browser.Client.SendAsync(request);
        return (response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Every call adds a new InsuranceBox, so the posted InsuranceBoxId always names an existing
    /// row; the numeric type fields are enum values the first test reads back as enums.
    /// </summary>
    private Dictionary<string, string> InsurerForm(string name) => new()
    {
        ["InsurerName"] = name, ["InsurerType"] = "1", ["InsuranceCode"] = "12", ["InPatientPercentage"] = "90",
        ["OutPatientPercentage"] = "70", ["UnderCarePatientPercentage"] = "80", ["InsuranceWebServiceType"] = "3",
        ["InsuranceBoxId"] = factory.Add(new InsuranceBox { Name = "صندوق " + name, Code = 1, IsActive = true }).Id.ToString()
    };

    [Fact]
    public async Task AdminAddsAnInsurerAndItsEditClearsTheCentresInsurerList()
    {
        // Adds an insurer, finds it in the list, then edits it and checks that the edit drops the
        // centre's cached insurer list.
        var (browser, centre) = await SignedIn();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/Insurers")).StatusCode);
        Assert.Contains("/Admin/Insurers/GetData", browser.LastPage);

        // Loads the empty form the way the screen does before the post.
        await browser.Get("/Admin/Insurers/Render", ajax: true);
        Assert.Contains("صندوق بیمه", browser.LastPage);
        var form = InsurerForm("بیمه ایران");
        await browser.Post("/Admin/Insurers/CreateOrUpdate", form);
        var insurer = factory.Query(db => db.Insurers.Single(i => i.InsurerName == "بیمه ایران"));
        Assert.Equal((InsurerType.Primary, 90, InsuranceWebServiceType.Ihio), (insurer.InsurerType, insurer.InPatientPercentage, insurer.InsuranceWebServiceType));
        await browser.Get("/Admin/Insurers/GetData?offset=0&limit=10", ajax: true);
        Assert.Contains("بیمه ایران", browser.LastPage);

        // Links the insurer to the centre and fills the cache entry under the centre's key, so the
        // assertion at the end can show that saving the edit removed it.
        factory.Add(new InsurersLocations { LocationId = centre.Id, InsurerId = insurer.Id, IsActive = true });
        var cache = factory.Services.GetRequiredService<IMemoryCache>();
        cache.Set($"InsurersLocationList_{centre.Id}", "list");
        await browser.Get($"/Admin/Insurers/Render?id={insurer.Id}", ajax: true);
        Assert.Contains("بیمه ایران", browser.LastPage);
        // With Id set the same form becomes an edit of that row instead of a new insurer.
        form["Id"] = insurer.Id.ToString();
        form["InsurerName"] = "بیمه ایران نو";
        form["IsActive"] = "true";
        await browser.Post("/Admin/Insurers/CreateOrUpdate", form);
        Assert.True(factory.Query(db => db.Insurers.Single(i => i.Id == insurer.Id)).IsActive);
        Assert.Equal("بیمه ایران نو", factory.Query(db => db.Insurers.Single(i => i.Id == insurer.Id).InsurerName));
        Assert.False(cache.TryGetValue($"InsurersLocationList_{centre.Id}", out _));
    }

    [Fact]
    public async Task AnInsurerNamedAsAnotherEvenWithOtherSpacesIsRefused()
    {
        var (browser, _) = await SignedIn();
        await browser.Get("/Admin/Insurers/Render", ajax: true);
        await browser.Post("/Admin/Insurers/CreateOrUpdate", InsurerForm("بیمه البرز"));
        // The second name differs from the first only by a doubled inner space and a trailing
        // space.
        await browser.Post("/Admin/Insurers/CreateOrUpdate", InsurerForm("بیمه  البرز "));
        Assert.Contains("نام تکراری است.", browser.LastPage);
        // StartsWith and Contains match both spellings, so a second row saved under either one
        // would make the count 2.
        Assert.Equal(1, factory.Query(db => db.Insurers.Count(i => i.InsurerName.StartsWith("بیمه") && i.InsurerName.Contains("البرز"))));
    }

    [Fact]
    public async Task AdminLinksALocalApplicationWithItsLogoAndTheHomePageListsIt()
    {
        var (browser, _) = await SignedIn();
        // Directory.GetFiles needs this folder to exist already; the set of its files taken before
        // the test lets the finally block delete only the logos the test added.
        var logos = Path.Combine(WebRoot, "CacheFiles", "localAppLogos");
        var before = Directory.GetFiles(logos).ToHashSet();
        try
        {
            Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/LocalApplications")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/LocalApplications/Create")).StatusCode);
            // The logo goes in the part named File together with the link fields.
            var (status, _) = await PostWithFile(browser, "/Admin/LocalApplications/Create",
                new() { ["Title"] = "اتوماسیون اداری", ["ApplicationPath"] = "http://localhost/office", ["IsOpenInNewTab"] = "true" }, "File", "logo.png", Png);
            // A redirect is the sign of a successful save; a refused form answers 200 with the
            // form again, as the next test shows.
            Assert.Equal(HttpStatusCode.Redirect, status);
            var app = factory.Query(db => db.LocalApplications.Single(a => a.Title == "اتوماسیون اداری"));
            Assert.True(app.IsActive && app.IsOpenInNewTab == true);
            // ImageName is the name the app gave the stored logo; its bytes must equal the upload.
            Assert.Equal(Png, File.ReadAllBytes(Path.Combine(logos, app.ImageName)));

            await browser.Get("/Admin/LocalApplications");
            Assert.Contains("/CacheFiles/localAppLogos/" + app.ImageName, browser.LastPage);
            Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Admin/LocalApplications/Details/{app.LocalAppID}")).StatusCode);
            Assert.Contains("http://localhost/office", browser.LastPage);
            // The user's work table lists the new link by title.
            await browser.Get("/UserPanel/WorkTable");
            Assert.Contains("اتوماسیون اداری", browser.LastPage);

            Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Admin/LocalApplications/Edit/{app.LocalAppID}")).StatusCode);
            Assert.Contains($"value=\"{app.LocalAppID}\"", browser.LastPage);
            // The edit is posted without a file; only the changed path is checked afterwards.
            var edit = await browser.Post($"/Admin/LocalApplications/Edit/{app.LocalAppID}", new()
            {
                ["Id"] = app.LocalAppID.ToString(), ["Title"] = "اتوماسیون", ["ApplicationPath"] = "http://localhost/office2"
            });
            Assert.Equal(HttpStatusCode.Redirect, edit.StatusCode);
            Assert.Equal("http://localhost/office2", factory.Query(db => db.LocalApplications.Single(a => a.LocalAppID == app.LocalAppID).ApplicationPath));

            // The GET shows the confirmation with the title; the POST removes both the row and the
            // logo file.
            await browser.Get($"/Admin/LocalApplications/Delete?id={app.LocalAppID}", ajax: true);
            Assert.Contains("اتوماسیون", browser.LastPage);
            await browser.Post("/Admin/LocalApplications/Delete", new() { ["LocalAppID"] = app.LocalAppID.ToString() });
            Assert.False(factory.Query(db => db.LocalApplications.Any(a => a.LocalAppID == app.LocalAppID)));
            Assert.False(File.Exists(Path.Combine(logos, app.ImageName)));
        }
        finally
        {
            foreach (var file in Directory.GetFiles(logos).Where(f => !before.Contains(f)))
                File.Delete(file);
        }
    }

    [Fact]
    public async Task ALinkWithoutAPathIsRefused()
    {
        var (browser, _) = await SignedIn();
        await browser.Get("/Admin/LocalApplications/Create");
        // Neither a path nor a file is sent, so the title is the only field.
        var (status, page) = await PostWithFile(browser, "/Admin/LocalApplications/Create", new() { ["Title"] = "بی مسیر" }, null, null, null);
        // 200 rather than a redirect: the form comes back with the path message and nothing is
        // saved.
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains("مسیر اجرای لینک را مشخص نمایید", page);
        Assert.False(factory.Query(db => db.LocalApplications.Any(a => a.Title == "بی مسیر")));
    }

    /// <summary>
    /// Makes a two-level category: a group and a report whose ParentReportID points at it.
    /// </summary>
    private (DashboardReportCategory Group, DashboardReportCategory Report) AddDashboardReport(string name)
    {
        var group = factory.Add(new DashboardReportCategory { ReportName = "گروه " + name, IsActive = true });
        return (group, factory.Add(new DashboardReportCategory { ReportName = name, ParentReportID = group.ReportID, IsActive = true }));
    }

    /// <summary>
    /// One place for the procedure fields, so a test changes only the fields that matter to it.
    /// </summary>
    private static Dictionary<string, string> ProcedureForm(int locationId, int reportId, string procedure) => new()
    {
        ["LocationID"] = locationId.ToString(), ["ReportId"] = reportId.ToString(), ["IPAddress"] = "db.centre.local",
        ["DbName"] = "Hospital", ["DbUserName"] = "dash", ["DbPassword"] = "secret", ["ProcedureName"] = procedure, ["CalendarType"] = "1"
    };

    [Fact]
    public async Task AdminStoresADashboardProcedureOfTheCentre()
    {
        // Stores a procedure for a report of the centre, lists it, edits its database name and
        // deletes it.
        var (browser, centre) = await SignedIn();
        var (group, report) = AddDashboardReport("تعداد پذیرش روزانه");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Admin/LocationDashbordSP/Index/{centre.Id}")).StatusCode);
        Assert.Contains($"/Admin/LocationDashbordSP/GetSP?locationId={centre.Id}", browser.LastPage);
        Assert.Contains("<title>StoredProcedure های داشبورد", browser.LastPage);
        foreach (var field in new[] { "ReportName", "ProcedureName", "IPAddress", "DbName" })
            Assert.Contains($"field: '{field}'", browser.LastPage);

        await browser.Get($"/Admin/LocationDashbordSP/Render?locationid={centre.Id}", ajax: true);
        Assert.Contains("تعداد پذیرش روزانه", browser.LastPage);
        await browser.Post("/Admin/LocationDashbordSP/CreateOrUpdate", ProcedureForm(centre.Id, report.ReportID, "sp_DailyAdmissions"));
        var procedure = factory.Query(db => db.LocationDashbordSP.Single(p => p.ProcedureName == "sp_DailyAdmissions"));
        // Only the report's id is posted, yet the saved row carries the group's id as
        // ParentReportId, so the parent is found from the report when saving.
        Assert.Equal((centre.Id, group.ReportID, "secret", true), (procedure.LocationID, procedure.ParentReportId, procedure.DbPassword, procedure.IsActive));
        await browser.Get($"/Admin/LocationDashbordSP/GetSP?offset=0&limit=10&locationID={centre.Id}", ajax: true);
        Assert.Contains("sp_DailyAdmissions", browser.LastPage);
        // The sub-report list for the group answers JSON whose Value is the child report's id.
        await browser.Get($"/Admin/LocationDashbordSP/GetSubReports/{group.ReportID}", ajax: true);
        Assert.Contains($"\"Value\":\"{report.ReportID}\"", browser.LastPage);

        await browser.Get($"/Admin/LocationDashbordSP/Render?locationid={centre.Id}&procedureid={procedure.ProcedureID}", ajax: true);
        Assert.Contains("sp_DailyAdmissions", browser.LastPage);
        // The regex keeps only the IsActive input tag, so "checked" is looked for in that tag and
        // not anywhere else on the page.
        Assert.Contains("checked", Regex.Match(browser.LastPage, "<input[^>]*name=\"IsActive\"[^>]*>").Value);
        var edit = ProcedureForm(centre.Id, report.ReportID, "sp_DailyAdmissions");
        edit["ProcedureID"] = procedure.ProcedureID.ToString();
        edit["DbName"] = "HospitalArchive";
        edit["IsActive"] = "true";
        await browser.Post("/Admin/LocationDashbordSP/CreateOrUpdate", edit);
        Assert.Equal("HospitalArchive", factory.Query(db => db.LocationDashbordSP.Single(p => p.ProcedureID == procedure.ProcedureID).DbName));

        await browser.Get($"/Admin/LocationDashbordSP/Delete?procedureid={procedure.ProcedureID}&locationid={centre.Id}", ajax: true);
        Assert.Contains($"value=\"{procedure.ProcedureID}\"", browser.LastPage);
        await browser.Post("/Admin/LocationDashbordSP/Delete", new() { ["ProcedureID"] = procedure.ProcedureID.ToString() });
        Assert.False(factory.Query(db => db.LocationDashbordSP.Any(p => p.ProcedureID == procedure.ProcedureID)));
    }

    [Fact]
    public async Task ARepeatedProcedureOrOneWithoutAReportIsRefusedAndAWardHasNone()
    {
        var (browser, centre) = await SignedIn();
        var (_, report) = AddDashboardReport("درآمد ماهانه");
        await browser.Get($"/Admin/LocationDashbordSP/Render?locationid={centre.Id}", ajax: true);
        // The same procedure name for the same centre and report is posted twice; the second post
        // is refused and the count stays 1.
        await browser.Post("/Admin/LocationDashbordSP/CreateOrUpdate", ProcedureForm(centre.Id, report.ReportID, "sp_MonthlyIncome"));
        await browser.Post("/Admin/LocationDashbordSP/CreateOrUpdate", ProcedureForm(centre.Id, report.ReportID, "sp_MonthlyIncome"));
        Assert.Contains("پروسیجر تکراری است", browser.LastPage);
        Assert.Equal(1, factory.Query(db => db.LocationDashbordSP.Count(p => p.ProcedureName == "sp_MonthlyIncome")));

        var form = ProcedureForm(centre.Id, 0, "sp_NoReport");
        // ReportId is removed from the form entirely, not sent as 0.
        form.Remove("ReportId");
        await browser.Post("/Admin/LocationDashbordSP/CreateOrUpdate", form);
        Assert.Contains("مجددا وارد نمایید.", browser.LastPage);

        // A location with a parent is a ward; the dashboard screen for it shows only the refusal
        // text.
        var ward = factory.Add(new Locations { LocationName = "بخش داشبورد", ParentLocationID = centre.Id, IsActive = true });
        await browser.Get($"/Admin/LocationDashbordSP/Index/{ward.Id}");
        Assert.Contains("فقط برای مراکز", browser.LastPage);
    }

    private static Dictionary<string, string> ReportForm(int locationId, string file) => new()
    {
        ["LocationId"] = locationId.ToString(), ["LocationReportFolder"] = "Centre/", ["DisplayName"] = "صورتحساب " + file,
        ["ReportFileName"] = file, ["ReportNo"] = "7", ["ReportUsageType"] = "2", ["StoredProcedureName"] = "sp_Bill"
    };

    [Fact]
    public async Task AdminAddsAReportOfTheCentreAndEditsItFromTheList()
    {
        var (browser, _) = await SignedIn();
        // A separate centre, so its report list starts empty and the total after one save is
        // exactly 1.
        var centre = factory.Add(new Locations { LocationName = "مرکز گزارشها", IsActive = true });
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Admin/LocationReports/Index/{centre.Id}")).StatusCode);
        Assert.Contains($"GetData?locationid={centre.Id}", browser.LastPage);
        await browser.Get($"/Admin/LocationReports/Render?locationid={centre.Id}", ajax: true);
        await browser.Post("/Admin/LocationReports/CreateOrUpdate", ReportForm(centre.Id, "Bill.mrt"));
        var report = factory.Query(db => db.Reports.Single(r => r.FileName == "Bill.mrt"));
        Assert.Equal((centre.Id, "7", "Centre/", "sp_Bill"), (report.LocationId, report.ReportNo, report.ReportFolder, report.StoredProcedureName));
        await browser.Get($"/Admin/LocationReports/GetData?offset=0&limit=50&locationid={centre.Id}", ajax: true);
        Assert.Contains("\"total\":1,", browser.LastPage);
        Assert.Contains("صورتحساب Bill.mrt", browser.LastPage);

        // The list's edit button sends only the report's id.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Admin/LocationReports/Render?id={report.Id}", ajax: true)).StatusCode);
        // The form found the report from its id alone and filled in its values.
        Assert.Contains($"name=\"Id\" value=\"{report.Id}\"", browser.LastPage);
        Assert.Contains("name=\"IsActive\"", browser.LastPage);
        Assert.Contains("value=\"sp_Bill\"", browser.LastPage);
        var edit = ReportForm(centre.Id, "Bill2.mrt");
        edit["Id"] = report.Id.ToString();
        edit["IsActive"] = "true";
        edit["StoredProcedureName"] = "sp_Bill2";
        // The post carries the Id, so it changes the report's file name and procedure in place.
        await browser.Post("/Admin/LocationReports/CreateOrUpdate", edit);
        var saved = factory.Query(db => db.Reports.Single(r => r.Id == report.Id));
        Assert.Equal(("Bill2.mrt", "sp_Bill2", true), (saved.FileName, saved.StoredProcedureName, saved.IsActive));
        // Still one report for the centre, so the edit changed the row instead of adding a second
        // one.
        Assert.Equal(1, factory.Query(db => db.Reports.Count(r => r.LocationId == centre.Id && r.FileName.StartsWith("Bill"))));

        // A new report under the file name the edit just gave the first one is refused as a
        // duplicate.
        await browser.Post("/Admin/LocationReports/CreateOrUpdate", ReportForm(centre.Id, "Bill2.mrt"));
        Assert.Contains("نام تکراری است", browser.LastPage);
    }

    [Fact]
    public async Task AdminAddsAPosTerminalOfTheCentre()
    {
        var (browser, centre) = await SignedIn();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Admin/PaymentDevices/Index/{centre.Id}")).StatusCode);
        Assert.Contains($"GetData?LocationId={centre.Id}", browser.LastPage);
        await browser.Get($"/Admin/PaymentDevices/Render?LocationId={centre.Id}", ajax: true);
        var form = new Dictionary<string, string>
        {
            ["LocationId"] = centre.Id.ToString(), ["Title"] = "صندوق یک", ["TerminalId"] = "T-1001", ["IPAddress"] = "pos1.local",
            ["SubNetMask"] = "255.255.255.0", ["CashPaymentDeviceType"] = "0", ["PSPType"] = "1"
        };
        // The numeric PSPType is read back below as its enum value.
        await browser.Post("/Admin/PaymentDevices/CreateOrUpdate", form);
        var device = factory.Query(db => db.CashPaymentDevices.Single(d => d.TerminalId == "T-1001"));
        Assert.Equal((centre.Id, PSPType.BehPardakht), (device.LocationId, device.PSPType));
        await browser.Get($"/Admin/PaymentDevices/GetData?offset=0&limit=50&LocationId={centre.Id}", ajax: true);
        Assert.Contains("T-1001", browser.LastPage);

        await browser.Get($"/Admin/PaymentDevices/Render/{device.Id}", ajax: true);
        Assert.Contains("pos1.local", browser.LastPage);
        // Id, a new address and IsActive turn the same form into an edit of the terminal.
        form["Id"] = device.Id.ToString();
        form["IPAddress"] = "pos2.local";
        form["IsActive"] = "true";
        await browser.Post("/Admin/PaymentDevices/CreateOrUpdate", form);
        Assert.Equal("pos2.local", factory.Query(db => db.CashPaymentDevices.Single(d => d.Id == device.Id).IPAddress));

        // An id with no terminal answers the not-found text instead of an error.
        await browser.Get("/Admin/PaymentDevices/Render/999999", ajax: true);
        Assert.Contains("اطلاعات یافت نشد", browser.LastPage);
    }

    [Fact]
    public async Task AnEditedSystemReportKeepsItsNewDescription()
    {
        var (browser, centre) = await SignedIn();
        // Seeded with a description, so the check below shows the edit replaced it.
        var report = factory.Add(new Reports { DisplayName = "گزارش کاربران", FileName = "Users.mrt", UsageType = ReportUsageType.Cashier, Description = "قدیمی" });
        await browser.Get($"/Admin/ReportsManager/Render?id={report.Id}", ajax: true);
        // ParentLocationName joins the centre's name and id with a backtick, as the form's centre
        // option shows it.
        await browser.Post("/Admin/ReportsManager/CreateOrUpdate", new()
        {
            ["Id"] = report.Id.ToString(), ["DisplayName"] = "گزارش کاربران", ["ReportFileName"] = "Users.mrt", ["ReportUsageType"] = ((int)ReportUsageType.Cashier).ToString(),
            ["StoredProcedureName"] = "sp_Users", ["ParentLocationName"] = centre.LocationName + "`" + centre.Id, ["Description"] = "گزارش روزانه"
        });
        Assert.Equal("گزارش روزانه", factory.Query(db => db.Reports.Single(r => r.Id == report.Id).Description));
    }

    [Fact]
    public async Task AdminUploadsASystemReportFile()
    {
        var (browser, centre) = await SignedIn();
        // The folder is derived from the usage type's name; createdRoot records whether the
        // Reports folder existed before, so cleanup removes the whole tree only when this test
        // made it.
        var folder = Path.Combine(WebRoot, "Reports", "GeneralReports", nameof(ReportUsageType.Cashier));
        var createdRoot = !Directory.Exists(Path.Combine(WebRoot, "Reports"));
        var file = Path.Combine(folder, "CashierDaily.mrt");
        try
        {
            Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/ReportsManager")).StatusCode);
            await browser.Get("/Admin/ReportsManager/Render", ajax: true);
            Assert.Contains(centre.LocationName + "`" + centre.Id, browser.LastPage);
            var fields = new Dictionary<string, string>
            {
                ["DisplayName"] = "گزارش روزانه صندوق", ["ReportFileName"] = "CashierDaily", ["ReportUsageType"] = ((int)ReportUsageType.Cashier).ToString(),
                ["StoredProcedureName"] = "sp_CashierDaily", ["ParentLocationName"] = centre.LocationName + "`" + centre.Id
            };
            // The name is posted without an extension and the upload is called daily.mrt, yet the
            // saved name is CashierDaily.mrt: the stored file takes the posted name plus the
            // extension, not the upload's name.
            var (_, page) = await PostWithFile(browser, "/Admin/ReportsManager/CreateOrUpdate", new(fields), "File", "daily.mrt", "<StiSerializer/>"u8.ToArray());
            // The page answers its result as a value of True.
            Assert.Contains("value=\"True\"", page);
            var report = factory.Query(db => db.Reports.Single(r => r.DisplayName == "گزارش روزانه صندوق"));
            // FilePath is the folder under Reports, with forward slashes.
            Assert.Equal(("CashierDaily.mrt", "GeneralReports/Cashier", centre.Id), (report.FileName, report.FilePath, report.LocationId));
            Assert.Equal("<StiSerializer/>", File.ReadAllText(file));
            await browser.Get($"/Admin/ReportsManager/GetData?offset=0&limit=50&usageType={(int)ReportUsageType.Cashier}", ajax: true);
            Assert.Contains("گزارش روزانه صندوق", browser.LastPage);

            await browser.Get($"/Admin/ReportsManager/Render?id={report.Id}", ajax: true);
            Assert.Contains("CashierDaily.mrt", browser.LastPage);
            // An edit without a file: the name now carries its extension and only the display name
            // is checked.
            fields["Id"] = report.Id.ToString();
            fields["ReportFileName"] = "CashierDaily.mrt";
            fields["DisplayName"] = "گزارش صندوق";
            await browser.Post("/Admin/ReportsManager/CreateOrUpdate", fields);
            Assert.Equal("گزارش صندوق", factory.Query(db => db.Reports.Single(r => r.Id == report.Id).DisplayName));

            // Without the Id this is a new report, and with no file part it is refused with the
            // missing-file message.
            fields.Remove("Id");
            (_, page) = await PostWithFile(browser, "/Admin/ReportsManager/CreateOrUpdate", fields, null, null, null);
            Assert.Contains("فایل را مشخص نمایید", page);
        }
        finally
        {
            // Cleanup order matters: the file first, then its folder only if empty, then the
            // Reports root only if the test created it.
            File.Delete(file);
            if (Directory.Exists(folder) && !Directory.EnumerateFileSystemEntries(folder).Any())
                Directory.Delete(folder);
            if (createdRoot && Directory.Exists(Path.Combine(WebRoot, "Reports")))
                Directory.Delete(Path.Combine(WebRoot, "Reports"), true);
        }
    }

    [Fact]
    public async Task AdminSetsTheCentreLogoAndSmsAccount()
    {
        // Uploads the centre's logo, reads it back as an image, then saves the centre's SMS
        // account.
        var (browser, centre) = await SignedIn();
        await browser.Get("/Admin/Locations");
        Assert.Contains($"/Admin/Locations/LocationImage/{centre.Id}", browser.LastPage);
        Assert.Contains($"/Admin/Locations/RenderSmsService/{centre.Id}", browser.LastPage);

        await browser.Get($"/Admin/Locations/LocationImage/{centre.Id}", ajax: true);
        // Logos for a location use the part named Image, not File.
        var (_, page) = await PostWithFile(browser, "/Admin/Locations/InsertOrUpdateLocationImage", new() { ["LocationID"] = centre.Id.ToString() }, "Image", "logo.png", Png);
        Assert.Contains("value=\"True\"", page);
        Assert.Equal(Png, factory.Query(db => db.Locations.Single(l => l.Id == centre.Id).Image));
        // The stored logo is served with an image/png content type and the same bytes.
        var image = await browser.Client.GetAsync($"/Admin/Locations/ViewImage/{centre.Id}");
        Assert.Equal("image/png", image.Content.Headers.ContentType?.MediaType);
        Assert.Equal(Png, await image.Content.ReadAsByteArrayAsync());
        // Once a logo exists, the logo form links to it.
        await browser.Get($"/Admin/Locations/LocationImage/{centre.Id}", ajax: true);
        Assert.Contains($"/Admin/Locations/ViewImage/{centre.Id}", browser.LastPage);

        await browser.Get($"/Admin/Locations/RenderSmsService/{centre.Id}", ajax: true);
        Assert.Contains(centre.LocationName, browser.LastPage);
        await browser.Post("/Admin/Locations/UpdateSmsService", new()
        {
            ["LocationId"] = centre.Id.ToString(), ["DefaultServerName"] = "sms.local", ["SmsPhoneNumber"] = "3000123",
            ["SmsUserName"] = "centre", ["SmsPassword"] = "pass1"
        });
        // All four SMS fields are stored as posted.
        var saved = factory.Query(db => db.Locations.Single(l => l.Id == centre.Id));
        Assert.Equal(("sms.local", "3000123", "centre", "pass1"), (saved.DefaultServerName, saved.SmsPhoneNumber, saved.SmsUserName, saved.SmsPassword));
    }

    [Fact]
    public async Task ALogoThatIsNoImageAnSmsAccountWithoutItsFieldsAndAWardsAccountAreRefused()
    {
        var (browser, centre) = await SignedIn();
        await browser.Get($"/Admin/Locations/LocationImage/{centre.Id}", ajax: true);
        var fields = new Dictionary<string, string> { ["LocationID"] = centre.Id.ToString() };
        // With no file part the logo is refused as required; new(fields) keeps the token out of
        // the dictionary reused in the next post.
        var (_, page) = await PostWithFile(browser, "/Admin/Locations/InsertOrUpdateLocationImage", new(fields), null, null, null);
        Assert.Contains("وارد نمودن تصویر الزامی است.", page);
        (_, page) = await PostWithFile(browser, "/Admin/Locations/InsertOrUpdateLocationImage", fields, "Image", "logo.png", "not an image"u8.ToArray());
        Assert.Contains("فایل تصویر نامعتبر است.", page);

        await browser.Get($"/Admin/Locations/RenderSmsService/{centre.Id}", ajax: true);
        // Only the server name is sent, so the answer carries False and the text checked below.
        await browser.Post("/Admin/Locations/UpdateSmsService", new() { ["LocationId"] = centre.Id.ToString(), ["DefaultServerName"] = "sms.local" });
        Assert.Contains("value=\"False\"", browser.LastPage);
        Assert.Contains("شماره خط پیام", browser.LastPage);

        // A ward has no SMS account of its own; its form answers the not-found text.
        var ward = factory.Add(new Locations { LocationName = "بخش پیامک", ParentLocationID = centre.Id, IsActive = true });
        await browser.Get($"/Admin/Locations/RenderSmsService/{ward.Id}", ajax: true);
        Assert.Contains("اطلاعات یافت نشد.", browser.LastPage);
    }
}

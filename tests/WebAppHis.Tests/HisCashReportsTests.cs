/*
 * Exercises the HIS cash desk and the cash and user reports end to end. Each test signs a Browser
 * in at the first centre, seeds the admissions, payments, reports or POS rows it needs straight
 * into the database through the factory, and then drives the pages. It checks the rendered HTML,
 * the JSON and the stored rows. Billing and CashDesk seed admissions with known amounts, Report
 * registers a report row, and Form and Payment build the posted fields. All tests share one
 * WebAppFactory through the class fixture, so each passes its own name to the helpers to keep
 * lookups by patient last name unique.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Http.Json;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The HIS cash reports: the cashier report, the user report, the POS payments of a day and the
/// insurance floppy settings; and the cash desk whose payments they read.
/// </summary>
public class HisCashReportsTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Computed once for the class as the Shamsi form of today. Form uses it as both ends of the
    /// report date range, and the POS test uses it as the day filter.
    /// </summary>
    private static readonly string Today = DateTime.Today.ConvertMiladiToShamsi();

    /// <summary>
    /// Looks the user up on every read. Single throws unless exactly one user has the normalized
    /// name ADMIN.
    /// </summary>
    private string AdminId => factory.Query(db => db.Users.Single(u => u.NormalizedUserName == "ADMIN").Id);

    /// <summary>
    /// A clinic ward with two admissions of today, made by the admission and cashier screens,
    /// tested elsewhere, so they go in directly: patient "paid name" with a payment of 100000 and a refund
    /// of 20000 taken by the admin, and patient "other name" with a payment of 55000 taken by no user.
    /// </summary>
    private ClinicDesk Billing(string name)
    {
        // Each call makes a fresh clinic desk, so the two admissions below sit in their own ward
        // with their own doctor.
        var desk = ClinicDesk.Make(factory, name);
        using var scope = factory.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
        // Both admissions are dated today at 09:00, so a report range of Today to Today includes
        // them.
        Admission Visit(string lastName) => new()
        {
            LocationID = desk.WardId, DoctorID = desk.DoctorId, VisitDate = DateTime.Today.AddHours(9), DateIn = DateTime.Today.AddHours(9),
            Patients = new Patient { FirstName = "بیمار", LastName = lastName, NationalCode = "0012345679" }
        };
        // The desk name is folded into the last names so that report pages, which also list other
        // tests' rows, can be searched for these rows alone.
        var paid = Visit("پرداخت " + name);
        var other = Visit("دیگری " + name);
        var bills = new[]
        {
            new BillingAccount { Admission = paid, Amount = 100000, CashOperationType = CashOperationType.Income },
            new BillingAccount { Admission = paid, Amount = 20000, CashOperationType = CashOperationType.Refund }
        };
        // One SaveChanges writes both admissions, their patients and all three accounts; EF fills
        // the ids that the bulk update below needs.
        db.AddRange(bills);
        db.Add(new BillingAccount { Admission = other, Amount = 55000, CashOperationType = CashOperationType.Income });
        db.SaveChanges();
        // Only the two accounts of the first admission are collected, so the 55000 payment keeps
        // whatever InsertedBy the save gave it. The user-filter test relies on this when it
        // expects that patient to be absent.
        var ids = bills.Select(b => b.Id).ToList();
        var adminId = AdminId;
        // ExecuteUpdate writes InsertedBy in SQL after the save rather than through the tracked
        // entities, so the value stored is the admin id and not what SaveChanges would set.
        db.BillingAccounts.Where(b => ids.Contains(b.Id)).ExecuteUpdate(s => s.SetProperty(b => b.InsertedBy, adminId));
        return desk;
    }

    /// <summary>A report of the first centre for one use, without a stored procedure (the Reports screens belong to Admin).</summary>
    private int Report(int centreId, ReportUsageType usage, string fileName)
    {
        // ReportNo, FileName and DisplayName are fixed per call, and the file name is what the
        // report dropdown shows as the option text.
        var report = factory.Add(new Reports { ReportNo = "1", FileName = fileName, DisplayName = fileName, UsageType = usage, LocationId = centreId, IsUsingStoredProcedure = false, IsActive = true });
        // Evicts the cached list of location reports so the next report page reads it again and
        // offers the report just added.
        factory.Services.GetRequiredService<IMemoryCache>().Remove("LocationReports");
        return report.Id;
    }

    /// <summary>
    /// The null-coalescing only replaces null, so passing from: "" keeps an empty start date. The
    /// missing-date test uses this to trigger the required-field message.
    /// </summary>
    private static Dictionary<string, string> Form(int reportId, string button, string from = null) =>
        new() { ["PersianDateInFrom"] = from ?? Today, ["PersianDateInTo"] = Today, ["ReportId"] = reportId.ToString(), ["submitButton"] = button };

    /// <summary>
    /// A cash ward made on the centres screen, and an admission of patient "سارا بدهکار {name}" in a
    /// new clinic ward with 54000 to pay (30000 + 24000) and nothing paid, added directly.
    /// </summary>
    private async Task<(int Desk, Admission Admission)> CashDesk(Browser browser, Locations centre, string name)
    {
        // The cash ward is made through the centres screen, and the returned value is its location
        // id, used as thisLid and LocationId below.
        var desk = await browser.AddLocation("صندوق " + name, LocationReceptionType.Cash, centre.Id);
        var clinic = ClinicDesk.Make(factory, name);
        // The two service events carry 30000 and 24000, so the admission owes 54000 before any
        // payment.
        var admission = factory.Add(new Admission
        {
            LocationID = clinic.WardId, DoctorID = clinic.DoctorId, VisitDate = DateTime.Today, DateIn = DateTime.Now,
            Patients = new Patient { FirstName = "سارا", LastName = "بدهکار " + name, NationalCode = "0012345679" },
            ServiceEvents = [new() { MasterServiceId = clinic.Service1, Qty = 1, PayAmount = 30000 }, new() { MasterServiceId = clinic.Service2, Qty = 1, PayAmount = 24000 }]
        });
        return (desk, admission);
    }

    /// <summary>
    /// Every payment posts PaidAmounts 20000. PCPosId defaults to "0" for non-card payments, while
    /// the card test passes the device id.
    /// </summary>
    private static Dictionary<string, string> Payment(Admission admission, int desk, string paymentType, string pcPosId = "0") => new()
    {
        ["AdmissionId"] = admission.Id.ToString(), ["LocationId"] = desk.ToString(), ["PaidAmounts"] = "20000", ["PaymentType"] = paymentType, ["PCPosId"] = pcPosId
    };

    [Fact]
    public async Task ACashWardMadeOnTheCentresScreenOpensItsDeskWithTheDebtorsFromTheReception()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var (desk, admission) = await CashDesk(browser, centre, "میز");

        // The outpatient admission menu filtered to the Cash reception type must link the new cash
        // ward's reception.
        await browser.Get("/HIS/Admissions/OutPatientAdmission?receptionType=Cash");
        Assert.Contains($"/HIS/Admissions/Reception/{desk}", browser.LastPage);
        // Both reception routes must answer a cash ward with a redirect to the cashier reception.
        // Only the Location header is compared, so the redirect itself is not followed.
        Assert.Equal($"/HIS/Cashier/Reception?thisLid={desk}", (await browser.Get($"/HIS/Admissions/Reception/{desk}")).Headers.Location?.OriginalString);
        Assert.Equal($"/HIS/Cashier/Reception?thisLid={desk}", (await browser.Get($"/HIS/OpAdmission/OpReception/{desk}")).Headers.Location?.OriginalString);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Cashier/Reception?thisLid={desk}")).StatusCode);
        Assert.Contains("سارا بدهکار میز", browser.LastPage);
        // The debtor row links the payment form with both the admission and the desk; the
        // ampersand appears HTML-encoded in the page.
        Assert.Contains($"admissionId={admission.Id}&amp;thisLid={desk}", browser.LastPage);
    }

    [Fact]
    public async Task ACashPaymentLowersTheBalanceInTheAccountTheDebtorsAndTheApiAndIsTheCashReportsRow()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var (desk, admission) = await CashDesk(browser, centre, "نقد");

        // The ajax form shows the full 54000 owed before any payment.
        await browser.Get($"/HIS/Cashier/CreateBillingAccountFromAdmissionForm?admissionId={admission.Id}&thisLid={desk}", ajax: true);
        Assert.Contains("54,000", browser.LastPage);
        // With the 20000 payment the balance becomes 54000 − 20000 = 34000, which the account
        // view, the debtor list and the API below each must show.
        await browser.Post("/HIS/Cashier/CreateBillingAccountFromAdmissionForm", Payment(admission, desk, "Cash"));
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);

        await browser.Get($"/HIS/Admissions/ReloadBillingAccount?admissionid={admission.Id}", ajax: true);
        Assert.Contains("<td class=\"text-danger\">34,000</td>", browser.LastPage);
        await browser.Get($"/HIS/Cashier/Reception?thisLid={desk}");
        Assert.Contains("<td dir=\"ltr\" class=\"text-danger\">34,000</td>", browser.LastPage);
        var api = await ApiAndMedicalFilesTests.ApiClient(factory);
        // The API is asked by national code and admission id, and its Mandeh field carries the
        // remaining balance.
        var account = await ApiAndMedicalFilesTests.Json(await api.PostAsJsonAsync("/api/v1/Admit/Get", new { NationalCode = "0012345679", AdmissionId = admission.Id }));
        Assert.Equal(34000m, account.GetProperty("data").GetProperty("Mandeh").GetDecimal());

        var reportId = Report(centre.Id, ReportUsageType.CashierList, "CashDesk.mrt");
        await browser.Get("/HisReports/CashReports");
        await browser.Post("/HisReports/CashReports", Form(reportId, "جدول"));
        // The amount may be rendered with or without a trailing .0. Since "." in a .NET regex does
        // not match a newline, amount, payment type and patient cells must sit on one line in this
        // order.
        Assert.Matches("<td>20000(.0)?</td>.*<td>نقدی</td>.*<td>بدهکار نقد</td>", browser.LastPage);
    }

    [Fact]
    public async Task ACardPaymentAnswersTheStandInsUnpaidAndStoresNothing()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var (desk, admission) = await CashDesk(browser, centre, "کارت");
        // The device belongs to the centre, not the desk, and must still be offered in the desk's
        // payment form.
        var pos = factory.Add(new CashPaymentDevice { Title = "کارتخوان صندوق", TerminalId = "T-3101", IPAddress = "pos.local", SubNetMask = "255.255.255.0", LocationId = centre.Id });

        await browser.Get($"/HIS/Cashier/CreateBillingAccountFromAdmissionForm?admissionId={admission.Id}&thisLid={desk}", ajax: true);
        Assert.Contains($"<option value=\"{pos.Id}\">کارتخوان صندوق</option>", browser.LastPage);
        await browser.Post("/HIS/Cashier/CreateBillingAccountFromAdmissionForm", Payment(admission, desk, "POS", pos.Id.ToString()));
        Assert.Contains("پرداخت با کارتخوان انجام نشد: پرداخت نشده", browser.LastPage);
        // After the failed card payment neither a billing account for the admission nor a cash row
        // for the desk may exist.
        Assert.False(factory.Query(db => db.BillingAccounts.Any(b => b.AdmissionId == admission.Id) || db.Cash.Any(c => c.LocationId == desk)));
    }

    [Fact]
    public async Task TheCashierReportShowsThePaymentsOfTheDayAsTableFilesAndPrintPage()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        // Seeds the 100000 payment, the 20000 refund and the 55000 payment of another patient, all
        // dated today.
        Billing("صندوق");
        var reportId = Report(centre.Id, ReportUsageType.CashierList, "CashTurnOver.mrt");

        var page = await browser.Get("/HisReports/CashReports");
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Contains($"<option value=\"{reportId}\">CashTurnOver.mrt</option>", browser.LastPage);
        Assert.Contains("value=\"جدول\"", browser.LastPage);

        // The table output must list both patients and the refund row.
        await browser.Post("/HisReports/CashReports", Form(reportId, "جدول"));
        Assert.Contains("پرداخت صندوق", browser.LastPage);
        Assert.Contains("بازپرداخت", browser.LastPage);
        Assert.Contains("دیگری صندوق", browser.LastPage);

        // Each export button returns the report as a file with its own content type; the HTML
        // export's title is the report file name without .mrt.
        var html = await browser.Post("/HisReports/CashReports", Form(reportId, "HTML"));
        Assert.Equal("text/html", html.Content.Headers.ContentType?.MediaType);
        Assert.Contains("<title>CashTurnOver</title>", browser.LastPage);
        Assert.Contains("پرداخت صندوق", browser.LastPage);

        var pdf = await browser.Post("/HisReports/CashReports", Form(reportId, "PDF"));
        Assert.Equal("application/pdf", pdf.Content.Headers.ContentType?.MediaType);
        Assert.StartsWith("%PDF", browser.LastPage);

        var xlsx = await browser.Post("/HisReports/CashReports", Form(reportId, "XLSX"));
        Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", xlsx.Content.Headers.ContentType?.MediaType);
        // An XLSX file is a zip archive, so its entries are read as text and at least one must
        // contain the patient's name.
        using (var book = new ZipArchive(await xlsx.Content.ReadAsStreamAsync()))
            Assert.Contains(book.Entries, e => new StreamReader(e.Open()).ReadToEnd().Contains("پرداخت صندوق"));

        await browser.Get("/HisReports/CashReports");
        // The print button answers with a page whose viewer frame loads GetReport, and the GET
        // that follows returns the rendered report.
        await browser.Post("/HisReports/CashReports", Form(reportId, "چاپ"));
        Assert.Contains("src=\"/HisReports/CashReports/GetReport\"", browser.LastPage);
        await browser.Get("/HisReports/CashReports/GetReport");
        Assert.Contains("<title>CashTurnOver</title>", browser.LastPage);
        Assert.Contains("پرداخت صندوق", browser.LastPage);
    }

    [Fact]
    public async Task TheUserReportOffersTheDoctorsAndShowsThePaymentsAsTableAndPrintPage()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var desk = Billing("کاربران");
        var reportId = Report(centre.Id, ReportUsageType.Users, "UserTurnOver.mrt");

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HisReports/UserReports")).StatusCode);
        // The user report form lists the doctors, including the doctor of the desk just made.
        Assert.Contains($"<option value=\"{desk.DoctorId}\">", browser.LastPage);
        Assert.Contains($"<option value=\"{reportId}\">UserTurnOver.mrt</option>", browser.LastPage);

        var form = Form(reportId, "جدول");
        // The table post is narrowed to this desk's doctor, and the first patient must still
        // appear.
        form["DoctorIds"] = desk.DoctorId.ToString();
        await browser.Post("/HisReports/UserReports", form);
        Assert.Contains("پرداخت کاربران", browser.LastPage);

        // The print post carries no doctor filter, so the report also contains the 55000 payment
        // of the other patient.
        await browser.Post("/HisReports/UserReports", Form(reportId, "چاپ"));
        Assert.Contains("src=\"/HisReports/UserReports/GetReport\"", browser.LastPage);
        await browser.Get("/HisReports/UserReports/GetReport");
        Assert.Contains("<title>UserTurnOver</title>", browser.LastPage);
        Assert.Contains("دیگری کاربران", browser.LastPage);
        // The viewer asking again after the form's cache was spent gets an empty page, not an error.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HisReports/UserReports/GetReport")).StatusCode);
    }

    [Fact]
    public async Task TheReportFormsAnswerAMissingDateAnUndefinedReportAndFilterByUser()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        Billing("قواعد");
        var reportId = Report(centre.Id, ReportUsageType.CashierList, "CashRules.mrt");

        await browser.Get("/HisReports/CashReports");
        // An empty start date re-renders the form with the required-date message and the report
        // list still filled.
        await browser.Post("/HisReports/CashReports", Form(reportId, "جدول", from: ""));
        Assert.Contains("وارد کردن &#x27;مراجعه از&#x27; الزامی است", browser.LastPage);
        Assert.Contains("CashRules.mrt</option>", browser.LastPage);
        // The user report form gives the same message for an empty start date.
        await browser.Post("/HisReports/UserReports", Form(reportId, "جدول", from: ""));
        Assert.Contains("وارد کردن &#x27;مراجعه از&#x27; الزامی است", browser.LastPage);

        // An id 1000 above the report just made is posted as one no report has, and the form
        // answers that the report is not defined.
        await browser.Post("/HisReports/CashReports", Form(reportId + 1000, "جدول"));
        Assert.Contains("گزارش تعریف نشده است", browser.LastPage);

        var form = Form(reportId, "جدول");
        // Filtering by the admin keeps the two accounts whose InsertedBy was set to the admin and
        // drops the 55000 payment, which has no such user.
        form["UserIds"] = AdminId;
        await browser.Post("/HisReports/CashReports", form);
        Assert.Contains("پرداخت قواعد", browser.LastPage);
        Assert.DoesNotContain("دیگری قواعد", browser.LastPage);
    }

    [Fact]
    public async Task ThePosPaymentsOfTheDayAreListedForTheirUser()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = Billing("کارتخوان");
        // Billing named its first patient "پرداخت " plus the name, so this finds that admission
        // alone.
        var admissionId = factory.Query(db => db.Admissions.Single(a => a.Patients.LastName == "پرداخت کارتخوان").Id);
        // The Cash row and its POS detail are placed on the desk's ward with a 250000 amount and
        // today's CreateOn.
        var cash = factory.Add(new Cash { CashNo = 1, Amount = 250000, PaymentType = PaymentType.POS, LocationId = desk.WardId });
        var pos = factory.Add(new CashPaymentDetails
        {
            AdmissionId = admissionId, CashId = cash.Id, LocationId = desk.WardId, TerminalID = "T-7788", TransactionType = "Sale",
            ResponseDescription = "موفق", Amount = "250000", RRN = "RRN-4455", CardMaskNumber = "6037-****-1234", CreateOn = DateTime.Now
        });
        var adminId = AdminId;
        // As in Billing, InsertedBy is set by a bulk update after the row is saved so that it
        // holds the admin id.
        factory.Query(db => db.CashPaymentDetails.Where(p => p.Id == pos.Id).ExecuteUpdate(s => s.SetProperty(p => p.InsertedBy, adminId)));

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HisReports/CashPayementDevices")).StatusCode);
        Assert.Contains("همه کاربران", browser.LastPage);

        // Without user or date parameters the list still returns today's transaction; the JSON
        // property names are camel-cased.
        await browser.Get("/HisReports/CashPayementDevices/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("\"terminalID\":\"T-7788\"", browser.LastPage);
        // userId=All with a search on the RRN and today's date finds the same row.
        await browser.Get($"/HisReports/CashPayementDevices/GetData?offset=0&limit=50&userId=All&search=RRN-4455&date={Today}", ajax: true);
        Assert.Contains("\"rrn\":\"RRN-4455\"", browser.LastPage);
        // A date of yesterday excludes the row, whose CreateOn is now.
        await browser.Get($"/HisReports/CashPayementDevices/GetData?offset=0&limit=50&date={DateTime.Today.AddDays(-1).ConvertMiladiToShamsi()}", ajax: true);
        Assert.DoesNotContain("T-7788", browser.LastPage);
    }

    [Fact]
    public async Task AdminAddsAnInsuranceFloppySettingAndEditsIt()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HisReports/InsuranceFloppySettings")).StatusCode);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HisReports/InsuranceFloppySettings/Render?id=0", ajax: true)).StatusCode);
        // The new setting is posted without a centre, and the stored row must take the signed-in
        // centre as its ParentLocationId.
        await browser.Post("/HisReports/InsuranceFloppySettings/CreateOrUpdate", new()
        {
            ["Title"] = "بستری مسلح", ["Code"] = "5566", ["FileName"] = "Ins1.txt", ["AdmitFloppyType"] = "InPatient"
        });
        var setting = factory.Query(db => db.Set<InsuranceFloppySetting>().Single(s => s.Title == "بستری مسلح"));
        Assert.Equal((centre.Id, AdmitFloppyType.InPatient), (setting.ParentLocationId, setting.AdmitFloppyType));

        await browser.Get("/HisReports/InsuranceFloppySettings/GetData?offset=0&limit=50", ajax: true);
        // The grid's JSON uses display names as keys and shows the floppy type by its display
        // text.
        Assert.Contains("\"نام\":\"بستری مسلح\"", browser.LastPage);
        Assert.Contains("\"AdmitFloppyTypeName\":\"بستری\"", browser.LastPage);

        await browser.Get($"/HisReports/InsuranceFloppySettings/Render?id={setting.Id}", ajax: true);
        Assert.Contains("value=\"5566\"", browser.LastPage);
        // The edit posts the Id with every field changed, including IsActive set to true, and each
        // must be stored.
        await browser.Post("/HisReports/InsuranceFloppySettings/CreateOrUpdate", new()
        {
            ["Id"] = setting.Id.ToString(), ["Title"] = "سرپایی مسلح", ["Code"] = "5567", ["FileName"] = "Ins2.txt",
            ["AdmitFloppyType"] = "OutPatient", ["IsActive"] = "true"
        });
        var edited = factory.Query(db => db.Set<InsuranceFloppySetting>().Single(s => s.Id == setting.Id));
        Assert.Equal(("سرپایی مسلح", "5567", "Ins2.txt", AdmitFloppyType.OutPatient, true),
            (edited.Title, edited.Code, edited.FileName, edited.AdmitFloppyType, edited.IsActive));
    }
}

/*
 * Drives the finance screens of the VELTEVEX area through the web app: bank accounts, daily bank
 * balances, deposits (payments and receipts) and insurance claims. Each test signs in a new
 * Browser at the first centre and seeds lookup rows (banks, accounts, funds, financial years) with
 * factory.Add. It loads a form with an ajax Render or Edit request, posts fields named as the
 * server binds them, and checks the hidden IsValid marker in the answer. factory.Query then reads
 * the stored row to check the values the server derived: the signed-in centre, today's date,
 * negated payment amounts and Gregorian dates converted from the posted Persian ones. List
 * endpoints are checked through the JSON that GetData returns.
 */
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using Entities.HIS;
using Entities.PublicEntities;
using Entities.VELTEVEXDashboard;
using MiniExcelLibs;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The management area's finance screens: bank accounts, daily bank balances, the
/// payments to and receipts from the company and the insurance claims.
/// </summary>
public class VeltevexFinanceTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Markers for the hidden IsValid field that form answers carry. Tests look for one or the
    /// other to tell an accepted post from a refused one.
    /// </summary>
    private const string Valid = "name=\"IsValid\" type=\"hidden\" value=\"True\"";
    private const string Invalid = "name=\"IsValid\" type=\"hidden\" value=\"False\"";

    /// <summary>
    /// Only the centre's id is returned, because these tests need it only in URLs and form fields.
    /// </summary>
    private async Task<(Browser Browser, int Centre)> AdminAtWork()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        return (browser, centre.Id);
    }

    /// <summary>
    /// Each call adds its own bank, named after the account number, so labels such as "بانک 5001 -
    /// شعبه 5001 : 5001" can be predicted.
    /// </summary>
    private BankBranch AddAccount(int centre, string accountNo) => factory.Add(new BankBranch
    {
        AccountNo = accountNo, BranchName = "شعبه " + accountNo, LocationId = centre,
        BankId = factory.Add(new Bank { BankName = "بانک " + accountNo }).Id
    });

    [Fact]
    public async Task AdminAddsABankAccountAndEditsIt()
    {
        var (browser, centre) = await AdminAtWork();
        var bank = factory.Add(new Bank { BankName = "بانک ملت" });
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/VELTEVEX/BankBranch")).StatusCode);
        Assert.Contains("/VELTEVEX/BankBranch/GetData", browser.LastPage);
        // The index page carries the signed-in centre in its Render link.
        Assert.Contains($"/VELTEVEX/BankBranch/Render?locationId={centre}", browser.LastPage);

        await browser.Get($"/VELTEVEX/BankBranch/Render?locationId={centre}&id=0", ajax: true);
        // The new-account form (id=0) lists the bank added above.
        Assert.Contains($"<option value=\"{bank.Id}\">بانک ملت</option>", browser.LastPage);
        await browser.Post("/VELTEVEX/BankBranch/CreateOrUpdate", new()
        {
            ["Id"] = "0", ["LocationId"] = centre.ToString(), ["BankId"] = bank.Id.ToString(), ["BranchName"] = "شعبه مرکزی", ["AccountNo"] = "0011223344"
        });
        Assert.Contains(Valid, browser.LastPage);
        var account = factory.Query(db => db.BankBranch.Single(b => b.AccountNo == "0011223344"));
        // IsActive was not posted, yet the new account is stored active and tied to the posted
        // centre.
        Assert.Equal((centre, true), (account.LocationId, account.IsActive));
        // Searching by account number finds the row, and the JSON carries the bank's name
        // alongside the branch.
        await browser.Get("/VELTEVEX/BankBranch/GetData?offset=0&limit=50&search=0011223344", ajax: true);
        Assert.Contains("\"BankName\":\"بانک ملت\"", browser.LastPage);
        Assert.Contains("\"BranchName\":\"شعبه مرکزی\"", browser.LastPage);

        // The edit form carries the row's id and centre from its query.
        await browser.Get($"/VELTEVEX/BankBranch/Render?locationId={centre}&id={account.Id}", ajax: true);
        Assert.Contains("0011223344", browser.LastPage);
        // The pattern accepts the Id field's name and value attributes in either order.
        Assert.Matches($"name=\"Id\"[^>]*value=\"{account.Id}\"|value=\"{account.Id}\"[^>]*name=\"Id\"", browser.LastPage);
        await browser.Post("/VELTEVEX/BankBranch/CreateOrUpdate", new()
        {
            ["Id"] = account.Id.ToString(), ["LocationId"] = centre.ToString(), ["BankId"] = bank.Id.ToString(), ["BranchName"] = "شعبه مرکزی", ["AccountNo"] = "0011223355", ["IsActive"] = "false"
        });
        var edited = factory.Query(db => db.BankBranch.Single(b => b.Id == account.Id));
        // The edit changes the account number in place: the same Id now holds the new number, no
        // row keeps the old one, and the posted IsActive=false is stored.
        Assert.Equal(("0011223355", false), (edited.AccountNo, edited.IsActive));
        Assert.False(factory.Query(db => db.BankBranch.Any(b => b.AccountNo == "0011223344")));
    }

    [Fact]
    public async Task AdminEntersTodaysBalancesAndEditsOne()
    {
        var (browser, centre) = await AdminAtWork();
        var first = AddAccount(centre, "5001");
        var second = AddAccount(centre, "5002");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/VELTEVEX/BankCash")).StatusCode);
        Assert.Contains("/VELTEVEX/BankCash/GetData", browser.LastPage);

        // The form lists the centre's accounts that have no balance for today, each labelled as
        // bank - branch : account number.
        await browser.Get("/VELTEVEX/BankCash/Render", ajax: true);
        Assert.Contains("بانک 5001 - شعبه 5001 : 5001", browser.LastPage);
        Assert.Contains($"value=\"{second.Id}\"", browser.LastPage);
        // Indexed names bind to parallel lists, so index 0 pairs the first account with its three
        // amounts and index 1 does the same for the second.
        await browser.Post("/VELTEVEX/BankCash/CreateOrUpdate", new()
        {
            ["BankBranchIds[0]"] = first.Id.ToString(), ["CashAmount[0]"] = "1500000", ["TransferAmount[0]"] = "200000", ["UnCommitAmount[0]"] = "0",
            ["BankBranchIds[1]"] = second.Id.ToString(), ["CashAmount[1]"] = "700000", ["TransferAmount[1]"] = "0", ["UnCommitAmount[1]"] = "50000"
        });
        Assert.Contains(Valid, browser.LastPage);
        var balance = factory.Query(db => db.BankCash.Single(c => c.BankBranchId == first.Id));
        // The balance is stored with the signed-in centre and today's date as ReportDate, whatever
        // the form sent.
        Assert.Equal((centre, DateTime.Today, 1500000m), (balance.LocationId, balance.ReportDate, balance.CashAmount));
        await browser.Get("/VELTEVEX/BankCash/GetData?offset=0&limit=50&search=5002", ajax: true);
        // GetData's name joins bank and account number without the branch, unlike the form's
        // label.
        Assert.Contains("\"BankBranchName\":\"بانک 5002 - 5002\"", browser.LastPage);
        Assert.Contains("\"UnCommitAmount\":50000", browser.LastPage);

        // An account with today's balance is not offered again.
        await browser.Get("/VELTEVEX/BankCash/Render", ajax: true);
        Assert.DoesNotContain("بانک 5001", browser.LastPage);

        await browser.Get($"/VELTEVEX/BankCash/Edit?id={balance.Id}", ajax: true);
        Assert.Contains("بانک 5001 - شعبه 5001 : 5001", browser.LastPage);
        // Edit replaces the three amounts of one row by Id: 1,500,000 becomes 1,800,000, 200,000
        // becomes 0 and 0 becomes 25,000.
        await browser.Post("/VELTEVEX/BankCash/Edit", new() { ["Id"] = balance.Id.ToString(), ["CashAmount"] = "1800000", ["TransferAmount"] = "0", ["UnCommitAmount"] = "25000" });
        Assert.Contains(Valid, browser.LastPage);
        var edited = factory.Query(db => db.BankCash.Single(c => c.Id == balance.Id));
        Assert.Equal((1800000m, 0m, 25000m), (edited.CashAmount, edited.TransferAmount, edited.UnCommitAmount));
    }

    [Fact]
    public async Task BankFormsAnswerAMissingCentreAndAnUnknownRow()
    {
        var (browser, centre) = await AdminAtWork();
        // A form for centre 0 is refused with the "data not valid" message.
        await browser.Get("/VELTEVEX/BankBranch/Render?locationId=0", ajax: true);
        Assert.Contains("داده ها معتبر نیستند!", browser.LastPage);
        await browser.Get($"/VELTEVEX/BankBranch/Render?locationId={centre}&id=0", ajax: true);
        // Id 987654 matches no account, so the save is refused.
        await browser.Post("/VELTEVEX/BankBranch/CreateOrUpdate", new() { ["Id"] = "987654", ["LocationId"] = centre.ToString(), ["BankId"] = "1", ["AccountNo"] = "9" });
        Assert.Contains("داده ها معتبر نیستند", browser.LastPage);

        await browser.Get("/VELTEVEX/BankCash/Edit?id=0", ajax: true);
        Assert.Contains("داده معتبری یافت نشد", browser.LastPage);
        // An unknown balance id gives the "no valid data found" message both for the form and for
        // the post, and the post's answer also carries the Invalid marker.
        await browser.Post("/VELTEVEX/BankCash/Edit", new() { ["Id"] = "987654", ["CashAmount"] = "1" });
        Assert.Contains("داده معتبری یافت نشد", browser.LastPage);
        Assert.Contains(Invalid, browser.LastPage);
    }

    [Fact]
    public async Task AdminRecordsAPaymentEditsItAndUploadsAnExcelFile()
    {
        var (browser, centre) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/VELTEVEX/Deposits")).StatusCode);
        Assert.Contains($"/VELTEVEX/Deposits/GetData?locationid={centre}", browser.LastPage);
        // IndexList/{centre} names the first centre.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/VELTEVEX/Deposits/IndexList/{centre}")).StatusCode);
        Assert.Contains(DatabaseStartup.FirstCentreName, browser.LastPage);

        await browser.Get("/VELTEVEX/Deposits/Render", ajax: true);
        // DepositTypes 1 is a payment: 2,500,000 is posted positive but stored as -2,500,000. The
        // Persian date 1403/05/10 is stored as 2024-07-31.
        await browser.Post("/VELTEVEX/Deposits/CreateOrUpdate", new()
        {
            ["DepositID"] = "0", ["LocationID"] = centre.ToString(), ["DepositTypes"] = "1", ["Amounts"] = "2500000",
            ["PersianDepositDate"] = "1403/05/10", ["Description"] = "پرداخت مرداد"
        });
        Assert.Contains(Valid, browser.LastPage);
        var deposit = factory.Query(db => db.Deposits.Single(d => d.Description == "پرداخت مرداد"));
        Assert.Equal((-2500000d, new DateTime(2024, 7, 31)), (deposit.Amounts, deposit.DepositDate));
        await browser.Get($"/VELTEVEX/Deposits/GetData?offset=0&limit=50&locationid={centre}", ajax: true);
        // GetData keeps the sign and gives the date back in Persian form, under Persian keys.
        Assert.Contains("\"مبلغ\":-2500000", browser.LastPage);
        Assert.Contains("\"تاریخ واریز\":\"1403/05/10\"", browser.LastPage);

        // The edit form shows the amount positive, with the row's date and description.
        await browser.Get($"/VELTEVEX/Deposits/Render?id={deposit.DepositID}", ajax: true);
        // The edit form shows the amount as positive 2500000.
        Assert.Contains("value=\"2500000\"", browser.LastPage);
        Assert.Contains("1403/05/10", browser.LastPage);
        Assert.Contains("پرداخت مرداد", browser.LastPage);
        // Switching to type 2 (Received) stores 3,000,000 positive, and 1403/05/12 becomes
        // 2024-08-02.
        await browser.Post("/VELTEVEX/Deposits/CreateOrUpdate", new()
        {
            ["DepositID"] = deposit.DepositID.ToString(), ["LocationID"] = centre.ToString(), ["DepositTypes"] = "2", ["Amounts"] = "3000000",
            ["PersianDepositDate"] = "1403/05/12", ["Description"] = "پرداخت مرداد"
        });
        var edited = factory.Query(db => db.Deposits.Single(d => d.DepositID == deposit.DepositID));
        Assert.Equal((DepositType.Received, 3000000d, new DateTime(2024, 8, 2)), (edited.DepositTypes, edited.Amounts, edited.DepositDate));

        // The Excel upload: its form, then a small workbook of two payments posted to it.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/VELTEVEX/Deposits/LoadExcelFile?locationid={centre}", ajax: true)).StatusCode);
        Assert.Contains("enctype=\"multipart/form-data\"", browser.LastPage);
        // MiniExcel's SaveAs writes the anonymous objects' property names, DepositDate and
        // Amounts, as the header row and each object as one data row.
        var workbook = new MemoryStream();
        workbook.SaveAs(new[] { new { DepositDate = "1403/06/01", Amounts = 1200000 }, new { DepositDate = "1403/06/02", Amounts = 800000 } });
        // The multipart body is built by hand because it carries a file. Its antiforgery token is
        // read from the upload form loaded just before.
        var content = new MultipartFormDataContent
        {
            { new StringContent(Regex.Match(browser.LastPage, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value), "__RequestVerificationToken" },
            { new StringContent(centre.ToString()), "LocationID" },
            { new StringContent("1"), "DepositTypes" },
            { new ByteArrayContent(workbook.ToArray()), "File", "deposits.xlsx" }
        };
        var request = new HttpRequestMessage(HttpMethod.Post, "/VELTEVEX/Deposits/UploadExcelFile") { Content = content };
        request.Headers.Add("X-Requested-With", "XMLHttpRequest");
        // Sent through the underlying HttpClient with the X-Requested-With header set by hand.
        var upload = await browser.Client.SendAsync(request);
        Assert.Equal(HttpStatusCode.OK, upload.StatusCode);
        Assert.Contains(Valid, await upload.Content.ReadAsStringAsync());
        // The uploaded rows are stored as payments of the posted centre, with negated amounts.
        // 1403/06/01 and 1403/06/02 become 2024-08-22 and 2024-08-23, and ordering by date fixes
        // the order of the comparison.
        var uploaded = factory.Query(db => db.Deposits.Where(d => d.LocationID == centre && d.DepositTypes == DepositType.Payment).OrderBy(d => d.DepositDate)
            .Select(d => new { d.Amounts, d.DepositDate }).ToList());
        Assert.Equal(new[] { (-1200000d, new DateTime(2024, 8, 22)), (-800000d, new DateTime(2024, 8, 23)) }, uploaded.Select(d => (d.Amounts, d.DepositDate)));
    }

    [Fact]
    public async Task DepositFormRefusesAZeroAmountAMissingDateAndAnUnknownCentre()
    {
        var (browser, centre) = await AdminAtWork();
        await browser.Get("/VELTEVEX/Deposits/Render", ajax: true);
        // A zero amount and an empty date fail together in one post, each with its own message,
        // and no row is saved.
        await browser.Post("/VELTEVEX/Deposits/CreateOrUpdate", new()
        {
            ["DepositID"] = "0", ["LocationID"] = centre.ToString(), ["DepositTypes"] = "2", ["Amounts"] = "0", ["PersianDepositDate"] = "", ["Description"] = "بی تاریخ"
        });
        Assert.Contains(Invalid, browser.LastPage);
        Assert.Contains("لطفا تاریخ را به صورت صحیح وارد نمایید", browser.LastPage);
        Assert.Contains("The field مبلغ must be between 1", browser.LastPage);
        Assert.False(factory.Query(db => db.Deposits.Any(d => d.Description == "بی تاریخ")));

        // An unknown centre, 987654, answers 404 instead of the form. So does the Excel form for
        // centre 0.
        var answer = await browser.Post("/VELTEVEX/Deposits/CreateOrUpdate", new() { ["LocationID"] = "987654", ["Amounts"] = "10", ["PersianDepositDate"] = "1403/01/01" });
        Assert.Equal(HttpStatusCode.NotFound, answer.StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get("/VELTEVEX/Deposits/LoadExcelFile?locationid=0", ajax: true)).StatusCode);
    }

    [Fact]
    public async Task AdminRecordsAnInsuranceClaimEditsItAndSeesTheGroupedReport()
    {
        var (browser, centre) = await AdminAtWork();
        var box = factory.Add(new InsuranceBox { Name = "تامین اجتماعی", Code = 2 });
        // Last Persian year's row is reused if present, since the fixture's database is shared
        // across tests, and added otherwise.
        var lastYear = new PersianCalendar().GetYear(DateTime.Now) - 1;
        var year = factory.Query(db => db.FinancialYears.FirstOrDefault(y => y.Year_ == lastYear)) ?? factory.Add(new FinancialYear { Year_ = lastYear });
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/VELTEVEX/InsuranceDemands")).StatusCode);
        Assert.Contains($"/VELTEVEX/InsuranceDemands/GetData?locationid={centre}", browser.LastPage);

        await browser.Get("/VELTEVEX/InsuranceDemands/Render", ajax: true);
        Assert.Contains($"<option value=\"{box.Id}\">تامین اجتماعی</option>", browser.LastPage);
        // The new-claim form lists the fund and the financial year just prepared.
        Assert.Contains($"<option value=\"{year.FinancialYearId}\">{lastYear}</option>", browser.LastPage);
        // PersianMonth 3 comes back from GetData as the month's name. The settle date 1403/04/15
        // is stored as 2024-07-05.
        await browser.Post("/VELTEVEX/InsuranceDemands/CreateOrUpdate", new()
        {
            ["InsuranceDemandId"] = "0", ["LocationID"] = centre.ToString(), ["InsuranceBoxId"] = box.Id.ToString(), ["FinancialYearID"] = year.FinancialYearId.ToString(),
            ["PersianMonth"] = "3", ["Sent"] = "9000000", ["Acceptance"] = "8000000", ["Deficitions"] = "1000000", ["Payment"] = "5000000",
            ["Remaining"] = "3000000", ["PersianSettleDate"] = "1403/04/15", ["Description"] = "خرداد"
        });
        Assert.Contains(Valid, browser.LastPage);
        var claim = factory.Query(db => db.InsuranceDemands.Single(d => d.Description == "خرداد"));
        Assert.Equal((centre, box.Id, new DateTime(2024, 7, 5)), (claim.LocationID, claim.InsuranceBoxId, claim.SettleDate));
        await browser.Get($"/VELTEVEX/InsuranceDemands/GetData?offset=0&limit=50&locationid={centre}", ajax: true);
        Assert.Contains("\"صندوق بیمه\":\"تامین اجتماعی\"", browser.LastPage);
        Assert.Contains("\"ارسالی\":9000000", browser.LastPage);
        Assert.Contains("\"persianMonth\":\"خرداد\"", browser.LastPage);

        await browser.Get($"/VELTEVEX/InsuranceDemands/Render?id={claim.InsuranceDemandId}", ajax: true);
        Assert.Contains("value=\"9000000\"", browser.LastPage);
        // Deficitions and Remaining are not posted. The stored Remaining is 0, which equals
        // acceptance minus payment (8,500,000 − 8,500,000), and the Persian settle date is kept as
        // the posted text.
        await browser.Post("/VELTEVEX/InsuranceDemands/CreateOrUpdate", new()
        {
            ["InsuranceDemandId"] = claim.InsuranceDemandId.ToString(), ["LocationID"] = centre.ToString(), ["InsuranceBoxId"] = box.Id.ToString(),
            ["FinancialYearID"] = year.FinancialYearId.ToString(), ["PersianMonth"] = "3", ["Sent"] = "9000000", ["Acceptance"] = "8500000",
            ["Payment"] = "8500000", ["PersianSettleDate"] = "1403/05/01", ["Description"] = "خرداد"
        });
        var edited = factory.Query(db => db.InsuranceDemands.Single(d => d.InsuranceDemandId == claim.InsuranceDemandId));
        Assert.Equal((8500000d, 0d, "1403/05/01"), (edited.Acceptance, edited.Remaining, edited.PersianSettleDate));

        // The grouped report of last year, per centre and per fund, and a centre's details.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/VELTEVEX/InsuranceDemands/IndexShowAll")).StatusCode);
        Assert.Contains("/VELTEVEX/InsuranceDemands/GetDataGroup?grouping=1", browser.LastPage);
        // grouping=1 gives one row per centre under the "aggregated" fund label, while grouping=0
        // lists each fund by name.
        await browser.Get("/VELTEVEX/InsuranceDemands/GetDataGroup?offset=0&limit=50&grouping=1", ajax: true);
        Assert.Contains($"\"LocationID\":{centre},\"مرکز\":\"{DatabaseStartup.FirstCentreName}\"", browser.LastPage);
        Assert.Contains("\"صندوق بیمه\":\"تجمیع شده\"", browser.LastPage);
        await browser.Get("/VELTEVEX/InsuranceDemands/GetDataGroup?offset=0&limit=50&grouping=0", ajax: true);
        Assert.Contains("\"صندوق بیمه\":\"تامین اجتماعی\"", browser.LastPage);
        // Indexed/{centre}, asked as ajax, answers a fragment with no html element that still
        // points its table at the centre's GetData.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/VELTEVEX/InsuranceDemands/Indexed/{centre}", ajax: true)).StatusCode);
        Assert.Contains($"/VELTEVEX/InsuranceDemands/GetData?locationid={centre}", browser.LastPage);
        Assert.DoesNotContain("<html", browser.LastPage);
    }

    [Fact]
    public async Task AnInsuranceClaimIsMovedToAnotherFund()
    {
        var (browser, centre) = await AdminAtWork();
        var first = factory.Add(new InsuranceBox { Name = "بیمه سلامت", Code = 3 });
        var second = factory.Add(new InsuranceBox { Name = "نیروهای مسلح", Code = 4 });
        var year = factory.Add(new FinancialYear { Year_ = 1390 });
        // The claim is added directly under the first fund, so only the edit below moves it.
        var claim = factory.Add(new InsuranceDemand
        {
            LocationID = centre, InsuranceBoxId = first.Id, FinancialYearID = year.FinancialYearId, Sent = 4000000, Acceptance = 4000000,
            SettleDate = new DateTime(2024, 7, 5), PersianSettleDate = "1403/04/15", Description = "صندوق اشتباه"
        });

        await browser.Get($"/VELTEVEX/InsuranceDemands/Render?id={claim.InsuranceDemandId}", ajax: true);
        // Reposting the same claim id with the second fund's id repoints the existing row rather
        // than adding a new one.
        await browser.Post("/VELTEVEX/InsuranceDemands/CreateOrUpdate", new()
        {
            ["InsuranceDemandId"] = claim.InsuranceDemandId.ToString(), ["LocationID"] = centre.ToString(), ["InsuranceBoxId"] = second.Id.ToString(),
            ["FinancialYearID"] = year.FinancialYearId.ToString(), ["PersianMonth"] = "3", ["Sent"] = "4000000", ["Acceptance"] = "4000000", ["PersianSettleDate"] = "1403/04/15", ["Description"] = "صندوق اشتباه"
        });
        Assert.Contains(Valid, browser.LastPage);
        Assert.Equal(second.Id, factory.Query(db => db.InsuranceDemands.Single(d => d.InsuranceDemandId == claim.InsuranceDemandId).InsuranceBoxId));
    }

    [Fact]
    public async Task InsuranceClaimFormRefusesZeroAmountsAndAMissingDate()
    {
        var (browser, centre) = await AdminAtWork();
        await browser.Get("/VELTEVEX/InsuranceDemands/Render", ajax: true);
        // Sent and Acceptance are zero, and no fund, year or settle date is posted. The post is
        // refused with the "can't be empty or zero" and "year required" messages, and nothing is
        // saved.
        await browser.Post("/VELTEVEX/InsuranceDemands/CreateOrUpdate", new()
        {
            ["InsuranceDemandId"] = "0", ["LocationID"] = centre.ToString(), ["Sent"] = "0", ["Acceptance"] = "0", ["Description"] = "ناقص"
        });
        Assert.Contains(Invalid, browser.LastPage);
        Assert.Contains("این مقدار نمیتواند خالی یا صفر باشد", browser.LastPage);
        Assert.Contains("The سال field is required.", browser.LastPage);
        Assert.False(factory.Query(db => db.InsuranceDemands.Any(d => d.Description == "ناقص")));
    }
}

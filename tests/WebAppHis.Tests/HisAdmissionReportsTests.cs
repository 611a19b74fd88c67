using System.Net;
using Common.Utilities;
using Entities.HIS;
using Entities.ReportsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using System.Text;
using MiniExcelLibs;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The HIS admission reports (area HisReports): the outpatient report (AdmissionReports) and the
/// inpatient admission and discharge report with its insurance floppy (AdmissionInpatientReports),
/// each answered as a table, XLSX, PDF, HTML or through the report viewer.
/// </summary>
public class HisAdmissionReportsTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    private static readonly string Today = DateTime.Today.ConvertMiladiToShamsi();

    /// <summary>
    /// A ward of the first centre (clinic and inpatient) with two admissions of today, made
    /// directly: one insured by the primary insurer and discharged, its service worth 100000; one
    /// of the free insurer still in bed. And a report of the centre of that usage (the Admin
    /// screens make reports), with no stored procedure.
    /// </summary>
    private async Task<(Browser Browser, ClinicDesk Desk, string Insured, string Free, int ReportId)> Ward(string name, ReportUsageType usage)
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = ClinicDesk.Make(factory, name);
        factory.Query(db => db.Locations.Where(l => l.Id == desk.WardId).ExecuteUpdate(s => s.SetProperty(l => l.InPatientAdmit, true)));
        var codes = new[] { $"11{desk.WardId:00000000}", $"22{desk.WardId:00000000}" };
        foreach (var (code, insurerId, discharged) in new[] { (codes[0], desk.PrimaryId, true), (codes[1], 1, false) })
            factory.Add(new Admission
            {
                LocationID = desk.WardId, DoctorID = desk.DoctorId, InsurerID = insurerId, AdmissionReasonID = desk.ReasonId,
                Patients = new Patient { FirstName = "بیمار", LastName = name, NationalCode = code },
                VisitDate = DateTime.Today.AddHours(9), DateIn = DateTime.Today.AddHours(9),
                DateOut = discharged ? DateTime.Today.AddHours(14) : null, DischargeType = discharged ? DischargeType.Recovered : DischargeType.Bedriden,
                ServiceEvents = new List<ServiceEvent> { new() { MasterServiceId = desk.Service1, Qty = 1, Amount = 100000, TotalAmount = 100000, PayAmount = 30000, Insurer1ShareAmount = 70000 } }
            });
        var report = factory.Add(new Reports { ReportNo = "1", FileName = "گزارش " + name + ".mrt", UsageType = usage, LocationId = desk.CentreId, IsUsingStoredProcedure = false });
        factory.Services.GetRequiredService<IMemoryCache>().Remove("LocationReports");
        return (browser, desk, codes[0], codes[1], report.Id);
    }

    private static Dictionary<string, string> Form(ClinicDesk desk, int reportId, string button, params (string, string)[] more)
    {
        var form = new Dictionary<string, string>
        {
            ["PersianVisitDateFrom"] = Today, ["PersianVisitDateTo"] = Today, ["LocationIds"] = desk.WardId.ToString(),
            ["AccountStatusType"] = ((int)AccountStatusType.None).ToString(), ["ReportId"] = reportId.ToString(), ["submitButton"] = button
        };
        foreach (var (key, value) in more) form[key] = value;
        return form;
    }

    /// <summary>Opens the form page, then posts the form as its button would.</summary>
    private static async Task<HttpResponseMessage> Submit(Browser browser, string page, string action, Dictionary<string, string> form)
    {
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(page)).StatusCode);
        return await browser.Post(action, form);
    }

    /// <summary>
    /// Each file answer carries the rows: the national codes are in the XLSX cells, in the HTML
    /// table and, as their digits drawn, in the PDF; the report viewer (چاپ, then the GetReport of
    /// PrintPage's frame) shows them under the chosen report's name.
    /// </summary>
    private static async Task FilesAndViewerShowRows(Browser browser, string page, Func<string, Dictionary<string, string>> form, string reportName, params string[] codes)
    {
        var xlsx = await Submit(browser, page, page, form("XLSX"));
        Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", xlsx.Content.Headers.ContentType?.MediaType);
        var cells = MiniExcel.Query(new MemoryStream(await xlsx.Content.ReadAsByteArrayAsync()), useHeaderRow: true)
            .Cast<IDictionary<string, object>>().Select(r => r["NationalCode"]?.ToString()).ToList();
        Assert.Equal(codes, cells);

        var pdf = await Submit(browser, page, page, form("PDF"));
        Assert.Equal("application/pdf", pdf.Content.Headers.ContentType?.MediaType);
        using (var document = PdfReader.Open(await pdf.Content.ReadAsStreamAsync(), PdfDocumentOpenMode.ReadOnly))
        {
            // PDFsharp writes Latin text as plain strings; a cell too narrow for a code ends in "…"
            var drawn = string.Concat(document.Pages.Cast<PdfPage>().Select(p => Encoding.Latin1.GetString(p.Contents.CreateSingleContent().Stream.UnfilteredValue)));
            Assert.All(codes, c => Assert.Contains("(" + c[..6], drawn));
        }

        var html = await Submit(browser, page, page, form("HTML"));
        Assert.Equal("text/html", html.Content.Headers.ContentType?.MediaType);
        Assert.All(codes, c => Assert.Contains($"<td>{c}</td>", browser.LastPage));

        await Submit(browser, page, page, form("چاپ"));
        Assert.Contains($"src=\"{page}/GetReport\"", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(page + "/GetReport")).StatusCode);
        Assert.Contains($"<title>{reportName}</title>", browser.LastPage);
        Assert.All(codes, c => Assert.Contains($"<td>{c}</td>", browser.LastPage));
    }

    [Fact]
    public async Task TheOutpatientReportAnswersAsTableFilesAndViewer()
    {
        var (browser, desk, insured, free, reportId) = await Ward("سرپایی", ReportUsageType.AdmissionList);
        const string page = "/HisReports/AdmissionReports";
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(page)).StatusCode);
        Assert.Contains("درمانگاه سرپایی", browser.LastPage);
        Assert.Contains("پایه سرپایی", browser.LastPage);
        Assert.Contains("پزشک سرپایی", browser.LastPage);
        Assert.Contains("گزارش سرپایی.mrt", browser.LastPage);

        await Submit(browser, page, page, Form(desk, reportId, "جدول"));
        Assert.Contains("2 ردیف", browser.LastPage);
        Assert.Contains($"<td>{insured}</td>", browser.LastPage);
        Assert.Contains($"<td>{free}</td>", browser.LastPage);

        await FilesAndViewerShowRows(browser, page, b => Form(desk, reportId, b), "گزارش سرپایی", insured, free);
    }

    [Fact]
    public async Task TheInpatientReportAndInsuranceFloppySearchByTheirDates()
    {
        var (browser, desk, insured, free, reportId) = await Ward("بستری", ReportUsageType.DischargeList);
        const string page = "/HisReports/AdmissionInpatientReports";
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(page)).StatusCode);
        Assert.Contains("درمانگاه بستری", browser.LastPage);
        Assert.Contains("بهبودی کامل", browser.LastPage);
        Assert.Contains("name=\"SearchByDischargeDate\"", browser.LastPage);

        // by discharge date: the patient still in bed is left out
        Dictionary<string, string> ByDischarge(string button) => Form(desk, reportId, button, ("SearchByDischargeDate", "true"),
            ("PersianVisitDateFrom", ""), ("PersianVisitDateTo", ""), ("PersianDateOutFrom", Today), ("PersianDateOutTo", Today), ("DischargeType", "0"));
        await Submit(browser, page, page, ByDischarge("جدول"));
        Assert.Contains("1 ردیف", browser.LastPage);
        Assert.Contains($"<td>{insured}</td>", browser.LastPage);
        await FilesAndViewerShowRows(browser, page, ByDischarge, "گزارش بستری", insured);

        // by admission date both, on the insurance floppy page too
        const string floppy = page + "/InsuranceFloppy";
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(floppy)).StatusCode);
        Assert.Contains($"action=\"{floppy}\"", browser.LastPage);
        await Submit(browser, floppy, floppy, Form(desk, reportId, "جدول", ("SearchByAdmitDate", "true")));
        Assert.Contains("2 ردیف", browser.LastPage);
        Assert.Contains($"<td>{free}</td>", browser.LastPage);
        await Submit(browser, floppy, floppy, Form(desk, reportId, "چاپ", ("SearchByAdmitDate", "true")));
        Assert.Contains($"src=\"{page}/GetReport\"", browser.LastPage);
        await browser.Get(page + "/GetReport");
        Assert.Contains("<title>گزارش بستری</title>", browser.LastPage);
        Assert.All(new[] { insured, free }, c => Assert.Contains($"<td>{c}</td>", browser.LastPage));
    }

    [Fact]
    public async Task TheReportFormsRefuseWhatTheyCheckAndFilter()
    {
        var (browser, desk, insured, free, reportId) = await Ward("قواعد", ReportUsageType.AdmissionList);
        const string outpatient = "/HisReports/AdmissionReports", inpatient = "/HisReports/AdmissionInpatientReports";

        // a missing date or ward comes back with its message, on a form that still offers the wards
        var noDate = Form(desk, reportId, "جدول");
        noDate.Remove("PersianVisitDateFrom");
        await Submit(browser, outpatient, outpatient, noDate);
        Assert.Contains("پذیرش از&#x27; الزامی است", browser.LastPage);
        Assert.Contains("درمانگاه قواعد", browser.LastPage);
        var noWard = Form(desk, reportId, "جدول");
        noWard.Remove("LocationIds");
        await Submit(browser, outpatient, outpatient, noWard);
        Assert.Contains("مکان مراجعه&#x27; الزامی است", browser.LastPage);

        // a report that the work place doesn't have
        await Submit(browser, outpatient, outpatient, Form(desk, reportId + 1000, "جدول"));
        Assert.Contains("گزارش تعریف نشده است", browser.LastPage);

        // the inpatient report needs a search basis, and discharge dates when searching by them
        await Submit(browser, inpatient, inpatient, Form(desk, reportId, "جدول"));
        Assert.Contains("لطفا مبنای جستجوی تاریخ را مشخص نمایید", browser.LastPage);
        await Submit(browser, inpatient, inpatient, Form(desk, reportId, "جدول", ("SearchByDischargeDate", "true")));
        Assert.Contains("لطفا تاریخ ترخیص را مشخص نمایید", browser.LastPage);

        // the insurer filter leaves the admission of another insurer out
        await Submit(browser, outpatient, outpatient, Form(desk, reportId, "جدول", ("InsurerIds", desk.PrimaryId.ToString())));
        Assert.Contains($"<td>{insured}</td>", browser.LastPage);
        Assert.DoesNotContain(free, browser.LastPage);
    }
}

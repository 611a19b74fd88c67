using System.Net;
using System.Text.RegularExpressions;
using Entities.HIS;
using Entities.ReportsEntities;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// HIS outpatient admissions, printing: the print menu of a reception desk row lists the
/// ward's reports, and the chosen one prints the admission through the Stimulsoft stand-in.
/// </summary>
public class HisAdmissionPrintTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Signed in at the first centre with a clinic ward, an admission of a new patient there with
    /// its two services (added directly: the screens that make them are tested elsewhere), and,
    /// unless told otherwise, a report of the ward for the admission table (OutpAdmission, the
    /// usage type the menu takes by default).
    /// </summary>
    private async Task<(Browser Browser, ClinicDesk Clinic, Admission Admission, Reports Report)> Admit(string name, string nationalCode, bool withReport = true)
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var clinic = ClinicDesk.Make(factory, name);
        var admission = factory.Add(new Admission
        {
            LocationID = clinic.WardId, DoctorID = clinic.DoctorId, AdmissionReasonID = clinic.ReasonId, InsurerID = clinic.PrimaryId,
            Patients = new Patient { FirstName = "مریم", LastName = "چاپی " + name, NationalCode = nationalCode },
            VisitDate = DateTime.Today, DateIn = DateTime.Now,
            ServiceEvents = new List<ServiceEvent>
            {
                new() { MasterServiceId = clinic.Service1, Qty = 1, TotalAmount = 100000, PayAmount = 30000 },
                new() { MasterServiceId = clinic.Service2, Qty = 2, TotalAmount = 80000, PayAmount = 24000 }
            }
        });
        var report = withReport
            ? factory.Add(new Reports { ReportNo = "1", DisplayName = "برگه پذیرش " + name, FileName = "Reception" + clinic.WardId + ".mrt", UsageType = ReportUsageType.OutpAdmission, LocationId = clinic.WardId, IsUsingStoredProcedure = false })
            : null;
        factory.Services.GetRequiredService<IMemoryCache>().Remove("LocationReports");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/Reception/{clinic.WardId}")).StatusCode);
        Assert.Contains("'PrintMenu'", browser.LastPage); // the print button of each row
        return (browser, clinic, admission, report);
    }

    [Fact]
    public async Task TheChosenReportOfTheWardPrintsTheAdmission()
    {
        var (browser, clinic, admission, report) = await Admit("چاپ", "0045678903");

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/PrintMenu?admissionId={admission.Id}&locationId={clinic.WardId}", ajax: true)).StatusCode);
        Assert.Contains(report.DisplayName, browser.LastPage);
        var link = Regex.Match(browser.LastPage, "href=\"(/HIS/Admissions/PrintPage[^\"]*)\"").Groups[1].Value;
        Assert.Contains($"ReportId={report.Id}", link);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get(WebUtility.HtmlDecode(link))).StatusCode);
        Assert.Contains("/HIS/Admissions/PrintOutpatientReport", browser.LastPage); // the viewer's frame
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/Admissions/PrintOutpatientReport")).StatusCode);
        var printed = browser.LastPage;
        Assert.Contains($"<h1>Reception{clinic.WardId}</h1>", printed); // the ward's template
        Assert.Contains("چاپی چاپ - مریم", printed); // AdmissionView's FullName
        Assert.Contains("ویزیت چاپ", printed);
        Assert.Contains("نوار قلب چاپ", printed);
        Assert.Matches(@"<td>54000(\.0+)?</td>", printed); // the balance (Mandeh): 30000 + 24000 to pay, nothing paid
    }

    [Fact]
    public async Task APrintNeedsAReadAdmissionAReportOfTheWardAndAChoice()
    {
        var (browser, clinic, admission, _) = await Admit("بی گزارش", "0056789011", withReport: false);

        await browser.Get($"/HIS/Admissions/PrintMenu?admissionId={admission.Id}&locationId={clinic.WardId}", ajax: true);
        Assert.Contains("گزارشی برای این قسمت تعریف نشده است", browser.LastPage);
        await browser.Get($"/HIS/Admissions/PrintMenu?admissionId=0&locationId={clinic.WardId}", ajax: true);
        Assert.Contains("اطلاعات مراجعه خوانده نشد", browser.LastPage);

        // An unknown admission prints no patient; a second call without a choice goes back to the desk.
        factory.Add(new Reports { DisplayName = "برگه", FileName = "Blank.mrt", UsageType = ReportUsageType.OutpAdmission, LocationId = clinic.WardId, IsUsingStoredProcedure = false });
        factory.Services.GetRequiredService<IMemoryCache>().Remove("LocationReports");
        await browser.Get($"/HIS/Admissions/PrintPage?AdmissionID=999999&LocationId={clinic.WardId}");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/Admissions/PrintOutpatientReport")).StatusCode);
        Assert.Contains("<h1>Blank</h1>", browser.LastPage);
        Assert.DoesNotContain("مریم", browser.LastPage);
        var again = await browser.Get("/HIS/Admissions/PrintOutpatientReport");
        Assert.Equal(HttpStatusCode.Redirect, again.StatusCode);
        Assert.Contains("OutPatientAdmission", again.Headers.Location!.ToString());
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/Admissions/ViewerEvent")).StatusCode);
    }
}

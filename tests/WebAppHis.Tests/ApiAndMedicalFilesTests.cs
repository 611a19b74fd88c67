/*
 * Tests the token API and the medical-file screens against one WebAppFactory. Admit seeds a clinic
 * admission owing 54000 directly in the database. AddScans stores scanned pages in
 * MedicalFilesContext. ScannedPdf builds a PDF whose pages all carry the same JPEG, so stored or
 * shown images can be compared with that JPEG byte for byte. ApiClient gets a token from the token
 * endpoint and puts it in the client's bearer header; it and Json are internal static so other
 * test classes in the assembly can call them. Screen tests go through a signed-in Browser, API
 * tests through plain HttpClients.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using Data;
using Entities.HIS;
using Entities.MedicalFilesEntities;
using Microsoft.Extensions.DependencyInjection;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The API (a JWT token for a user's name and password, then with it an admission's
/// account, the permitted centres and a centre's debtors) and the medical files (the
/// scanned pages of an admission shown, printed and exported as PDF, and a scanned PDF uploaded
/// through the API and its images stored; V1/File.Upload).
/// </summary>
public class ApiAndMedicalFilesTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>A 16×16 grey JPEG, as a scanner stores a page.</summary>
    private static readonly byte[] Jpeg = Convert.FromBase64String(
        "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAA0JCgsKCA0LCgsODg0PEyAVExISEyccHhcgLikxMC4pLSwzOko+MzZGNywtQFdBRkxOUlNSMj5aYVpQYEpRUk//wAALCAAQABABAREA/8QAFgABAQEAAAAAAAAAAAAAAAAAAAYH/8QAFxAAAwEAAAAAAAAAAAAAAAAAABViof/aAAgBAQAAPwCqf3of3plb+9D+9P/Z");

    /// <summary>
    /// An admission of a new patient in a new clinic ward of the first centre, with two services
    /// to pay (30000 + 24000) and nothing paid, added directly: its screens are tested elsewhere.
    /// </summary>
    private (ClinicDesk Clinic, Admission Admission) Admit(string name, string nationalCode)
    {
        // ClinicDesk.Make supplies the ward and centre ids, the doctor, reason, primary insurer
        // and the two services used below.
        var clinic = ClinicDesk.Make(factory, name);
        // PayAmount is summed over the two services: 30000 + 24000 = 54000. With nothing paid, the
        // account and debtor tests expect that figure as both PayAmount and Mandeh.
        var admission = factory.Add(new Admission
        {
            LocationID = clinic.WardId, DoctorID = clinic.DoctorId, AdmissionReasonID = clinic.ReasonId, InsurerID = clinic.PrimaryId,
            Patients = new Patient { FirstName = "سارا", LastName = "پرونده " + name, NationalCode = nationalCode },
            VisitDate = DateTime.Today, DateIn = DateTime.Now, IsActive = true,
            ServiceEvents = new List<ServiceEvent>
            {
                new() { MasterServiceId = clinic.Service1, Qty = 1, TotalAmount = 100000, PayAmount = 30000 },
                new() { MasterServiceId = clinic.Service2, Qty = 2, TotalAmount = 80000, PayAmount = 24000 }
            }
        });
        return (clinic, admission);
    }

    /// <summary>
    /// Returns the root element of the parsed body; the JsonDocument is not disposed, so the
    /// element stays readable after this returns.
    /// </summary>
    internal static async Task<JsonElement> Json(HttpResponseMessage response) =>
        JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

    /// <summary>
    /// Returns the raw response so callers can check a failing status as well as the body; the
    /// fields are sent form-encoded as username and password.
    /// </summary>
    private static Task<HttpResponseMessage> GetToken(HttpClient client, string userName, string password) =>
        client.PostAsync("/api/v1/Token/GetToken", new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = userName, ["password"] = password }));

    /// <summary>A client that sends the admin's token as its bearer.</summary>
    internal static async Task<HttpClient> ApiClient(WebAppFactory factory)
    {
        var client = factory.CreateClient();
        // Takes data.access_token from the token answer; every later request from this client
        // carries it as a bearer token.
        var token = (await Json(await GetToken(client, "admin", "Admin@12345"))).GetProperty("data").GetProperty("access_token").GetString();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return client;
    }

    /// <summary>Stores scanned pages of an admission as the upload stores them.</summary>
    private void AddScans(Admission admission, ClinicDesk clinic, int count)
    {
        using var scope = factory.Services.CreateScope();
        // Pages go straight into MedicalFilesContext, each with the same Jpeg and the admission's
        // national code. The ward is the LocationId and the centre the ParentLocationId.
        var db = scope.ServiceProvider.GetRequiredService<MedicalFilesContext>();
        for (var i = 0; i < count; i++)
            db.MedicalFiles.Add(new MedicalFile
            {
                AdmissionId = admission.Id, NationalCode = admission.Patients.NationalCode, LocationId = clinic.WardId,
                ParentLocationId = clinic.CentreId, Image = Jpeg, IsActive = true, InsertDate = DateTime.Now
            });
        db.SaveChanges();
    }

    private static byte[] ScannedPdf(int pages)
    {
        // Each page draws the JPEG in a 400×400 box at (50, 50); the per-page XGraphics is
        // disposed before the next page is added.
        using var document = new PdfDocument();
        for (var i = 0; i < pages; i++)
        {
            using var gfx = XGraphics.FromPdfPage(document.AddPage());
            using var image = XImage.FromStream(new MemoryStream(Jpeg));
            gfx.DrawImage(image, 50, 50, 400, 400);
        }
        using var stream = new MemoryStream();
        // The false argument leaves the MemoryStream open, so ToArray can read it after saving.
        document.Save(stream, false);
        return stream.ToArray();
    }

    [Fact]
    public async Task AUserGetsATokenForTheirNameAndPassword()
    {
        var answer = await GetToken(factory.CreateClient(), "admin", "Admin@12345");

        Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
        var data = (await Json(answer)).GetProperty("data");
        Assert.Equal("Bearer", data.GetProperty("token_type").GetString());
        // The token lifetime is accepted anywhere from 3500 to 3600 seconds rather than as one
        // exact figure.
        Assert.InRange(data.GetProperty("expires_in").GetInt32(), 3500, 3600);
        Assert.False(string.IsNullOrEmpty(data.GetProperty("access_token").GetString()));
    }

    [Fact]
    public async Task TheTokenReadsAPatientsAccountByNationalCode()
    {
        var (_, admission) = Admit("حساب", "0012345679");
        var client = await ApiClient(factory);

        // Admit/Get takes the national code and admission id in a JSON body and answers that
        // admission's account.
        var answer = await client.PostAsJsonAsync("/api/v1/Admit/Get", new { NationalCode = "0012345679", AdmissionId = admission.Id });

        Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
        var account = (await Json(answer)).GetProperty("data");
        Assert.Equal(admission.Id, account.GetProperty("AdmissionId").GetInt64());
        Assert.Equal("سارا پرونده حساب", account.GetProperty("FullName").GetString());
        // With 30000 + 24000 owed and nothing paid, both the payable total and the remainder are
        // 54000.
        Assert.Equal(54000m, account.GetProperty("PayAmount").GetDecimal());
        Assert.Equal(54000m, account.GetProperty("Mandeh").GetDecimal());
    }

    [Fact]
    public async Task TheTokenListsThePermittedCentres()
    {
        // GetLocations is posted with no body; the list must include the first centre under the
        // name DatabaseStartup gives it.
        var answer = await (await ApiClient(factory)).PostAsync("/api/v1/Admit/GetLocations", null);

        Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
        Assert.Contains((await Json(answer)).GetProperty("data").EnumerateArray(),
            l => l.GetProperty("LocationName").GetString() == DatabaseStartup.FirstCentreName);
    }

    [Fact]
    public async Task TheTokenListsTheDebtorsOfACentre()
    {
        var (clinic, admission) = Admit("بدهکار", "0023456781");
        var client = await ApiClient(factory);

        // The centre id in the path selects whose debtors are listed; this admission must be among
        // them, owing 54000.
        var answer = await client.GetAsync($"/api/v1/Admit/GetIndebted/{clinic.CentreId}");

        Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
        var debtor = (await Json(answer)).GetProperty("data").EnumerateArray().Single(d => d.GetProperty("AdmissionId").GetInt64() == admission.Id);
        Assert.Equal("0023456781", debtor.GetProperty("NationalCode").GetString());
        Assert.Equal(54000m, debtor.GetProperty("Mandeh").GetDecimal());
        // CreatePatient has no body yet: it only answers success.
        Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/v1/Admit/CreatePatient", null)).StatusCode);
    }

    [Fact]
    public async Task TheTestAccountCallAsksForAToken()
    {
        var answer = await factory.CreateClient().GetAsync("/api/v1/Admit/GetTest");

        Assert.Equal(HttpStatusCode.Unauthorized, answer.StatusCode);
    }

    [Fact]
    public async Task TheApiAnswersAWrongPasswordAMissingTokenAndAWrongInputWithTheirErrors()
    {
        // A plain client with no token. A wrong password and an unknown user both fail at the
        // token endpoint, but with different messages.
        var client = factory.CreateClient();
        var wrong = await GetToken(client, "admin", "wrong-password");
        Assert.Equal(HttpStatusCode.BadRequest, wrong.StatusCode);
        Assert.False((await Json(wrong)).GetProperty("isSuccess").GetBoolean());
        Assert.Equal("نام کاربری یا رمز عبور اشتباه است", (await Json(wrong)).GetProperty("message").GetString());
        var unknown = await GetToken(client, "nobody", "Admin@12345");
        Assert.Equal("شناسایی کاربر انجام نشد", (await Json(unknown)).GetProperty("message").GetString());

        // A call with no token and a call with a malformed token are both refused with 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.PostAsJsonAsync("/api/v1/Admit/Get", new { NationalCode = "0012345679", AdmissionId = 1 })).StatusCode);
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", "not-a-token");
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.PostAsync("/api/v1/Admit/GetLocations", null)).StatusCode);

        var api = await ApiClient(factory);
        // With a valid token, AdmissionId 0 and centre id 0 are both refused as bad requests; the
        // first also carries the empty-id message.
        var noAdmission = await api.PostAsJsonAsync("/api/v1/Admit/Get", new { NationalCode = "0012345679", AdmissionId = 0 });
        Assert.Equal(HttpStatusCode.BadRequest, noAdmission.StatusCode);
        Assert.Contains("شناسه مراجعه نمیتواند خالی باشد", (await Json(noAdmission)).GetProperty("message").GetString());
        Assert.Equal(HttpStatusCode.BadRequest, (await api.GetAsync("/api/v1/Admit/GetIndebted/0")).StatusCode);
    }

    /// <summary>
    /// Two stored pages of one admission are listed, shown inline, reported and offered for
    /// printing through the scan screens.
    /// </summary>
    [Fact]
    public async Task TheScannedPagesOfAnAdmissionAreShownAndPrinted()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var (clinic, admission) = Admit("نمایش", "0034567892");
        AddScans(admission, clinic, 2);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/MedicalFiles/MedicalDocs")).StatusCode);
        Assert.Contains("/MedicalFiles/ScanMedicalRecords/ShowScannedDocuments", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/MedicalFiles/ScanMedicalRecords")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/MedicalFiles/MedicalDocs/Create")).StatusCode);

        // The same admission, ward and national code query feeds both the create page and the show
        // page.
        var query = $"admissionId={admission.Id}&locationId={clinic.WardId}&nationalCode=0034567892";
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/MedicalFiles/ScanMedicalRecords/CreateScannedRecordFromAdmission?" + query, ajax: true)).StatusCode);
        // The create page heads the admission with the patient's last name, a dash, then the first
        // name.
        Assert.Contains("پرونده نمایش - سارا", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/MedicalFiles/ScanMedicalRecords/ShowScannedDocuments?" + query, ajax: true)).StatusCode);
        // The page is HTML-decoded first so an encoded data URI still matches; two stored pages
        // must give exactly two inline copies of the JPEG.
        Assert.Equal(2, Regex.Matches(WebUtility.HtmlDecode(browser.LastPage), Regex.Escape("data:image/jpeg;base64," + Convert.ToBase64String(Jpeg))).Count);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/MedicalFiles/ScanMedicalRecords/GetScannedReport?id={admission.Id}&nationalCode=0034567892")).StatusCode);
        Assert.Contains("<h1>ScannedDocs2</h1>", browser.LastPage);
        // Two scanned pages give two report rows, each with the patient's full name.
        Assert.Equal(2, Regex.Matches(browser.LastPage, "<td>سارا پرونده نمایش</td>").Count);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/MedicalFiles/ScanMedicalRecords/PrintScanndedDocuments", ajax: true)).StatusCode);
        Assert.Contains("/MedicalFiles/ScanMedicalRecords/CreatePDF", browser.LastPage);
        // CreateScannedRecordFromAdmissionx takes its ids as AdmissionID and LocationID and also
        // answers OK.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/MedicalFiles/ScanMedicalRecords/CreateScannedRecordFromAdmissionx?AdmissionID={admission.Id}&LocationID={clinic.WardId}")).StatusCode);
    }

    [Fact]
    public async Task TheScannedPagesOfAnAdmissionAreExportedAsOnePdf()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var (clinic, admission) = Admit("خروجی", "0045678904");
        AddScans(admission, clinic, 3);

        // Goes through the raw Client so the headers and body stream can be read directly.
        var answer = await browser.Client.GetAsync($"/MedicalFiles/ScanMedicalRecords/CreatePDF?id={admission.Id}");

        Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
        Assert.Equal("application/pdf", answer.Content.Headers.ContentType?.MediaType);
        // The download's name must start with the national code and an underscore. It is read from
        // FileNameStar when present, else from FileName.
        Assert.StartsWith("0045678904_", answer.Content.Headers.ContentDisposition?.FileNameStar ?? answer.Content.Headers.ContentDisposition?.FileName);
        using var pdf = PdfReader.Open(await answer.Content.ReadAsStreamAsync(), PdfDocumentOpenMode.Import);
        // Three stored pages become three PDF pages; the first is 600 points wide, compared to one
        // decimal place.
        Assert.Equal(3, pdf.PageCount);
        Assert.Equal(600, pdf.Pages[0].Width.Point, 1);
    }

    [Fact]
    public async Task AScannedPdfUploadedThroughTheApiHasItsImagesStored()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var (clinic, admission) = Admit("ارسال", "0056789015");
        // The create page carries the upload form. Its action URL is pulled out and HTML-decoded
        // so the query separators are plain again.
        await browser.Get($"/MedicalFiles/ScanMedicalRecords/CreateScannedRecordFromAdmission?admissionId={admission.Id}&locationId={clinic.WardId}", ajax: true);
        var upload = WebUtility.HtmlDecode(Regex.Match(browser.LastPage, "action=\"(/api/v1/ScannedMedicalFiles[^\"]*)\"").Groups[1].Value);
        Assert.Contains($"parentLocationId={centre.Id}", upload);

        // A two-page PDF is posted under the form field files. It must yield two stored rows, each
        // holding exactly the JPEG drawn on its page, plus the national code, ward and centre from
        // the upload URL.
        var form = new MultipartFormDataContent { { new ByteArrayContent(ScannedPdf(2)), "files", "scan.pdf" } };
        Assert.Equal(HttpStatusCode.OK, (await browser.Client.PostAsync(upload, form)).StatusCode);

        using var scope = factory.Services.CreateScope();
        var stored = scope.ServiceProvider.GetRequiredService<MedicalFilesContext>().MedicalFiles.Where(f => f.AdmissionId == admission.Id).ToList();
        Assert.Equal(2, stored.Count);
        Assert.All(stored, f =>
        {
            Assert.Equal(Jpeg, f.Image);
            Assert.True(f.IsActive);
            Assert.Equal(("0056789015", clinic.WardId, centre.Id), (f.NationalCode, f.LocationId, f.ParentLocationId));
        });
    }

    // V1/File.Upload
    [Fact]
    public async Task AnUploadedImageIsWrittenToTheUploadFolder()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        // Snapshots the page.jpg files already in wwwroot/upload under the current directory, so
        // Except finds the single new one. That file is deleted at the end so repeated runs start
        // from the same state.
        var folder = Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "upload");
        var before = Directory.Exists(folder) ? Directory.GetFiles(folder, "*page.jpg") : [];
        // The form sends PatientID 1 and the JPEG as file page.jpg; the written file's bytes must
        // equal the JPEG.
        var form = new MultipartFormDataContent { { new StringContent("1"), "PatientID" }, { new ByteArrayContent(Jpeg), "file", "page.jpg" } };

        var answer = await browser.Client.PostAsync("/api/v1/File", form);

        Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
        Assert.True((await Json(answer)).GetProperty("isSuccess").GetBoolean());
        var written = Directory.GetFiles(folder, "*page.jpg").Except(before).Single();
        Assert.Equal(Jpeg, File.ReadAllBytes(written));
        File.Delete(written);
    }

    [Fact]
    public async Task TheScanScreensRefuseAnUnknownAdmissionAndTheUploadAStranger()
    {
        // A client with neither a cookie nor a token tries the scanned-file upload.
        var stranger = factory.CreateClient();
        var upload = await stranger.PostAsync("/api/v1/ScannedMedicalFiles?admissionId=1&nationalCode=0012345679&locationId=1&parentLocationId=1",
            new MultipartFormDataContent { { new ByteArrayContent(ScannedPdf(1)), "files", "scan.pdf" } });
        Assert.Equal(HttpStatusCode.Unauthorized, upload.StatusCode); // the cookie's answer to an API call

        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var (clinic, admission) = Admit("ناشناس", "0067890126");
        // Passing the centre id instead of the ward as locationId finds no admission, so the page
        // answers 404.
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get($"/MedicalFiles/ScanMedicalRecords/CreateScannedRecordFromAdmission?admissionId={admission.Id}&locationId={clinic.CentreId}", ajax: true)).StatusCode);

        // A page with no scanned pages shows so.
        await browser.Get($"/MedicalFiles/ScanMedicalRecords/ShowScannedDocuments?admissionId={admission.Id}&locationId={clinic.WardId}&nationalCode=0067890126", ajax: true);
        Assert.Contains("مدرکی برای این پذیرش ثبت نشده است", browser.LastPage);
    }
}

/*
 * Runs the IT screens as the signed-in admin: today's admissions list and its per-centre chart,
 * the change log, the phone book and the training files. The change log and the training files
 * keep an uploaded file's bytes, name, extension and type in their rows. Forms with a file are
 * posted by PostFile, which takes the antiforgery token from the last page loaded, so every such
 * post follows a GET of the form. Each test checks the response text, such as the hidden IsValid
 * flag and messages, and then reads the database to confirm what was stored or removed.
 */
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Entities.HIS;
using Entities.Fava;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The IT area: today's admissions with their chart, the change log with its document
/// kept in the database, the phone book and the training files, kept in the
/// TrainingFile table.
/// </summary>
public class FavaTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// The hidden field a modal form returns, with True when the save succeeded and False when the
    /// form came back with errors.
    /// </summary>
    private const string Valid = "name=\"IsValid\" type=\"hidden\" value=\"True\"";
    private const string Invalid = "name=\"IsValid\" type=\"hidden\" value=\"False\"";
    /// <summary>
    /// A minimal document that begins with the PDF header, used as the valid change log file and as
    /// the wrong content for a training archive.
    /// </summary>
    private static readonly byte[] Pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n");

    /// <summary>
    /// Builds in memory a zip archive holding one text entry, as the valid training file.
    /// </summary>
    private static byte[] Zip()
    {
        var stream = new MemoryStream();
        // The archive is opened with leaveOpen true and disposed before ToArray. Disposing writes
        // the end of the archive, and leaving the stream open lets its bytes be read afterwards.
        using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
        using (var writer = new StreamWriter(archive.CreateEntry("راهنما.txt").Open()))
            writer.Write("راهنمای پذیرش");
        return stream.ToArray();
    }

    /// <summary>
    /// Posts the modal form (loaded last) with a file, as site.js does with FormData.
    /// </summary>
    private static async Task<string> PostFile(Browser browser, string url, Dictionary<string, string> form, byte[] file, string fileName, string contentType)
    {
        // The antiforgery token is taken from the form loaded last. If that page has no token, the
        // match is empty and an empty token is sent.
        var content = new MultipartFormDataContent
        {
            { new StringContent(Regex.Match(browser.LastPage, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value), "__RequestVerificationToken" }
        };
        foreach (var (name, value) in form)
            content.Add(new StringContent(value), name);
        // A null file sends only the fields, as an edit without a new document does.
        if (file != null)
        {
            var part = new ByteArrayContent(file);
            part.Headers.ContentType = new(contentType);
            // The file part is named File, so it binds to the form's file property with its own
            // content type and file name.
            content.Add(part, "File", fileName);
        }
        var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
        // The header marks the request as an ajax one, as site.js would, so the modal's partial
        // page comes back rather than a full page.
        request.Headers.Add("X-Requested-With", "XMLHttpRequest");
        var response = await browser.Client.SendAsync(request);
        // Fails the test on any status other than 200, so callers only check the returned text.
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// A new browser signed in at the first centre, so every test starts with its own session.
    /// </summary>
    private async Task<Browser> AdminAtWork()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        return browser;
    }

    [Fact]
    public async Task TodaysAdmissionsAreListedAndCountedPerCentre()
    {
        var browser = await AdminAtWork();
        var clinic = ClinicDesk.Make(factory, "فاوا");
        // Four admissions at the desk's ward, each with its own patient. The national code puts
        // the index before the last digit, for example 0012345609 for the first one.
        var admissions = new[] { "احمدی", "کریمی", "رضایی", "نادری" }.Select((name, i) =>
        {
            var patient = factory.Add(new Patient { FirstName = "علی", LastName = name, NationalCode = $"00123456{i}9" });
            return factory.Add(new Admission { LocationID = clinic.WardId, DoctorID = clinic.DoctorId, PatientID = patient.Id, VisitDate = DateTime.Today, DateIn = DateTime.Now }).Id;
        }).ToArray();
        // One was made yesterday (not listed), one was cancelled (listed, not in the chart).
        factory.Query(db => db.Admissions.Where(a => a.Id == admissions[2]).ExecuteUpdate(a => a.SetProperty(x => x.InsertDate, DateTime.Today.AddDays(-1))));
        // The third admission is moved to yesterday and the fourth is deactivated after both are
        // stored, so the list should show three rows and the chart should count two.
        factory.Query(db => db.Admissions.Where(a => a.Id == admissions[3]).ExecuteUpdate(a => a.SetProperty(x => x.IsActive, false)));

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Fava/AdmissionList")).StatusCode);
        Assert.Contains("/Fava/AdmissionList/GetData", browser.LastPage);
        // The centre's row on the page must hold a progress bar whose value is 2, the same count
        // the chart returns.
        Assert.Matches($"<td[^>]*>{DatabaseStartup.FirstCentreName}</td>\\s*<td>\\s*<div class=\"progress\"[^>]*>\\s*<div[^>]*aria-valuenow=\"2\"", browser.LastPage);

        await browser.Get("/Fava/AdmissionList/GetData?offset=0&limit=50", ajax: true);
        // Of the four, only yesterday's admission is dropped, so the total is 3, and the cancelled
        // one still appears by name.
        Assert.Contains("\"total\":3", browser.LastPage);
        Assert.Contains("\"FullName\":\"احمدی - علی\"", browser.LastPage);
        Assert.Contains("\"FullName\":\"نادری - علی\"", browser.LastPage);
        Assert.DoesNotContain("رضایی", browser.LastPage);
        Assert.Contains($"\"شناسه\":{admissions[0]}", browser.LastPage);
        await browser.Get("/Fava/AdmissionList/GetChart");
        // The chart returns a JSON array with one object per centre, and its count leaves out the
        // cancelled admission.
        Assert.Equal($"[{{\"Count\":2,\"LocationName\":\"{DatabaseStartup.FirstCentreName}\"}}]", browser.LastPage);
    }

    [Fact]
    public async Task AdminLogsAChangeWithItsDocumentDownloadsItAndDeletesIt()
    {
        var browser = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Fava/AppChangeLogs")).StatusCode);
        Assert.Contains("/Fava/AppChangeLogs/GetData", browser.LastPage);
        await browser.Get("/Fava/AppChangeLogs/Render?id=0", ajax: true);
        Assert.Contains("enctype=\"multipart/form-data\"", browser.LastPage);
        // The form is loaded before the post so PostFile has its token. The document is posted as
        // changes.pdf with its content type.
        Assert.Contains(Valid, await PostFile(browser, "/Fava/AppChangeLogs/CreateOrUpdate",
            new() { ["Id"] = "0", ["Title"] = "نسخه دوم پذیرش", ["Description"] = "چاپ نسخه" }, Pdf, "changes.pdf", "application/pdf"));
        var log = factory.Query(db => db.AppChangeLog.Single(l => l.Title == "نسخه دوم پذیرش"));
        Assert.Equal(Pdf, log.Data);
        // The stored name drops the extension, which is kept on its own with the content type.
        Assert.Equal(("changes", ".pdf", "application/pdf"), (log.FileName, log.Extension, log.FileType));
        await browser.Get("/Fava/AppChangeLogs/GetData?offset=0&limit=50&search=نسخه دوم", ajax: true);
        Assert.Contains("\"title\":\"نسخه دوم پذیرش\"", browser.LastPage);

        // Editing without a file keeps the document.
        await browser.Get($"/Fava/AppChangeLogs/Render?id={log.Id}", ajax: true);
        Assert.Contains($"/Fava/AppChangeLogs/DownloadFileFromDatabase/{log.Id}", browser.LastPage);
        // An edit posted with no file changes the title and keeps the stored bytes, which is why
        // the length still matches the original document.
        Assert.Contains(Valid, await PostFile(browser, "/Fava/AppChangeLogs/CreateOrUpdate",
            new() { ["Id"] = log.Id.ToString(), ["Title"] = "نسخه دوم پذیرش اصلاحی", ["Description"] = "چاپ نسخه" }, null, null, null));
        var edited = factory.Query(db => db.AppChangeLog.Single(l => l.Id == log.Id));
        Assert.Equal(("نسخه دوم پذیرش اصلاحی", Pdf.Length), (edited.Title, edited.Data.Length));

        // The download answers with the stored type and the name rebuilt as name plus extension,
        // and returns the same bytes.
        var download = await browser.Client.GetAsync($"/Fava/AppChangeLogs/DownloadFileFromDatabase?id={log.Id}");
        Assert.Equal(("application/pdf", "changes.pdf"), (download.Content.Headers.ContentType!.MediaType, download.Content.Headers.ContentDisposition!.FileName));
        Assert.Equal(Pdf, await download.Content.ReadAsByteArrayAsync());

        // Deleting by GET redirects to the list and removes the row. The result message shows on
        // the list page loaded next.
        var delete = await browser.Get($"/Fava/AppChangeLogs/DeleteFileFromDatabase?id={log.Id}");
        Assert.Equal(("/Fava/AppChangeLogs", HttpStatusCode.Redirect), (delete.Headers.Location!.OriginalString, delete.StatusCode));
        Assert.False(factory.Query(db => db.AppChangeLog.Any(l => l.Id == log.Id)));
        await browser.Get("/Fava/AppChangeLogs");
        Assert.Contains("Removed changes.pdf successfully from Database.", browser.LastPage);
    }

    [Fact]
    public async Task AdminAddsAColleagueToThePhoneBookEditsAndDeletesIt()
    {
        var browser = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Fava/FavaPhoneBooks")).StatusCode);
        Assert.Contains("/Fava/FavaPhoneBooks/GetData", browser.LastPage);
        await browser.Get("/Fava/FavaPhoneBooks/Render?id=0", ajax: true);
        // Phone2 and Bio are filled here, so the edit below can show what an edit without them
        // does.
        await browser.Post("/Fava/FavaPhoneBooks/CreateOrUpdate", new()
        {
            ["FavaPhoneBookId"] = "0", ["FirstName"] = "سارا", ["LastName"] = "موسوی", ["Phone1"] = "02188776655", ["Phone2"] = "09121234567", ["Bio"] = "پشتیبانی شبکه"
        });
        Assert.Contains(Valid, browser.LastPage);
        var entry = factory.Query(db => db.FavaPhoneBook.Single(p => p.LastName == "موسوی"));
        // Sorting is requested by a Persian column name, the same names that the JSON rows use as
        // keys.
        await browser.Get("/Fava/FavaPhoneBooks/GetData?offset=0&limit=50&sort=نام&order=asc", ajax: true);
        Assert.Contains($"\"Id\":{entry.FavaPhoneBookId},\"نام\":\"سارا\",\"نام خانوادگی\":\"موسوی\",\"تلفن1\":\"02188776655\"", browser.LastPage);

        await browser.Get($"/Fava/FavaPhoneBooks/Render?id={entry.FavaPhoneBookId}", ajax: true);
        Assert.Contains("value=\"09121234567\"", browser.LastPage);
        await browser.Post("/Fava/FavaPhoneBooks/CreateOrUpdate", new()
        {
            ["FavaPhoneBookId"] = entry.FavaPhoneBookId.ToString(), ["FirstName"] = "سارا", ["LastName"] = "موسوی", ["Phone1"] = "02188776600", ["Description"] = "داخلی 210"
        });
        Assert.Contains(Valid, browser.LastPage);
        // The edit did not send Phone2, so it is stored as null. The query projects to an
        // anonymous type and builds the tuple only after ToList, because an expression tree cannot
        // hold a tuple literal.
        Assert.Equal(("02188776600", null, "داخلی 210"), factory.Query(db => db.FavaPhoneBook.Where(p => p.FavaPhoneBookId == entry.FavaPhoneBookId)
            .Select(p => new { p.Phone1, p.Phone2, p.Description }).ToList().Select(p => (p.Phone1, p.Phone2, p.Description)).Single()));

        // The delete confirmation comes back as a partial page, with no navigation bar, that names
        // the entry.
        await browser.Get($"/Fava/FavaPhoneBooks/Delete?id={entry.FavaPhoneBookId}", ajax: true);
        Assert.Contains("سارا موسوی", browser.LastPage);
        Assert.DoesNotContain("<nav", browser.LastPage);
        // The confirmation is posted with the id, and the response redirects to the list.
        var delete = await browser.Post("/Fava/FavaPhoneBooks/Delete", new() { ["id"] = entry.FavaPhoneBookId.ToString() });
        Assert.Equal(("/Fava/FavaPhoneBooks", HttpStatusCode.Redirect), (delete.Headers.Location!.OriginalString, delete.StatusCode));
        Assert.False(factory.Query(db => db.FavaPhoneBook.Any(p => p.FavaPhoneBookId == entry.FavaPhoneBookId)));
    }

    [Fact]
    public async Task AdminUploadsATrainingArchiveDownloadsItAndDeletesIt()
    {
        var browser = await AdminAtWork();
        var zip = Zip();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Fava/TrainingFile")).StatusCode);
        Assert.Contains("/Fava/TrainingFile/GetData", browser.LastPage);
        await browser.Get("/Fava/TrainingFile/Render?id=0", ajax: true);
        Assert.Contains("enctype=\"multipart/form-data\"", browser.LastPage);
        // The archive is posted with the zip content type. The row keeps its bytes, its name
        // without the extension, and the extension on its own.
        Assert.Contains(Valid, await PostFile(browser, "/Fava/TrainingFile/CreateOrUpdate",
            new() { ["Id"] = "0", ["Title"] = "آموزش پذیرش", ["Description"] = "فیلم و راهنما" }, zip, "guide.zip", "application/zip"));
        var file = factory.Query(db => db.TrainingFile.Single(l => l.Title == "آموزش پذیرش"));
        Assert.Equal(zip, file.Data);
        Assert.Equal(("guide", ".zip"), (file.FileName, file.Extension));
        await browser.Get("/Fava/TrainingFile/GetData?offset=0&limit=50&search=آموزش", ajax: true);
        Assert.Contains($"\"Id\":{file.Id}", browser.LastPage);
        Assert.Contains("\"توضیحات\":\"فیلم و راهنما\"", browser.LastPage);

        await browser.Get($"/Fava/TrainingFile/Render?id={file.Id}", ajax: true);
        Assert.Contains($"/Fava/TrainingFile/DeleteFileFromDatabase/{file.Id}", browser.LastPage);
        // The download uses the id in the path, as the edit form's links do, and must return the
        // same bytes with the stored type and name.
        var download = await browser.Client.GetAsync($"/Fava/TrainingFile/DownloadFileFromDatabase/{file.Id}");
        Assert.Equal(("application/zip", "guide.zip"), (download.Content.Headers.ContentType!.MediaType, download.Content.Headers.ContentDisposition!.FileName));
        Assert.Equal(zip, await download.Content.ReadAsByteArrayAsync());

        // Deleting by GET redirects to the list and removes the row.
        var delete = await browser.Get($"/Fava/TrainingFile/DeleteFileFromDatabase/{file.Id}");
        Assert.Equal(("/Fava/TrainingFile", HttpStatusCode.Redirect), (delete.Headers.Location!.OriginalString, delete.StatusCode));
        Assert.False(factory.Query(db => db.TrainingFile.Any(l => l.Id == file.Id)));
    }

    [Fact]
    public async Task AFileOfTheWrongKindIsNotKept()
    {
        var browser = await AdminAtWork();
        // A training file must be an archive, and a new one must have it.
        await browser.Get("/Fava/TrainingFile/Render?id=0", ajax: true);
        // The file's name and type say zip while its bytes are the PDF sample, and the upload is
        // refused with the invalid message.
        var page = await PostFile(browser, "/Fava/TrainingFile/CreateOrUpdate", new() { ["Id"] = "0", ["Title"] = "آموزش سند" }, Pdf, "guide.zip", "application/zip");
        Assert.Contains("فایل نامعتبر است", page);
        Assert.Contains(Invalid, page);
        // A new training file posted with no file at all is refused with the same message.
        Assert.Contains("فایل نامعتبر است", await PostFile(browser, "/Fava/TrainingFile/CreateOrUpdate", new() { ["Id"] = "0", ["Title"] = "آموزش بی فایل" }, null, null, null));
        // Both refused titles begin with the same word, so one StartsWith check shows that neither
        // row was stored.
        Assert.False(factory.Query(db => db.TrainingFile.Any(l => l.Title.StartsWith("آموزش "))));

        // The change log keeps its row but not a file that is no document.
        await browser.Get("/Fava/AppChangeLogs/Render?id=0", ajax: true);
        // For the change log the archive is not an error: the save reports success, and the row is
        // stored with Data null.
        Assert.Contains(Valid, await PostFile(browser, "/Fava/AppChangeLogs/CreateOrUpdate", new() { ["Id"] = "0", ["Title"] = "تغییر با فایل فشرده" }, Zip(), "changes.zip", "application/zip"));
        Assert.Null(factory.Query(db => db.AppChangeLog.Single(l => l.Title == "تغییر با فایل فشرده")).Data);
    }

    [Fact]
    public async Task AValueLongerThanItsFieldComesBackWithItsMessage()
    {
        var browser = await AdminAtWork();
        await browser.Get("/Fava/FavaPhoneBooks/Render?id=0", ajax: true);
        // Phone1 here is 16 characters, one over the 15 allowed, so the form comes back invalid
        // and nothing is saved.
        await browser.Post("/Fava/FavaPhoneBooks/CreateOrUpdate", new() { ["FavaPhoneBookId"] = "0", ["FirstName"] = "حسن", ["LastName"] = "طولانی", ["Phone1"] = "0098218877665544" });
        Assert.Contains(Invalid, browser.LastPage);
        // The length message is matched in its HTML-encoded form, with the quotes escaped, as it
        // appears in the page.
        Assert.Contains("maximum length of &#x27;15&#x27;", browser.LastPage);
        Assert.False(factory.Query(db => db.FavaPhoneBook.Any(p => p.LastName == "طولانی")));

        await browser.Get("/Fava/AppChangeLogs/Render?id=0", ajax: true);
        // A title of 101 characters, one over the 100 allowed, is refused even with a valid
        // document attached, so no row with that file name is stored.
        var page = await PostFile(browser, "/Fava/AppChangeLogs/CreateOrUpdate", new() { ["Id"] = "0", ["Title"] = new string('ت', 101) }, Pdf, "long.pdf", "application/pdf");
        Assert.Contains(Invalid, page);
        Assert.Contains("maximum length of &#x27;100&#x27;", page);
        Assert.False(factory.Query(db => db.AppChangeLog.Any(l => l.FileName == "long")));
    }
}

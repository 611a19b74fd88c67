/*
 * Drives the CRM pages through a signed-in Browser and checks each result in two places: in the
 * returned HTML or JSON, and in the database as read back through factory.Query. Each test opens a
 * form with a GET before it posts to it, as the page would, and then asserts on browser.LastPage,
 * which the assertions treat as the body of the last response. Campaign recipients come from
 * admissions added directly with known visit dates, so the date window decides which patients are
 * chosen. Both edit tests also send a bare GET to a CreateOrUpdate address and then confirm that
 * the stored value did not move.
 */
using System.Net;
using Common.Utilities;
using Entities.CRM;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The CRM area: the blacklisted phone numbers, the SMS campaign to the patients of chosen wards
/// and dates (saved as a draft, never sent), the scheduled SMS page and the staff SMS page.
/// </summary>
public class CrmTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    [Fact]
    public async Task APhoneNumberIsBlacklistedAndEdited()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        // The index page only embeds the address its table loads rows from; the rows themselves
        // come from GetData below.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/CRM/BlackListPhoneNumber")).StatusCode);
        Assert.Contains("/CRM/BlackListPhoneNumber/GetData", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/CRM/BlackListPhoneNumber/Render", ajax: true)).StatusCode);
        // Id 0 makes CreateOrUpdate insert a row, and the new row's key is then found by the
        // number just posted.
        await browser.Post("/CRM/BlackListPhoneNumber/CreateOrUpdate", new() { ["Id"] = "0", ["PhoneNumber"] = "09121110001" });
        var id = factory.Query(db => db.BlackListPhoneNumber.Single(b => b.PhoneNumber == "09121110001").Id);

        await browser.Get("/CRM/BlackListPhoneNumber/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("\"PhoneNumber\":\"09121110001\"", browser.LastPage);

        await browser.Get($"/CRM/BlackListPhoneNumber/Render?id={id}", ajax: true);
        Assert.Contains("09121110001", browser.LastPage);
        // Posting the same form with the stored Id changes that row in place, so the lookup by Id,
        // not by number, shows an edit rather than a second insert.
        await browser.Post("/CRM/BlackListPhoneNumber/CreateOrUpdate", new() { ["Id"] = id.ToString(), ["PhoneNumber"] = "09121110002" });
        Assert.Equal("09121110002", factory.Query(db => db.BlackListPhoneNumber.Single(b => b.Id == id).PhoneNumber));
        // A plain link, as from another site, changes nothing.
        await browser.Get($"/CRM/BlackListPhoneNumber/CreateOrUpdate?Id={id}&PhoneNumber=09121110003");
        Assert.Equal("09121110002", factory.Query(db => db.BlackListPhoneNumber.Single(b => b.Id == id).PhoneNumber));
    }

    /// <summary>
    /// A ward with three admissions added directly: one patient seen twice in the dates, another
    /// once, and a third seen before them. The campaign of that ward and dates is a draft of the
    /// centre whose recipients are the two patients; while a draft, its title and text are edited.
    /// </summary>
    [Fact]
    public async Task ACampaignToTheAdmissionsOfAWardIsSavedAsADraftAndEdited()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var desk = ClinicDesk.Make(factory, "پیامک");
        Patient Patient(string code, string phone) => new() { FirstName = "بیمار", LastName = "پیامک " + code, NationalCode = code, PhoneNumber = phone };
        // National codes are "31", "32" or "33" followed by the ward id padded to eight digits, so
        // ward 42 gives "3100000042"; the codes change with each new ward the desk makes.
        var (twice, once, before) = (Patient($"31{desk.WardId:00000000}", "09121112001"), Patient($"32{desk.WardId:00000000}", "09121112002"), Patient($"33{desk.WardId:00000000}", "09121112003"));
        // The visits are 2, 1, 1 and 20 days ago, and the campaign below spans the last five days,
        // so only the admission of `before` falls outside it.
        foreach (var (patient, daysAgo) in new[] { (twice, 2), (twice, 1), (once, 1), (before, 20) })
            factory.Add(new Admission
            {
                LocationID = desk.WardId, DoctorID = desk.DoctorId, InsurerID = 1, AdmissionReasonID = desk.ReasonId, PatientID = patient.Id,
                Patients = patient.Id == 0 ? patient : null, VisitDate = DateTime.Today.AddDays(-daysAgo).AddHours(9)
            });

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/CRM/Customer")).StatusCode);
        Assert.Contains("/CRM/Customer/GetData", browser.LastPage);
        // the create button of the compiled table: Render/{centre}
        await browser.Get($"/CRM/Customer/Render/{centre.Id}", ajax: true);
        // The create form offers the new ward as a choice, with its id as the option value.
        Assert.Contains($"value=\"{desk.WardId}\"", browser.LastPage);
        Assert.DoesNotContain("validation-summary-errors", browser.LastPage);
        // The dates are posted as ConvertMiladiToShamsi strings, giving a window from five days
        // ago to today.
        await browser.Post("/CRM/Customer/CreateOrUpdate", new()
        {
            ["Id"] = "0", ["Title"] = "یادآوری پیامک", ["Content"] = "مراجعه برای پیگیری", ["LocationIds"] = desk.WardId.ToString(),
            ["PersianFromDate"] = DateTime.Today.AddDays(-5).ConvertMiladiToShamsi(), ["PersianToDate"] = DateTime.Today.ConvertMiladiToShamsi()
        });
        // The returned form reports success through a True value.
        Assert.Contains("value=\"True\"", browser.LastPage);

        var sms = factory.Query(db => db.CrmSMS.Include(s => s.CrmCustomers).Single(s => s.Title == "یادآوری پیامک"));
        // The campaign is stored against the signed-in centre, not the ward, as a draft addressed
        // to customers.
        Assert.Equal((centre.Id, CrmStatusType.Draft, CrmSMSContactType.Customer, "درمانگاه پیامک"), (sms.LocationId, sms.StatusType, sms.ContactType, sms.SubLocationsName));
        // Recipients are compared as sorted id lists: `twice`, with two admissions in the window,
        // must appear once, and `before` not at all.
        Assert.Equal(new[] { twice.Id, once.Id }.Order(), sms.CrmCustomers.Select(c => c.PatientId).Order());

        await browser.Get("/CRM/Customer/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("\"Title\":\"یادآوری پیامک\"", browser.LastPage);
        Assert.Contains("\"Content\":\"مراجعه برای پیگیری\"", browser.LastPage);
        // The listing returns the window in the same converted form it was posted in, from-date
        // first and to-date second.
        Assert.Contains($"\"PersianFromDate\":\"{DateTime.Today.AddDays(-5).ConvertMiladiToShamsi()}\",\"PersianToDate\":\"{DateTime.Today.ConvertMiladiToShamsi()}\"", browser.LastPage);
        await browser.Get("/CRM/Customer/GetDataList?offset=0&limit=50&search=09121112", ajax: true);
        // The prefix 09121112 matches all three patients' phones, yet the total is 2: the patient
        // admitted 20 days ago is left out.
        Assert.Contains("\"total\":2", browser.LastPage);

        // the edit button of a row: Render?id=..&locationid=..
        await browser.Get($"/CRM/Customer/Render?id={sms.Id}&locationid={centre.Id}", ajax: true);
        Assert.Contains("یادآوری پیامک", browser.LastPage);
        // This edit posts no dates and the centre as LocationIds; only the title and content are
        // checked afterwards.
        await browser.Post("/CRM/Customer/CreateOrUpdate", new()
        {
            ["Id"] = sms.Id.ToString(), ["Title"] = "یادآوری دوم", ["Content"] = "متن دوم", ["LocationIds"] = centre.Id.ToString()
        });
        Assert.Contains("value=\"True\"", browser.LastPage);
        // Both edited fields are read in one projection into a tuple.
        Assert.Equal(("یادآوری دوم", "متن دوم"), factory.Query(db => db.CrmSMS.Where(s => s.Id == sms.Id).Select(s => ValueTuple.Create(s.Title, s.Content)).Single()));
        // A plain link, as from another site, changes nothing.
        await browser.Get($"/CRM/Customer/CreateOrUpdate?Id={sms.Id}&Title=x&Content=x&LocationIds={centre.Id}");
        Assert.Equal("یادآوری دوم", factory.Query(db => db.CrmSMS.Single(s => s.Id == sms.Id).Title));
    }

    [Fact]
    public async Task AnEmptyNumberACampaignWithoutWardsAndASentCampaignAreRefused()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        await browser.Get("/CRM/BlackListPhoneNumber/Render", ajax: true);
        // A number made of a single space is refused with the validation message instead of being
        // stored.
        await browser.Post("/CRM/BlackListPhoneNumber/CreateOrUpdate", new() { ["Id"] = "0", ["PhoneNumber"] = " " });
        Assert.Contains("شماره صحیح را وارد نمایید.", browser.LastPage);

        await browser.Get($"/CRM/Customer/Render/{centre.Id}", ajax: true);
        await browser.Post("/CRM/Customer/CreateOrUpdate", new() { ["Id"] = "0", ["Title"] = "بدون بخش", ["Content"] = "متن" });
        // The message reaches the page HTML-encoded, so its quotes appear as &#x27; entities.
        Assert.Contains("انتخاب کردن &#x27;مکان مراجعه&#x27; الزامی است", browser.LastPage);
        // The refused campaign must not have been saved.
        Assert.False(factory.Query(db => db.CrmSMS.Any(s => s.Title == "بدون بخش")));

        // A Sent campaign is stored directly, since the campaign form only saves drafts.
        var sent = factory.Add(new CrmSMS { Title = "ارسال شده", Content = "متن", LocationId = centre.Id, StatusType = CrmStatusType.Sent });
        await browser.Get($"/CRM/Customer/Render?id={sent.Id}&locationid={centre.Id}", ajax: true);
        // Opening the sent campaign for edit already shows a refusal, the post below is refused
        // with a second message, and the title read back afterwards is unchanged.
        Assert.Contains("ویرایش تنها در حالت پیش نویس مجاز است", browser.LastPage);
        await browser.Post("/CRM/Customer/CreateOrUpdate", new() { ["Id"] = sent.Id.ToString(), ["Title"] = "تغییر", ["LocationIds"] = centre.Id.ToString() });
        Assert.Contains("ویرایش فقط در وضعیت پیش نویس قابل انجام است.", browser.LastPage);
        Assert.Equal("ارسال شده", factory.Query(db => db.CrmSMS.Single(s => s.Id == sent.Id).Title));
    }

    [Fact]
    public async Task TheScheduledSmsPageOpens()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/CRM/ScheduledSms")).StatusCode);
        // Only the page's heading text is checked.
        Assert.Contains("پیامکهای زمانبندی شده", browser.LastPage);
    }

    [Fact]
    public async Task ThePersonPageOpens()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/CRM/Person")).StatusCode);
        Assert.Contains("پیامک به همکاران", browser.LastPage);
    }
}

/*
 * Posts new-patient admissions with a first service through CreateAdmissionWithService and reads
 * back the saved rows, the pages and the notification. Desk seeds a clinic ward with the admin as
 * its provider. WebService switches an insurer's web service on at the centre and clears that
 * centre's cached insurer list, so it must run before the admission it should affect. Form builds
 * the posted fields and Admit opens the form before posting it. Saved reads the page's hidden
 * IsValid flag, and AdmissionOf loads the admission with its service rows and their web-service
 * messages, or null if nothing was saved.
 */
using System.Net;
using System.Text.RegularExpressions;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// An outpatient admission with its first service priced (AdmissionsController
/// CreateAdmissionWithService GET; its POST is Create in .CreateWithService), priced or registered by the
/// insurer's web service through the stand-in (stubs/OutsideServices), and the full-service form
/// with its confirmation step (CreateFullService). The providers of a ward, the insurers' web-service
/// settings and a user's IHIO login belong to other screens: they are added through PortalDbContext.
/// </summary>
public class HisAdmissionWithServiceTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Queried on each use; the admin user is the provider posted in every form.
    /// </summary>
    private string AdminId => factory.Query(db => db.Users.Single(u => u.NormalizedUserName == "ADMIN").Id);

    /// <summary>A clinic ward whose provider is the admin, and a browser signed in at its centre.</summary>
    private async Task<(Browser Browser, ClinicDesk Desk)> Desk(string name)
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = ClinicDesk.Make(factory, name);
        // Makes the admin a provider of the ward; the admin id posted as ProviderId then ends up
        // on the admission.
        factory.Add(new LocationsProviderUsers { LocationId = desk.WardId, UserID = AdminId });
        return (browser, desk);
    }

    /// <summary>Gives the insurer (the desk's primary one unless named) this web service at the centre.</summary>
    private void WebService(ClinicDesk desk, InsuranceWebServiceType type, string userName = null, string password = null, int? insurerId = null)
    {
        insurerId ??= desk.PrimaryId;
        factory.Query(db => db.Insurers.Where(i => i.Id == insurerId).ExecuteUpdate(s => s.SetProperty(i => i.InsuranceWebServiceType, type)));
        // Turns the centre's link on with the given credentials, which may be null; the economic
        // code is the same for every call.
        factory.Query(db => db.InsurersLocations.Where(l => l.LocationId == desk.CentreId && l.InsurerId == insurerId).ExecuteUpdate(s => s
            .SetProperty(l => l.WebServiceIsActive, true).SetProperty(l => l.WebServiceUserName, userName)
            .SetProperty(l => l.WebServicePassword, password).SetProperty(l => l.WebServiceEconomicCode, "411111111111")));
        // Drops the centre's cached insurer list so the next admission sees the new settings.
        factory.Services.GetRequiredService<IMemoryCache>().Remove($"InsurersLocationList_{desk.CentreId}");
    }

    /// <summary>The form of a new patient with the first service of the desk.</summary>
    private Dictionary<string, string> Form(ClinicDesk desk, string nationalCode, int insurerId, int insurerId2 = 1) => new()
    {
        ["LocationId"] = desk.WardId.ToString(), ["AdmissionType"] = "Clinic", ["PatientId"] = "0", ["NationalCode"] = nationalCode,
        ["FirstName"] = "سارا", ["LastName"] = "کاظمی", ["PhoneNumber"] = "09121234567", ["Gender"] = "Female", ["FamilyRelationId"] = "1",
        ["InsurerID"] = insurerId.ToString(), ["InsurerID2"] = insurerId2.ToString(), ["EducationLevelId"] = "1", ["DoctorId"] = desk.DoctorId.ToString(),
        ["ProviderId"] = AdminId, ["MasterServiceId"] = desk.Service1.ToString(), ["Qty"] = "1"
    };

    /// <summary>Opens the form of the reception desk's toolbar and posts it.</summary>
    private static async Task<string> Admit(Browser browser, ClinicDesk desk, Dictionary<string, string> form)
    {
        // Both calls must answer 200; whether the admission was saved is read from the page that
        // comes back.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/CreateAdmissionWithService?locationId={desk.WardId}", ajax: true)).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await browser.Post($"/HIS/Admissions/CreateAdmissionWithService?locationid={desk.WardId}", form)).StatusCode);
        return browser.LastPage;
    }

    private static bool Saved(string page) => page.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"");

    /// <summary>
    /// SingleOrDefault gives null when no admission has that national code, which the refusal tests
    /// assert.
    /// </summary>
    private Admission AdmissionOf(string nationalCode) => factory.Query(db => db.Admissions
        .Include(a => a.ServiceEvents).ThenInclude(s => s.ServiceEventWebServiceMessage)
        .SingleOrDefault(a => a.Patients.NationalCode == nationalCode));

    [Fact]
    public async Task AClinicAdmitsANewPatientWithTheFirstServicePricedFromTheTariff()
    {
        var (browser, desk) = await Desk("با خدمت");
        // The reception page links the toolbar's form for this ward.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/Reception/{desk.WardId}")).StatusCode);
        Assert.Contains($"CreateAdmissionWithService?locationId={desk.WardId}", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/CreateAdmissionWithService?locationId={desk.WardId}", ajax: true)).StatusCode);
        Assert.Contains($"<option value=\"{desk.DoctorId}\">", browser.LastPage);

        Assert.True(Saved(await Admit(browser, desk, Form(desk, "5260181591", desk.PrimaryId))));

        var admission = AdmissionOf("5260181591");
        var service = Assert.Single(admission.ServiceEvents);
        // InsurerID2 is Form's default of 1, so no secondary share is taken and the patient pays
        // the whole 30000 the primary leaves.
        Assert.Equal((desk.WardId, desk.DoctorId, desk.PrimaryId, 1, AdminId), (admission.LocationID, admission.DoctorID, admission.InsurerID, admission.InsurerID2, admission.ProviderID));
        // the primary insurer's tariff, 70% of it paid by the insurer
        Assert.Equal((desk.Service1, 100000m, 100000m, 70000m, 30000m), (service.MasterServiceId, service.Amount, service.TotalAmount, service.Insurer1ShareAmount, service.PayAmount));
    }

    [Fact]
    public async Task TheInsurersWebServicePasswordIsNotSentToTheBrowser()
    {
        var (browser, desk) = await Desk("گذرواژه");
        WebService(desk, InsuranceWebServiceType.Rasa, "stand-in-user", "stand-in-password");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/HasWebService?insurerId={desk.PrimaryId}", ajax: true)).StatusCode);
        Assert.Contains("stand-in-user", browser.LastPage);
        // The user name comes back in the answer, but the password saved with it must not appear
        // anywhere in the page.
        Assert.DoesNotContain("stand-in-password", browser.LastPage);
    }

    [Fact]
    public async Task AnIhioInsurerPricesTheServiceAndRegistersTheReceptionInSamad()
    {
        var (browser, desk) = await Desk("سلامت");
        WebService(desk, InsuranceWebServiceType.Ihio);
        // Gives the ward's doctor the insurer's party ids and turns reception saving on; the claim
        // number later begins with the CPartyId 8765.
        factory.Query(db => db.LocationsDoctors.Where(d => d.LocationId == desk.WardId && d.DoctorId == desk.DoctorId).ExecuteUpdate(s => s
            .SetProperty(d => d.IhioCpartyItemId, "cparty-7").SetProperty(d => d.IhioPartnerId, 4321)
            .SetProperty(d => d.IhioCPartyId, 8765).SetProperty(d => d.IsIhioSaveReception, true)));
        // The ward's doctor settings are cached under this key, so it is dropped before the next
        // admission reads them.
        factory.Services.GetRequiredService<IMemoryCache>().Remove($"DoctorsLocations_{desk.WardId}");

        // without the user's IHIO login the insurer refuses: the tariff's price stays, no SAMAD code
        Assert.True(Saved(await Admit(browser, desk, Form(desk, "0830166130", desk.PrimaryId))));
        var refused = AdmissionOf("0830166130");
        // Tariff values stay: 100000 in total and 70000 as the share, with no claim number.
        Assert.Equal((100000m, 70000m, (string)null), (refused.ServiceEvents.Single().TotalAmount, refused.ServiceEvents.Single().Insurer1ShareAmount, refused.Insurer1ClaimNumber));

        // A login for the admin, so the next admission is answered by the insurer.
        factory.Add(new AdditionalUserSetting { Id = Guid.NewGuid().ToString(), UserId = AdminId, IhioUserName = "clinic7", IhioPassword = "7cinilc" });
        Assert.True(Saved(await Admit(browser, desk, Form(desk, "1860913903", desk.PrimaryId))));
        var admission = AdmissionOf("1860913903");
        var service = admission.ServiceEvents.Single();
        // the insurer's price (raised above the tariff only), 70% of it the insurer's share
        Assert.Equal(Math.Max(100000m, service.Insurer1TotalAmount!.Value), service.TotalAmount);
        // The share is 70% of the insurer's own price, not of TotalAmount, and the pay is whatever
        // that share leaves of TotalAmount.
        Assert.Equal((service.Insurer1TotalAmount * 0.7m, 70, service.TotalAmount - service.Insurer1ShareAmount),
            (service.Insurer1ShareAmount, service.Insurer1Percent, service.PayAmount));
        // The insurer's answer is saved as a message row on the service.
        Assert.Contains("Type: INFO", service.ServiceEventWebServiceMessage.Single().Text);
        Assert.StartsWith("8765", admission.Insurer1ClaimNumber);
    }

    [Fact]
    public async Task TheInsurersWebServicesRegisterTheCostOrTheFormAnswersTheirRefusal()
    {
        // Bank Melli's service for the primary insurer, Rasa's for the secondary one
        var (browser, desk) = await Desk("بانک ملی");
        // A wrong password for the primary's service comes first, so the form must refuse before
        // anything is saved.
        WebService(desk, InsuranceWebServiceType.Jafam, "stand-in-user", "wrong");
        WebService(desk, InsuranceWebServiceType.Rasa, "stand-in-user", "stand-in-password", desk.SecondId);
        var form = Form(desk, "9960308243", desk.PrimaryId, desk.SecondId);
        // Each run uses a fresh person code of eight hex digits after "P".
        form["PersonCode"] = "P" + Guid.NewGuid().ToString("N")[..8];

        var page = await Admit(browser, desk, form);
        Assert.False(Saved(page));
        Assert.Contains("نام کاربری یا رمز عبور سرویس بانک ملی نادرست است", page);
        Assert.Null(AdmissionOf("9960308243"));

        // The same form is posted again, now with the right password.
        WebService(desk, InsuranceWebServiceType.Jafam, "stand-in-user", "stand-in-password");
        Assert.True(Saved(await Admit(browser, desk, form)));
        var admission = AdmissionOf("9960308243");
        Assert.Matches("^\\d{7}$", admission.Insurer1ClaimNumber);
        await browser.Get("/Base/Notification", ajax: true);
        // The notification carries the secondary's claim number after the success text.
        Assert.Equal("عملیات با موفقیت انجام شد. ثبت رسا انجام شد " + admission.Insurer2ClaimNumber, browser.LastPage);
    }

    [Fact]
    public async Task TheFormAnswersWhatItCannotAdmitWithItsMessage()
    {
        var (browser, desk) = await Desk("خطا");
        var response = await browser.Get("/HIS/Admissions/CreateAdmissionWithService?locationId=0", ajax: true);
        // Location 0 is not a form to open: the request is redirected to the outpatient admission
        // page.
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.Contains("OutPatientAdmission", response.Headers.Location!.OriginalString);

        // a known patient's national code must come with his id
        factory.Add(new Patient { FirstName = "علی", LastName = "نوری", NationalCode = "6281948211" });
        // PatientId 0 with a national code already on file is refused with the mismatch message.
        Assert.Contains("شناسه بیمار و کد ملی هم خوانی ندارد. بیمار شناسایی نشد", await Admit(browser, desk, Form(desk, "6281948211", desk.PrimaryId)));

        // an insurer the centre has no contract with
        var stranger = factory.Add(new Insurer { InsurerName = "بی قرارداد", InsurerType = InsurerType.Primary, InsuranceBox = new InsuranceBox { Name = "بی قرارداد", Code = 9 } });
        Assert.Contains("خطا در زمان دریافت داده های بیمه ای", await Admit(browser, desk, Form(desk, "9935181901", stranger.Id)));
        // Neither failed post left an admission at the ward.
        Assert.False(factory.Query(db => db.Admissions.Any(a => a.LocationID == desk.WardId)));
    }

    [Fact]
    public async Task TheFullServiceFormAsksForConfirmationBeforeSaving()
    {
        var (browser, desk) = await Desk("تایید");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/CreateAdmissionAldavo?locationid={desk.WardId}", ajax: true)).StatusCode);
        // Each form posts to its own action: this one goes straight to CreateAdmissionWithService,
        // while the full-service form posts back to CreateFullService.
        Assert.Contains("action=\"/HIS/Admissions/CreateAdmissionWithService?locationid=", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/CreateFullService?locationId={desk.WardId}", ajax: true)).StatusCode);
        Assert.Contains("action=\"/HIS/Admissions/CreateFullService?locationid=", browser.LastPage);

        await browser.Post($"/HIS/Admissions/CreateFullService?locationid={desk.WardId}", Form(desk, "9378657974", desk.PrimaryId));
        // The full-service post answers only a confirmation page of hidden inputs, and nothing is
        // saved yet.
        Assert.Null(AdmissionOf("9378657974"));
        // Collects each hidden input and HTML-decodes its value, so Persian text posts back as
        // typed; the pattern expects type, then name, then value.
        var confirm = Regex.Matches(browser.LastPage, "<input type=\"hidden\" name=\"([^\"]+)\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        Assert.Equal("کاظمی", confirm["LastName"]);
        await browser.Post($"/HIS/Admissions/CreateAdmissionWithService?locationid={desk.WardId}", confirm);
        // Posting the confirmed fields saves the admission, with its service at the tariff's
        // 100000.
        Assert.Equal(100000m, AdmissionOf("9378657974").ServiceEvents.Single().TotalAmount);

        var lost = Form(desk, "5432319489", desk.PrimaryId);
        // LocationId 0 in the posted fields, though the URL names the ward, gets the read-error
        // message.
        lost["LocationId"] = "0";
        await browser.Post($"/HIS/Admissions/CreateFullService?locationid={desk.WardId}", lost);
        Assert.Contains("خطا در خواندن داده ها. مجدد پذیرش نمایید.", browser.LastPage);
    }
}

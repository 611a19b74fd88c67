/*
 * Exercises the IHIO integration through the web app. LoginStep posts the profile page's IHIO form
 * to /HIS/Ihio/LoginToIhio, follows the redirect back to the profile, and reads the message from
 * the element with id profile-message, so each step's outcome is checked as text.
 * SignInWithIhioLogin stores the credentials with the save button first, because the other buttons
 * and the JSON endpoints work from the saved login. Json calls an ajax endpoint, requires a 200
 * and parses the body, and the tests then read its resCode, resMessage and info fields.
 */
using System.Net;
using System.Security.Claims;
using System.Text.Json;
using Common;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Service.IhioService.IHIO_hrx;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The health insurer's (IHIO) service, answered by the stand-in (stubs/OutsideServices: the right
/// password is the user name backwards; users named otp… are two-step, their code the last four
/// characters of the name): a user's IHIO login and token, the test screen of the outside
/// services, the doctors' IHIO look-ups and a centre's partner id.
/// </summary>
public class IhioTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Used for the citizen, inquiry and sub look-ups; the inquiry answers with the code's last
    /// four digits, 0899, as lastName.
    /// </summary>
    private const string NationalCode = "0499370899";

    private string AdminId => factory.Query(db => db.Users.Single(u => u.NormalizedUserName == "ADMIN").Id);

    /// <summary>Signed in as the admin at the first centre, with this IHIO login stored on the profile page.</summary>
    private async Task<Browser> SignInWithIhioLogin(string userName, string password, bool isOtp = false)
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        await browser.Get($"/Admin/User/Profile/{AdminId}");
        var message = await LoginStep(browser, "ذخیره", new() { ["IhioUserName"] = userName, ["IhioPassword"] = password, ["IhioIsOtp"] = isOtp.ToString() });
        Assert.Equal("ذخیره انجام شد", message);
        return browser;
    }

    /// <summary>Posts the profile page's IHIO form with this button and answers the message the profile page then shows.</summary>
    private async Task<string> LoginStep(Browser browser, string button, Dictionary<string, string> form = null)
    {
        // A null form becomes an empty one. Id and submitButton are always overwritten, so callers
        // pass only the IHIO fields.
        form ??= new();
        form["Id"] = AdminId;
        form["submitButton"] = button;
        var response = await browser.Post("/HIS/Ihio/LoginToIhio", form);
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(response.Headers.Location!.OriginalString)).StatusCode);
        // Captures the text up to the first '<' after the marker; if the element is absent, the
        // group is empty and the result is "".
        return System.Text.RegularExpressions.Regex.Match(browser.LastPage, "id=\"profile-message\">([^<]*)<").Groups[1].Value;
    }

    private static async Task<JsonElement> Json(Browser browser, string url)
    {
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(url, ajax: true)).StatusCode);
        return JsonDocument.Parse(browser.LastPage).RootElement;
    }

    [Fact]
    public async Task AUserStoresTheirIhioLoginLogsInWithTheCodeAndRenewsTheToken()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        // The GET redirects to the user's profile page; the query string is cut off before the
        // path is compared.
        var response = await browser.Get($"/HIS/Ihio/LoginToIhio?userId={AdminId}");
        Assert.Equal($"/Admin/User/Profile/{AdminId}", response.Headers.Location!.OriginalString.Split('?')[0]);
        await browser.Get(response.Headers.Location.OriginalString);
        Assert.Contains("name=\"submitButton\" value=\"ورود\"", browser.LastPage);

        // otp4821 is paired with 1284pto, its reverse, and flagged as two-step; the three values
        // are stored in AdditionalUserSetting exactly as posted.
        Assert.Equal("ذخیره انجام شد", await LoginStep(browser, "ذخیره",
            new() { ["IhioUserName"] = "otp4821", ["IhioPassword"] = "1284pto", ["IhioIsOtp"] = "true" }));
        var setting = factory.Query(db => db.AdditionalUserSetting.Single(s => s.UserId == AdminId));
        Assert.Equal(("otp4821", "1284pto", true), (setting.IhioUserName, setting.IhioPassword, setting.IsOtp));

        // Asking for a code reports it sent. A wrong code, 1111, gives a message prefixed 0, and
        // 4821, the name's last four characters, gives one prefixed 1.
        Assert.Equal("کد تایید به تلفن همراه ثبت شده ارسال شد", await LoginStep(browser, "درخواست"));
        Assert.Equal("0 : کد تایید نادرست است", await LoginStep(browser, "ورود", new() { ["ReturnOtp"] = "1111" }));
        Assert.Equal("1 : ورود با کد تایید انجام شد", await LoginStep(browser, "ورود", new() { ["ReturnOtp"] = "4821" }));

        // After RemoveIhioToken reports resCode 1, Ident hands out a different token.
        var token = (await Json(browser, "/HIS/Ihio/Ident")).GetProperty("tokenResponse").GetProperty("info").GetProperty("token").GetString();
        var renewed = await Json(browser, "/HIS/Ihio/RemoveIhioToken");
        Assert.Equal(1, renewed.GetProperty("resCode").GetInt32());
        var newToken = (await Json(browser, "/HIS/Ihio/Ident")).GetProperty("tokenResponse").GetProperty("info").GetProperty("token").GetString();
        Assert.NotEqual(token, newToken);
    }

    [Fact]
    public async Task TheTestScreenShowsEachServicesAnswer()
    {
        // 7cinilc is clinic7 reversed, so this login is accepted.
        var browser = await SignInWithIhioLogin("clinic7", "7cinilc");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/Ihio")).StatusCode);
        Assert.Contains("data-ihio-test=\"/HIS/Ihio/RasaToken\"", browser.LastPage);

        var ident = await Json(browser, "/HIS/Ihio/Ident");
        Assert.False(string.IsNullOrEmpty(ident.GetProperty("cpartySessionId").GetString()));
        var citizen = await Json(browser, $"/HIS/Ihio/Citizen?id={NationalCode}");
        Assert.Equal(NationalCode, citizen.GetProperty("info").GetProperty("nationalCode").GetString());
        var inquiry = await Json(browser, $"/HIS/Ihio/Inq?id={NationalCode}");
        Assert.Equal("0899", inquiry.GetProperty("info").GetProperty("lastName").GetString());
        Assert.Equal(1, (await Json(browser, $"/HIS/Ihio/Sub?id={NationalCode}")).GetProperty("resCode").GetInt32());
        // A code differing only in its last digit is refused as an invalid national code.
        Assert.Equal("کد ملی نامعتبر است", (await Json(browser, "/HIS/Ihio/Inq?id=0499370898")).GetProperty("resMessage").GetString());

        // Each cparty id is the sub-partner id with "-1" appended.
        var subPartner = (await Json(browser, "/HIS/Ihio/SubPartner")).GetProperty("info")[0].GetProperty("subPartnerItemId").GetString();
        var cparty = await Json(browser, $"/HIS/Ihio/FetchCparty?id={subPartner}");
        Assert.Equal($"{subPartner}-1", cparty.GetProperty("info")[0].GetProperty("cpartyItemId").GetString());
        // The screen's Rasa button sends the login written in the code, which the stand-in takes.
        Assert.False(string.IsNullOrEmpty((await Json(browser, "/HIS/Ihio/RasaToken")).GetProperty("access_token").GetString()));
    }

    [Fact]
    public async Task TheDoctorsAndTheCentresIhioLookUpsAnswerFromTheService()
    {
        var browser = await SignInWithIhioLogin("clinic7", "7cinilc");
        var subPartners = await Json(browser, "/HISAdmin/Doctors/FetchIhioSubPartnerItemId");
        var subPartner = subPartners.GetProperty("info")[0];
        var cparty = await Json(browser, $"/HISAdmin/Doctors/FetchIhioCpartyItemId?id={subPartner.GetProperty("subPartnerItemId").GetString()}");
        // Each sub-partner has three cparty items.
        Assert.Equal(3, cparty.GetProperty("info").GetArrayLength());
        // This look-up takes the credentials from the query string rather than from the stored
        // login.
        var partner = await Json(browser, "/HISAdmin/Doctors/GetIhioPartnerId?IhioUserName=clinic7&IhioPassword=7cinilc");
        Assert.Equal(subPartner.GetProperty("partnerId").GetInt32(), partner.GetProperty("info").GetProperty("partnerId").GetInt32());

        // The centre's endpoint returns the same JSON as the doctors' sub-partner fetch, compared
        // as raw text.
        var centre = await Json(browser, "/Admin/Locations/GetIhioPartnerId");
        Assert.Equal(subPartners.GetRawText(), centre.GetRawText());
    }

    [Fact]
    public async Task AWrongOrMissingIhioLoginIsRefused()
    {
        // The password equals the name rather than its reverse. Saving still succeeds, and the
        // refusal comes only from the service on the next step.
        var browser = await SignInWithIhioLogin("clinic7", "clinic7");
        Assert.Equal("نام کاربری یا کلمه عبور نادرست است", await LoginStep(browser, "درخواست"));
        Assert.Equal(0, (await Json(browser, "/HIS/Ihio/Ident")).GetProperty("resCode").GetInt32());
        var partner = await Json(browser, "/HISAdmin/Doctors/GetIhioPartnerId?IhioUserName=dr12&IhioPassword=dr12");
        Assert.Equal((0, "نام کاربری یا کلمه عبور نادرست است"), (partner.GetProperty("resCode").GetInt32(), partner.GetProperty("resMessage").GetString()));

        // Saving without a password is refused, and the previously stored password, clinic7, stays
        // in place.
        Assert.Equal("نام کاربری و کلمه عبور نمیتواند خالی باشد", await LoginStep(browser, "ذخیره", new() { ["IhioUserName"] = "clinic7" }));
        Assert.Equal("clinic7", factory.Query(db => db.AdditionalUserSetting.Single(s => s.UserId == AdminId).IhioPassword));
    }
}

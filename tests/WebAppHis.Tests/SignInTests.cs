/*
 * Drives the sign-in form end to end over the class-shared WebAppFactory. A good sign-in redirects
 * to the work table and opens it, and signing out closes it again. Each refused sign-in shows the
 * form again with its error and leaves the work table closed. Every test starts from a Browser of
 * its own.
 */
using System.Net;
using Xunit;

namespace WebAppHis.Tests;

public class SignInTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    [Fact]
    public async Task SignInLandsOnTheHomePageAndSignOutEndsTheSession()
    {
        var browser = new Browser(factory);
        var response = await browser.SignIn();
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.Equal("/UserPanel/WorkTable", response.Headers.Location!.OriginalString);

        response = await browser.Get("/UserPanel/WorkTable");
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Contains("میزکار", browser.LastPage);

        // Sign-out is posted with an empty form, and its answer is a redirect.
        response = await browser.Post("/Admin/User/SignOut", new());
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        response = await browser.Get("/UserPanel/WorkTable");
        // Once signed out, the protected page redirects to the sign-in page.
        Assert.Contains("/Admin/User/SignIn", response.Headers.Location!.OriginalString);
    }

    /// <summary>
    /// Three refusals: a wrong password, an empty user name with the right password, and the right
    /// credentials with a wrong security code.
    /// </summary>
    [Theory]
    [InlineData("admin", "wrong-password", null, "نام کاربری یا کلمه عبور صحیح نیست")]
    [InlineData("", "Admin@12345", null, "الزامی است")]
    [InlineData("admin", "Admin@12345", "00000", "کد امنیتی صحیح نیست")]
    public async Task RefusedSignInShowsTheFormWithItsError(string userName, string password, string code, string error)
    {
        var browser = new Browser(factory);
        var response = await browser.SignIn(userName, password, code);
        // A refused sign-in answers 200 with the form shown again, not a redirect.
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Contains(error, browser.LastPage);
        response = await browser.Get("/UserPanel/WorkTable");
        // No session was made, so the protected page still redirects.
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
    }
}

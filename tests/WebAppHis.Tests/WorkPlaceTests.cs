/*
 * Checks that the work place chosen after sign-in is kept for later requests: posting LocationID 0
 * returns the chooser again, answered with status OK and a please-select message rather than an
 * error.
 */
using System.Net;
using Xunit;

namespace WebAppHis.Tests;

public class WorkPlaceTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    [Fact]
    public async Task ChosenWorkPlaceIsKeptInTheSession()
    {
        var browser = new Browser(factory);
        await browser.SignIn();
        await browser.Get("/VELTEVEX/BaseVELTEVEX/ChangeWorkPlace", ajax: true);
        Assert.Contains(DatabaseStartup.FirstCentreName, browser.LastPage);

        var response = await browser.Post("/VELTEVEX/BaseVELTEVEX/ChangeWorkPlace", new() { ["LocationID"] = "0" });
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Contains("لطفا انتخاب نمایید", browser.LastPage);

        await browser.Get("/VELTEVEX/BaseVELTEVEX/ChangeWorkPlace", ajax: true);
        // The centre's option value is read from the chooser's HTML, because the test has no other
        // way of knowing its id; the later work-table page shows that centre, which confirms the
        // session kept the choice.
        var id = System.Text.RegularExpressions.Regex.Match(browser.LastPage, "<option value=\"(\\d+)\">" + DatabaseStartup.FirstCentreName).Groups[1].Value;
        await browser.ChooseWorkPlace(int.Parse(id), DatabaseStartup.FirstCentreName);
        await browser.Get("/UserPanel/WorkTable");
        Assert.Contains(DatabaseStartup.FirstCentreName, browser.LastPage);
    }
}

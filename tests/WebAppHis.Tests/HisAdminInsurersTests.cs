/*
 * Exercises the HISAdmin insurer screens end to end: a Browser signed in at the first centre loads
 * each form and posts it, and the outcome is read back through factory.Query or from the last
 * page. The helpers build on one another in a fixed order. AddInsurer seeds a box and an insurer
 * directly, LinkInsurer ties the insurer to the centre through the form, and AddHistory adds a
 * tariff history to that link. Tariff then adds a period plus a group, a subcategory and two
 * services. Every test names its rows after its own insurer, because lookups by name use Single
 * and all tests of the class share the fixture's WebAppFactory.
 */
using System.Net;
using Common.Utilities;
using Data;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// HISAdmin: insurers of a centre, tariff histories and their periods (in InsurersLocations and
/// in InsurerHistories1) and services of a tariff and their accounting codes. The insurers
/// themselves belong to the Admin area's screen, and the service
/// catalogue to other HISAdmin screens: they are added through PortalDbContext.
/// </summary>
public class HisAdminInsurersTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Returns the browser together with the id of the centre it signed in at; every link and
    /// history in these tests hangs off that centre.
    /// </summary>
    private async Task<(Browser Browser, int CentreId)> SignedIn()
    {
        var browser = new Browser(factory);
        var first = await browser.SignInAtFirstCentre();
        return (browser, first.Id);
    }

    /// <summary>
    /// Each insurer gets its own box named after it, so two insurers never share a box; both rows
    /// are written directly rather than through a screen.
    /// </summary>
    private Insurer AddInsurer(string name)
    {
        var box = factory.Add(new InsuranceBox { Name = "صندوق " + name, Code = 1, IsActive = true });
        return factory.Add(new Insurer { InsurerName = name, InsuranceBoxId = box.Id, IsActive = true });
    }

    /// <summary>
    /// Loads the centre's link form and posts it with no link id, so the link is created rather
    /// than updated. The new id is found by centre and insurer with Single, which throws if the
    /// same insurer was linked to this centre twice.
    /// </summary>
    private async Task<int> LinkInsurer(Browser browser, int centreId, Insurer insurer)
    {
        await browser.Get($"/HISAdmin/InsurersLocations/Render?locationid={centreId}", ajax: true);
        await browser.Post("/HISAdmin/InsurersLocations/CreateOrUpdate", new()
        {
            ["LocationID"] = centreId.ToString(), ["InsurerID"] = insurer.Id.ToString(), ["Description"] = "قرارداد " + insurer.InsurerName
        });
        return factory.Query(db => db.InsurersLocations.Single(l => l.LocationId == centreId && l.InsurerId == insurer.Id).Id);
    }

    /// <summary>
    /// Builds a period form for one history: the year 1403 from start to end, an apply date equal
    /// to the start, and values 1000, 2000 and 3000. Passing start = "1403/02/01" moves both start
    /// and apply date, while the end stays 1403/12/29.
    /// </summary>
    private static Dictionary<string, string> Period(int historyId, string start = "1403/01/01") => new()
    {
        ["InsurerHistoryId"] = historyId.ToString(), ["StartDate"] = start, ["EndDate"] = "1403/12/29", ["ApplyDate"] = start,
        ["ProfessionalValue"] = "1000", ["TechnicalValue"] = "2000", ["AnesthesiaValue"] = "3000"
    };

    /// <summary>
    /// The controller name picks which screen, InsurersLocations or InsurerHistories1, serves the
    /// history, and the same fields are posted to either. The history is found again by its name
    /// alone, so each call needs a name no other history has.
    /// </summary>
    private async Task<int> AddHistory(Browser browser, string controller, int insurerLocationId, int insurerId, string name)
    {
        // Checks that the history form opens for this link and insurer before it is posted.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HISAdmin/{controller}/RenderHistory?insurersLocationsID={insurerLocationId}&insurerid={insurerId}", ajax: true)).StatusCode);
        await browser.Post($"/HISAdmin/{controller}/CreateOrUpdateHistory", new()
        {
            ["InsurersLocationsId"] = insurerLocationId.ToString(), ["InsurerId"] = insurerId.ToString(), ["HistoryName"] = name, ["IsActive"] = "true"
        });
        return factory.Query(db => db.InsurerHistories.Single(h => h.HistoryName == name).Id);
    }

    [Fact]
    public async Task AdminLinksAnInsurerToTheCentreAndStoresItsWebServiceLogin()
    {
        var (browser, centreId) = await SignedIn();
        var insurer = AddInsurer("بیمه سلامت");
        // The index page must open before its ajax form is used.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/InsurersLocations")).StatusCode);

        // The new insurer is offered on the link form because it is not yet linked to this centre.
        await browser.Get($"/HISAdmin/InsurersLocations/Render?locationid={centreId}", ajax: true);
        Assert.Contains("بیمه سلامت", browser.LastPage);
        var linkId = await LinkInsurer(browser, centreId, insurer);
        // The link comes out active even though the create post in LinkInsurer sent no IsActive
        // field.
        Assert.True(factory.Query(db => db.InsurersLocations.Single(l => l.Id == linkId).IsActive));

        // The grid JSON carries the link id under the key inslocid.
        await browser.Get($"/HISAdmin/InsurersLocations/GetData?offset=0&limit=10&locationID={centreId}", ajax: true);
        Assert.Contains("\"inslocid\":" + linkId, browser.LastPage);
        Assert.Contains("بیمه سلامت", browser.LastPage);

        // Passing the link id opens the form filled with the stored description.
        await browser.Get($"/HISAdmin/InsurersLocations/Render?locationid={centreId}&id={linkId}", ajax: true);
        Assert.Contains("قرارداد بیمه سلامت", browser.LastPage);
        // Posting with InsurersLocationsID updates the existing link and adds the web service user
        // name, password and active flag.
        await browser.Post("/HISAdmin/InsurersLocations/CreateOrUpdate", new()
        {
            ["InsurersLocationsID"] = linkId.ToString(), ["LocationID"] = centreId.ToString(), ["InsurerID"] = insurer.Id.ToString(),
            ["Description"] = "قرارداد بیمه سلامت", ["IsActive"] = "true",
            ["WebServiceUserName"] = "ws-user", ["WebServicePassword"] = "ws-pass", ["WebServiceIsActive"] = "true"
        });
        var link = factory.Query(db => db.InsurersLocations.Single(l => l.Id == linkId));
        Assert.Equal(("ws-user", "ws-pass", true), (link.WebServiceUserName, link.WebServicePassword, link.WebServiceIsActive));
        Assert.Equal("قرارداد بیمه سلامت", link.Description);
    }

    [Fact]
    public async Task AnInsurerLinkedToTheCentreIsNotOfferedAgain()
    {
        var (browser, centreId) = await SignedIn();
        var linked = AddInsurer("بیمه تامین");
        var other = AddInsurer("بیمه نیروهای مسلح");
        await LinkInsurer(browser, centreId, linked);

        // Once an insurer is linked, its option disappears from the form, while an unlinked
        // insurer is still listed.
        await browser.Get($"/HISAdmin/InsurersLocations/Render?locationid={centreId}", ajax: true);
        Assert.DoesNotContain($"<option value=\"{linked.Id}\">", browser.LastPage);
        Assert.Contains($"<option value=\"{other.Id}\">", browser.LastPage);
        // A grid request for location 0 is answered with 404 rather than with an empty list.
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get("/HISAdmin/InsurersLocations/GetData?locationID=0", ajax: true)).StatusCode);
    }

    /// <summary>
    /// Runs the same history-and-period flow against both controllers that serve tariff histories.
    /// </summary>
    [Theory]
    [InlineData("InsurersLocations")]
    [InlineData("InsurerHistories1")]
    public async Task AdminAddsATariffHistoryWithItsPeriod(string controller)
    {
        var (browser, centreId) = await SignedIn();
        var insurer = AddInsurer("بیمه " + controller);
        var linkId = await LinkInsurer(browser, centreId, insurer);
        // The history index for this link embeds the GetDataHistory address that its grid loads
        // from.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HISAdmin/{controller}/IndexHistory?insurerLocationId={linkId}&insurerId={insurer.Id}")).StatusCode);
        Assert.Contains("GetDataHistory", browser.LastPage);

        var historyId = await AddHistory(browser, controller, linkId, insurer.Id, "تعرفه " + controller);
        // Opens an empty period form, id 0, for the new history before the period is posted.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HISAdmin/{controller}/RenderDetails?id=0&historyid={historyId}", ajax: true)).StatusCode);
        await browser.Post($"/HISAdmin/{controller}/CreateDetails", Period(historyId));
        // Exactly one period exists for the history. Its start is stored as the Gregorian
        // conversion of the posted Persian date, and TechnicalValue keeps 2000.
        var detail = factory.Query(db => db.InsurerHistoryDetails.Single(d => d.InsurerHistoryId == historyId));
        Assert.Equal("1403/01/01".ConvertShamsiToMiladi(), detail.StartDate);
        Assert.Equal(2000m, detail.TechnicalValue);

        // The history grid lists the history by name and shows its period's end date back in
        // Persian form.
        await browser.Get($"/HISAdmin/{controller}/GetDataHistory?offset=0&limit=10&insurerLocationId={linkId}&insurerId={insurer.Id}", ajax: true);
        Assert.Contains("تعرفه " + controller, browser.LastPage);
        Assert.Contains("1403/12/29", browser.LastPage);

        // The edit form shows the stored start again as 1403/01/01.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HISAdmin/{controller}/EditDetails?id={detail.Id}&historyid={historyId}", ajax: true)).StatusCode);
        Assert.Contains("1403/01/01", browser.LastPage);
        // The update post carries the period's id and IsActive on top of the period fields, and
        // moving the start to 1403/02/01 must change the stored start.
        var edit = Period(historyId, "1403/02/01");
        edit["InsurerHistoryDetailId"] = detail.Id.ToString();
        edit["IsActive"] = "true";
        await browser.Post($"/HISAdmin/{controller}/UpdateDetails", edit);
        Assert.Equal("1403/02/01".ConvertShamsiToMiladi(), factory.Query(db => db.InsurerHistoryDetails.Single(d => d.Id == detail.Id).StartDate));
    }

    [Fact]
    public async Task APeriodWithoutDatesOrWithAPercentOverAHundredIsRefused()
    {
        var (browser, centreId) = await SignedIn();
        var insurer = AddInsurer("بیمه دوره ها");
        var linkId = await LinkInsurer(browser, centreId, insurer);
        var historyId = await AddHistory(browser, "InsurersLocations", linkId, insurer.Id, "تعرفه دوره ها");

        // Opens a new period form so that both invalid posts follow it.
        await browser.Get($"/HISAdmin/InsurersLocations/RenderDetails?id=0&historyid={historyId}", ajax: true);
        // A period with an empty StartDate is answered on the returned form with the message that
        // the start is required.
        var noDate = Period(historyId);
        noDate["StartDate"] = "";
        await browser.Post("/HISAdmin/InsurersLocations/CreateDetails", noDate);
        Assert.Contains("وارد کردن مقدار شروع قرارداد الزامی است", browser.LastPage);

        // A different-insurer percent of 120 is over a hundred, so the returned form carries
        // IsValid False in a hidden field.
        var percent = Period(historyId);
        percent["IsDiffrentInsurerPercent"] = "true";
        percent["DiffrentInsurerPercent"] = "120";
        await browser.Post("/HISAdmin/InsurersLocations/CreateDetails", percent);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);
        // Neither refused post stored a period for this history.
        Assert.False(factory.Query(db => db.InsurerHistoryDetails.Any(d => d.InsurerHistoryId == historyId)));
    }

    /// <summary>
    /// Sets up a complete tariff for one insurer: the link, a history, one period, and a new group
    /// and subcategory holding two services named after the insurer.
    /// </summary>
    private async Task<(Browser Browser, int LinkId, int HistoryId, MasterServiceSubCategory Sub, MasterService[] Services)> Tariff(string name)
    {
        var (browser, centreId) = await SignedIn();
        var insurer = AddInsurer(name);
        var linkId = await LinkInsurer(browser, centreId, insurer);
        var historyId = await AddHistory(browser, "InsurersLocations", linkId, insurer.Id, "تعرفه " + name);
        await browser.Get($"/HISAdmin/InsurersLocations/RenderDetails?id=0&historyid={historyId}", ajax: true);
        await browser.Post("/HISAdmin/InsurersLocations/CreateDetails", Period(historyId));

        var group = factory.Add(new MasterServiceGroupCategory { GroupCategoryName = "گروه " + name, IsActive = true });
        var sub = factory.Add(new MasterServiceSubCategory { SubCategoryName = "دسته " + name, GroupCategoryId = group.Id, IsActive = true });
        // The national code is built from 90, the service's index and the subcategory id padded to
        // three digits. With sub id 7 the codes are 900007 and 901007, so codes differ both
        // between the two services and between tariffs.
        var services = new[] { "ویزیت", "نوار قلب" }.Select((s, i) => factory.Add(new MasterService
        {
            ServiceName = s + " " + name, NationalCode = $"90{i}{sub.Id:000}", GroupCategoryId = group.Id, SubCategoryId = sub.Id, IsActive = true
        })).ToArray();
        return (browser, linkId, historyId, sub, services);
    }

    [Fact]
    public async Task AdminAddsServicesToATariffEditsAndRemovesThem()
    {
        var (browser, linkId, historyId, sub, services) = await Tariff("بیمه خدمات");
        // Every contract screen call carries the link and history ids in this query string.
        var keys = $"insurerlocationid={linkId}&insurerhistoryid={historyId}";
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts?{keys}")).StatusCode);
        // The index page embeds msicQueryParams for its grid.
        Assert.Contains("msicQueryParams", browser.LastPage);

        // The subcategory's service list, asked for with ignoreContract=true, includes the first
        // service.
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/GetServiceName?id={sub.Id}&ignoreContract=true", ajax: true);
        Assert.Contains($"\"MasterServiceId\":{services[0].Id}", browser.LastPage);
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/Render?{keys}", ajax: true);
        Assert.Contains($"name=\"InsurerlocationId\" value=\"{linkId}\"", browser.LastPage);
        Assert.Contains("گروه بیمه خدمات", browser.LastPage);
        // Adds the first service alone to the tariff.
        await browser.Post("/HISAdmin/MasterServiceInsuranceContracts/CreateOrUpdate", new()
        {
            ["InsurerlocationId"] = linkId.ToString(), ["InsurerHistoryId"] = historyId.ToString(),
            ["MasterServiceId"] = services[0].Id.ToString(), ["IsActive"] = "true"
        });
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/GetData?offset=0&limit=10&{keys}", ajax: true);
        Assert.Contains(services[0].ServiceName, browser.LastPage);

        // Now priced at the work place, the subcategory is offered from MasterServicePriceView.
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/GetSubCategory?id={sub.GroupCategoryId}", ajax: true);
        Assert.Contains($"\"SubCategoryId\":{sub.Id}", browser.LastPage);

        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/RenderByCategory?{keys}", ajax: true);
        // Adds the whole subcategory to the tariff at once.
        await browser.Post("/HISAdmin/MasterServiceInsuranceContracts/CreateOrUpdateByCategory", new()
        {
            ["InsurerlocationId"] = linkId.ToString(), ["InsurerHistoryId"] = historyId.ToString(), ["SubCategoryId"] = sub.Id.ToString(), ["IsActive"] = "true"
        });
        // The count is two, not three: the subcategory holds two services and the first was
        // already contracted, so adding by category does not duplicate it.
        Assert.Equal(2, factory.Query(db => db.MasterServiceInsuranceContract.Count(c => c.InsurerHistoryId == historyId)));

        // Reopening the form for the second service and posting it again updates that contract's
        // description instead of adding a row, which the Single below relies on.
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/Render?id={services[1].Id}&{keys}", ajax: true);
        await browser.Post("/HISAdmin/MasterServiceInsuranceContracts/CreateOrUpdate", new()
        {
            ["InsurerlocationId"] = linkId.ToString(), ["InsurerHistoryId"] = historyId.ToString(),
            ["MasterServiceId"] = services[1].Id.ToString(), ["Description"] = "بدون سقف", ["IsActive"] = "true"
        });
        Assert.Equal("بدون سقف", factory.Query(db => db.MasterServiceInsuranceContract.Single(c => c.MasterServiceId == services[1].Id).Description));

        // The GET only shows a confirmation naming the service; the POST that follows removes the
        // contract.
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/RemoveService?id={services[1].Id}&InsurerlocationId={linkId}&InsurerHistoryId={historyId}", ajax: true);
        Assert.Contains(services[1].ServiceName, browser.LastPage);
        await browser.Post("/HISAdmin/MasterServiceInsuranceContracts/RemoveService", new()
        {
            ["MasterServiceId"] = services[1].Id.ToString(), ["InsurerlocationId"] = linkId.ToString(), ["InsurerHistoryId"] = historyId.ToString()
        });
        // No contract is left for the second service.
        Assert.False(factory.Query(db => db.MasterServiceInsuranceContract.Any(c => c.MasterServiceId == services[1].Id)));
    }

    [Fact]
    public async Task AdminSetsTheAccountingCodesOfATariffsServices()
    {
        var (browser, linkId, historyId, sub, services) = await Tariff("بیمه کدها");
        // The link and history ids go into every form posted below, and new(ids) copies them
        // before adding each form's own fields.
        var ids = new Dictionary<string, string> { ["InsurerlocationId"] = linkId.ToString(), ["InsurerHistoryId"] = historyId.ToString() };
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/RenderByCategory?insurerlocationid={linkId}&insurerhistoryid={historyId}", ajax: true);
        // Contracts both services so the bulk code updates have two rows to change.
        await browser.Post("/HISAdmin/MasterServiceInsuranceContracts/CreateOrUpdateByCategory", new(ids) { ["SubCategoryId"] = sub.Id.ToString(), ["IsActive"] = "true" });

        // Each bulk form is opened before it is posted, and the moeen and tafzil codes are set on
        // all contracts of the history.
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/UpdateAllMoeenCode?insurerlocationId={linkId}&insurerHistoryId={historyId}", ajax: true);
        await browser.Post("/HISAdmin/MasterServiceInsuranceContracts/UpdateAllMoeenCode", new(ids) { ["MoeenCode"] = "1101" });
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/UpdateAllTafzilCode?insurerLocationId={linkId}&insurerHistoryId={historyId}", ajax: true);
        await browser.Post("/HISAdmin/MasterServiceInsuranceContracts/UpdateAllTafzilCode", new(ids) { ["TafzilCode"] = "2202" });
        // Both contracts carry 1101 and 2202 after the two bulk updates.
        Assert.All(factory.Query(db => db.MasterServiceInsuranceContract.Where(c => c.InsurerHistoryId == historyId).ToList()),
            c => Assert.Equal((1101, 2202), (c.MoeenCode, c.TafzilCode)));

        // The single-service code form shows the bulk value 1101 for the first service.
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/EditServiceCode?id={services[0].Id}&insurerLocationId={linkId}&insurerHistoryId={historyId}", ajax: true);
        Assert.Contains("value=\"1101\"", browser.LastPage);
        // Changing one service's codes to 1102 and 2203 is checked on that service's contract
        // alone.
        await browser.Post("/HISAdmin/MasterServiceInsuranceContracts/UpdateServiceCode", new(ids) { ["MasterServiceId"] = services[0].Id.ToString(), ["MoeenCode"] = "1102", ["TafzilCode"] = "2203" });
        var contract = factory.Query(db => db.MasterServiceInsuranceContract.Single(c => c.MasterServiceId == services[0].Id));
        Assert.Equal((1102, 2203), (contract.MoeenCode, contract.TafzilCode));
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/GetData?offset=0&limit=10&insurerlocationid={linkId}&insurerhistoryid={historyId}", ajax: true);
        // The grid reports the moeen code under the key CodeMoeen.
        Assert.Contains("\"CodeMoeen\":1102", browser.LastPage);
    }

    [Fact]
    public async Task ATariffFormWithoutAServiceASubcategoryOrACodeIsAnsweredWithItsMessage()
    {
        var (browser, linkId, historyId, _, _) = await Tariff("بیمه خطاها");
        var ids = new Dictionary<string, string> { ["InsurerlocationId"] = linkId.ToString(), ["InsurerHistoryId"] = historyId.ToString() };

        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/Render?insurerlocationid={linkId}&insurerhistoryid={historyId}", ajax: true);
        // A service id of 0 is refused with a message asking for a service to be chosen.
        await browser.Post("/HISAdmin/MasterServiceInsuranceContracts/CreateOrUpdate", new(ids) { ["MasterServiceId"] = "0" });
        Assert.Contains("نام خدمت را انتخاب نمایید", browser.LastPage);
        // A subcategory id of 0 is refused with its own message, as is a moeen code of 0 below.
        await browser.Post("/HISAdmin/MasterServiceInsuranceContracts/CreateOrUpdateByCategory", new(ids) { ["SubCategoryId"] = "0" });
        Assert.Contains("لطفا دسته خدمت را مشخص نمایید", browser.LastPage);
        await browser.Post("/HISAdmin/MasterServiceInsuranceContracts/UpdateAllMoeenCode", new(ids) { ["MoeenCode"] = "0" });
        Assert.Contains("کد معین وارد نشده است", browser.LastPage);
        // None of the three refused posts stored a contract for the history.
        Assert.False(factory.Query(db => db.MasterServiceInsuranceContract.Any(c => c.InsurerHistoryId == historyId)));

        // With service id 999999, which no test creates, both the remove form and the code-edit
        // form answer with the same invalid-service message.
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/RemoveService?id=999999&InsurerlocationId={linkId}&InsurerHistoryId={historyId}", ajax: true);
        Assert.Contains("خدمت معتبر نیست", browser.LastPage);
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/EditServiceCode?id=999999&insurerLocationId={linkId}&insurerHistoryId={historyId}", ajax: true);
        Assert.Contains("خدمت معتبر نیست", browser.LastPage);
    }
}

/*
 * Checks the dynamic access rules by working through the admin screens in one browser and signing
 * a second user in with another. AdminAtWork signs an admin in at the first centre. RoleWithUser
 * then creates a role and a user with the password Nurse@123, gives the user that role, and
 * returns both ids read back from the database. The tests grant a page to the role or straight to
 * the user, sign the user in again, and expect either OK or a redirect to
 * /Admin/User/AccessDenied. Other tests check that refused posts wrote nothing, that the SQL
 * helpers answer 404, and that centres and reports given to a role are stored.
 */
using System.Net;
using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

public class PermissionTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// The one action the tests grant. In the access screens its key is the area, controller and
    /// action joined by colons: HISAdmin:BaseHisAdmin:IndexMenu.
    /// </summary>
    private const string GrantedPage = "/HISAdmin/BaseHisAdmin/IndexMenu";

    private async Task<Browser> AdminAtWork()
    {
        var admin = new Browser(factory);
        var first = await admin.SignInAtFirstCentre();
        return admin;
    }

    private async Task<(string RoleId, string UserId)> RoleWithUser(Browser admin, string roleName, string userName)
    {
        // Each form is fetched over ajax before it is posted. The role is then read back with
        // Single by name, so a role name used twice in the shared database would fail here.
        await admin.Get("/Admin/RoleManager/RenderRole", ajax: true);
        await admin.Post("/Admin/RoleManager/CreateOrUpdate", new() { ["Name"] = roleName, ["Description"] = roleName });
        var roleId = factory.Query(db => db.Roles.Single(r => r.Name == roleName).Id);

        await admin.Get("/Admin/UserManager/RenderUser", ajax: true);
        await admin.Post("/Admin/UserManager/CreateOrUpdate", new()
        {
            ["UserName"] = userName, ["FirstName"] = "سارا", ["LastName"] = "احمدی", ["PhoneNumber"] = "09121234567",
            ["Gender"] = "2", ["PersianBirthDate"] = "1370/01/01", ["Password"] = "Nurse@123", ["ConfirmPassword"] = "Nurse@123", ["IsActive"] = "true"
        });
        // User names are also read back with Single, so they must differ across the tests that
        // share this fixture.
        var userId = factory.Query(db => db.Users.Single(u => u.UserName == userName).Id);

        await admin.Get($"/Admin/RoleManager/CreateOrChangeUserRoles?id={userId}");
        var response = await admin.Post("/Admin/RoleManager/CreateOrChangeUserRoles", new()
        {
            ["Id"] = userId, ["FirstName"] = "سارا", ["LastName"] = "احمدی", ["Roles"] = roleName
        });
        // A saved role assignment answers with a redirect.
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        return (roleId, userId);
    }

    [Fact]
    public async Task ARoleGrantedOnePageLetsItsUserThereAndNowhereElse()
    {
        var admin = await AdminAtWork();
        var (roleId, _) = await RoleWithUser(admin, "پرستار", "0012345679");

        // Signed in before any grant, the new role reaches nothing, so the granted page redirects
        // to AccessDenied.
        var nurse = new Browser(factory);
        await nurse.SignIn("0012345679", "Nurse@123");
        var response = await nurse.Get(GrantedPage);
        Assert.Contains("/Admin/User/AccessDenied", response.Headers.Location!.OriginalString);

        await admin.Get($"/Admin/DynamicAccess/Index?id={roleId}");
        Assert.Contains("HISAdmin:BaseHisAdmin:IndexMenu", admin.LastPage);
        await admin.Post("/Admin/DynamicAccess/Index", new() { ["RoleId"] = roleId, ["ActionIds"] = "HISAdmin:BaseHisAdmin:IndexMenu" });

        // The nurse signs in again in a new Browser before the grant is tested.
        nurse = new Browser(factory);
        await nurse.SignIn("0012345679", "Nurse@123");
        response = await nurse.Get(GrantedPage);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // The granted action answers with the bare text true, while RoleManager, which was never
        // granted, is still refused.
        Assert.Equal("true", nurse.LastPage);
        response = await nurse.Get("/Admin/RoleManager");
        Assert.Contains("/Admin/User/AccessDenied", response.Headers.Location!.OriginalString);
    }

    [Fact]
    public async Task AUserGrantedAPageDirectlyReachesIt()
    {
        var admin = await AdminAtWork();
        var (_, userId) = await RoleWithUser(admin, "منشی", "0499370899");
        await admin.Get($"/Admin/DynamicAccess/IndexUser?userId={userId}");
        // The per-user screen posts its choice under ActionIds_, with a trailing underscore,
        // unlike the role screen's ActionIds.
        var response = await admin.Post("/Admin/DynamicAccess/IndexUser", new() { ["UserId"] = userId, ["ActionIds_"] = "HISAdmin:BaseHisAdmin:IndexMenu" });
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);

        var clerk = new Browser(factory);
        await clerk.SignIn("0499370899", "Nurse@123");
        Assert.Equal(HttpStatusCode.OK, (await clerk.Get(GrantedPage)).StatusCode);
    }

    [Fact]
    public async Task ASaveOrAListOfAPageIsRefusedToAUserWithoutItsGrant()
    {
        var admin = await AdminAtWork();
        // A fresh valid national code keeps this user name from clashing with the users that other
        // tests create.
        var userName = NationalCodes.New();
        await RoleWithUser(admin, "بایگان", userName);
        var clerk = new Browser(factory);
        await clerk.SignIn(userName, "Nurse@123");
        await clerk.Get("/Admin/User/AccessDenied");
        var posts = new[]
        {
            "/Admin/AppVersionHistory/CreateOrUpdate?Name=نسخه بی اجازه&MajorVersion=1", "/Admin/LocationReports/CreateOrUpdate",
            "/HISAdmin/RVUVersions/Delete/1", "/CRM/BlackListPhoneNumber/CreateOrUpdate?PhoneNumber=09121119999",
            "/HISAdmin/MasterServices/CreateResult?MasterServiceId=1&Title=T", "/Drugstore/Warehouse/RemoveDocItem?id=1&detailId=1",
            "/Fava/FavaPhoneBooks/CreateOrUpdate?FirstName=بی اجازه&LastName=ب&Phone1=0211"
        };
        // Every post must redirect to AccessDenied, whether it saves, deletes or removes. Because
        // of Headers.Location?, a missing redirect fails the Contains check instead of throwing.
        foreach (var url in posts)
            Assert.Contains("/Admin/User/AccessDenied", (await clerk.Post(url, new())).Headers.Location?.OriginalString);
        // Ajax list requests are refused in the same way.
        foreach (var url in new[] { "/VELTEVEX/InsuranceDemands/GetDataGroup?limit=10", "/Assets/IncomeAssetsDocuments/Indexold" })
            Assert.Contains("/Admin/User/AccessDenied", (await clerk.Get(url, ajax: true)).Headers.Location?.OriginalString);
        // Three of the refused posts carried values in their query strings, and none of those
        // values may have reached the database.
        Assert.False(factory.Query(db => db.AppVersionHistories.Any(v => v.Name == "نسخه بی اجازه") || db.BlackListPhoneNumber.Any(b => b.PhoneNumber == "09121119999") || db.FavaPhoneBook.Any(f => f.FirstName == "بی اجازه")));

        // Nor are the documents of a drugstore that isn't theirs listed.
        var centreId = factory.Query(db => db.Locations.Single(l => l.LocationName == DatabaseStartup.FirstCentreName).Id);
        // A document of the first centre, added straight to the database; the clerk's list for
        // that centre must not show its number.
        var company = factory.Add(new Entities.Drugstores.DrugCompany { Name = "پخش بی اجازه" });
        factory.Add(new Entities.Drugstores.DrugDoc { LocationId = centreId, DrugCompanyId = company.Id, No = "F-900", DocDate = DateTime.Today });
        await clerk.Get($"/Drugstore/Warehouse/GetData?offset=0&limit=10&locationId={centreId}", ajax: true);
        Assert.DoesNotContain("F-900", clerk.LastPage);
    }

    [Fact]
    public async Task HelpersThatRunSqlOrSortByTheirTextAreNoActions()
    {
        var anonymous = new Browser(factory);
        var admin = await AdminAtWork();
        foreach (var browser in new[] { anonymous, admin })
        {
            // Each of these answers 404 to both an anonymous browser and a signed-in admin, so
            // none of these methods is routed as an action.
            Assert.Equal(HttpStatusCode.NotFound, (await browser.Get("/Admin/AppVersionHistory/RunQuery?sqlCommand=select 1", ajax: true)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await browser.Post("/HisReports/CashReports/GetStoredProcedureData", new() { ["StoredProcedureName"] = "sp_who" })).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await browser.Get("/Admin/DashboardReportCategory/GetPaginateDashboardReportGroup?limit=1&orderBy=ReportID", ajax: true)).StatusCode);
        }
    }

    [Fact]
    public async Task ACentreGivenToARoleBecomesAWorkPlaceOfItsUsers()
    {
        var admin = await AdminAtWork();
        await admin.Get("/Admin/Locations/RenderLocations?locationID=0", ajax: true);
        // The location form is fetched with locationID=0, and the post then creates a new centre,
        // which is found by name with Single.
        await admin.Post("/Admin/Locations/CreateOrUpdate", new() { ["LocationName"] = "درمانگاه شرق" });
        var centre = factory.Query(db => db.Locations.Single(l => l.LocationName == "درمانگاه شرق"));
        var (roleId, _) = await RoleWithUser(admin, "پذیرش", "1234567891");

        await admin.Get($"/Admin/LocationRoles/Index?id={roleId}");
        await admin.Post("/Admin/LocationRoles/Index", new() { ["RoleID"] = roleId, ["LocationIDs"] = centre.Id.ToString() });
        Assert.True(factory.Query(db => db.LocationRoles.Any(l => l.RoleID == roleId && l.LocationId == centre.Id)));

        var clerk = new Browser(factory);
        await clerk.SignIn("1234567891", "Nurse@123");
        // The clerk's only link to the new centre is the role, and the clerk picks that centre as
        // the place of work.
        await clerk.ChooseWorkPlace(centre.Id, centre.LocationName);
    }

    [Fact]
    public async Task ReportsGivenToARoleAreStored()
    {
        var admin = await AdminAtWork();
        // The seeded Admin role receives the report. The report row is added directly, and its
        // generated Id is read after SaveChanges.
        var roleId = factory.Query(db => db.Roles.Single(r => r.Name == "Admin").Id);
        var reportId = factory.Query(db =>
        {
            var report = new Entities.ReportsEntities.Reports { ReportNo = "R1", DisplayName = "گزارش روزانه" };
            db.Reports.Add(report);
            db.SaveChanges();
            return report.Id;
        });
        await admin.Get($"/Admin/ReportRoles/Index?id={roleId}");
        Assert.Contains("گزارش روزانه", admin.LastPage);
        await admin.Post("/Admin/ReportRoles/Index", new() { ["RoleId"] = roleId, ["ReportIds"] = reportId.ToString() });
        Assert.True(factory.Query(db => db.ReportAccesses.Any(r => r.RoleId == roleId && r.ReportsId == reportId)));
    }

    [Fact]
    public async Task ARoleOfATakenNameIsRefusedAndTheOtherKept()
    {
        var admin = await AdminAtWork();
        await admin.Get("/Admin/RoleManager");
        // The role list's breadcrumb links back to /Admin/RoleManager.
        Assert.Contains("<li class=\"breadcrumb-item\"><a href=\"/Admin/RoleManager\">Home</a></li>", admin.LastPage);
        await admin.Get("/Admin/RoleManager/RenderRole", ajax: true);
        await admin.Post("/Admin/RoleManager/CreateOrUpdate", new() { ["Name"] = "Admin", ["Description"] = "x" });
        // Using the seeded name Admin again is answered with the taken-name error, and the
        // existing Admin role keeps its users.
        Assert.Contains("is already taken", admin.LastPage);
        Assert.True(factory.Query(db => db.UserRoles.Any(ur => ur.Role.Name == "Admin")));
    }
}

/*
 * Drives the admin import and conversion pages end to end through a signed-in Browser on the
 * shared WebAppFactory. Each test seeds rows with factory.Add, opens a form with Get, posts to it,
 * and then checks the returned page in browser.LastPage or reads the database back with
 * factory.Query. In every test the Get of a form comes before the Post to it. The server-login
 * forms are only checked for opening and for coming back with validation messages. The role,
 * insurer and letter fix-ups are checked for the rows they write.
 */
using System.Net;
using Data;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// Admin: the imports from a legacy HIS or the "Exam" SQL Server, whose forms open
/// and turn back a post without the server's login (no SQL Server can be had here; the doctor API's
/// import is tested against the stand-in in PaymentAndImportServicesTests), and the fix-ups on this database after a conversion:
/// roles, insurers of the centres and the admissions' letter information; and a centre's staff from
/// its payroll server, which refuses here. Doctors, users, roles,
/// insurers and admissions come from screens tested elsewhere: they are added through PortalDbContext.
/// </summary>
public class AdminImportsTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Each test gets a new Browser signed in at the first centre, so LastPage and the session
    /// belong to that test alone.
    /// </summary>
    private async Task<Browser> SignedIn()
    {
        var browser = new Browser(factory);
        var first = await browser.SignInAtFirstCentre();
        return browser;
    }

    /// <summary>The login of another server, which the fix-ups' forms must carry too.</summary>
    private static Dictionary<string, string> Server() => new()
    {
        ["IPAddress"] = "legacy-server", ["DbName"] = "HIS", ["DbUserName"] = "sa", ["DbPassword"] = "secret", ["LocationID"] = "1"
    };

    /// <summary>
    /// Makes a user with no Doctors row, so the role fix-ups treat it as a non-doctor.
    /// NormalizedUserName is the upper-cased name.
    /// </summary>
    private User AddUser(string userName) =>
        factory.Add(new User { UserName = userName, NormalizedUserName = userName.ToUpper(), FirstName = "کاربر", LastName = userName, IsActive = true });

    /// <summary>
    /// Adds the doctor together with a new linked User; tests read doctor.UserID once Add has
    /// returned.
    /// </summary>
    private Doctors AddDoctor(string userName) => factory.Add(new Doctors
    {
        FirstName = "پزشک", LastName = userName, IsActive = true,
        User = new User { UserName = userName, NormalizedUserName = userName.ToUpper(), FirstName = "پزشک", LastName = userName, IsActive = true }
    });

    /// <summary>
    /// Reads UserRoles directly, so it sees what the page wrote without going through any screen.
    /// </summary>
    private bool HasRole(string userId, string roleId) => factory.Query(db => db.UserRoles.Any(r => r.UserId == userId && r.RoleId == roleId));

    /// <summary>
    /// Each row gives the path suffix, the expected form action with its closing quote, and whether
    /// the page should list the first centre.
    /// </summary>
    [Theory]
    [InlineData("", "/Admin/Convert\"", false)]
    [InlineData("/Create", "/Admin/Convert/Create\"", false)]
    [InlineData("/createBulk", "/Admin/Convert/createBulk\"", true)]
    [InlineData("/CreateFromExam", "/Admin/Convert/CreateFromExam\"", true)]
    [InlineData("/CreateMasterServiceFromExam", "/Admin/Convert/CreateMasterServiceFromExam\"", true)]
    [InlineData("/CreateFromExamDoctor", "/Admin/Convert/CreateFromExamDoctor\"", true)]
    [InlineData("/CreateFromExamNurse", "/Admin/Convert/CreateFromExamNurse\"", true)]
    [InlineData("/CreateFromExamHotel", "/Admin/Convert/CreateFromExamHotel\"", true)]
    [InlineData("/CreateRoles", "/Admin/Convert/CreateRoles\"", true)]
    [InlineData("/CreateInsurers", "/Admin/Convert/CreateInsurers\"", true)]
    public async Task EachConvertFormOpens(string action, string formAction, bool offersCentres)
    {
        var browser = await SignedIn();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/Convert" + action)).StatusCode);
        // The trailing quote makes the match exact: "/Admin/Convert\"" does not match inside
        // "/Admin/Convert/Create\"".
        Assert.Contains("action=\"" + formAction, browser.LastPage);
        // Equality on a bool checks both ways. For "" and "/Create" the first centre's option must
        // be absent, and for every other row it must be present.
        Assert.Equal(offersCentres, browser.LastPage.Contains($">{DatabaseStartup.FirstCentreName}</option>"));
    }

    [Theory]
    [InlineData("")]
    [InlineData("/Create")]
    [InlineData("/createBulk")]
    [InlineData("/CreateFromExam")]
    [InlineData("/CreateMasterServiceFromExam")]
    [InlineData("/CreateFromExamNurse")]
    [InlineData("/CreateFromExamHotel")]
    [InlineData("/CreateRoles")]
    [InlineData("/CreateInsurers")]
    public async Task AFormWithoutTheServersLoginComesBackWithItsMessages(string action)
    {
        var browser = await SignedIn();
        await browser.Get("/Admin/Convert" + action);
        // IPAddress is empty and DbPassword is never sent, so both required-field messages must
        // come back; DbName is filled so only those two fail.
        var response = await browser.Post("/Admin/Convert" + action, new() { ["IPAddress"] = "", ["DbName"] = "HIS" });
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Contains("The IP field is required.", browser.LastPage);
        Assert.Contains("The DbPassword field is required.", browser.LastPage);
        // The re-rendered form lists the first centre even for "" and "/Create", whose first Get
        // shows no centre list.
        Assert.Contains($">{DatabaseStartup.FirstCentreName}</option>", browser.LastPage);
    }

    [Fact]
    public async Task TheCentresStaffFormOpensFromTheListAndTurnsBackAnEmptyMonthAndTheServersRefusal()
    {
        var browser = await SignedIn();
        // The centre carries payroll server settings that cannot be connected to in a test run,
        // which lets the later post reach the connection error.
        var centre = factory.Add(new Locations
        {
            LocationName = "مرکز حقوق", IsActive = true, FishSalaryServerAddress = "127.0.0.1,1", FishSalaryDbName = "Payroll",
            FishSalarySpName = "FishSalary", FishSalaryPersonSpName = "GetPersons"
        });
        await browser.Get("/Admin/Locations");
        // The centres list must link to both the staff import and the partner-id action.
        Assert.Contains("/Admin/Locations/GetPersonsFromForeignDb/", browser.LastPage);
        Assert.Contains("/Admin/Locations/GetIhioPartnerId", browser.LastPage);

        // Requested as ajax, so the form is fetched the way the list page loads it.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Admin/Locations/GetPersonsFromForeignDb/{centre.Id}", ajax: true)).StatusCode);
        Assert.Contains("action=\"/Admin/Locations/CreatePersonsFromForeignDb\"", browser.LastPage);
        // An empty YearMonth must stop at the completion message before any connection is tried.
        var form = new Dictionary<string, string> { ["LocationId"] = centre.Id.ToString(), ["LocationName"] = centre.LocationName, ["YearMonth"] = "" };
        await browser.Post("/Admin/Locations/CreatePersonsFromForeignDb", form);
        Assert.Contains("داده ها کامل نمایید !", browser.LastPage);
        // With a YearMonth filled in, the post passes that check and fails on the connection
        // instead, yet still answers 200.
        form["YearMonth"] = "140301";
        Assert.Equal(HttpStatusCode.OK, (await browser.Post("/Admin/Locations/CreatePersonsFromForeignDb", form)).StatusCode);
        Assert.Contains("خطا در اتصال پایگاه داده", browser.LastPage);
    }

    [Fact]
    public async Task CreateRolesGivesDoctorsTheDoctorRoleAndEveryOtherUserTheNurseRole()
    {
        var browser = await SignedIn();
        // Only the doctor role is seeded. The nurse role is read by name after the post, and
        // Single fails unless exactly one role has that name.
        var doctorRole = factory.Add(new Role("پزشک", "پزشک"));
        var doctor = AddDoctor("doctor-roles");
        var clerk = AddUser("clerk-roles");

        await browser.Get("/Admin/Convert/CreateRoles");
        await browser.Post("/Admin/Convert/CreateRoles", Server());
        Assert.Contains("تعداد رکوردهای خوانده شده", browser.LastPage);
        var nurseRole = factory.Query(db => db.Roles.Single(r => r.Name == "پرستاران"));
        Assert.True(HasRole(doctor.UserID, doctorRole.Id));
        // The doctor gets the doctor role only. The clerk, having no Doctors row, gets the nurse
        // role.
        Assert.False(HasRole(doctor.UserID, nurseRole.Id));
        Assert.True(HasRole(clerk.Id, nurseRole.Id));
    }

    [Fact]
    public async Task UsersWithoutARoleGetTheDoctorsOrTheNursesRole()
    {
        var browser = await SignedIn();
        // Before any Doctors role exists, the page reports that the doctor role was not found.
        await browser.Get("/Admin/Convert/CreateDoctorsRole");
        Assert.Contains("نقش پزشک پیدا نشد", browser.LastPage);

        var doctorsRole = factory.Add(new Role("Doctors", "Doctors"));
        var nursesRole = factory.Add(new Role("Nurses", "Nurses"));
        var doctor = AddDoctor("doctor-no-role");
        var nurse = AddUser("nurse-no-role");

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/Convert/CreateDoctorsRole")).StatusCode);
        Assert.Contains("رکوردهای انجام شده", browser.LastPage);
        Assert.True(HasRole(doctor.UserID, doctorsRole.Id));
        // The nurse's user has no Doctors row, so it is not given the Doctors role.
        Assert.False(HasRole(nurse.Id, doctorsRole.Id));

        // After the previous step the doctor's user already holds Doctors, and it must not also
        // receive Nurses.
        await browser.Get("/Admin/Convert/CreateNursesRole");
        Assert.True(HasRole(nurse.Id, nursesRole.Id));
        Assert.False(HasRole(doctor.UserID, nursesRole.Id));
    }

    [Fact]
    public async Task CreateInsurersLinksTheFirstInsurerToEveryCentreButTheFirst()
    {
        var browser = await SignedIn();
        // The test needs an insurer with Id 1; one is added only when no insurer has that Id.
        if (!factory.Query(db => db.Insurers.Any(i => i.Id == 1)))
            factory.Add(new Insurer { InsurerName = "آزاد", IsActive = true });
        var centre = factory.Add(new Locations { LocationName = "مرکز دوم", LocationTypeID = 1, LocationActivityTypeID = 1 });
        // The expected count is taken before the post: top-level centres other than Id 1,
        // including the one just added. With only centre 1 and the new centre present, it is 1.
        var centres = factory.Query(db => db.Locations.Count(l => l.ParentLocationID == null && l.Id != 1));

        await browser.Get("/Admin/Convert/CreateInsurers");
        await browser.Post("/Admin/Convert/CreateInsurers", Server());
        // The page shows the count followed by two spaces and then the message.
        Assert.Contains($"{centres}  تعداد رکوردهای خوانده شده", browser.LastPage);
        Assert.True(factory.Query(db => db.InsurersLocations.Any(l => l.LocationId == centre.Id && l.InsurerId == 1)));
        // Centre 1 must get no insurer link at all.
        Assert.False(factory.Query(db => db.InsurersLocations.Any(l => l.LocationId == 1)));
    }

    [Fact]
    public async Task ConvertAdmissInfoGivesEachAdmissionItsOwnCopyOfItsOldLetterInformation()
    {
        var browser = await SignedIn();
        // One old letter record is shared by three admissions through AdmissionInfoId.
        var info = factory.Add(new AdmissionInfo { Title = "معرفی نامه", LetterNo = "12/345", InfoStartDate = DateTime.Today, SessionQty = "10", IsActive = true });
        // Each national code also names the doctor's user, so the users and patients stay distinct
        // across calls.
        Admission Admission(string nationalCode, long? infoId) => factory.Add(new Admission
        {
            LocationID = 1, AdmissionInfoId = infoId, VisitDate = DateTime.Today, DateIn = DateTime.Today, IsActive = true,
            Doctors = new Doctors { FirstName = "پزشک", LastName = nationalCode, IsActive = true, User = new User { UserName = "dr" + nationalCode, FirstName = "پزشک", LastName = nationalCode, IsActive = true } },
            Patients = new Patient { FirstName = "مریم", LastName = "بیمار", NationalCode = nationalCode, IsActive = true }
        });
        var first = Admission("0012345678", info.AdmissionInfoId);
        var second = Admission("0012345679", info.AdmissionInfoId);
        var converted = Admission("0012345680", info.AdmissionInfoId);
        // This admission already has its own letter row, which the conversion must leave as it is.
        var own = factory.Add(new AdmissionInformations { AdmissionId = converted.Id, Title = "نامه جدید", LetterNo = "1", InfoStartDate = DateTime.Today });
        var none = Admission("0012345681", null);

        await browser.Get("/Admin/Convert/ConvertAdmissInfo");
        // The action answers with the bare text "true" as its whole body.
        Assert.Equal("true", browser.LastPage);
        var letters = factory.Query(db => db.AdmissionInformations.ToList());
        foreach (var admission in new[] { first, second })
            Assert.Equal(("معرفی نامه", "12/345", "10"), letters.Where(l => l.AdmissionId == admission.Id).Select(l => (l.Title, l.LetterNo, l.SessionQty)).Single());
        // The pre-existing row is still the only one for that admission, with the same Id.
        Assert.Equal(own.Id, letters.Single(l => l.AdmissionId == converted.Id).Id);
        // An admission with no AdmissionInfoId gets no letter row.
        Assert.DoesNotContain(letters, l => l.AdmissionId == none.Id);
    }
}

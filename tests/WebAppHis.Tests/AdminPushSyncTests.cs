/*
 * Exercises the admin's exchange with a central server and a parent database. Each test seeds the
 * remote side directly, then calls the admin actions over HTTP as the signed-in admin. Server and
 * Parent each open a fresh service scope, run a lambda against PushDataContext or SyncDbContext,
 * save, and hand back the lambda's result. factory.Query and factory.Add reach the local database.
 * Most sync tests call the same action more than once and then count rows, so a run that
 * duplicated rows on either side would fail. Assertions read the local stamps PushedDateTime and
 * ClientName, and the server's BaseTableTraceId, which carries the local row's id.
 */
using System.Net;
using System.Text.Json;
using Data;
using Data.Contexts;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.SyncData;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// Admin's exchange with the other databases: the push to the central server (PushDataContext) and
/// back, and the pull of base data from the parent database (SyncDbContext). Rows of the other side
/// go in through a scope; the actions run over HTTP as the signed-in admin.
/// </summary>
public class AdminPushSyncTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Gives each test its own Browser, with its own session, signed in as the admin at the first
    /// centre.
    /// </summary>
    private async Task<Browser> SignedIn()
    {
        var browser = new Browser(factory);
        var first = await browser.SignInAtFirstCentre();
        return browser;
    }

    /// <summary>Reads or changes the central server's database (changes are saved).</summary>
    private T Server<T>(Func<PushDataContext, T> work)
    {
        // A new scope per call yields a new context, so entities tracked in one call are not seen
        // by the next. SaveChanges runs after every lambda: a read-only lambda simply saves
        // nothing, and an entity returned from db.Add is saved by the time the caller reads its
        // Id.
        using var scope = factory.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<PushDataContext>();
        var result = work(db);
        db.SaveChanges();
        return result;
    }

    /// <summary>
    /// Same pattern against SyncDbContext, the parent database whose BaseDoctors and TempDoctors
    /// the SyncData actions read and write.
    /// </summary>
    private T Parent<T>(Func<SyncDbContext, T> work)
    {
        using var scope = factory.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<SyncDbContext>();
        var result = work(db);
        db.SaveChanges();
        return result;
    }

    /// <summary>
    /// Builds an active user without saving it. Its user name, normalized user name and national
    /// code are one value, so later queries on either side can find it by UserName.
    /// </summary>
    private static User Person(string nationalCode, string firstName) => new()
    {
        UserName = nationalCode, NormalizedUserName = nationalCode, NationalCode = nationalCode,
        FirstName = firstName, LastName = "آزمون", IsActive = true
    };

    /// <summary>
    /// Parses the last response body, so it only works after an action that answered JSON; an HTML
    /// page makes JsonDocument.Parse throw.
    /// </summary>
    private static JsonElement Json(Browser browser) => JsonDocument.Parse(browser.LastPage).RootElement;

    /// <summary>
    /// The index links to the unpushed-records count, and that count answers JSON with a title
    /// property. The confirmation, posted with a server name, echoes that name and carries the
    /// clinetName data-param.
    /// </summary>
    [Fact]
    public async Task PushPagesOpenAndTheServerNameReachesTheConfirmation()
    {
        var browser = await SignedIn();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/PushDataToServer")).StatusCode);
        Assert.Contains("/Admin/PushDataToServer/HowManyRecordsNotPushed", browser.LastPage);
        await browser.Get("/Admin/PushDataToServer/HowManyRecordsNotPushed", ajax: true);
        Assert.True(Json(browser).TryGetProperty("title", out _));

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/PushDataToServer/PushDataToServerDb")).StatusCode);
        Assert.Contains("name=\"ServerName\"", browser.LastPage);
        var response = await browser.Post("/Admin/PushDataToServer/PushToServerDbConfirm", new() { ["ServerName"] = "سرور مرکزی" });
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Contains("سرور مرکزی", browser.LastPage);
        Assert.Contains("data-param=\"clinetName\"", browser.LastPage);
    }

    /// <summary>
    /// Runs two rounds of SyncUser then SyncDoctors. The server's doctor 5001 comes down with its
    /// user and the client name. The doctor made through the Create screen (5002) goes up with its
    /// user, which the server holds only once although both actions run twice.
    /// </summary>
    [Fact]
    public async Task SyncUserAndSyncDoctorsSendTheScreensDoctorWithItsUserOnceAndTakeTheServersDoctor()
    {
        var browser = await SignedIn();
        // Seeded on the server before any sync, so the first SyncDoctors has a doctor to pull.
        Server(db => db.Add(new Doctors { FirstName = "سعید", LastName = "مرکزی", RegisterationNo = 5001, NationalCode = "0011111111", User = Person("0011111111", "سعید") }));
        var code = NationalCodes.New();
        await browser.Get("/HISAdmin/Doctors/Create");
        // The local doctor is made through the Create screen rather than factory.Add, so it
        // carries whatever that action stores; a redirect marks a successful save.
        Assert.Equal(HttpStatusCode.Redirect, (await browser.Post("/HISAdmin/Doctors/Create", new()
        {
            ["FirstName"] = "حمید", ["LastName"] = "محلی", ["RegisterationNo"] = "5002", ["NationalCode"] = code, ["Gender"] = "Male", ["EducationLevel"] = "General",
            ["PhoneNumber"] = "09121234567", ["PersianBirthDate"] = "1360/05/10", ["DoctorJobCategoryId"] = "1", ["DoctorFieldCategoryId"] = "1", ["IsActive"] = "true"
        })).StatusCode);

        // The second round must find everything already exchanged, and the word False must appear
        // in neither round's SyncDoctors answer.
        for (var i = 0; i < 2; i++)
        {
            Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/PushDataToServer/SyncUser?clientName=درمانگاه", ajax: true)).StatusCode);
            await browser.Get("/Admin/PushDataToServer/SyncDoctors?clientName=درمانگاه", ajax: true);
            Assert.DoesNotContain("False", browser.LastPage);
        }

        var pulled = factory.Query(db => db.Doctors.Include(d => d.User).Single(d => d.RegisterationNo == 5001));
        Assert.Equal("0011111111", pulled.User.UserName);
        Assert.Equal("درمانگاه", pulled.ClientName);
        var local = factory.Query(db => db.Doctors.Single(d => d.RegisterationNo == 5002));
        Assert.NotNull(local.PushedDateTime);
        var pushed = Server(db => db.Doctors.Include(d => d.User).Single(d => d.RegisterationNo == 5002));
        // The server copy keeps the local row's id in BaseTableTraceId, and its user has the local
        // national code as user name.
        Assert.Equal((code, local.Id), (pushed.User.UserName, pushed.BaseTableTraceId));
        // SyncUser and SyncDoctors each had a chance to send this user in both rounds, yet the
        // server holds one row.
        Assert.Equal(1, Server(db => db.Users.Count(u => u.UserName == code)));
        Assert.NotNull(factory.Query(db => db.Users.Single(u => u.UserName == code).PushedDateTime));
    }

    /// <summary>
    /// Runs SyncUser both ways. A server-only user comes down keeping its server Id. A local-only
    /// user goes up with its local Id as BaseTableTraceId. Both end up with a PushedDateTime
    /// locally.
    /// </summary>
    [Fact]
    public async Task SyncUserSendsTheLocalUsersAndTakesTheServersUsers()
    {
        var browser = await SignedIn();
        var serverUser = Server(db => db.Add(Person("0044444444", "پرستار مرکز")).Entity);
        var localUser = factory.Add(Person("0055555555", "پرستار محلی"));

        // Two runs, but only the second answer's status is asserted; the Single queries below fail
        // if either run left a second copy of a user.
        await browser.Get("/Admin/PushDataToServer/SyncUser?clientName=درمانگاه", ajax: true);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/PushDataToServer/SyncUser?clientName=درمانگاه", ajax: true)).StatusCode);

        Assert.Equal(localUser.Id, Server(db => db.Users.Single(u => u.UserName == "0055555555").BaseTableTraceId));
        Assert.NotNull(factory.Query(db => db.Users.Single(u => u.UserName == "0055555555").PushedDateTime));
        var pulled = factory.Query(db => db.Users.Single(u => u.UserName == "0044444444"));
        // The pulled user keeps the server's own Id instead of getting a new one.
        Assert.Equal(serverUser.Id, pulled.Id);
        Assert.NotNull(pulled.PushedDateTime);
    }

    /// <summary>
    /// Runs SyncMasterService three times, with rows added between runs. It must push each local
    /// service once, pull the server's service once, and leave no local service without
    /// PushedDateTime.
    /// </summary>
    [Fact]
    public async Task SyncMasterServiceSendsEachLocalServiceOnceAndTakesTheServersOnce()
    {
        var browser = await SignedIn();
        // The group and sub category are written locally, then on the server with the same ids, so
        // services pointing at them by GroupCategoryId and SubCategoryId are valid in both
        // databases.
        var group = factory.Add(new MasterServiceGroupCategory { GroupCategoryName = "گروه همسان", IsActive = true });
        var sub = factory.Add(new MasterServiceSubCategory { SubCategoryName = "دسته همسان", GroupCategoryId = group.Id, IsActive = true });
        Server(db => db.Add(new MasterServiceSubCategory
        {
            Id = sub.Id, SubCategoryName = "دسته همسان", MasterServiceGroupCategories = new MasterServiceGroupCategory { Id = group.Id, GroupCategoryName = "گروه همسان" }
        }));
        MasterService Service(string name, string code) => new() { ServiceName = name, IntegratedCode = code, GroupCategoryId = group.Id, SubCategoryId = sub.Id, IsActive = true };

        // First run: the only new local service, L-100, reaches the server stamped with the client
        // name.
        factory.Add(Service("ویزیت محلی", "L-100"));
        await browser.Get("/Admin/PushDataToServer/SyncMasterService?clientName=درمانگاه", ajax: true);
        Assert.Equal("درمانگاه", Server(db => db.MasterServices.Single(s => s.IntegratedCode == "L-100").ClientName));

        // Adds a server-only service and a second local one, then runs twice more: L-200 must go
        // up once and S-100 must come down once.
        var serverService = Server(db => db.Add(Service("ویزیت مرکز", "S-100")).Entity);
        factory.Add(Service("نوار قلب محلی", "L-200"));
        await browser.Get("/Admin/PushDataToServer/SyncMasterService?clientName=درمانگاه", ajax: true);
        await browser.Get("/Admin/PushDataToServer/SyncMasterService?clientName=درمانگاه", ajax: true);
        Assert.Equal(1, Server(db => db.MasterServices.Count(s => s.IntegratedCode == "L-200")));
        // L-100 was pushed in the first run; the later runs must not bring it back down as a
        // second local row.
        Assert.Equal(1, factory.Query(db => db.MasterServices.Count(s => s.IntegratedCode == "L-100")));
        var pulled = factory.Query(db => db.MasterServices.Single(s => s.IntegratedCode == "S-100"));
        // The pulled service records the server's id in BaseTableTraceId.
        Assert.Equal(serverService.Id, pulled.BaseTableTraceId);
        Assert.Equal(0, factory.Query(db => db.MasterServices.Count(s => s.PushedDateTime == null)));
    }

    /// <summary>
    /// PushAdmission refuses while the server lacks the rows the admission's ids point at. It
    /// succeeds once they exist, and a further run finds nothing to send.
    /// </summary>
    [Fact]
    public async Task PushAdmissionSendsEachLocalAdmissionOnceTheServerHoldsTheRowsItsIdsPointAt()
    {
        var browser = await SignedIn();
        // The admission's InsertedBy is the seeded admin's id, looked up by normalized user name.
        var adminId = factory.Query(db => db.Users.Single(u => u.NormalizedUserName == "ADMIN").Id);
        Admission admission;
        using (var scope = factory.Services.CreateScope())
        {
            // An admission of a screen: its inserter is the signed-in user, it was never updated.
            var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
            admission = new Admission
            {
                Locations = new Locations { LocationName = "درمانگاه ارسال", LocationTypeID = 1, LocationActivityTypeID = 1 },
                Doctors = new Doctors { FirstName = "علی", LastName = "پزشک", RegisterationNo = 5101, NationalCode = "0066666666", User = Person("0066666666", "علی") },
                Patients = new Patient { FirstName = "مریم", LastName = "بیمار", NationalCode = "0012345678", IsActive = true },
                VisitDate = DateTime.Today, DateIn = DateTime.Today, IsActive = true, InsertedBy = adminId, InsertDate = DateTime.Now
            };
            db.Admissions.Add(admission);
            await db.SaveChangesWithoutChangeAuditFiledAsync();
        }
        await browser.Get("/Admin/PushDataToServer/HowManyRecordsNotPushed", ajax: true);
        // The count page lists the new admission among the records not pushed.
        Assert.Contains(" اطلاعات پذیرش : 1", browser.LastPage);

        // First push, before the server has the ward, doctor and patient: it answers the services
        // error message, and the Single below shows it sent nothing.
        await browser.Get("/Admin/PushDataToServer/PushAdmission?clinetName=درمانگاه", ajax: true);
        Assert.Equal("Sync Services data Error !!!  .... ", Json(browser).GetProperty("message").GetString());

        // The server knows the ward, the doctor and the patient by the same ids.
        Server(db =>
        {
            db.Add(new Locations { Id = admission.LocationID, LocationName = "درمانگاه ارسال", LocationTypeID = 1, LocationActivityTypeID = 1 });
            // The doctor is added only if no server doctor has this id yet, so the insert cannot
            // collide with a key already there.
            if (db.Doctors.Find(admission.DoctorID) == null)
                db.Add(new Doctors { Id = admission.DoctorID, FirstName = "علی", LastName = "پزشک", RegisterationNo = 5101 });
            return db.Add(new Patient { Id = admission.PatientID, FirstName = "مریم", LastName = "بیمار", NationalCode = "0012345678" });
        });
        // With the referenced rows in place the push succeeds; the next run answers the
        // not-valid-or-synced message.
        await browser.Get("/Admin/PushDataToServer/PushAdmission?clinetName=درمانگاه", ajax: true);
        Assert.True(Json(browser).GetProperty("isSuccess").GetBoolean());
        await browser.Get("/Admin/PushDataToServer/PushAdmission?clinetName=درمانگاه", ajax: true);
        Assert.Equal("Local Services are not valid or synced true .... ", Json(browser).GetProperty("message").GetString());

        // Exactly one admission reached the server under this client name, pointing at the same
        // patient id, and the local row now has PushedDateTime.
        var sent = Server(db => db.Admissions.Where(a => a.ClientName == "درمانگاه").ToList());
        Assert.Equal(admission.PatientID, Assert.Single(sent).PatientID);
        Assert.NotNull(factory.Query(db => db.Admissions.Single(a => a.Id == admission.Id).PushedDateTime));
        // After the push the count page no longer mentions admissions at all.
        await browser.Get("/Admin/PushDataToServer/HowManyRecordsNotPushed", ajax: true);
        Assert.DoesNotContain("اطلاعات پذیرش", browser.LastPage);
    }

    /// <summary>
    /// Runs SyncDoctorsFromParent twice. The parent's BaseDoctors row must be copied into
    /// ASyncDoctors once, and a local doctor made whose user is named by the national code and
    /// linked to the role added here.
    /// </summary>
    [Fact]
    public async Task SyncDoctorsFromParentTakesTheParentsDoctorsWithTheirUsersOnce()
    {
        var browser = await SignedIn();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/SyncData")).StatusCode);
        Assert.Contains("/Admin/SyncData/SyncDoctorsFromParent", browser.LastPage);
        // The role is added locally before the sync; the last assertion expects the new doctor's
        // user to be linked to it.
        var role = factory.Add(new Role("پذیرش پزشکان", "پذیرش پزشکان") { NormalizedName = "پذیرش پزشکان" });
        // EducationLevel 2 in the parent row arrives locally as DoctorsEducationLevels.Specialty,
        // as asserted below.
        Parent(db => db.Add(new BaseDoctors
        {
            FirstName = "رضا", LastName = "والد", RegisterationNo = 6001, NationalCode = "0077777777", Gender = 1, EducationLevel = 2, InsertDate = DateTime.Now
        }));

        await browser.Get("/Admin/SyncData/SyncDoctorsFromParent", ajax: true);
        Assert.True(Json(browser).GetProperty("isSuccess").GetBoolean());
        await browser.Get("/Admin/SyncData/SyncDoctorsFromParent", ajax: true);

        // Two runs leave one ASyncDoctors row for registration number 6001.
        Assert.Equal(1, factory.Query(db => db.ASyncDoctors.Count(d => d.RegisterationNo == 6001)));
        var doctor = factory.Query(db => db.Doctors.Include(d => d.User).Single(d => d.NationalCode == "0077777777"));
        Assert.Equal("0077777777", doctor.User.UserName);
        Assert.Equal(DoctorsEducationLevels.Specialty, doctor.EducationLevel);
        Assert.True(factory.Query(db => db.UserRoles.Any(r => r.UserId == doctor.UserID && r.RoleId == role.Id)));
    }

    /// <summary>
    /// CreateFromSyncUsers stores a user found in the local SyncUsersView set and, run again, still
    /// answers OK.
    /// </summary>
    [Fact]
    public async Task UsersTakenFromTheSyncTableAreStored()
    {
        var browser = await SignedIn();
        // Every string field is given a value, empty where unused, and the Id is a new GUID
        // string.
        factory.Add(new ViewModels.SyncDbViewmodel.SyncUsersView
        {
            Id = Guid.NewGuid().ToString(), UserName = "0066666666", NationalCode = "0066666666", FirstName = "سارا", LastName = "همگام",
            RegisterationNo = "", FatherName = "", Bio = "", Code = "", Email = "", NormalizedEmail = "", PhoneNumber = "", Description = ""
        });

        await browser.Get("/Admin/SyncData/CreateFromSyncUsers", ajax: true);

        Assert.True(factory.Query(db => db.Users.Any(u => u.NationalCode == "0066666666")));
        // A second run finds the user stored and adds it again no more.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/SyncData/CreateFromSyncUsers", ajax: true)).StatusCode);
    }

    /// <summary>
    /// The parent side has no roles or claims. SyncRoles and SyncRoleClaims answer their read-error
    /// messages, and the local RoleClaims count stays as it was.
    /// </summary>
    [Fact]
    public async Task RolesAndClaimsAreRefusedWhileTheParentHasNoneAndLocalClaimsStay()
    {
        var browser = await SignedIn();
        // Count taken before the two calls, to show neither call adds or removes local claims.
        var claims = factory.Query(db => db.RoleClaims.Count());

        await browser.Get("/Admin/SyncData/SyncRoles", ajax: true);
        Assert.Equal("خطا در خواندن نقشهای سرور", Json(browser).GetProperty("message").GetString());
        await browser.Get("/Admin/SyncData/SyncRoleClaims", ajax: true);
        Assert.Equal("خطا در خواندن سطوح دسترسی سرور", Json(browser).GetProperty("message").GetString());
        Assert.Equal(claims, factory.Query(db => db.RoleClaims.Count()));
    }

    /// <summary>
    /// PushDoctors copies a local doctor into the parent's TempDoctors, found by TraceId equal to
    /// the local id, with its registration number and a PushDateTime.
    /// </summary>
    [Fact]
    public async Task PushDoctorsCopiesTheLocalDoctorsIntoTheParentsTempDoctors()
    {
        var browser = await SignedIn();
        var doctor = factory.Add(new Doctors { FirstName = "نادر", LastName = "ارسالی", RegisterationNo = 6002, NationalCode = "0088888888", User = Person("0088888888", "نادر") });

        await browser.Get("/Admin/SyncData/PushDoctors", ajax: true);

        Assert.True(Json(browser).GetProperty("isSuccess").GetBoolean());
        var temp = Parent(db => db.Set<TempDoctors>().Single(t => t.TraceId == doctor.Id));
        Assert.Equal(6002, temp.RegisterationNo);
        Assert.NotNull(temp.PushDateTime);
    }
}

/*
 * Drives the HISAdmin catalogue pages end to end through a signed-in Browser against the
 * WebAppFactory host, then checks the results both in the returned pages and directly in the
 * database. Each test signs in at the first centre and opens the list page. It fetches the ajax
 * Render form (id=0 for a new row, a real id to edit), posts CreateOrUpdate, reads the row back
 * with factory.Query and checks the GetData JSON listing. Seed rows go straight in through the
 * factory or a scoped PortalDbContext. All tests share one fixture and its database, so the Single
 * lookups by name depend on every name being unique across the class.
 */
using System.Net;
using Data;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The HISAdmin catalogues: cars, drivers, the change log, disease and surgery histories, doctor
/// specialties, insurance funds and RVU book versions.
/// </summary>
public class HisAdminCataloguesTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Starts a fresh browser session signed in as the admin. The returned centre is the work place
    /// that tests compare stored LocationId values against.
    /// </summary>
    private async Task<(Browser Browser, Locations Centre)> AdminAtWork()
    {
        var browser = new Browser(factory);
        var first = await browser.SignInAtFirstCentre();
        return (browser, first);
    }

    /// <summary>
    /// Seeds a car directly in the database under the given location, skipping the form and its
    /// work-place check, and returns its generated Id.
    /// </summary>
    private int AddCar(int locationId, string name) =>
        factory.Add(new Car { Name = name, Plaque = "12ب345", CarTypeId = 1, LocationId = locationId }).Id;

    [Fact]
    public async Task AdminAddsACarAndEditsIt()
    {
        var (browser, centre) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/Car")).StatusCode);

        // Render with id=0 returns the empty create form. The assertion checks that the car type
        // choices are already in it.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/Car/Render?id=0", ajax: true)).StatusCode);
        Assert.Contains("آمبولانس", browser.LastPage);
        // The post carries no location field, so the LocationId asserted next can only come from
        // the signed-in work place.
        await browser.Post("/HISAdmin/Car/CreateOrUpdate", new() { ["Name"] = "آمبولانس یک", ["Plaque"] = "11ج111", ["CarTypeId"] = "1" });
        var car = factory.Query(db => db.Cars.Single(c => c.Name == "آمبولانس یک"));
        Assert.Equal(centre.Id, car.LocationId);
        await browser.Get("/HISAdmin/Car/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("آمبولانس یک", browser.LastPage);

        // Reopening the form with the real id must prefill the stored plaque before the edit is
        // posted.
        await browser.Get($"/HISAdmin/Car/Render?id={car.Id}", ajax: true);
        Assert.Contains("11ج111", browser.LastPage);
        // The edit posts the Id with every field. The assertion then checks plaque, type and
        // IsActive=false together in one tuple, so a single failure reports all three values.
        await browser.Post("/HISAdmin/Car/CreateOrUpdate", new()
        {
            ["Id"] = car.Id.ToString(), ["Name"] = "آمبولانس یک", ["Plaque"] = "22د222", ["CarTypeId"] = "2", ["IsActive"] = "false"
        });
        var edited = factory.Query(db => db.Cars.Single(c => c.Id == car.Id));
        Assert.Equal(("22د222", 2, false), (edited.Plaque, edited.CarTypeId, edited.IsActive));
    }

    [Fact]
    public async Task AdminAssignsADriverToACar()
    {
        var (browser, centre) = await AdminAtWork();
        var carId = AddCar(centre.Id, "ون درمانی");
        string driverId;
        // The driver is set up as a provider user of a ward under the centre. The create form is
        // then checked to offer that driver.
        using (var scope = factory.Services.CreateScope())
        {
            var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
            var ward = new Locations { LocationName = "اورژانس رانندگان", ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1 };
            var driver = new User { UserName = "driver1", FirstName = "رضا", LastName = "کریمی", IsActive = true, ParentLocationId = centre.Id };
            db.AddRange(ward, driver);
            // Saved twice because the link row is built from ward.Id and driver.Id as they stand
            // after the first save.
            await db.SaveChangesAsync();
            db.Add(new LocationsProviderUsers { LocationId = ward.Id, UserID = driver.Id });
            await db.SaveChangesAsync();
            driverId = driver.Id;
        }
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/CarDriver")).StatusCode);

        await browser.Get("/HISAdmin/CarDriver/Render?id=0", ajax: true);
        Assert.Contains("ون درمانی", browser.LastPage);
        // The form shows the driver's last name before the first name. The GetData listing checked
        // below shows first name before last name.
        Assert.Contains("کریمی - رضا", browser.LastPage);
        await browser.Post("/HISAdmin/CarDriver/CreateOrUpdate", new() { ["CarId"] = carId.ToString(), ["UserId"] = driverId, ["Description"] = "شیفت صبح" });
        var assignment = factory.Query(db => db.CarDrivers.Single(d => d.CarId == carId));
        Assert.Equal(driverId, assignment.UserId);
        await browser.Get("/HISAdmin/CarDriver/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("رضا - کریمی", browser.LastPage);

        await browser.Get($"/HISAdmin/CarDriver/Render?id={assignment.Id}", ajax: true);
        Assert.Contains("شیفت صبح", browser.LastPage);
        // The edit posts only Id, Description and IsActive, and only those two changed fields are
        // checked afterwards.
        await browser.Post("/HISAdmin/CarDriver/CreateOrUpdate", new() { ["Id"] = assignment.Id.ToString(), ["Description"] = "شیفت شب", ["IsActive"] = "false" });
        var edited = factory.Query(db => db.CarDrivers.Single(d => d.Id == assignment.Id));
        Assert.Equal(("شیفت شب", false), (edited.Description, edited.IsActive));
    }

    [Fact]
    public async Task ADriverOrCarOutsideTheWorkPlaceIsRefused()
    {
        var (browser, centre) = await AdminAtWork();
        // factory.Query is used here to write. It adds a location with no parent, outside the
        // signed-in centre's tree, and returns its new Id.
        var otherCentre = factory.Query(db =>
        {
            var other = new Locations { LocationName = "مرکز دیگر خودرو", LocationTypeID = 1, LocationActivityTypeID = 1 };
            db.Add(other);
            db.SaveChanges();
            return other.Id;
        });
        var foreignCar = AddCar(otherCentre, "خودروی بیگانه");

        // The create form must not offer the other centre's car at all.
        await browser.Get("/HISAdmin/CarDriver/Render?id=0", ajax: true);
        Assert.DoesNotContain("خودروی بیگانه", browser.LastPage);
        // Posting that car anyway, with a user id that does not exist, must return the
        // invalid-data message with the hidden IsValid flag set to False. No assignment row may be
        // written.
        await browser.Post("/HISAdmin/CarDriver/CreateOrUpdate", new() { ["CarId"] = foreignCar.ToString(), ["UserId"] = "no-such-user" });
        Assert.Contains("داده ها معتبر نیستند", browser.LastPage);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);
        Assert.False(factory.Query(db => db.CarDrivers.Any(d => d.CarId == foreignCar)));
    }

    [Fact]
    public async Task TheChangeLogShowsTheChangesOfARecord()
    {
        var (browser, _) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/ChangesLog")).StatusCode);
        // An insurance fund is created and then renamed through the normal forms, so the change
        // log holds a creation and an update for one key.
        await browser.Get("/HISAdmin/InsuranceBox/Render?id=0", ajax: true);
        await browser.Post("/HISAdmin/InsuranceBox/CreateOrUpdate", new() { ["Name"] = "صندوق پیش از تغییر", ["Code"] = "71" });
        var box = factory.Query(db => db.InsuranceBox.Single(b => b.Name == "صندوق پیش از تغییر"));
        await browser.Get($"/HISAdmin/InsuranceBox/Render?id={box.Id}", ajax: true);
        await browser.Post("/HISAdmin/InsuranceBox/CreateOrUpdate", new() { ["Id"] = box.Id.ToString(), ["Name"] = "صندوق پس از تغییر", ["Code"] = "71", ["IsActive"] = "true" });

        // Without a search term, GetData answers with an empty JSON string instead of a page of
        // rows.
        await browser.Get("/HISAdmin/ChangesLog/GetData?offset=0&limit=50", ajax: true);
        Assert.Equal("\"\"", browser.LastPage);
        await browser.Get($"/HISAdmin/ChangesLog/GetData?offset=0&limit=50&search={box.Id}", ajax: true);
        Assert.Contains("Name : صندوق پیش از تغییر -\\u003E صندوق پس از تغییر", browser.LastPage);
        // The creation is logged under the key the database gave, not EF's temporary one.
        Assert.True(factory.Query(db => db.ChangeLogs.Any(c => c.TableName == "InsuranceBox" && c.Type == "Create" && c.IdKey == box.Id.ToString())));
    }

    [Fact]
    public async Task AdminBuildsTheDiseaseHistoryTree()
    {
        var (browser, _) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/DiseaseHistories")).StatusCode);

        await browser.Get("/HISAdmin/DiseaseHistories/Render?id=0", ajax: true);
        // A row posted without ParentId becomes a top-level group. The next create form offers it
        // as a parent option, with its Id as the option value.
        await browser.Post("/HISAdmin/DiseaseHistories/CreateOrUpdate", new() { ["DiseaseName"] = "بیماری های قلبی" });
        var group = factory.Query(db => db.DiseaseHistory.Single(d => d.DiseaseName == "بیماری های قلبی"));
        await browser.Get("/HISAdmin/DiseaseHistories/Render?id=0", ajax: true);
        Assert.Contains($"<option value=\"{group.Id}\">بیماری های قلبی</option>", browser.LastPage);
        await browser.Post("/HISAdmin/DiseaseHistories/CreateOrUpdate", new() { ["DiseaseName"] = "فشار خون", ["ParentId"] = group.Id.ToString() });
        var child = factory.Query(db => db.DiseaseHistory.Single(d => d.DiseaseName == "فشار خون"));
        Assert.Equal(group.Id, child.ParentId);
        // The listing gives each child's parent name under the column key asserted here.
        await browser.Get("/HISAdmin/DiseaseHistories/GetData?offset=0&limit=50&search=فشار", ajax: true);
        Assert.Contains("\"گروه\":\"بیماری های قلبی\"", browser.LastPage);

        await browser.Get($"/HISAdmin/DiseaseHistories/Render?id={child.Id}", ajax: true);
        // The edit form preselects the stored parent.
        Assert.Contains($"<option selected=\"selected\" value=\"{group.Id}\">", browser.LastPage);
        // The edit post leaves out ParentId. The assertion shows the stored parent is then cleared
        // to null rather than kept.
        await browser.Post("/HISAdmin/DiseaseHistories/CreateOrUpdate", new() { ["Id"] = child.Id.ToString(), ["DiseaseName"] = "پرفشاری خون" });
        var edited = factory.Query(db => db.DiseaseHistory.Single(d => d.Id == child.Id));
        Assert.Equal(("پرفشاری خون", (int?)null), (edited.DiseaseName, edited.ParentId));
    }

    [Fact]
    public async Task ASearchReportsAllItsMatchesNotOnlyThoseOfThePage()
    {
        var (browser, _) = await AdminAtWork();
        foreach (var name in new[] { "آسم خفیف", "آسم شدید", "آسم مزمن" })
            factory.Add(new DiseaseHistory { DiseaseName = name });

        // Three rows match but limit=2. The total in the JSON must still be 3, not the two rows
        // returned.
        await browser.Get("/HISAdmin/DiseaseHistories/GetData?offset=0&limit=2&search=آسم", ajax: true);
        Assert.StartsWith("{\"total\":3,", browser.LastPage);
    }

    [Fact]
    public async Task AdminBuildsTheSurgeryHistoryTree()
    {
        var (browser, _) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/SurgeryHistories")).StatusCode);

        await browser.Get("/HISAdmin/SurgeryHistories/Render?id=0", ajax: true);
        // This mirrors the disease tree: a top-level group first, then a child posted with the
        // group's Id as ParentId.
        await browser.Post("/HISAdmin/SurgeryHistories/CreateOrUpdate", new() { ["SurgeryName"] = "جراحی ارتوپدی" });
        var group = factory.Query(db => db.SurgeryHistories.Single(s => s.SurgeryName == "جراحی ارتوپدی"));
        await browser.Get("/HISAdmin/SurgeryHistories/Render?id=0", ajax: true);
        await browser.Post("/HISAdmin/SurgeryHistories/CreateOrUpdate", new() { ["SurgeryName"] = "تعویض مفصل زانو", ["ParentId"] = group.Id.ToString() });
        Assert.Equal(group.Id, factory.Query(db => db.SurgeryHistories.Single(s => s.SurgeryName == "تعویض مفصل زانو").ParentId));
        await browser.Get("/HISAdmin/SurgeryHistories/GetData?offset=0&limit=50&search=زانو", ajax: true);
        Assert.Contains("\"گروه\":\"جراحی ارتوپدی\"", browser.LastPage);

        await browser.Get($"/HISAdmin/SurgeryHistories/Render?id={group.Id}", ajax: true);
        // Renaming the group edits the same row in place, keeping its Id.
        await browser.Post("/HISAdmin/SurgeryHistories/CreateOrUpdate", new() { ["Id"] = group.Id.ToString(), ["SurgeryName"] = "جراحی استخوان" });
        Assert.True(factory.Query(db => db.SurgeryHistories.Any(s => s.Id == group.Id && s.SurgeryName == "جراحی استخوان")));
    }

    [Fact]
    public async Task ADuplicateOrMissingHistoryNameIsRefused()
    {
        var (browser, _) = await AdminAtWork();
        // The second name differs only by a doubled inner space and a trailing space. The refusal
        // message and a count of one show the duplicate check treats it as the same name.
        foreach (var name in new[] { "دیابت نوع دو", "دیابت  نوع دو " })
        {
            await browser.Get("/HISAdmin/DiseaseHistories/Render?id=0", ajax: true);
            await browser.Post("/HISAdmin/DiseaseHistories/CreateOrUpdate", new() { ["DiseaseName"] = name });
        }
        Assert.Contains("نام وارد شده تکراری است", browser.LastPage);
        Assert.Equal(1, factory.Query(db => db.DiseaseHistory.Count(d => d.DiseaseName.StartsWith("دیابت"))));

        await browser.Get("/HISAdmin/DiseaseHistories/Render?id=0", ajax: true);
        // An empty name is refused with the required-name message.
        await browser.Post("/HISAdmin/DiseaseHistories/CreateOrUpdate", new() { ["DiseaseName"] = "" });
        Assert.Contains("وارد نمودن نام الزامی است.", browser.LastPage);

        // Two distinct surgery names are created. Renaming the second to the first must also be
        // refused on edit, leaving the stored name unchanged.
        foreach (var name in new[] { "آپاندکتومی", "کله سیستکتومی" })
        {
            await browser.Get("/HISAdmin/SurgeryHistories/Render?id=0", ajax: true);
            await browser.Post("/HISAdmin/SurgeryHistories/CreateOrUpdate", new() { ["SurgeryName"] = name });
        }
        var second = factory.Query(db => db.SurgeryHistories.Single(s => s.SurgeryName == "کله سیستکتومی"));
        await browser.Get($"/HISAdmin/SurgeryHistories/Render?id={second.Id}", ajax: true);
        await browser.Post("/HISAdmin/SurgeryHistories/CreateOrUpdate", new() { ["Id"] = second.Id.ToString(), ["SurgeryName"] = "آپاندکتومی" });
        Assert.Contains("نام وارد شده تکراری است", browser.LastPage);
        Assert.Equal("کله سیستکتومی", factory.Query(db => db.SurgeryHistories.Single(s => s.Id == second.Id).SurgeryName));
    }

    [Fact]
    public async Task AdminAddsADoctorSpecialtyWithItsIhioEquivalent()
    {
        var (browser, _) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/DoctorFieldCategory")).StatusCode);

        await browser.Get("/HISAdmin/DoctorFieldCategory/Render?id=0", ajax: true);
        // IhioDoctorFieldType is posted as the enum's numeric value. Here 1 maps to the member
        // asserted below, and GetData shows that member's name as IhioDoctorFieldTypeName.
        await browser.Post("/HISAdmin/DoctorFieldCategory/CreateOrUpdate", new() { ["FieldName"] = "قلب و عروق", ["IhioDoctorFieldType"] = "1" });
        var field = factory.Query(db => db.DoctorFieldCategories.Single(f => f.FieldName == "قلب و عروق"));
        Assert.Equal(Common.ComonEnums.IhioDoctorFieldType.بله, field.IhioDoctorFieldType);
        await browser.Get("/HISAdmin/DoctorFieldCategory/GetData?offset=0&limit=50&search=قلب", ajax: true);
        Assert.Contains("\"IhioDoctorFieldTypeName\":\"بله\"", browser.LastPage);

        // This form is fetched through the /Render/{id} route segment rather than the id query
        // string used elsewhere.
        await browser.Get($"/HISAdmin/DoctorFieldCategory/Render/{field.Id}", ajax: true);
        Assert.Contains("value=\"قلب و عروق\"", browser.LastPage);
        // Posting 0 switches to the other enum member, and IsActive=false deactivates the
        // specialty. The property is read through .Value because it is nullable.
        await browser.Post("/HISAdmin/DoctorFieldCategory/CreateOrUpdate", new()
        {
            ["Id"] = field.Id.ToString(), ["FieldName"] = "قلب و عروق", ["IhioDoctorFieldType"] = "0", ["IsActive"] = "false"
        });
        var edited = factory.Query(db => db.DoctorFieldCategories.Single(f => f.Id == field.Id));
        Assert.Equal((Common.ComonEnums.IhioDoctorFieldType.خیر, false), (edited.IhioDoctorFieldType.Value, edited.IsActive));
    }

    [Fact]
    public async Task AdminAddsAnInsuranceFundAndEditsIt()
    {
        var (browser, _) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/InsuranceBox")).StatusCode);

        await browser.Get("/HISAdmin/InsuranceBox/Render?id=0", ajax: true);
        // Code is posted as text and stored as the integer 12.
        await browser.Post("/HISAdmin/InsuranceBox/CreateOrUpdate", new() { ["Name"] = "صندوق بیمه روستایی", ["Code"] = "12", ["Description"] = "روستاییان" });
        var box = factory.Query(db => db.InsuranceBox.Single(b => b.Name == "صندوق بیمه روستایی"));
        Assert.Equal(12, box.Code);
        await browser.Get("/HISAdmin/InsuranceBox/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("صندوق بیمه روستایی", browser.LastPage);

        await browser.Get($"/HISAdmin/InsuranceBox/Render?id={box.Id}", ajax: true);
        Assert.Contains("value=\"12\"", browser.LastPage);
        // An edit that leaves out Description still updates Code and IsActive.
        await browser.Post("/HISAdmin/InsuranceBox/CreateOrUpdate", new() { ["Id"] = box.Id.ToString(), ["Name"] = "صندوق بیمه روستایی", ["Code"] = "13", ["IsActive"] = "false" });
        var edited = factory.Query(db => db.InsuranceBox.Single(b => b.Id == box.Id));
        Assert.Equal((13, false), (edited.Code, edited.IsActive));
    }

    [Fact]
    public async Task AdminKeepsTheRvuBookVersions()
    {
        var (browser, _) = await AdminAtWork();
        // The index already lists a version the test never adds, so that row comes with the test
        // database.
        await browser.Get("/HISAdmin/RVUVersions");
        Assert.Contains("کتاب ارزش نسبی ویرایش سوم", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/RVUVersions/Create")).StatusCode);
        // These are full-page MVC forms, not ajax ones. A successful Create, Edit or Delete
        // answers with a redirect.
        var created = await browser.Post("/HISAdmin/RVUVersions/Create", new() { ["Title"] = "ویرایش چهارم", ["RVUVersion"] = "4", ["Description"] = "نسخه سال 1403" });
        Assert.Equal(HttpStatusCode.Redirect, created.StatusCode);
        var version = factory.Query(db => db.RVUVersions.Single(v => v.Title == "ویرایش چهارم"));
        await browser.Get($"/HISAdmin/RVUVersions/Details/{version.RVUVersionId}");
        Assert.Contains("نسخه سال 1403", browser.LastPage);

        await browser.Get($"/HISAdmin/RVUVersions/Edit/{version.RVUVersionId}");
        var form = new Dictionary<string, string>
        {
            ["RVUVersionId"] = version.RVUVersionId.ToString(), ["Title"] = "ویرایش چهارم", ["RVUVersion"] = "4.1", ["IsActive"] = "true"
        };
        // Copies each hidden input of the edit page into the form, HTML-decoding its value. TryAdd
        // keeps the four fields set above, so hidden values only fill what the test left unset.
        // The pattern needs type before name and name directly before value; hidden inputs in any
        // other attribute order are skipped.
        foreach (System.Text.RegularExpressions.Match hidden in System.Text.RegularExpressions.Regex.Matches(browser.LastPage, "<input[^>]*type=\"hidden\"[^>]*name=\"(\\w+)\" value=\"([^\"]*)\""))
            form.TryAdd(hidden.Groups[1].Value, System.Net.WebUtility.HtmlDecode(hidden.Groups[2].Value));
        Assert.Equal(HttpStatusCode.Redirect, (await browser.Post($"/HISAdmin/RVUVersions/Edit/{version.RVUVersionId}", form)).StatusCode);
        var edited = factory.Query(db => db.RVUVersions.Single(v => v.RVUVersionId == version.RVUVersionId));
        // InsertDate is compared in the sortable "s" format, to the second, to show the edit left
        // the creation time as it was.
        Assert.Equal(("4.1", version.InsertDate.ToString("s")), (edited.RVUVersion, edited.InsertDate.ToString("s")));

        // Delete needs the confirmation page first, then a post with an empty body.
        await browser.Get($"/HISAdmin/RVUVersions/Delete/{version.RVUVersionId}");
        Assert.Equal(HttpStatusCode.Redirect, (await browser.Post($"/HISAdmin/RVUVersions/Delete/{version.RVUVersionId}", new())).StatusCode);
        Assert.False(factory.Query(db => db.RVUVersions.Any(v => v.RVUVersionId == version.RVUVersionId)));
    }
}

/*
 * Exercises the patient pages through a signed-in browser against the shared WebAppFactory.
 * CreatePatient loads the create form, posts PatientForm's fields with any extras, and reads the
 * patient back with its records and histories. The edit tests post the same base form to Update.
 * Success or refusal is read from the returned page, either a hidden IsValid field or a shown
 * message, and then checked against the database through factory.Query. PostWithImage sends the
 * update as multipart form data when a photo is included, taking the antiforgery token from the
 * page the browser last loaded.
 */
using System.Net;
using System.Security.Claims;
using System.Text.Json;
using System.Text.RegularExpressions;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The HIS patients: search (the list, all patients, the advanced search), create, edit and show a
/// patient with the record number in a location's files and the disease and surgery histories, and
/// the disease history form.
/// </summary>
public class HisPatientsTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Base fields for create and update. Callers add LocationID, PatientId, RecordNo and
    /// histories. The fixed first name "زهرا" is what later searches expect after the last name, as
    /// in "کاظمی - زهرا".
    /// </summary>
    private static Dictionary<string, string> PatientForm(string nationalCode, string lastName) => new()
    {
        ["NationalCode"] = nationalCode, ["FirstName"] = "زهرا", ["LastName"] = lastName, ["FatherName"] = "علی",
        ["PersianBirthDate"] = "1365/05/20", ["PhoneNumber"] = "09121112233", ["Gender"] = "2", ["MaritalStatus"] = "2",
        ["EducationLevel"] = "4", ["PersonJob"] = "1", ["FamilyRelationId"] = "1", ["AmputationLevelId"] = "1"
    };

    /// <summary>
    /// The disease is made as a child of a group row, and only the child's id is returned for the
    /// forms. The name suffix keeps each test's rows apart in the shared database.
    /// </summary>
    private (int Disease, int Surgery) AddHistories(string name)
    {
        var group = factory.Add(new DiseaseHistory { DiseaseName = "بیماری های " + name, IsActive = true });
        var disease = factory.Add(new DiseaseHistory { DiseaseName = "دیابت " + name, ParentId = group.Id, IsActive = true });
        var surgery = factory.Add(new SurgeryHistory { SurgeryName = "آپاندکتومی " + name, IsActive = true });
        return (disease.Id, surgery.Id);
    }

    /// <summary>
    /// The create form is loaded first. Extras then override or add keys, and the patient is looked
    /// up by national code, so the result is null when the post was refused.
    /// </summary>
    private async Task<Patient> CreatePatient(Browser browser, int locationId, string nationalCode, string lastName, Dictionary<string, string> more = null)
    {
        await browser.Get($"/HIS/Patients/Create?locationid={locationId}", ajax: true);
        var form = PatientForm(nationalCode, lastName);
        form["LocationID"] = locationId.ToString();
        // A null dictionary counts as no extras. A key in more replaces the base value, for
        // example a different RecordNo.
        foreach (var (key, value) in more ?? new())
            form[key] = value;
        await browser.Post("/HIS/Patients/Create", form);
        // The Includes matter because the tests read the records and both histories from the
        // returned object after the context is gone.
        return factory.Query(db => db.Patients.Include(p => p.PatientRecords).Include(p => p.PatientDiseaseHistories)
            .Include(p => p.PatientSurgeryHistories).SingleOrDefault(p => p.NationalCode == nationalCode));
    }

    /// <summary>
    /// The Image field is a file, so the form must go as multipart data and not through
    /// browser.Post.
    /// </summary>
    private static async Task<string> PostWithImage(Browser browser, string url, Dictionary<string, string> form, byte[] image)
    {
        var content = new MultipartFormDataContent();
        // The token comes from the last page the browser loaded, so the edit form must be fetched
        // before calling this. A failed match gives an empty string.
        form["__RequestVerificationToken"] = Regex.Match(browser.LastPage, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        foreach (var (key, value) in form)
            content.Add(new StringContent(value), key);
        content.Add(new ByteArrayContent(image), "Image", "photo.png");
        var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
        request.Headers.Add("X-Requested-With", "XMLHttpRequest");
        // The body is returned to the caller, which asserts on it instead of on LastPage.
        return await (await browser.Client.SendAsync(request)).Content.ReadAsStringAsync();
    }

    [Fact]
    public async Task AClerkCreatesAPatientWithARecordNumberAndHistoriesAndFindsItInTheLists()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        // Province, city and district are added so that the create page and the cascading lookups
        // have rows to list.
        var province = factory.Add(new Province { ProvinceName = "فارس" });
        var city = factory.Add(new City { CityName = "شیراز", ProvinceId = province.Id });
        var district = factory.Add(new CityDistrict { DistrictName = "زرهی", CityId = city.Id });
        var (disease, surgery) = AddHistories("ثبت");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/Patients")).StatusCode);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Patients/Create?locationid={centre.Id}", ajax: true)).StatusCode);
        // The create form proposes the next record number for the location. After saving it, the
        // proposal moves up by one.
        var proposed = int.Parse(Regex.Match(browser.LastPage, "name=\"RecordNo\" value=\"(\\d+)\"").Groups[1].Value);
        Assert.Contains("دیابت ثبت", browser.LastPage);
        Assert.Contains("فارس", browser.LastPage);
        // Cities are fetched by province and districts by city, both as JSON.
        await browser.Get($"/HIS/Patients/GetCities?provinceid={province.Id}", ajax: true);
        Assert.Contains($"\"Id\":{city.Id}", browser.LastPage);
        await browser.Get($"/HIS/Patients/GetCityDictricts?cityid={city.Id}", ajax: true);
        Assert.Contains($"\"CityDistrictId\":{district.CityDistrictId}", browser.LastPage);

        var code = NationalCodes.New();
        // The indexed names DiseaseIds[0] and SurgeryIds[0] bind a one-item list for each history.
        var patient = await CreatePatient(browser, centre.Id, code, "کاظمی", new()
        {
            ["RecordNo"] = proposed.ToString(), ["ProvinceId"] = province.Id.ToString(), ["CityId"] = city.Id.ToString(),
            ["CityDistrictId"] = district.CityDistrictId.ToString(), ["DiseaseIds[0]"] = disease.ToString(), ["SurgeryIds[0]"] = surgery.ToString()
        });
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        Assert.Equal(("زهرا", "کاظمی", city.Id, district.CityDistrictId), (patient.FirstName, patient.LastName, patient.CityId, patient.CityDistrictId));
        // A single record is made, at the location the form names, with the proposed number.
        Assert.Equal((centre.Id, proposed.ToString()), patient.PatientRecords.Select(r => (r.LocationID, r.RecordNo)).Single());
        Assert.Equal(disease, patient.PatientDiseaseHistories.Single().DiseaseHistoryId);
        Assert.Equal(surgery, patient.PatientSurgeryHistories.Single().SurgeryHistoryId);
        await browser.Get($"/HIS/Patients/Create?locationid={centre.Id}", ajax: true);
        Assert.Contains($"name=\"RecordNo\" value=\"{proposed + 1}\"", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/Patients/IndexAllPatient")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/Patients/IndexAllPatientView", ajax: true)).StatusCode);
        // The all-patients data is searched by last name and paged with offset and limit.
        await browser.Get("/HIS/Patients/GetDataAllPatient?search=کاظمی&offset=0&limit=50", ajax: true);
        Assert.Contains($"\"NationalCode\":\"{code}\"", browser.LastPage);

        // The patients list shows the centre's admissions.
        var ward = factory.Add(new Locations { LocationName = "درمانگاه بیماران", ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1 });
        factory.Add(new Admission { LocationID = ward.Id, PatientID = patient.Id, Doctors = new Doctors { FirstName = "علی", LastName = "پزشک", IsActive = true }, VisitDate = DateTime.Today, DateIn = DateTime.Today, IsActive = true });
        await browser.Get($"/HIS/Patients/GetData?search={code}&offset=0&limit=50", ajax: true);
        // The list shows the name as "last name - first name" together with the record number made
        // at creation.
        Assert.Contains("\"نام بیمار\":\"کاظمی - زهرا\"", browser.LastPage);
        Assert.Contains($"\"شماره پرونده\":\"{proposed}\"", browser.LastPage);
    }

    [Fact]
    public async Task AWrongOrTakenNationalCodeIsRefused()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var code = NationalCodes.New();
        Assert.NotNull(await CreatePatient(browser, centre.Id, code, "رضایی"));

        // The second create uses the same national code. It is refused, and the count below shows
        // no second row was saved.
        await CreatePatient(browser, centre.Id, code, "رضایی دوم");
        Assert.Contains("مشخصات وارد شده تکراری است", browser.LastPage);
        Assert.Equal(1, factory.Query(db => db.Patients.Count(p => p.NationalCode == code)));

        // A national code the create action rejects: nothing is saved, so the lookup returns null,
        // and the page reports it invalid.
        Assert.Null(await CreatePatient(browser, centre.Id, "0012345678", "نادرست"));
        Assert.Contains("کد ملی وارد شده معتبر نیست", browser.LastPage);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);
    }

    [Fact]
    public async Task AClerkEditsAPatientItsHistoriesRecordNumberAndImage()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var (disease, surgery) = AddHistories("ویرایش");
        var patient = await CreatePatient(browser, centre.Id, NationalCodes.New(), "احمدی", new() { ["DiseaseIds[0]"] = disease.ToString() });

        // The edit form shows the record number and ticks the disease chosen at creation.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Patients/Edit?id={patient.Id}&locationid={centre.Id}", ajax: true)).StatusCode);
        Assert.Contains($"value=\"{patient.PatientRecords.Single().RecordNo}\"", browser.LastPage);
        Assert.Matches($"name=\"DiseaseIds\"[^>]*value=\"{disease}\"[^>]*checked", browser.LastPage);
        // The update form has no DiseaseIds, which removes the disease history, while SurgeryIds
        // adds the surgery. The record number is changed to 9001.
        var form = PatientForm(patient.NationalCode, "احمدی نژاد");
        form["PatientId"] = patient.Id.ToString();
        form["LocationID"] = centre.Id.ToString();
        form["RecordNo"] = "9001";
        form["SurgeryIds[0]"] = surgery.ToString();
        byte[] png = [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3];
        var answer = await PostWithImage(browser, "/HIS/Patients/Update", form, png);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", answer);

        var edited = factory.Query(db => db.Patients.Include(p => p.PatientRecords).Include(p => p.PatientDiseaseHistories)
            .Include(p => p.PatientSurgeryHistories).Single(p => p.Id == patient.Id));
        Assert.Equal(("احمدی نژاد", "9001"), (edited.LastName, edited.PatientRecords.Single().RecordNo));
        Assert.Empty(edited.PatientDiseaseHistories);
        Assert.Equal(surgery, edited.PatientSurgeryHistories.Single().SurgeryHistoryId);
        // The uploaded bytes are stored as the patient's Image exactly as sent.
        Assert.Equal(png, edited.Image);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Patients/Details?id={patient.Id}", ajax: true)).StatusCode);
        Assert.Contains("احمدی نژاد", browser.LastPage);
        // Details for id 0 answers 404.
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get("/HIS/Patients/Details?id=0", ajax: true)).StatusCode);
    }

    [Fact]
    public async Task APatientsNationalityIsKeptAsChosen()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var patient = await CreatePatient(browser, centre.Id, NationalCodes.New(), "ملکی");

        await browser.Get($"/HIS/Patients/Edit?id={patient.Id}&locationid={centre.Id}", ajax: true);
        var form = PatientForm(patient.NationalCode, "ملکی");
        form["PatientId"] = patient.Id.ToString();
        form["LocationID"] = centre.Id.ToString();
        form["RecordNo"] = patient.PatientRecords.Single().RecordNo;
        // The nationality is posted as a name, and the reopened edit form must select its option
        // and not another.
        form["Nationality"] = "Pakistan";
        await browser.Post("/HIS/Patients/Update", form);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);

        await browser.Get($"/HIS/Patients/Edit?id={patient.Id}&locationid={centre.Id}", ajax: true);
        Assert.Matches("selected=\"selected\" value=\"\\d+\">پاکستان<", browser.LastPage);
        Assert.DoesNotMatch("selected=\"selected\" value=\"\\d+\">افغان<", browser.LastPage);
    }

    [Fact]
    public async Task ATakenRecordNumberOrADeathWithoutItsTimeIsRefused()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var first = await CreatePatient(browser, centre.Id, NationalCodes.New(), "صادقی");
        var second = await CreatePatient(browser, centre.Id, NationalCodes.New(), "صادقی دوم");
        // Builds an update form for the second patient with the given extra keys, keeping the same
        // national code, name and location.
        Dictionary<string, string> EditForm(Dictionary<string, string> more)
        {
            var form = PatientForm(second.NationalCode, "صادقی دوم");
            form["PatientId"] = second.Id.ToString();
            form["LocationID"] = centre.Id.ToString();
            foreach (var (key, value) in more)
                form[key] = value;
            return form;
        }

        await browser.Get($"/HIS/Patients/Edit?id={second.Id}&locationid={centre.Id}", ajax: true);
        // Reusing the first patient's record number is refused, and the second patient's stored
        // number stays as it was.
        await browser.Post("/HIS/Patients/Update", EditForm(new() { ["RecordNo"] = first.PatientRecords.Single().RecordNo }));
        Assert.Contains("شماره پرونده تکراری است", browser.LastPage);
        Assert.Equal(second.PatientRecords.Single().RecordNo, factory.Query(db => db.PatientRecords.Single(r => r.PatientID == second.Id).RecordNo));

        // IsDead without a PersianDeathTime is refused, and IsDead stays null in the database.
        await browser.Post("/HIS/Patients/Update", EditForm(new() { ["IsDead"] = "true" }));
        Assert.Contains("لطفا زمان فوت بیمار را اطلاح نمایید", browser.LastPage);
        Assert.Null(factory.Query(db => db.Patients.Single(p => p.Id == second.Id).IsDead));
    }

    [Fact]
    public async Task ADeadPatientIsEditedOnlyWithThePermissionToEditTheDead()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        // Creating a patient as dead requires the death time in "yyyy/MM/dd HH:mm" Persian form.
        var patient = await CreatePatient(browser, centre.Id, NationalCodes.New(), "فوتی", new() { ["IsDead"] = "true", ["PersianDeathTime"] = "1403/01/10 08:30" });
        Assert.True(patient.IsDead);

        await browser.Get($"/HIS/Patients/Edit?id={patient.Id}&locationid={centre.Id}", ajax: true);
        Assert.Contains("1403/01/10 08:30", browser.LastPage);
        var form = PatientForm(patient.NationalCode, "فوتی");
        form["PatientId"] = patient.Id.ToString();
        form["IsDead"] = "true";
        form["PersianDeathTime"] = "1403/01/11 09:00";
        await browser.Post("/HIS/Patients/Update", form);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        // The posted Persian time 1403/01/11 09:00 is stored as the matching Gregorian DateTime in
        // DeathTime.
        Assert.Equal(new System.Globalization.PersianCalendar().ToDateTime(1403, 1, 11, 9, 0, 0, 0),
            factory.Query(db => db.Patients.Single(p => p.Id == patient.Id).DeathTime));

        // A clerk who may edit patients but not the dead is refused.
        using (var scope = factory.Services.CreateScope())
        {
            // The clerk holds only the HIS:Patients:Edit claim and is linked to the centre, so the
            // edit page opens for living patients. The user manager is disposed with its scope
            // after the clerk is made.
            var users = scope.ServiceProvider.GetRequiredService<UserManager<User>>();
            var clerk = new User { UserName = "patients-clerk", FirstName = "مینا", LastName = "منشی", IsActive = true };
            Assert.True((await users.CreateAsync(clerk, "Clerk@12345")).Succeeded);
            await users.AddClaimAsync(clerk, new Claim("DynamicPermission", "HIS:Patients:Edit"));
            factory.Add(new LocationUsers { LocationId = centre.Id, UserId = clerk.Id });
        }
        var other = new Browser(factory);
        await other.SignIn("patients-clerk", "Clerk@12345");
        // The clerk must choose the centre as work place before the HIS pages are used.
        await other.ChooseWorkPlace(centre.Id, centre.LocationName);
        await other.Get($"/HIS/Patients/Edit?id={patient.Id}&locationid={centre.Id}", ajax: true);
        // Opening a dead patient's edit form then shows the missing-permission message.
        Assert.Contains("دسترسی &#x27;ویرایش بیمار فوت شده&#x27; برای شما تعریف نشده است.", other.LastPage);
    }

    [Fact]
    public async Task AWardWithItsOwnFilesNumbersItsPatientsAndTheAdvancedSearchFindsThem()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        // IsSepratedDocuments gives the ward its own record numbering, so its first patient gets
        // record number "1" at the ward, not at the centre.
        var ward = factory.Add(new Locations
        {
            LocationName = "بخش پرونده جدا", ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1,
            LocationReceptionType = LocationReceptionType.Ward, IsSepratedDocuments = true
        });
        var code = NationalCodes.New();
        var patient = await CreatePatient(browser, ward.Id, code, "جداگانه");
        Assert.Equal((ward.Id, "1"), patient.PatientRecords.Select(r => (r.LocationID, r.RecordNo)).Single());

        await browser.Get($"/HIS/Patients/AdvancedSearch?nationalCode={code}", ajax: true);
        // The body is a JSON string whose content is itself JSON, so it is deserialized to a
        // string before being parsed.
        var found = JsonDocument.Parse(JsonSerializer.Deserialize<string>(browser.LastPage)).RootElement.GetProperty("Patient").EnumerateArray().Single();
        Assert.Equal((code, "جداگانه - زهرا", "1"), (found.GetProperty("NationalCode").GetString(), found.GetProperty("نام بیمار").GetString(), found.GetProperty("شماره پرونده").GetString()));
        await browser.Get("/HIS/Patients/AdvancedSearch", ajax: true);
        // With no national code, the search returns an empty JSON string.
        Assert.Equal("\"\"", browser.LastPage);
    }

    [Fact]
    public async Task TheDiseaseHistoryFormOpensAndPosts()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var (disease, _) = AddHistories("فرم");
        var other = factory.Add(new DiseaseHistory { DiseaseName = "آسم فرم", IsActive = true });
        // Two diseases are posted at indexes 0 and 1, and both are saved as histories.
        var patient = await CreatePatient(browser, centre.Id, NationalCodes.New(), "سابقه دار",
            new() { ["DiseaseIds[0]"] = disease.ToString(), ["DiseaseIds[1]"] = other.Id.ToString() });
        Assert.Equal(2, patient.PatientDiseaseHistories.Count);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/PatientDiseaseHistories/InsertPatientDiseaseHistory/{patient.Id}")).StatusCode);
        Assert.Contains($"action=\"/HIS/PatientDiseaseHistories/PatientDiseaseHistory/{patient.Id}\"", browser.LastPage);
        // Posting the empty form still answers 200 with the history page.
        Assert.Equal(HttpStatusCode.OK, (await browser.Post($"/HIS/PatientDiseaseHistories/PatientDiseaseHistory/{patient.Id}", new())).StatusCode);
        Assert.Contains("سابقه بیماری بیمار", browser.LastPage);
        // Patient id 0 answers 404 on the insert form.
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get("/HIS/PatientDiseaseHistories/InsertPatientDiseaseHistory/0")).StatusCode);
    }

    [Fact]
    public async Task TheMenuOpensTheHomeCareListWithTheWardsAndDoctorsOfTheWorkPlace()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        // A home-treatment ward under the centre, with a doctor linked to it, is what the list's
        // two selects are expected to offer.
        var link = factory.Add(new LocationsDoctors
        {
            Locations = new Locations { LocationName = "درمان در منزل", ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1, LocationReceptionType = LocationReceptionType.HomeTreatment },
            Doctors = new Doctors { FirstName = "سارا", LastName = "خانگی", RegisterationNo = 4321 }
        });
        await browser.Get("/UserPanel/WorkTable");
        Assert.Contains("href=\"/HIS/DoctorPatientList\"", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/DoctorPatientList")).StatusCode);
        Assert.Contains($"<option value=\"{link.LocationId}\">درمان در منزل</option>", browser.LastPage);
        // The doctor option shows last name, first name and registration number.
        Assert.Contains($"<option value=\"{link.DoctorId}\">خانگی سارا : 4321</option>", browser.LastPage);
    }
}

/*
 * Exercises the HISAdmin pages that tie doctors, specialties, providers and service groups to
 * wards, through a signed-in Browser against a shared WebAppFactory. Helpers seed wards under the
 * signed-in centre and service groups with two subcategories directly through factory.Add. Another
 * helper builds the doctor form with indexed location fields. The specialty-service,
 * provider-service and prescription-setting pages each run the same cycle: fetch the ajax Create
 * form, post checked ids and read the rows back. Edit then swaps the set and Delete removes it,
 * each addressing the record by its key fields rather than a row id.
 */
using System.Net;
using System.Text.Json;
using Data;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.PublicEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// HISAdmin: doctors and their centres, a doctor's IHIO settings per location,
/// service subcategories per specialty and per provider
/// in a ward, and the service groups of a ward's prescription list.
/// </summary>
public class HisAdminDoctorsTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>Signed in as the admin, working in the first centre.</summary>
    private async Task<(Browser browser, Locations centre)> SignIn()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        return (browser, centre);
    }

    /// <summary>
    /// Seeds a child location of the centre with reception type Ward, which the doctor create form
    /// and the mapping pages are checked against.
    /// </summary>
    private Locations AddWard(Locations centre, string name) => factory.Add(new Locations
    {
        LocationName = name, ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1,
        LocationReceptionType = LocationReceptionType.Ward
    });

    /// <summary>A service group with two subcategories.</summary>
    private (MasterServiceGroupCategory group, MasterServiceSubCategory first, MasterServiceSubCategory second) AddServiceGroup(string name)
    {
        // The group is saved first, so its Id is available for the two subcategories. These are
        // named with the group's name and a numbered suffix.
        var group = factory.Add(new MasterServiceGroupCategory { GroupCategoryName = name });
        return (group, factory.Add(new MasterServiceSubCategory { SubCategoryName = name + " ۱", GroupCategoryId = group.Id }),
            factory.Add(new MasterServiceSubCategory { SubCategoryName = name + " ۲", GroupCategoryId = group.Id }));
    }

    /// <summary>
    /// Fills the personal fields shared by the doctor tests. Each location id becomes an indexed
    /// Ids[i] field; for example, two ids give Ids[0] and Ids[1], which model binding reads as one
    /// list.
    /// </summary>
    private static Dictionary<string, string> DoctorForm(string nationalCode, int registerationNo, params int[] locationIds)
    {
        var form = new Dictionary<string, string>
        {
            ["FirstName"] = "مریم", ["LastName"] = "احمدی", ["RegisterationNo"] = registerationNo.ToString(),
            ["NationalCode"] = nationalCode, ["Gender"] = "Female", ["EducationLevel"] = "Specialty",
            ["PhoneNumber"] = "09121234567", ["PersianBirthDate"] = "1360/05/10", ["IsActive"] = "true"
        };
        for (var i = 0; i < locationIds.Length; i++)
            form[$"Ids[{i}]"] = locationIds[i].ToString();
        return form;
    }

    [Fact]
    public async Task ADoctorIsMadeWithHisUserAndCentresThenEdited()
    {
        var (browser, centre) = await SignIn();
        var ward = AddWard(centre, "بخش قلب");
        var job = factory.Add(new DoctorJobCategory { JobName = "پزشک" });
        var field = factory.Add(new DoctorFieldCategory { FieldName = "قلب و عروق" });
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/Doctors")).StatusCode);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/Doctors/Create")).StatusCode);
        // The create form offers each ward as a checkbox named Ids, matching the list that the
        // indexed fields bind to.
        Assert.Contains($"name=\"Ids\" value=\"{ward.Id}\"", browser.LastPage);
        var form = DoctorForm("0499370899", 12345, centre.Id, ward.Id);
        form["DoctorJobCategoryId"] = job.Id.ToString();
        form["DoctorFieldCategoryId"] = field.Id.ToString();
        // As the next assertions check, the created doctor is linked to both posted locations and
        // gets a user account whose user name is the national code.
        Assert.Equal(HttpStatusCode.Redirect, (await browser.Post("/HISAdmin/Doctors/Create", form)).StatusCode);

        var doctor = factory.Query(db => db.Doctors.Include(d => d.LocationsDoctors).Include(d => d.User).Single(d => d.RegisterationNo == 12345));
        Assert.Equal(new[] { centre.Id, ward.Id }.Order(), doctor.LocationsDoctors.Select(l => l.LocationId).Order());
        Assert.Equal("0499370899", doctor.User.UserName);
        // GetData filtered by the ward finds the doctor through that link and lists the last name
        // before the first name.
        await browser.Get($"/HISAdmin/Doctors/GetData?offset=0&limit=10&locationId={ward.Id}", ajax: true);
        Assert.Contains("احمدی مریم", browser.LastPage);
        await browser.Get($"/HISAdmin/Doctors/Details/{doctor.Id}");
        Assert.Contains("0499370899", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HISAdmin/Doctors/Edit/{doctor.Id}")).StatusCode);
        // The edit form is rebuilt with only the centre. The assertion below shows the ward link
        // is dropped, so an edit replaces the location set rather than adding to it.
        form = DoctorForm("0499370899", 12345, centre.Id);
        form["Id"] = doctor.Id.ToString();
        form["LastName"] = "کریمی";
        form["DoctorJobCategoryId"] = job.Id.ToString();
        form["DoctorFieldCategoryId"] = field.Id.ToString();
        Assert.Equal(HttpStatusCode.Redirect, (await browser.Post($"/HISAdmin/Doctors/Edit/{doctor.Id}", form)).StatusCode);
        doctor = factory.Query(db => db.Doctors.Include(d => d.LocationsDoctors).Single(d => d.Id == doctor.Id));
        Assert.Equal("کریمی", doctor.LastName);
        Assert.Equal(new[] { centre.Id }, doctor.LocationsDoctors.Select(l => l.LocationId));
    }

    [Fact]
    public async Task ADoctorWithATakenNumberOrAWrongNationalCodeIsRefused()
    {
        var (browser, centre) = await SignIn();
        // A doctor already holding number 777 is seeded directly.
        factory.Add(new Doctors { FirstName = "علی", LastName = "رضایی", RegisterationNo = 777, NationalCode = "0012345679" });

        await browser.Get("/HISAdmin/Doctors/Create");
        // The first post uses a national code that the validator rejects as invalid.
        await browser.Post("/HISAdmin/Doctors/Create", DoctorForm("1111111111", 777, centre.Id));
        Assert.Contains("کد ملی وارد شده معتبر نیست", browser.LastPage);

        // The second post has a national code that passes but reuses 777. It is refused as a
        // duplicate, and the count stays at one.
        await browser.Post("/HISAdmin/Doctors/Create", DoctorForm("0499370902", 777, centre.Id));
        Assert.Contains("نظام پزشکی / کد ملی تکراری است", browser.LastPage);
        Assert.Equal(1, factory.Query(db => db.Doctors.Count(d => d.RegisterationNo == 777)));
    }

    [Fact]
    public async Task ADoctorsIhioSettingsAreSavedPerLocation()
    {
        var (browser, centre) = await SignIn();
        // Only this doctor is linked to the centre; the second doctor has no location link.
        var doctor = factory.Add(new Doctors
        {
            FirstName = "حسن", LastName = "موسوی", RegisterationNo = 4321,
            LocationsDoctors = [new LocationsDoctors { LocationId = centre.Id }]
        });
        var lonely = factory.Add(new Doctors { FirstName = "رضا", LastName = "تنها", RegisterationNo = 4322 });

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HISAdmin/Doctors/RenderDoctorLocationDetails?id={doctor.Id}", ajax: true)).StatusCode);
        Assert.Contains(centre.LocationName, browser.LastPage);
        // The settings are posted as parallel indexed arrays, where entry [0] of each array
        // belongs to LocationIds[0]. IsIhioSave is sent as 1 and stored as true in
        // IsIhioSaveReception. The partner and counterparty ids are parsed to integers.
        await browser.Post("/HISAdmin/Doctors/RenderDoctorLocationDetails", new()
        {
            ["Id"] = doctor.Id.ToString(), ["RegisterationNo"] = "4321", ["LocationIds[0]"] = centre.Id.ToString(),
            ["IhioPartnerItemIds[0]"] = "P-1", ["IhioCpartyItemIds[0]"] = "C-1", ["IhioUserNames[0]"] = "dr4321",
            ["IhioPasswords[0]"] = "secret", ["IhioPartnerIds[0]"] = "55", ["IhioCPartyIds[0]"] = "66", ["IsIhioSave[0]"] = "1"
        });
        // The reply is the form again, with the hidden IsValid flag reporting success.
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        var saved = factory.Query(db => db.LocationsDoctors.Single(l => l.DoctorId == doctor.Id));
        Assert.Equal(("P-1", "C-1", "dr4321", "secret", 55, 66, true),
            (saved.IhioPartnerItemId, saved.IhioCpartyItemId, saved.IhioUserName, saved.IhioPassword, saved.IhioPartnerId, saved.IhioCPartyId, saved.IsIhioSaveReception));

        // A doctor with no linked location gets the no-centre message.
        await browser.Get($"/HISAdmin/Doctors/RenderDoctorLocationDetails?id={lonely.Id}", ajax: true);
        Assert.Contains("برای این پزشک هیچ مرکزی تعیین نشده است", browser.LastPage);
    }

    [Fact]
    public async Task ASpecialtyIsGivenServicesInAWardThenEditedAndDeleted()
    {
        var (browser, centre) = await SignIn();
        var ward = AddWard(centre, "بخش اطفال");
        var field = factory.Add(new DoctorFieldCategory { FieldName = "کودکان" });
        var (_, first, second) = AddServiceGroup("آزمایش");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/DoctorFieldServices")).StatusCode);

        // The specialty lookup for the ward returns JSON that includes the newly added specialty's
        // Id.
        await browser.Get($"/HISAdmin/DoctorFieldServices/GetDoctorFieldCategory/{ward.Id}", ajax: true);
        Assert.Contains($"\"Id\":{field.Id},", browser.LastPage);
        await browser.Get("/HISAdmin/DoctorFieldServices/Create", ajax: true);
        Assert.Contains($"name=\"SubCategoryIds\" id=\"sub-{first.Id}\"", browser.LastPage);
        var keys = new Dictionary<string, string> { ["LocationId"] = ward.Id.ToString(), ["DoctorFieldId"] = field.Id.ToString() };
        // Posting the keys without any subcategory is refused with the choose-services message.
        await browser.Post("/HISAdmin/DoctorFieldServices/Create", new(keys));
        Assert.Contains("دسته خدمات را انتخاب نمایید", browser.LastPage);
        // One row is stored for each chosen subcategory of the ward and specialty pair.
        await browser.Post("/HISAdmin/DoctorFieldServices/Create", new(keys) { ["SubCategoryIds[0]"] = first.Id.ToString() });
        Assert.Equal(new[] { first.Id }, factory.Query(db => db.DoctorFieldServices.Where(d => d.LocationId == ward.Id).Select(d => d.SubCategoryId).ToList()));
        await browser.Get("/HISAdmin/DoctorFieldServices/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("\"list\":[", browser.LastPage);
        Assert.Contains("کودکان", browser.LastPage);

        // Edit and Delete address the mapping by the ward and specialty pair, not by a row id.
        var query = $"?LocationId={ward.Id}&DoctorFieldId={field.Id}";
        await browser.Get("/HISAdmin/DoctorFieldServices/Edit" + query, ajax: true);
        Assert.Contains($"value=\"{first.Id}\" checked=\"checked\"", browser.LastPage);
        // The edit posts only the second subcategory, and afterwards the stored set holds just
        // that one. An edit therefore replaces the set.
        await browser.Post("/HISAdmin/DoctorFieldServices/Edit", new(keys) { ["SubCategoryIds[0]"] = second.Id.ToString() });
        Assert.Equal(new[] { second.Id }, factory.Query(db => db.DoctorFieldServices.Where(d => d.LocationId == ward.Id).Select(d => d.SubCategoryId).ToList()));

        await browser.Get("/HISAdmin/DoctorFieldServices/Delete" + query, ajax: true);
        Assert.Contains($"name=\"DoctorFieldId\" value=\"{field.Id}\"", browser.LastPage);
        // Delete removes the pair's rows; the assertion checks that none remain for the ward.
        await browser.Post("/HISAdmin/DoctorFieldServices/Delete", new(keys));
        Assert.False(factory.Query(db => db.DoctorFieldServices.Any(d => d.LocationId == ward.Id)));
    }

    [Fact]
    public async Task TheSpecialtiesOfAWardArePagedAndTheTotalCountsThemAll()
    {
        var (browser, centre) = await SignIn();
        var ward = AddWard(centre, "بخش گوش و حلق");
        var (_, sub, _) = AddServiceGroup("شنوایی");
        // Both specialties match the search and each gets a service row in the ward. Each
        // specialty's Id is taken straight from factory.Add.
        foreach (var name in new[] { "گوش و حلق و بینی", "گوش شناسی" })
            factory.Add(new DoctorFieldService { LocationId = ward.Id, SubCategoryId = sub.Id, DoctorFieldId = factory.Add(new DoctorFieldCategory { FieldName = name }).Id });

        // With limit=1 the list holds one entry, but total still counts both matches.
        await browser.Get("/HISAdmin/DoctorFieldServices/GetData?offset=0&limit=1&search=گوش", ajax: true);
        var page = JsonDocument.Parse(browser.LastPage).RootElement;
        Assert.Equal((2, 1), (page.GetProperty("total").GetInt32(), page.GetProperty("list").GetArrayLength()));
    }

    [Fact]
    public async Task AProviderIsGivenServicesInAWardThenEditedAndDeleted()
    {
        var (browser, centre) = await SignIn();
        var ward = AddWard(centre, "بخش فیزیوتراپی");
        var user = factory.Add(new User { UserName = "therapist", NormalizedUserName = "THERAPIST", FirstName = "نرگس", LastName = "صالحی", IsActive = true });
        // The user becomes a provider of the ward through this link, and GetProviders is checked
        // to return the user's Id.
        factory.Add(new LocationsProviderUsers { LocationId = ward.Id, UserID = user.Id });
        var (_, first, second) = AddServiceGroup("توانبخشی");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/ProviderFieldService")).StatusCode);

        await browser.Get($"/HISAdmin/ProviderFieldService/GetProviders/{ward.Id}", ajax: true);
        Assert.Contains(user.Id, browser.LastPage);
        await browser.Get("/HISAdmin/ProviderFieldService/Create", ajax: true);
        Assert.Contains($"name=\"SubCategoryIds\" id=\"sub-{first.Id}\"", browser.LastPage);
        // Provider mappings are keyed by ward and user id instead of specialty. The create, edit
        // and delete cycle below mirrors the specialty one.
        var keys = new Dictionary<string, string> { ["LocationId"] = ward.Id.ToString(), ["UserId"] = user.Id };
        await browser.Post("/HISAdmin/ProviderFieldService/Create", new(keys) { ["SubCategoryIds[0]"] = first.Id.ToString() });
        Assert.Equal(new[] { first.Id }, factory.Query(db => db.ProviderFieldService.Where(p => p.LocationId == ward.Id).Select(p => p.SubCategoryId).ToList()));
        await browser.Get("/HISAdmin/ProviderFieldService/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("نرگس صالحی", browser.LastPage);

        var query = $"?LocationId={ward.Id}&UserId={user.Id}";
        await browser.Get("/HISAdmin/ProviderFieldService/Edit" + query, ajax: true);
        Assert.Contains($"value=\"{first.Id}\" checked=\"checked\"", browser.LastPage);
        // As with specialties, posting only the second subcategory leaves just that one stored.
        await browser.Post("/HISAdmin/ProviderFieldService/Edit", new(keys) { ["SubCategoryIds[0]"] = second.Id.ToString() });
        Assert.Equal(new[] { second.Id }, factory.Query(db => db.ProviderFieldService.Where(p => p.LocationId == ward.Id).Select(p => p.SubCategoryId).ToList()));

        await browser.Get("/HISAdmin/ProviderFieldService/Delete" + query, ajax: true);
        Assert.Contains($"name=\"UserId\" value=\"{user.Id}\"", browser.LastPage);
        await browser.Post("/HISAdmin/ProviderFieldService/Delete", new(keys));
        Assert.False(factory.Query(db => db.ProviderFieldService.Any(p => p.LocationId == ward.Id)));
    }

    [Fact]
    public async Task AWardsPrescriptionListIsGivenServiceGroupsThenEditedAndDeleted()
    {
        var (browser, centre) = await SignIn();
        var ward = AddWard(centre, "بخش زنان");
        var (group, _, _) = AddServiceGroup("داروها");
        var (other, _, _) = AddServiceGroup("تصویربرداری");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/PrescriptionSetting")).StatusCode);

        await browser.Get("/HISAdmin/PrescriptionSetting/Create", ajax: true);
        // Although the field is named SubCategoryIds, these checkboxes carry group ids (element id
        // group-{Id}), and the rows store GroupCategoryId.
        Assert.Contains($"name=\"SubCategoryIds\" id=\"group-{group.Id}\"", browser.LastPage);
        var keys = new Dictionary<string, string> { ["LocationId"] = ward.Id.ToString() };
        await browser.Post("/HISAdmin/PrescriptionSetting/Create", new(keys) { ["SubCategoryIds[0]"] = group.Id.ToString() });
        Assert.Equal(new[] { group.Id }, factory.Query(db => db.PrescriptionSetting.Where(p => p.LocationId == ward.Id).Select(p => p.GroupCategoryId).ToList()));
        // GetSubCategory answers with a bare JSON array of the ward's stored group ids.
        await browser.Get($"/HISAdmin/PrescriptionSetting/GetSubCategory/{ward.Id}", ajax: true);
        Assert.Equal($"[{group.Id}]", browser.LastPage);
        await browser.Get("/HISAdmin/PrescriptionSetting/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("بخش زنان", browser.LastPage);

        var query = $"?LocationId={ward.Id}";
        await browser.Get("/HISAdmin/PrescriptionSetting/Edit" + query, ajax: true);
        Assert.Contains($"value=\"{group.Id}\" checked=\"checked\"", browser.LastPage);
        // The edit swaps the ward's only group for the other one.
        await browser.Post("/HISAdmin/PrescriptionSetting/Edit", new(keys) { ["SubCategoryIds[0]"] = other.Id.ToString() });
        Assert.Equal(new[] { other.Id }, factory.Query(db => db.PrescriptionSetting.Where(p => p.LocationId == ward.Id).Select(p => p.GroupCategoryId).ToList()));

        await browser.Get("/HISAdmin/PrescriptionSetting/Delete" + query, ajax: true);
        Assert.Contains($"name=\"LocationId\" value=\"{ward.Id}\"", browser.LastPage);
        // Delete is keyed by the ward alone and removes all of its prescription groups.
        await browser.Post("/HISAdmin/PrescriptionSetting/Delete", new(keys));
        Assert.False(factory.Query(db => db.PrescriptionSetting.Any(p => p.LocationId == ward.Id)));
    }
}

/*
 * Drives the inpatient admission screens through a signed-in Browser against the WebAppFactory
 * host, then reads the database back to check what each post stored or refused. OpenStation seeds
 * a ward, one room and free beds under a per-test name, and links the desk's doctor to that ward.
 * Form and Known build the posted fields, AdmitFull opens the full form and posts it, and InBed
 * reads one patient's admission, ward detail and bed status. Each post is preceded by a GET of its
 * form. Success is judged by the hidden IsValid marker in the returned page, and refusals by the
 * message text and by the absence of admission rows.
 */
using System.Net;
using Data;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The nurse station (InpAdmissionController): a ward's current inpatients, the three inpatient
/// admission forms that put a patient in a bed (_CreateFull, _CreateAldavo, Create*/CreateInpQuanoria)
/// and the edit of the admission.
/// </summary>
public class HisInpatientAdmissionTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// A ward of the first centre with one room of free beds, its doctor and the centre's insurers.
    /// </summary>
    private record Station(Browser Browser, ClinicDesk Desk, int WardId, int RoomId, int[] Beds, string WardName);

    /// <summary>
    /// Builds the ward, room and beds in memory and saves them in two steps. The ward goes through
    /// factory.Add first, and ward.Id is then read for the doctor link. The beds carry the room
    /// through their Parent navigation, so the room row is saved with them. Passing beds: 1 gives a
    /// station whose only bed can be filled to test occupancy, and beds: 3 leaves a spare bed after
    /// two admissions.
    /// </summary>
    private async Task<Station> OpenStation(string name, int beds = 2)
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        // The tests later look for "پزشک " followed by this name on the forms, so the name also
        // tells this station's doctor apart from others in the shared database.
        var desk = ClinicDesk.Make(factory, name);
        // Only the ward gets InPatientAdmit, and only beds get a BedStatusType (Empty). The ward
        // and the room keep a null status.
        Locations Place(string title, Locations parent, LocationReceptionType type) => new()
        {
            LocationName = title, LocationDisplayName = title, Parent = parent, LocationTypeID = 1,
            LocationActivityTypeID = 1, LocationReceptionType = type, InPatientAdmit = type == LocationReceptionType.Ward,
            BedStatusType = type == LocationReceptionType.Bed ? BedStatusType.Empty : null
        };
        // The ward has no Parent navigation. Its link to the signed-in centre is set by id on the
        // next line, which ties it to the centre's wards that the forms draw on.
        var ward = Place("بخش " + name, null, LocationReceptionType.Ward);
        ward.ParentLocationID = centre.Id;
        var room = Place("اتاق " + name, ward, LocationReceptionType.Room);
        // Bed names run from "تخت 1 {name}" up to the count. For example, beds: 3 gives three
        // beds, all in the one room.
        var bedRows = Enumerable.Range(1, beds).Select(i => Place($"تخت {i} {name}", room, LocationReceptionType.Bed)).ToArray();
        factory.Add(ward);
        using (var scope = factory.Services.CreateScope())
        {
            var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
            // Attach marks the ward as already stored, so SaveChanges does not insert it again
            // when the room reaches it through Parent.
            db.Attach(ward);
            // Links the desk's doctor to the ward. The form tests expect this doctor to be listed
            // on the ward's admission forms.
            db.Add(new LocationsDoctors { DoctorId = desk.DoctorId, LocationId = ward.Id });
            db.AddRange(bedRows);
            db.SaveChanges();
        }
        // Beds keeps the order of bedRows, so Beds[0] is "تخت 1".
        return new Station(browser, desk, ward.Id, room.Id, bedRows.Select(b => b.Id).ToArray(), ward.LocationName);
    }

    /// <summary>
    /// NationalCodes.New gives each patient a fresh code, so queries by code or id in the shared
    /// database find exactly this one row.
    /// </summary>
    private Patient AddPatient(string lastName) =>
        factory.Add(new Patient { FirstName = "علی", LastName = lastName, NationalCode = NationalCodes.New(), PhoneNumber = "09121234567", IsActive = true });

    /// <summary>
    /// Base fields that every admission post here sends: the station's ward, room and chosen bed,
    /// its doctor in all three doctor roles, the reason and both insurers, with zero percents and a
    /// fixed Persian birth date.
    /// </summary>
    private static Dictionary<string, string> Form(Station s, int bed, Dictionary<string, string> more)
    {
        var form = new Dictionary<string, string>
        {
            ["LocationId"] = s.WardId.ToString(), ["WardId"] = s.WardId.ToString(), ["RoomId"] = s.RoomId.ToString(), ["BedId"] = bed.ToString(),
            ["DoctorId"] = s.Desk.DoctorId.ToString(), ["AdmittingDoctorId"] = s.Desk.DoctorId.ToString(), ["ReferringDoctorId"] = s.Desk.DoctorId.ToString(),
            ["ReasonId"] = s.Desk.ReasonId.ToString(), ["InsurerId"] = s.Desk.PrimaryId.ToString(), ["InsurerId2"] = s.Desk.SecondId.ToString(),
            ["PageNo"] = "0", ["Insurer1Percent"] = "0", ["Insurer2Percent"] = "0", ["PersianBirthDate"] = "1365/04/12", ["FamilyRelationId"] = "0"
        };
        // Keys from more are applied last and overwrite the defaults. This lets a test swap, for
        // example, PatientId to build a mismatch.
        foreach (var (key, value) in more)
            form[key] = value;
        return form;
    }

    /// <summary>
    /// Identity fields of a patient who is already on file. A new patient is posted instead with
    /// PatientId "0" and a fresh code.
    /// </summary>
    private static Dictionary<string, string> Known(Patient patient) =>
        new() { ["NationalCode"] = patient.NationalCode, ["PatientId"] = patient.Id.ToString(), ["FirstName"] = patient.FirstName, ["LastName"] = patient.LastName };

    /// <summary>
    /// Posts the full admission form of the ward for the patient into the bed.
    /// </summary>
    private async Task AdmitFull(Station s, int bed, Dictionary<string, string> patient)
    {
        // Opens the form before posting, as every admission post in these tests does.
        await s.Browser.Get($"/HIS/InpAdmission/_CreateFull?locationId={s.WardId}", ajax: true);
        await s.Browser.Post($"/HIS/InpAdmission/CreateInpatientAdmissionFull?locationId={s.WardId}", Form(s, bed, patient));
    }

    /// <summary>
    /// Single throws on zero or several rows, so this also asserts that the patient has exactly one
    /// admission and one ward detail.
    /// </summary>
    private (Admission Admission, AdmissionWardDetail Detail, BedStatusType? Bed) InBed(int patientId) => factory.Query(db =>
    {
        var admission = db.Admissions.Single(a => a.PatientID == patientId);
        var detail = db.AdmissionWardDetail.Single(d => d.AdmissionId == admission.Id);
        return (admission, detail, db.Locations.Single(l => l.Id == detail.BedId).BedStatusType);
    });

    /// <summary>
    /// Marker that the response page carries after a successful post. Every test here treats its
    /// presence as success.
    /// </summary>
    private const string Valid = "name=\"IsValid\" type=\"hidden\" value=\"True\"";

    [Fact]
    public async Task TheNurseStationListsTheWardsInpatientsOfTheShift()
    {
        var s = await OpenStation("ایستگاه");
        var patient = AddPatient("ایستگاهی");
        // Admits a patient on file into the first bed, so the station's lists below have exactly
        // one row.
        await AdmitFull(s, s.Beds[0], Known(patient));
        Assert.Contains(Valid, s.Browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await s.Browser.Get("/HIS/InpAdmission/NurseStation")).StatusCode);
        Assert.Contains(s.WardName, s.Browser.LastPage);
        Assert.Contains("GetInPatientsData?locationId=", s.Browser.LastPage);
        // The empty entry checks the default order. Each other entry sorts by a Persian column
        // title in one direction, and every variant must still return the single patient.
        foreach (var sort in new[] { "", "&sort=نام بیمار&order=asc", "&sort=پزشک&order=desc", "&sort=کد ملی&order=asc", "&sort=تاریخ&order=desc" })
        {
            Assert.Equal(HttpStatusCode.OK, (await s.Browser.Get($"/HIS/InpAdmission/GetInPatientsData?offset=0&limit=50&locationId={s.WardId}{sort}", ajax: true)).StatusCode);
            Assert.Contains("\"total\":1", s.Browser.LastPage);
            // The list shows the name as last name followed by first name.
            Assert.Contains($"\"نام بیمار\":\"ایستگاهی علی\"", s.Browser.LastPage);
        }

        Assert.Equal(HttpStatusCode.OK, (await s.Browser.Get("/HIS/InpAdmission/InPatientAdmission")).StatusCode);
        using var scope = factory.Services.CreateScope();
        // The admin user's id is looked up through UserManager, because AdmissionLimitList is
        // queried per user as well as per ward.
        var adminId = (await scope.ServiceProvider.GetRequiredService<UserManager<User>>().FindByNameAsync("admin"))!.Id;
        await s.Browser.Get($"/HIS/InpAdmission/AdmissionLimitList?offset=0&limit=10&locationId={s.WardId}&userId={adminId}", ajax: true);
        Assert.Contains($"\"PatientId\":{patient.Id}", s.Browser.LastPage);
    }

    [Fact]
    public async Task TheFullFormRegistersANewPatientIntoAFreeBed()
    {
        var s = await OpenStation("کامل");
        Assert.Equal(HttpStatusCode.OK, (await s.Browser.Get($"/HIS/InpAdmission/_CreateFull?locationId={s.WardId}", ajax: true)).StatusCode);
        Assert.Contains(s.WardName, s.Browser.LastPage);
        Assert.Contains("پزشک کامل", s.Browser.LastPage);
        await s.Browser.Get($"/HIS/InpAdmission/GetRoomsJson?id={s.WardId}", ajax: true);
        Assert.Contains($"\"Id\":{s.RoomId}", s.Browser.LastPage);
        await s.Browser.Get($"/HIS/InpAdmission/GetFreeBedsForAutoComplete?id={s.RoomId}", ajax: true);
        // Both beds are still free, and the test picks the second one from the autocomplete list.
        Assert.Contains($"\"id\":{s.Beds[1]}", s.Browser.LastPage);

        var code = NationalCodes.New();
        // PatientId "0" with an unknown code makes the full form register a new patient along with
        // the admission.
        await AdmitFull(s, s.Beds[1], new()
        {
            ["NationalCode"] = code, ["PatientId"] = "0", ["FirstName"] = "زهرا", ["LastName"] = "بستری", ["FatherName"] = "محمد",
            ["PhoneNumber"] = "09351112233", ["Gender"] = "2", ["InsuranceNo"] = "7788"
        });
        Assert.Contains(Valid, s.Browser.LastPage);
        var patient = factory.Query(db => db.Patients.Include(p => p.PatientRecords).Single(p => p.NationalCode == code));
        Assert.Equal(("زهرا", "محمد"), (patient.FirstName, patient.FatherName));
        var (admission, detail, bed) = InBed(patient.Id);
        // The full form stores an Inpatient admission with discharge type Bedriden while the
        // patient is in bed, along with the posted ward, doctor, both insurers and insurance
        // number.
        Assert.Equal((AdmissionType.Inpatient, DischargeType.Bedriden, s.WardId, s.Desk.DoctorId, s.Desk.PrimaryId, s.Desk.SecondId, "7788"),
            (admission.AdmissionType, admission.DischargeType, admission.LocationID, admission.DoctorID, admission.InsurerID, admission.InsurerID2, admission.InsuranceNo));
        // The ward detail stays open (no EndDate) and takes its room name from the room. The bed
        // turns from Empty to InUse.
        Assert.Equal((s.Beds[1], "اتاق کامل", (DateTime?)null, BedStatusType.InUse), (detail.BedId, detail.RoomName, detail.EndDate, bed));
    }

    [Fact]
    public async Task TheAldavoFormAdmitsAKnownPatientAndReservesTheBed()
    {
        var s = await OpenStation("رزرو");
        var patient = AddPatient("رزروی");
        Assert.Equal(HttpStatusCode.OK, (await s.Browser.Get($"/HIS/InpAdmission/_CreateAldavo?locationId={s.WardId}", ajax: true)).StatusCode);
        Assert.Contains(s.WardName, s.Browser.LastPage);
        // new(Known(patient)) copies the identity fields, and the initializer then adds the extra
        // fields of this form.
        await s.Browser.Post($"/HIS/InpAdmission/CreateInpatientAdmissionAldavo?locationId={s.WardId}", Form(s, s.Beds[0], new(Known(patient))
        {
            ["FatherName"] = "کاظم", ["PhoneNumber"] = "09121234567", ["PatientAccompanyName"] = "همراه رزرو"
        }));
        Assert.Contains(Valid, s.Browser.LastPage);
        var (admission, detail, bed) = InBed(patient.Id);
        // The Aldavo form leaves the bed in Block, not InUse, and stores the accompanying person's
        // name on the admission.
        Assert.Equal((s.WardId, "همراه رزرو", s.Beds[0], BedStatusType.Block), (admission.LocationID, admission.PatientAccompanyName, detail.BedId, bed));
        // A father name posted for a patient on file is written back to the patient row.
        Assert.Equal("کاظم", factory.Query(db => db.Patients.Single(p => p.Id == patient.Id).FatherName));
    }

    [Fact]
    public async Task TheBackOfficeFormAdmitsAPatientOnFileWithARecordNumber()
    {
        var s = await OpenStation("پرونده");
        var patient = AddPatient("پرونده دار");
        // All three back-office form variants must open. The page checked next comes from the last
        // one, Create.
        foreach (var action in new[] { "Create2", "Create3", "Create" })
            Assert.Equal(HttpStatusCode.OK, (await s.Browser.Get($"/HIS/InpAdmission/{action}?locationId={s.WardId}", ajax: true)).StatusCode);
        Assert.Contains(s.WardName, s.Browser.LastPage);
        await s.Browser.Post($"/HIS/InpAdmission/CreateInpQuanoria?locationId={s.WardId}", Form(s, s.Beds[0], new(Known(patient))));
        Assert.Contains(Valid, s.Browser.LastPage);
        var (admission, detail, bed) = InBed(patient.Id);
        // The test expects insurer ids of 1 for both insurers, not the desk's insurers that Form
        // posts.
        Assert.Equal((s.WardId, 1, 1, s.Beds[0], BedStatusType.InUse), (admission.LocationID, admission.InsurerID, admission.InsurerID2, detail.BedId, bed));
        // Exactly one patient record is created for a patient who had none.
        Assert.Single(factory.Query(db => db.PatientRecords.Where(r => r.PatientID == patient.Id).ToList()));
    }

    [Fact]
    public async Task TheBackOfficeFormOffersAWardWhoseBedIsMadeOnTheCentresScreen()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        // The ward, room and bed are made through the centre's location screen instead of being
        // seeded directly. Each AddLocation returns the new id, which becomes the next level's
        // parent.
        var ward = await browser.AddLocation("بخش مرکزی", LocationReceptionType.Ward, centre.Id);
        await browser.AddLocation("تخت مرکزی", LocationReceptionType.Bed, await browser.AddLocation("اتاق مرکزی", LocationReceptionType.Room, ward));

        await browser.Get($"/HIS/InpAdmission/Create?locationId={ward}", ajax: true);
        // The back-office form must offer this ward as an option once its bed exists.
        Assert.Contains($"<option value=\"{ward}\">بخش مرکزی</option>", browser.LastPage);
    }

    [Fact]
    public async Task ANurseEditsTheAdmissionsDoctorsAndInsuranceNumbers()
    {
        var s = await OpenStation("ویرایش");
        var patient = AddPatient("ویرایشی");
        await AdmitFull(s, s.Beds[0], Known(patient));
        var id = InBed(patient.Id).Admission.Id;

        Assert.Equal(HttpStatusCode.OK, (await s.Browser.Get($"/HIS/InpAdmission/Edit?id={id}&locationid={s.WardId}", ajax: true)).StatusCode);
        // The edit form posts back to the same admission id with a lowercase locationid query.
        Assert.Contains($"action=\"/HIS/InpAdmission/Edit/{id}?locationid={s.WardId}\"", s.Browser.LastPage);
        Assert.Contains("پزشک ویرایش", s.Browser.LastPage);
        // Only doctors, reason and insurance numbers are posted. The bed and patient fields are
        // left out.
        await s.Browser.Post($"/HIS/InpAdmission/Edit/{id}?locationid={s.WardId}", new()
        {
            ["AdmissionID"] = id.ToString(), ["LocationId"] = s.WardId.ToString(), ["ReasonId"] = s.Desk.ReasonId.ToString(),
            ["DoctorId"] = s.Desk.DoctorId.ToString(), ["AdmittingDoctorId"] = s.Desk.DoctorId.ToString(), ["ReferringDoctorId"] = s.Desk.DoctorId.ToString(),
            ["InsuranceNo"] = "1234", ["InsuranceSerialNo1"] = "S-9", ["InsuranceNo2"] = "5678", ["Insurer2Percent"] = "0"
        });
        Assert.Contains(Valid, s.Browser.LastPage);
        var admission = factory.Query(db => db.Admissions.Single(a => a.Id == id));
        // The posted field InsuranceSerialNo1 ends up in the admission's InsuranceSerialNo.
        Assert.Equal(("1234", "S-9", "5678"), (admission.InsuranceNo, admission.InsuranceSerialNo, admission.InsuranceNo2));

        // The route id (id + 1) differs from the posted AdmissionID, and that mismatch must
        // produce the read error.
        await s.Browser.Post($"/HIS/InpAdmission/Edit/{id + 1}?locationid={s.WardId}", new() { ["AdmissionID"] = id.ToString(), ["LocationId"] = s.WardId.ToString(), ["ReasonId"] = s.Desk.ReasonId.ToString() });
        Assert.Contains("خطا در خواندن داده های بیمار", s.Browser.LastPage);
    }

    [Fact]
    public async Task AdmissionRefusesAPatientInBedAnotherWardOrAMismatchedPatient()
    {
        // Three beds leave free beds for the refused attempts after the first admission.
        var s = await OpenStation("قواعد", beds: 3);
        var patient = AddPatient("قاعده");
        await AdmitFull(s, s.Beds[0], Known(patient));
        Assert.Contains(Valid, s.Browser.LastPage);

        // The same patient, still in bed, is refused by both the full form and the back-office
        // form.
        await AdmitFull(s, s.Beds[1], Known(patient));
        Assert.Contains("بیمار در بخش بستری است. امکان پذیرش مجدد وجود ندارد", s.Browser.LastPage);
        await s.Browser.Post($"/HIS/InpAdmission/CreateInpQuanoria?locationId={s.WardId}", Form(s, s.Beds[1], new(Known(patient))));
        Assert.Contains("بیمار در بخش بستری است. امکان پذیرش مجدد وجود ندارد", s.Browser.LastPage);

        var other = AddPatient("دیگری");
        // The national code belongs to the other patient but PatientId points at the first one, so
        // the two don't match.
        await AdmitFull(s, s.Beds[1], new(Known(other)) { ["PatientId"] = patient.Id.ToString() });
        Assert.Contains("شناسه بیمار و کد ملی هم خوانی ندارد. بیمار شناسایی نشد", s.Browser.LastPage);
        // the form's fields under the action's parameter name, for another location than the route's
        await s.Browser.Post($"/HIS/InpAdmission/CreateInpatientAdmissionAldavo?locationId={s.Desk.WardId}",
            Form(s, s.Beds[1], Known(other)).ToDictionary(f => "viewmodel." + f.Key, f => f.Value));
        // The Aldavo action answers this post with its read error.
        Assert.Contains("خطا در خواندن داده ها. مجدد پذیرش نمایید.", s.Browser.LastPage);
        // An unknown national code together with a real patient id is refused as an unrecognised
        // patient.
        await s.Browser.Post($"/HIS/InpAdmission/CreateInpQuanoria?locationId={s.WardId}", Form(s, s.Beds[1], new() { ["NationalCode"] = NationalCodes.New(), ["PatientId"] = other.Id.ToString() }));
        Assert.Contains("بیمار شناخته نشد. در سامانه معتبر نبوده است", s.Browser.LastPage);
        // None of the refused posts above stored an admission for the other patient.
        Assert.Empty(factory.Query(db => db.Admissions.Where(a => a.PatientID == other.Id).ToList()));
    }

    [Fact]
    public async Task AnOccupiedBedLeavesTheFormsAndABedOutsideTheCentresWardsIsRefused()
    {
        // A single bed, so one admission fills the whole ward.
        var s = await OpenStation("تخت پر", beds: 1);
        var patient = AddPatient("تختی");
        await AdmitFull(s, s.Beds[0], Known(patient));
        Assert.Contains(Valid, s.Browser.LastPage);

        await s.Browser.Get($"/HIS/InpAdmission/GetFreeBedsForAutoComplete?id={s.RoomId}", ajax: true);
        // With the only bed in use, the room's free-bed list is an empty JSON array.
        Assert.Equal("[]", s.Browser.LastPage);
        await s.Browser.Get($"/HIS/InpAdmission/_CreateFull?locationId={s.WardId}", ajax: true);
        // A ward without free beds disappears from the full and back-office forms.
        Assert.DoesNotContain(s.WardName, s.Browser.LastPage);
        await s.Browser.Get($"/HIS/InpAdmission/Create?locationId={s.WardId}", ajax: true);
        Assert.DoesNotContain(s.WardName, s.Browser.LastPage);

        var other = AddPatient("بی تخت");
        await s.Browser.Get($"/HIS/InpAdmission/_CreateAldavo?locationId={s.WardId}", ajax: true);
        // The desk's ward id is posted as BedId, a location outside this station's beds. The save
        // fails and no admission is stored.
        await s.Browser.Post($"/HIS/InpAdmission/CreateInpatientAdmissionAldavo?locationId={s.WardId}", Form(s, s.Desk.WardId, Known(other)));
        Assert.Contains("پذیرش انجام نشد. خطا هنگام ذخیره سازی", s.Browser.LastPage);
        Assert.Empty(factory.Query(db => db.Admissions.Where(a => a.PatientID == other.Id).ToList()));
    }

    [Fact]
    public async Task TheBackOfficeFormKeepsTheRecordAWardWithItsOwnDocumentsGaveThePatient()
    {
        var s = await OpenStation("سند بخش");
        // ExecuteUpdate sets IsSepratedDocuments in the database directly, so the ward keeps its
        // own patient records.
        factory.Query(db => db.Locations.Where(l => l.Id == s.WardId).ExecuteUpdate(u => u.SetProperty(l => l.IsSepratedDocuments, true)));
        var patient = AddPatient("سند دار");
        // An existing record, 770, that this ward already gave the patient.
        factory.Add(new PatientRecords { RecordNo = "770", NationalCode = patient.NationalCode, PatientID = patient.Id, LocationID = s.WardId });

        await s.Browser.Get($"/HIS/InpAdmission/Create?locationId={s.WardId}", ajax: true);
        await s.Browser.Post($"/HIS/InpAdmission/CreateInpQuanoria?locationId={s.WardId}", Form(s, s.Beds[0], Known(patient)));
        Assert.Contains(Valid, s.Browser.LastPage);
        Assert.Equal("770", Assert.Single(factory.Query(db => db.PatientRecords.Where(r => r.PatientID == patient.Id).ToList())).RecordNo);
    }

    [Fact]
    public async Task TheFullAndTheBackOfficeFormsRefuseABedAlreadyInUse()
    {
        // One bed. The first admission fills it, and later posts target that same bed.
        var s = await OpenStation("تخت اشغال", beds: 1);
        await AdmitFull(s, s.Beds[0], Known(AddPatient("اول تخت")));
        Assert.Contains(Valid, s.Browser.LastPage);

        var second = AddPatient("دوم تخت");
        await AdmitFull(s, s.Beds[0], Known(second));
        Assert.Contains("پذیرش انجام نشد. خطا هنگام ذخیره سازی", s.Browser.LastPage);
        var third = AddPatient("سوم تخت");
        await s.Browser.Get($"/HIS/InpAdmission/Create?locationId={s.WardId}", ajax: true);
        await s.Browser.Post($"/HIS/InpAdmission/CreateInpQuanoria?locationId={s.WardId}", Form(s, s.Beds[0], Known(third)));
        Assert.Contains("پذیرش انجام نشد. خطا هنگام ذخیره سازی", s.Browser.LastPage);
        // Both refused posts left no admission for the second or third patient.
        Assert.False(factory.Query(db => db.Admissions.Any(a => a.PatientID == second.Id || a.PatientID == third.Id)));
    }
}

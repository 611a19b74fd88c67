/*
 * Drives the reception desk's admission forms through a signed-in browser and checks both the
 * stored rows and the ward's day list. Each test calls OpenDesk to get its own new clinic ward,
 * with the admin linked as the ward's provider, so tests sharing the WebAppFactory fixture never
 * read each other's admissions. Form builds the posted fields from that desk's ids, and a test
 * overrides only the field its rule is about. Tests GET a form before posting it, then read
 * results through Admissions, factory.Query or DaysList.
 */
using System.Net;
using Common.Utilities;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The admission forms of the reception desk (AdmissionsController): re-admit a known patient
/// (Create), register the patient and the admission together (the full CreateAdmissionWithPatient /
/// CreateWithPatient and the short CreateInCompleteAdmission / CreateInComplete forms) and the free
/// admission with no insurer (CreateFreeAdmission); each admission shows in the ward's day's list.
/// </summary>
public class HisAdmissionCreateTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Computed once when the class is initialised and reused as the posted visit date by every
    /// test in the class.
    /// </summary>
    private static readonly string Today = DateTime.Today.ConvertMiladiToShamsi();

    /// <summary>
    /// Signs in at the first centre and opens the reception desk of a new clinic ward whose provider
    /// is the admin.
    /// </summary>
    private async Task<(Browser Browser, ClinicDesk Desk, string AdminId)> OpenDesk(string name)
    {
        // A fresh Browser per desk keeps each test's sign-in and last page apart.
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        // The desk's labels end with the name given here, which later tests look for in the form
        // pages.
        var desk = ClinicDesk.Make(factory, name);
        using var scope = factory.Services.CreateScope();
        // The admin is found by user name, and the ! assumes that user exists. The id is kept as a
        // string because it is posted as ProviderId and compared with the stored ProviderID.
        var adminId = (await scope.ServiceProvider.GetRequiredService<UserManager<User>>().FindByNameAsync("admin"))!.Id.ToString();
        // The provider link is added before the reception page is requested, so the ward already
        // has it when the desk opens.
        factory.Add(new LocationsProviderUsers { LocationId = desk.WardId, UserID = adminId });
        // Setup fails here if the new ward's reception page does not answer OK.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/Reception/{desk.WardId}")).StatusCode);
        return (browser, desk, adminId);
    }

    /// <summary>
    /// Each patient gets a new code from NationalCodes.New, so patients made by different tests
    /// don't share one. Only the last name varies between callers.
    /// </summary>
    private Patient AddPatient(string lastName) =>
        factory.Add(new Patient { FirstName = "مریم", LastName = lastName, NationalCode = NationalCodes.New(), PhoneNumber = "09121234567", IsActive = true });

    /// <summary>
    /// The defaults are the desk's ward, reason, doctor and both insurers, with the admin as
    /// provider and a Clinic admission dated Today. Entries in more replace or add keys; for
    /// example, more = {InsurerID2: PrimaryId} posts the same insurer twice.
    /// </summary>
    private static Dictionary<string, string> Form(ClinicDesk desk, string adminId, Dictionary<string, string> more)
    {
        var form = new Dictionary<string, string>
        {
            ["LocationId"] = desk.WardId.ToString(), ["AdmissionType"] = "Clinic", ["PersianVisitDate"] = Today, ["ReasonID"] = desk.ReasonId.ToString(),
            ["InsurerID"] = desk.PrimaryId.ToString(), ["InsurerID2"] = desk.SecondId.ToString(), ["PageNo"] = "0",
            ["DoctorId"] = desk.DoctorId.ToString(), ["ProviderId"] = adminId
        };
        // The indexer is used rather than Add, so a key already among the defaults is overwritten
        // instead of throwing.
        foreach (var (key, value) in more)
            form[key] = value;
        return form;
    }

    /// <summary>
    /// Requests the first 50 rows of the ward as the table's ajax call does, and returns the raw
    /// JSON text; callers only search it for a FullName entry.
    /// </summary>
    private async Task<string> DaysList(Browser browser, int wardId)
    {
        await browser.Get($"/HIS/Admissions/GetData?offset=0&limit=50&locationid={wardId}", ajax: true);
        return browser.LastPage;
    }

    /// <summary>
    /// Ordered by Id, so the first admission comes first when turn numbers are compared.
    /// </summary>
    private List<Admission> Admissions(int patientId) =>
        factory.Query(db => db.Admissions.Where(a => a.PatientID == patientId).OrderBy(a => a.Id).ToList());

    [Fact]
    public async Task AClerkReadmitsAKnownPatientAndSeesTheAdmissionInTheDaysList()
    {
        // Re-admission path: look the patient up by national code, open Create, post it, then
        // check the stored admission, the patient's last insurance number and the day list.
        var (browser, desk, adminId) = await OpenDesk("مجدد");
        var patient = AddPatient("ناصری");

        // The lookup must return this patient's id, which the form then posts as PatientId.
        await browser.Get($"/HIS/Admissions/GetPatientInfoBy?nationalcode={patient.NationalCode}&locationId={desk.WardId}", ajax: true);
        Assert.Contains($"\"PatientId\":{patient.Id}", browser.LastPage);
        // The form must list the insurer, doctor and reason labels the desk was made with.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/Create?locationid={desk.WardId}", ajax: true)).StatusCode);
        Assert.Contains("پایه مجدد", browser.LastPage);
        Assert.Contains("پزشک مجدد", browser.LastPage);
        Assert.Contains("بیماری مجدد", browser.LastPage);

        await browser.Post($"/HIS/Admissions/Create?locationid={desk.WardId}", Form(desk, adminId, new()
        {
            ["NationalCode"] = patient.NationalCode, ["PatientId"] = patient.Id.ToString(), ["InsuranceNo"] = "55501"
        }));
        // A successful post returns the form with its hidden IsValid field set to True; a refused
        // post sets it to False and adds its message.
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        var admission = Admissions(patient.Id).Single();
        // All fields are compared in one tuple. Insurer2Percent is not posted, so the 100 comes
        // from the action.
        Assert.Equal((desk.WardId, desk.DoctorId, desk.PrimaryId, desk.SecondId, "55501", 100, adminId),
            (admission.LocationID, admission.DoctorID, admission.InsurerID, admission.InsurerID2, admission.InsuranceNo, admission.Insurer2Percent, admission.ProviderID));
        // The posted InsuranceNo is also written back to the patient as LastInsuranceNo1.
        Assert.Equal("55501", factory.Query(db => db.Patients.Single(p => p.Id == patient.Id).LastInsuranceNo1));
        Assert.Contains("\"FullName\":\"ناصری - مریم\"", await DaysList(browser, desk.WardId));
    }

    [Fact]
    public async Task ReadmitRefusesAnUnknownPatientOrAnotherLocationAndCountsOneInsurerOnce()
    {
        var (browser, desk, adminId) = await OpenDesk("قواعد مجدد");
        var patient = AddPatient("قاسمی");
        // Location id 0 is not a ward, so Create redirects instead of showing the form.
        Assert.Equal(HttpStatusCode.Redirect, (await browser.Get("/HIS/Admissions/Create?locationid=0", ajax: true)).StatusCode);

        await browser.Get($"/HIS/Admissions/Create?locationid={desk.WardId}", ajax: true);
        // A new national code paired with patient id 1 does not identify a patient, so the
        // patient-read error comes back with IsValid False.
        await browser.Post($"/HIS/Admissions/Create?locationid={desk.WardId}", Form(desk, adminId, new() { ["NationalCode"] = NationalCodes.New(), ["PatientId"] = "1" }));
        Assert.Contains("خطا در خواندن اطلاعات بیمار! کد ملی و مشخصات بیمار را بررسی نمایید.", browser.LastPage);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);

        // the form's fields under the action's parameter name, for another location than the route's
        var other = Form(desk, adminId, new() { ["NationalCode"] = patient.NationalCode, ["PatientId"] = patient.Id.ToString(), ["LocationId"] = desk.CentreId.ToString() })
            .ToDictionary(f => "vm." + f.Key, f => f.Value);
        // The body's LocationId (the centre) differs from the route's locationid (the ward), and
        // the action answers with its data-read error.
        await browser.Post($"/HIS/Admissions/Create?locationid={desk.WardId}", other);
        Assert.Contains("خطا در خواندن داده ها. مجدد پذیرش نمایید.", browser.LastPage);
        // Neither refused post stored an admission for this patient.
        Assert.Empty(Admissions(patient.Id));

        // Posting the primary insurer again as InsurerID2 makes the action store 1 as the second
        // insurer, so one insurer is counted once.
        await browser.Post($"/HIS/Admissions/Create?locationid={desk.WardId}", Form(desk, adminId, new()
        {
            ["NationalCode"] = patient.NationalCode, ["PatientId"] = patient.Id.ToString(), ["InsurerID2"] = desk.PrimaryId.ToString()
        }));
        var admission = Admissions(patient.Id).Single();
        Assert.Equal((desk.PrimaryId, 1), (admission.InsurerID, admission.InsurerID2));
    }

    [Fact]
    public async Task AClerkRegistersAPatientWithTheFullFormAndReadmitsWithTheShortForm()
    {
        var (browser, desk, adminId) = await OpenDesk("کامل");
        var code = NationalCodes.New();

        // On the full form the patient is new: no PatientId is posted, and one post creates the
        // patient, a patient record and the admission.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/CreateAdmissionWithPatient?locationid={desk.WardId}", ajax: true)).StatusCode);
        Assert.Contains("پزشک کامل", browser.LastPage);
        await browser.Post($"/HIS/Admissions/CreateWithPatient?locationid={desk.WardId}", Form(desk, adminId, new()
        {
            ["NationalCode"] = code, ["FirstName"] = "سارا", ["LastName"] = "کریمی", ["PhoneNumber"] = "09351112233", ["Gender"] = "2", ["FatherName"] = "حسن"
        }));
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        var patient = factory.Query(db => db.Patients.Include(p => p.PatientRecords).Single(p => p.NationalCode == code));
        Assert.Equal(("سارا", "حسن"), (patient.FirstName, patient.FatherName));
        // Exactly one patient record is made with the new patient.
        Assert.Single(patient.PatientRecords);
        var first = Admissions(patient.Id).Single();
        // The primary insurer's share is stored as 70 percent, and this first admission gets turn
        // number 1.
        Assert.Equal((desk.PrimaryId, 70, 1), (first.InsurerID, first.Insurer1Percent, first.TurnNo));

        await browser.Get($"/HIS/Admissions/GetPatientInfoBy?nationalcode={code}&locationId={desk.WardId}", ajax: true);
        Assert.Contains($"\"PatientId\":{patient.Id}", browser.LastPage);
        // The lookup now finds the new patient and returns the record number made with it.
        Assert.Contains($"\"RecordNo\":\"{patient.PatientRecords.Single().RecordNo}\"", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/CreateInCompleteAdmission?locationid={desk.WardId}", ajax: true)).StatusCode);
        Assert.Contains("پزشک کامل", browser.LastPage);
        // The short form re-admits the known patient. An empty PersianVisitDate is still accepted,
        // and the changed phone number is written back to the patient.
        await browser.Post($"/HIS/Admissions/CreateInComplete?locationid={desk.WardId}", Form(desk, adminId, new()
        {
            ["NationalCode"] = code, ["PatientId"] = patient.Id.ToString(), ["FirstName"] = "سارا", ["LastName"] = "کریمی", ["PhoneNumber"] = "09129998877",
            ["Gender"] = "2", ["PersianVisitDate"] = ""
        }));
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        // The patient's two admissions, in Id order, carry turns 1 and 2; a null TurnNo would read
        // as 0 and fail.
        Assert.Equal(new[] { 1, 2 }, Admissions(patient.Id).Select(a => a.TurnNo ?? 0));
        Assert.Equal("09129998877", factory.Query(db => db.Patients.Single(p => p.Id == patient.Id).PhoneNumber));
        Assert.Contains("\"FullName\":\"کریمی - سارا\"", await DaysList(browser, desk.WardId));
    }

    [Fact]
    public async Task RegisteringRefusesAnotherPatientsCodeAMissingNameOrDoctorAndAnotherLocation()
    {
        var (browser, desk, adminId) = await OpenDesk("قواعد کامل");
        var patient = AddPatient("رحیمی");
        var another = AddPatient("رحیمی دوم");
        // known pairs one patient's national code with the other patient's id, a mismatch that the
        // register forms must refuse.
        var known = new Dictionary<string, string> { ["NationalCode"] = patient.NationalCode, ["PatientId"] = another.Id.ToString(), ["PhoneNumber"] = "09121234567" };

        await browser.Get($"/HIS/Admissions/CreateAdmissionWithPatient?locationid={desk.WardId}", ajax: true);
        // The full form refuses the mismatch with its message.
        await browser.Post($"/HIS/Admissions/CreateWithPatient?locationid={desk.WardId}", Form(desk, adminId, known));
        Assert.Contains("شناسه بیمار و کد ملی هم خوانی ندارد. بیمار شناسایی نشد", browser.LastPage);
        // A new code with no first or last name fails the required-name rule. The page
        // HTML-encodes the quotes in that message, hence the &#x27; entities.
        await browser.Post($"/HIS/Admissions/CreateWithPatient?locationid={desk.WardId}", Form(desk, adminId, new() { ["NationalCode"] = NationalCodes.New(), ["PhoneNumber"] = "09121234567" }));
        Assert.Contains("وارد کردن &#x27; نام&#x27;الزامی است", browser.LastPage);

        await browser.Get($"/HIS/Admissions/CreateInCompleteAdmission?locationid={desk.WardId}", ajax: true);
        // new(known) copies the mismatch entries, then sets PatientId to match the code, so
        // DoctorId 0 is the only fault and the doctor error shows.
        await browser.Post($"/HIS/Admissions/CreateInComplete?locationid={desk.WardId}", Form(desk, adminId, new(known) { ["PatientId"] = patient.Id.ToString(), ["DoctorId"] = "0" }));
        Assert.Contains("خطا در خواندن داده های پزشک", browser.LastPage);
        // The same vm.-prefixed post with the centre as location, this time against the short
        // form.
        var other = Form(desk, adminId, new(known) { ["PatientId"] = patient.Id.ToString(), ["LocationId"] = desk.CentreId.ToString() }).ToDictionary(f => "vm." + f.Key, f => f.Value);
        await browser.Post($"/HIS/Admissions/CreateInComplete?locationid={desk.WardId}", other);
        Assert.Contains("خطا در خواندن داده ها. مجدد پذیرش نمایید.", browser.LastPage);
        // None of the refused posts stored an admission for either patient.
        Assert.Empty(Admissions(patient.Id));
        Assert.Empty(Admissions(another.Id));
    }

    [Fact]
    public async Task AClerkMakesAFreeAdmissionOfANewPatient()
    {
        var (browser, desk, adminId) = await OpenDesk("آزاد");
        var code = NationalCodes.New();

        // The form opens with the doctors of general services; the clinic's general doctor comes with its level.
        await browser.Get($"/HIS/Admissions/GetDoctorsJson?eduid=1&locationid={desk.WardId}", ajax: true);
        // The desk's doctor is among those returned for eduid 1 at this ward.
        Assert.Contains($"\"Id\":{desk.DoctorId}", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/CreateFreeAdmission?locationid={desk.WardId}", ajax: true)).StatusCode);
        Assert.Contains("آزاد", browser.LastPage);
        // Neither PatientId nor FatherName is posted, so the action creates the patient and fills
        // FatherName with "---".
        await browser.Post($"/HIS/Admissions/CreateFreeAdmission?locationid={desk.WardId}", Form(desk, adminId, new()
        {
            ["NationalCode"] = code, ["FirstName"] = "نرگس", ["LastName"] = "امینی", ["PhoneNumber"] = "09131112233", ["Gender"] = "2", ["EducationLevelId"] = "1"
        }));
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        var patient = factory.Query(db => db.Patients.Single(p => p.NationalCode == code));
        Assert.Equal("---", patient.FatherName);
        var admission = Admissions(patient.Id).Single();
        // The free admission stores 1 for both insurers, whatever InsurerID and InsurerID2 the
        // form carried, and keeps the posted doctor.
        Assert.Equal((1, 1, desk.DoctorId), (admission.InsurerID, admission.InsurerID2, admission.DoctorID));
        Assert.Contains("\"FullName\":\"امینی - نرگس\"", await DaysList(browser, desk.WardId));
    }

    [Fact]
    public async Task AFreeAdmissionRefusesAnotherPatientsCodeAMissingPhoneAndAnotherLocation()
    {
        var (browser, desk, adminId) = await OpenDesk("قواعد آزاد");
        var patient = AddPatient("صفری");

        await browser.Get($"/HIS/Admissions/CreateFreeAdmission?locationid={desk.WardId}", ajax: true);
        // The id is shifted by 1000, so it and the national code don't name the same patient.
        await browser.Post($"/HIS/Admissions/CreateFreeAdmission?locationid={desk.WardId}", Form(desk, adminId, new() { ["NationalCode"] = patient.NationalCode, ["PatientId"] = (patient.Id + 1000).ToString() }));
        Assert.Contains("شناسه بیمار و کد ملی هم خوانی ندارد. بیمار شناسایی نشد", browser.LastPage);
        // A name is given but no phone, and the free form requires the mobile number.
        await browser.Post($"/HIS/Admissions/CreateFreeAdmission?locationid={desk.WardId}", Form(desk, adminId, new() { ["NationalCode"] = NationalCodes.New(), ["FirstName"] = "نرگس", ["LastName"] = "امینی" }));
        Assert.Contains("وارد کردن تلفن همراه الزامی است", browser.LastPage);
        var other = Form(desk, adminId, new() { ["NationalCode"] = patient.NationalCode, ["PatientId"] = patient.Id.ToString(), ["LocationId"] = desk.CentreId.ToString() })
            .ToDictionary(f => "vm." + f.Key, f => f.Value);
        // The vm.-prefixed fields send the centre as location against the ward's route, and the
        // action answers with its data-read error.
        await browser.Post($"/HIS/Admissions/CreateFreeAdmission?locationid={desk.WardId}", other);
        Assert.Contains("خطا در خواندن داده ها. مجدد پذیرش نمایید.", browser.LastPage);
        // No refused post stored an admission for the patient.
        Assert.Empty(Admissions(patient.Id));
    }
}

/*
 * Drives the reception desk's patient look-ups through an HTTP browser against WebAppFactory,
 * after seeding rows directly with factory.Add and factory.Query. Desk signs in and builds a
 * clinic ward under the first centre, then sets how far back the admission form's service list
 * reaches. Rasa switches the ward's secondary insurer to a web service at the centre. Visited and
 * Visit write a patient, a clinic admission, its service events and an optional payment, so each
 * test controls debt and history exactly. The assertions then read the JSON or HTML the program
 * answers, through the Json helper or browser.LastPage.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Common.Utilities;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The patient look-ups of the reception desk (AdmissionsController): find a patient by national
/// code with their debt and the insurer's answer from the stand-in, a patient's earlier
/// services and the cars and drivers of ambulance missions. Patients, their
/// visits and bills, the insurers' web-service settings and the cars belong to other screens: they
/// are added through PortalDbContext.
/// </summary>
public class HisPatientLookupTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Today's date written in the Shamsi calendar as yyyy/MM/dd, the form the all-clinics service
    /// list prints in its left-to-right day cell.
    /// </summary>
    private static readonly string Today = DateTime.Today.ConvertMiladiToShamsi("yyyy/MM/dd");

    /// <summary>A clinic ward whose admission forms list this month's services, and a browser at its centre.</summary>
    private async Task<(Browser Browser, ClinicDesk Desk)> Desk(string name, ShowServiceListOnAdmit window = ShowServiceListOnAdmit.ThisMounth)
    {
        // Each call gets its own signed-in browser and its own named desk, so tests sharing the
        // fixture do not see each other's wards or patients.
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = ClinicDesk.Make(factory, name);
        // The window is written straight into the ward row, so the admission pages pick it up
        // without going through the settings screen.
        factory.Query(db => db.Locations.Where(l => l.Id == desk.WardId).ExecuteUpdate(s => s.SetProperty(l => l.ShowServiceListOnAdmit, window)));
        // The location settings are cached under the centre's id; dropping the entry makes the
        // next request read the window just written instead of an earlier cached value.
        factory.Services.GetRequiredService<IMemoryCache>().Remove($"LocationSettings_{desk.CentreId}");
        return (browser, desk);
    }

    /// <summary>Gives the desk's secondary insurer Rasa's web service at the centre, with the stand-in's account.</summary>
    private void Rasa(ClinicDesk desk)
    {
        // Only the secondary insurer gets the web-service type, so tests can contrast it with the
        // primary insurer, which has none.
        factory.Query(db => db.Insurers.Where(i => i.Id == desk.SecondId).ExecuteUpdate(s => s.SetProperty(i => i.InsuranceWebServiceType, InsuranceWebServiceType.Rasa)));
        // The web service is switched on per centre and insurer, with the account the program
        // sends to the insurer's web service.
        factory.Query(db => db.InsurersLocations.Where(l => l.LocationId == desk.CentreId && l.InsurerId == desk.SecondId).ExecuteUpdate(s => s
            .SetProperty(l => l.WebServiceIsActive, true).SetProperty(l => l.WebServiceUserName, "stand-in-user")
            .SetProperty(l => l.WebServicePassword, "stand-in-password").SetProperty(l => l.WebServiceEconomicCode, "411111111111")));
    }

    /// <summary>A patient with a record at the centre and one visit of the ward with these services, of which <paramref name="paid"/> was paid.</summary>
    private Patient Visited(ClinicDesk desk, string lastName, decimal paid, int daysAgo = 0, params (long ServiceId, decimal Qty, decimal PayAmount)[] services)
    {
        // NationalCodes.New gives a fresh code each call, so look-ups by national code find
        // exactly this patient.
        var patient = factory.Add(new Patient { FirstName = "مریم", LastName = lastName, NationalCode = NationalCodes.New(), PhoneNumber = "09121234567", IsActive = true });
        // The record sits at the centre, not the ward, and its number is "P-" plus the patient id,
        // which later assertions rebuild the same way.
        factory.Add(new PatientRecords { PatientID = patient.Id, LocationID = desk.CentreId, NationalCode = patient.NationalCode, RecordNo = "P-" + patient.Id, IsActive = true });
        Visit(desk, patient, paid, daysAgo, services);
        return patient;
    }

    /// <summary>
    /// Adds one clinic admission to an existing patient, letting a test give one patient several
    /// visits on different days.
    /// </summary>
    private Admission Visit(ClinicDesk desk, Patient patient, decimal paid, int daysAgo, params (long ServiceId, decimal Qty, decimal PayAmount)[] services)
    {
        // The visit is placed at 09:00, daysAgo days before today; for example, daysAgo 40 with a
        // window of today keeps its services out of the list.
        var day = DateTime.Today.AddDays(-daysAgo).AddHours(9);
        // Both insurer ids are 1, and the initial biography is the text the all-clinics history
        // later shows beside each service.
        var admission = factory.Add(new Admission
        {
            PatientID = patient.Id, LocationID = desk.WardId, DoctorID = desk.DoctorId, AdmissionType = AdmissionType.Clinic, VisitDate = day, DateIn = day,
            InsurerID = 1, InsurerID2 = 1, InitialBiography = "سردرد", IsActive = true
        });
        // Each tuple becomes one service event whose total and pay amount are the given amount as
        // is, not multiplied by the quantity.
        foreach (var (serviceId, qty, payAmount) in services)
            factory.Add(new ServiceEvent { AdmissionId = admission.Id, MasterServiceId = serviceId, Qty = qty, TotalAmount = payAmount, PayAmount = payAmount, IsActive = true });
        // A payment is written only when paid is above zero; the debt checks compare it with the
        // services' pay amounts, so 100000 paid against 150000 leaves the patient in debt.
        if (paid > 0)
            factory.Add(new BillingAccount { AdmissionId = admission.Id, Amount = paid, CashOperationType = CashOperationType.Income, IsActive = true });
        return admission;
    }

    /// <summary>
    /// Fails the test on any status other than 200, then parses the whole body; an empty answer
    /// sent as the JSON string "" parses to a string element, which callers read with GetString.
    /// </summary>
    private static async Task<JsonElement> Json(Browser browser, string url)
    {
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(url, ajax: true)).StatusCode);
        return JsonSerializer.Deserialize<JsonElement>(browser.LastPage);
    }

    /// <summary>
    /// A patient owing money is found by national code, checked with the insurer's web service,
    /// shown with a photo and matched to their record number.
    /// </summary>
    [Fact]
    public async Task AClerkFindsAPatientWithTheirDebtAndTheInsurersAnswer()
    {
        var (browser, desk) = await Desk("یافتن بیمار");
        Rasa(desk);
        // One service of 150000 against 100000 paid leaves 50000 owed, which is why IsIndebt is
        // expected to be true.
        var patient = Visited(desk, "ناصری", 100000, 0, (desk.Service1, 1, 150000));

        // The look-up names the ward while the record is kept at the centre; the expected RecordNo
        // shows the record is still found.
        var local = await Json(browser, $"/HIS/Admissions/GetPatientInfoBy?nationalcode={patient.NationalCode}&locationId={desk.WardId}");
        Assert.Equal((patient.Id, "P-" + patient.Id, "ناصری", true), (local.GetProperty("PatientId").GetInt32(), local.GetProperty("RecordNo").GetString(),
            local.GetProperty("LastName").GetString(), local.GetProperty("IsIndebt").GetBoolean()));
        // GetPatientInfos answers the same record as a JSON string
        var infos = await Json(browser, $"/HIS/Admissions/GetPatientInfos?nationalcode={patient.NationalCode}&locationid={desk.WardId}");
        // The value is itself a JSON string, so it is parsed a second time before PatientId can be
        // read.
        Assert.Equal(patient.Id, JsonSerializer.Deserialize<JsonElement>(infos.GetString()!).GetProperty("PatientId").GetInt32());

        // the insurer with Rasa's web service answers the insured person and their policy; InquiryPerson adds the local debt
        foreach (var action in new[] { "InquiryPerson", "InquiryPersonByPersonCode" })
        {
            // Both actions are asked the same thing of the web-service insurer; they differ only
            // in whether the local debt is added.
            var insured = await Json(browser, $"/HIS/Admissions/{action}?nationalCode={patient.NationalCode}&locationId={desk.WardId}&isForeigners=false&insurerId={desk.SecondId}");
            Assert.True(insured.GetProperty("IsValidInsurance").GetBoolean());
            Assert.StartsWith("رسا : RC-", insured.GetProperty("Message1").GetString());
            Assert.Equal(patient.NationalCode, insured.GetProperty("NationalCode").GetString());
            // Only InquiryPerson sets IsIndebt from the local bills; InquiryPersonByPersonCode
            // answers false for the same indebted patient.
            Assert.Equal(action == "InquiryPerson", insured.GetProperty("IsIndebt").GetBoolean());
        }

        // the insured person's photo, as Base64 and rendered
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/GetImage?id={patient.NationalCode}", ajax: true)).StatusCode);
        // GetImage answers Base64 text; decoding it gives content that carries the national code
        // it was asked for.
        Assert.Contains(patient.NationalCode, Encoding.UTF8.GetString(Convert.FromBase64String(browser.LastPage)));
        // This page renders the same image inline as an SVG data URI, so the code is expected in
        // the HTML as well.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/ConvertRasaWebServiceImageTest?id={patient.NationalCode}")).StatusCode);
        Assert.Contains("<img src=\"data:image/svg", browser.LastPage);
        Assert.Contains(patient.NationalCode, browser.LastPage);

        // the record number is the patient's own at this centre
        await browser.Get($"/HIS/Admissions/IsExistRecordNo?recordno=P-{patient.Id}&patientid={patient.Id}", ajax: true);
        // IsExistRecordNo answers true when the number belongs to the patient given, and false for
        // any other patient id, here the next id.
        Assert.Equal("true", browser.LastPage);
        await browser.Get($"/HIS/Admissions/IsExistRecordNo?recordno=P-{patient.Id}&patientid={patient.Id + 1}", ajax: true);
        Assert.Equal("false", browser.LastPage);
    }

    /// <summary>
    /// Covers the look-up's fallbacks: unknown codes, a fully paid patient, an insurer with no web
    /// service and malformed codes.
    /// </summary>
    [Fact]
    public async Task AnUnknownOrMiswrittenCodeOrAnInsurerWithoutWebServiceIsAnsweredFromTheLocalRecord()
    {
        var (browser, desk) = await Desk("قواعد یافتن");
        Rasa(desk);
        // Paid 150000 against a single service of 150000 leaves nothing owed, so IsIndebt is
        // false.
        var paidUp = Visited(desk, "قاسمی", 150000, 0, (desk.Service1, 1, 150000));
        var unknown = NationalCodes.New();

        // A code with no patient is answered by an empty JSON string rather than an object.
        Assert.Equal("", (await Json(browser, $"/HIS/Admissions/GetPatientInfoBy?nationalcode={unknown}&locationId={desk.WardId}")).GetString());
        var notIndebted = await Json(browser, $"/HIS/Admissions/GetPatientInfoBy?nationalcode={paidUp.NationalCode}&locationId={desk.WardId}");
        Assert.False(notIndebted.GetProperty("IsIndebt").GetBoolean());

        // an insurer with no web service: the local record, written in Persian digits, says why the insurer's answer is missing
        var persianDigits = string.Concat(paidUp.NationalCode.Select(c => (char)('۰' + (c - '0'))));
        // The code is padded with spaces and written in Persian digits, yet the patient is found,
        // so the program trims and normalizes it; the primary insurer has no web service, hence
        // the message.
        var noService = await Json(browser, $"/HIS/Admissions/InquiryPerson?nationalCode= {persianDigits} &locationId={desk.WardId}&isForeigners=false&insurerId={desk.PrimaryId}");
        Assert.Equal((paidUp.Id, false, "اطلاعات بیمه دریافت نشد"),
            (noService.GetProperty("PatientId").GetInt32(), noService.GetProperty("IsValidInsurance").GetBoolean(), noService.GetProperty("Message1").GetString()));

        // a code of nobody here is answered by the insurer alone; a wrong format by nobody
        var insuredOnly = await Json(browser, $"/HIS/Admissions/InquiryPerson?nationalCode={unknown}&locationId={desk.WardId}&isForeigners=false&insurerId={desk.SecondId}");
        // A valid code with no local patient still gets the insurer's answer, with PatientId left
        // at 0.
        Assert.Equal((0, true), (insuredOnly.GetProperty("PatientId").GetInt32(), insuredOnly.GetProperty("IsValidInsurance").GetBoolean()));
        // A five-digit code is refused before any look-up and answered by the empty string.
        Assert.Equal("", (await Json(browser, $"/HIS/Admissions/InquiryPerson?nationalCode=12345&locationId={desk.WardId}&isForeigners=false&insurerId={desk.SecondId}")).GetString());
        Assert.Equal("", (await Json(browser, $"/HIS/Admissions/GetPatientInfoLocalWithHistory?nationalCode={unknown}&locationId={desk.WardId}")).GetString());
    }

    /// <summary>
    /// The patient's earlier services appear from the admission form, summed per service, per
    /// clinic and across all clinics.
    /// </summary>
    [Fact]
    public async Task AClerkSeesThePatientsEarlierServicesFromTheAdmissionForm()
    {
        var (browser, desk) = await Desk("سوابق");
        // The first visit, a day ago, has two services: one with quantity 1 and one with quantity
        // 2.
        var patient = Visited(desk, "سوابقی", 0, 1, (desk.Service1, 1, 150000), (desk.Service2, 2, 120000));
        // A second visit today repeats the first service, so its quantities add up to 1 + 1 = 2.
        Visit(desk, patient, 0, 0, (desk.Service1, 1, 150000));

        // the admission form's patient look-up links the history of the patient it finds
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/CreateAdmissionWithPatient?locationid={desk.WardId}", ajax: true)).StatusCode);
        Assert.Contains("/HIS/Admissions/GetServicesPerformed?id=", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/GetServicesPerformed?id={patient.Id}&locationId={desk.WardId}", ajax: true)).StatusCode);
        // Quantities are summed per service across visits: the first service 1 + 1 = 2, the second
        // one 2.
        Assert.Matches("<td>ویزیت سوابق</td>\\s*<td>2</td>", browser.LastPage);
        Assert.Matches("<td>نوار قلب سوابق</td>\\s*<td>2</td>", browser.LastPage);
        // across all clinics, by the day they were recorded, with the visit's history
        await browser.Get($"/HIS/Admissions/GetServicesPerformed?id={patient.Id}&locationId={desk.WardId}&showAllLocation=true", ajax: true);
        // The all-clinics rows carry an empty cell and then the visit's initial biography after
        // the quantity.
        Assert.Matches("<td>ویزیت سوابق</td>\\s*<td>2</td>\\s*<td></td>\\s*<td>سردرد</td>", browser.LastPage);

        var history = await Json(browser, $"/HIS/Admissions/GetPatientInfoLocalWithHistory?nationalCode={patient.NationalCode}&locationId={desk.WardId}");
        Assert.Equal(2, history.GetProperty("ServicesPerformedCount").GetArrayLength());

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/GetServicesPerformedQuanoriaClinic?id={patient.Id}&locationId={desk.WardId}", ajax: true)).StatusCode);
        // Splitting on the doctor's cell and subtracting one counts its rows: three, one for each
        // service event of the two visits.
        Assert.Equal(3, browser.LastPage.Split("<td>پزشک سوابق</td>").Length - 1);
    }

    /// <summary>
    /// The ward's window setting limits which visits the history lists, and a clinic visit is
    /// counted but an emergency one is not.
    /// </summary>
    [Fact]
    public async Task TheHistoryListsOnlyTheWindowTheClinicChose()
    {
        var (browser, desk) = await Desk("پنجره", ShowServiceListOnAdmit.Today);
        // A visit 40 days back falls outside a window of today and must not appear.
        var patient = Visited(desk, "پنجره ای", 0, 40, (desk.Service1, 1, 150000));
        var emergency = Visit(desk, patient, 0, 0, (desk.Service2, 1, 120000));
        // Made an emergency admission after it is written, so the only thing that excludes it is
        // its type.
        factory.Query(db => db.Admissions.Where(a => a.Id == emergency.Id).ExecuteUpdate(s => s.SetProperty(a => a.AdmissionType, AdmissionType.Emergency)));
        // Today's clinic visit has quantity 3; the expected 3 shows the emergency visit's quantity
        // 1 is not added.
        Visit(desk, patient, 0, 0, (desk.Service2, 3, 120000));

        // today: only today's clinic visit, not the emergency one
        await browser.Get($"/HIS/Admissions/GetServicesPerformed?id={patient.Id}&locationId={desk.WardId}", ajax: true);
        Assert.Contains("خدمات دریافتی از: امروز", browser.LastPage);
        Assert.Matches("<td>نوار قلب پنجره</td>\\s*<td>3</td>", browser.LastPage);
        Assert.DoesNotContain("ویزیت پنجره", browser.LastPage);
        // across all clinics (as GetPatientInfoLocalWithHistory asks), with the day
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/GetServicesPerformed?id={patient.Id}&locationId={desk.WardId}&showAllLocation=true", ajax: true)).StatusCode);
        // With showAllLocation each row begins with the day in the Shamsi calendar, here Today.
        Assert.Matches($"<td dir=\"ltr\">{Today}</td>\\s*<td>نوار قلب پنجره</td>\\s*<td>3</td>", browser.LastPage);

        // no window chosen: nothing
        factory.Query(db => db.Locations.Where(l => l.Id == desk.WardId).ExecuteUpdate(s => s.SetProperty(l => l.ShowServiceListOnAdmit, ShowServiceListOnAdmit.Empty)));
        factory.Services.GetRequiredService<IMemoryCache>().Remove($"LocationSettings_{desk.CentreId}");
        await browser.Get($"/HIS/Admissions/GetServicesPerformed?id={patient.Id}&locationId={desk.WardId}", ajax: true);
        Assert.Contains("خدمتی برای این بیمار ثبت نشده است.", browser.LastPage);
    }

    [Fact]
    public async Task TheAmbulanceDeskListsTheCarsAndDriversOfTheApiAndOfTheCentre()
    {
        // Drivers come from two places: the external car/driver API, read through the program, and
        // the centre's own car and driver rows.
        var (browser, desk) = await Desk("آمبولانس");
        // Both headers go on every request from this client, as the car/driver API requires them.
        var api = new HttpClient { DefaultRequestHeaders = { { "x-api-token", "stand-in-token" }, { "x-api-access-key", "stand-in-key" } } };
        var posted = await api.PostAsJsonAsync(StandIn.Url + "/cars/drivers", new { UserId = "u-1", DriverName = "حسن راننده", CarName = "آمبولانس ۱", Plaque = "۱۲ب۳۴۵" });
        Assert.Equal(HttpStatusCode.Created, posted.StatusCode);

        // the car/driver API's list, through the program
        var drivers = await Json(browser, "/HIS/Admissions/GetCarDriverInfoByUserId?id=u-1");
        // The program joins the car name and plaque as "name - plaque" and passes the driver name
        // through unchanged.
        Assert.Contains(drivers.EnumerateArray(), d => d.GetProperty("driverName").GetString() == "حسن راننده" && d.GetProperty("name").GetString() == "آمبولانس ۱ - ۱۲ب۳۴۵");

        // The ward id in the car type's name keeps it distinct from car types other tests create.
        var carType = new CarType { Name = "آمبولانس " + desk.WardId };
        var car = factory.Add(new Car { Name = "ون", Plaque = "55ج111", LocationId = desk.CentreId, CarType = carType });
        // The second car reuses the first car's type through CarTypeId, which was filled in when
        // the first car was saved.
        var otherCar = factory.Add(new Car { Name = "سواری", Plaque = "66د222", LocationId = desk.CentreId, CarTypeId = car.CarTypeId });
        factory.Add(new CarDriver { CarId = car.Id });
        var retired = factory.Add(new CarDriver { CarId = otherCar.Id });
        // The second car's driver is deactivated after it is written, so it differs from the first
        // only by IsActive.
        factory.Query(db => db.CarDrivers.Where(d => d.Id == retired.Id).ExecuteUpdate(s => s.SetProperty(d => d.IsActive, false)));
        // the centre's own list: its active drivers only
        var names = (await Json(browser, "/get_consumerCarDriverList")).EnumerateArray().Select(d => d.GetProperty("Name").GetString()).ToList();
        // The centre's list names each active driver by car name and plaque; the inactive driver's
        // car is left out.
        Assert.Contains("ون - 55ج111", names);
        Assert.DoesNotContain("سواری - 66د222", names);
    }
}

/*
 * Tests what happens to an admitted inpatient: moves between beds and rooms, single discharge, the
 * ward-wide discharge and readmission, the per-service list and the dashboard indicators. Admit
 * seeds the ward, two rooms and three beds through factory.Add and places a patient with
 * AddInpatient. AddInpatient writes the three pieces of state the screens read: the admission, an
 * open AdmissionWardDetail, and the bed's status set to InUse. Each test then posts through the
 * Browser and reads rows back with Details and Status. Some tests use fixed national codes, while
 * the others use NationalCodes.New.
 */
using System.Net;
using System.Text.Json;
using Common.Utilities;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// HIS inpatients, the forms a row of the nurse station opens: a move to another bed, room or ward,
/// the discharge, the ward's period roll-over, the services of an
/// admission, and the inpatient dashboard.
/// </summary>
public class HisInpatientStayTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Beds: 0 and 1 in the first room, 2 in the second; bed 0 holds the patient.
    /// </summary>
    private record Stay(Browser Browser, ClinicDesk Clinic, int WardId, int[] Rooms, int[] Beds, Patient Patient, Admission Admission);

    /// <summary>
    /// Signed in at the first centre with an inpatient ward of two rooms and three beds, and a
    /// patient admitted three days ago in its first bed (added directly: the admission forms are
    /// tested elsewhere).
    /// </summary>
    private async Task<Stay> Admit(string name, string nationalCode)
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var clinic = ClinicDesk.Make(factory, name);
        var ward = factory.Add(new Locations
        {
            LocationName = "بخش " + name, ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1,
            LocationReceptionType = LocationReceptionType.Ward, InPatientAdmit = true
        });
        // Two rooms with Persian-digit names. Only their ids are kept.
        var rooms = new[] { "۱", "۲" }.Select(r => factory.Add(new Locations
        {
            LocationName = "اتاق " + r + " " + name, ParentLocationID = ward.Id, LocationTypeID = 1, LocationActivityTypeID = 1,
            LocationReceptionType = LocationReceptionType.Room
        }).Id).ToArray();
        // Maps bed index to room: beds 0 and 1 go in the first room and bed 2 in the second, each
        // starting Empty.
        var beds = new[] { rooms[0], rooms[0], rooms[1] }.Select((room, i) => factory.Add(new Locations
        {
            LocationName = "تخت " + (i + 1) + " " + name, ParentLocationID = room, LocationTypeID = 1, LocationActivityTypeID = 1,
            LocationReceptionType = LocationReceptionType.Bed, BedStatusType = BedStatusType.Empty
        }).Id).ToArray();
        var patient = factory.Add(new Patient { FirstName = "علی", LastName = "بستری " + name, NationalCode = nationalCode });
        // The stay's own patient takes the first bed.
        var admission = AddInpatient(clinic, ward.Id, patient, beds[0]);
        return new Stay(browser, clinic, ward.Id, rooms, beds, patient, admission);
    }

    private Admission AddInpatient(ClinicDesk clinic, int wardId, Patient patient, int bedId)
    {
        var admission = factory.Add(new Admission
        {
            LocationID = wardId, DoctorID = clinic.DoctorId, PatientID = patient.Id, AdmissionReasonID = clinic.ReasonId, InsurerID = 1, InsurerID2 = 1,
            AdmissionType = AdmissionType.Inpatient, DischargeType = DischargeType.Bedriden, VisitDate = DateTime.Today.AddDays(-3), DateIn = DateTime.Today.AddDays(-3)
        });
        // An open ward detail (no EndDate) starting at admission. Moves and discharges close it.
        factory.Add(new AdmissionWardDetail { AdmissionId = admission.Id, BedId = bedId, StartDate = admission.DateIn, RoomName = "اتاق" });
        // Marks the bed occupied as an admission through the forms would, because the free-bed
        // lists and indicators read this status.
        factory.Query(db => db.Locations.Where(l => l.Id == bedId).ExecuteUpdate(u => u.SetProperty(l => l.BedStatusType, BedStatusType.InUse)));
        return admission;
    }

    private BedStatusType? Status(int bedId) => factory.Query(db => db.Locations.Single(l => l.Id == bedId).BedStatusType);

    /// <summary>
    /// AsNoTracking returns fresh rows on each call. Ordering by Id puts the detail history in
    /// insertion order, so the last item is the current bed.
    /// </summary>
    private List<AdmissionWardDetail> Details(long admissionId) =>
        factory.Query(db => db.AdmissionWardDetail.AsNoTracking().Where(d => d.AdmissionId == admissionId).OrderBy(d => d.Id).ToList());

    private static Dictionary<string, string> MoveForm(Stay stay, int roomId, int bedId) => new()
    {
        ["AdmissionId"] = stay.Admission.Id.ToString(), ["PatientID"] = stay.Patient.Id.ToString(), ["NationalCode"] = stay.Patient.NationalCode,
        ["LastBedId"] = stay.Beds[0].ToString(), ["WardId"] = stay.WardId.ToString(), ["RoomId"] = roomId.ToString(), ["BedId"] = bedId.ToString()
    };

    /// <summary>
    /// The discharge date is sent as a Shamsi string via ConvertMiladiToShamsi. The discharge type
    /// is sent as its integer value.
    /// </summary>
    private static Dictionary<string, string> DischargeForm(Stay stay, DischargeType type, DateTime date) => new()
    {
        ["Id"] = stay.Admission.Id.ToString(), ["PatientID"] = stay.Patient.Id.ToString(), ["LocationId"] = stay.WardId.ToString(),
        ["DischargeType"] = ((int)type).ToString(), ["DischargeDate"] = date.ConvertMiladiToShamsi()
    };

    private const string Valid = "name=\"IsValid\" type=\"hidden\" value=\"True\"";

    [Fact]
    public async Task ThePatientMovesToAnotherRoomAndBack()
    {
        var stay = await Admit("جابجایی", "0012345679");
        var browser = stay.Browser;

        // Here the id goes in the route path. The other tests pass it as a query parameter.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/InpAdmission/GetRoomsJson/{stay.WardId}")).StatusCode);
        Assert.Contains($"\"Id\":{stay.Rooms[1]}", browser.LastPage);
        await browser.Get($"/HIS/InpAdmission/GetBedsJson/{stay.Rooms[0]}");
        Assert.Contains($"\"Id\":{stay.Beds[0]}", browser.LastPage);
        await browser.Get($"/HIS/InpAdmission/GetFreeBedsForAutoComplete/{stay.Rooms[0]}");
        // Of the first room's beds only Beds[1] is free, because Beds[0] holds the patient.
        Assert.Equal(new[] { stay.Beds[1] }, JsonDocument.Parse(browser.LastPage).RootElement.EnumerateArray().Select(b => b.GetProperty("id").GetInt32()));
        await browser.Get("/HIS/InpAdmission/GetBedsStatus");
        Assert.Contains("بخش جابجایی", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/InpAdmission/ChangeBed?id={stay.Admission.Id}", ajax: true)).StatusCode);
        Assert.Contains("بستری جابجایی", browser.LastPage);
        Assert.Contains($"<option value=\"{stay.WardId}\">بخش جابجایی</option>", browser.LastPage);
        Assert.Contains("تخت 1 جابجایی", browser.LastPage); // the current bed
        // Moves the patient to the second room's bed, Beds[2].
        await browser.Post("/HIS/InpAdmission/ChangeBed", MoveForm(stay, stay.Rooms[1], stay.Beds[2]));
        Assert.Contains(Valid, browser.LastPage);

        var details = Details(stay.Admission.Id);
        // A move closes the old detail and opens a new one. Two rows now exist, and the second is
        // for Beds[2].
        Assert.Equal((2, stay.Beds[2]), (details.Count, details[1].BedId));
        Assert.NotNull(details[0].EndDate);
        Assert.Null(details[1].EndDate);
        // The old bed goes back to Empty and the new one becomes InUse.
        Assert.Equal((BedStatusType.Empty, BedStatusType.InUse), (Status(stay.Beds[0]), Status(stay.Beds[2])));

        await browser.Get($"/HIS/InpAdmission/ChangeBed?id={stay.Admission.Id}", ajax: true); // and back to the first room
        // The reopened form now reports Beds[2] as the last bed.
        Assert.Contains($"name=\"LastBedId\" value=\"{stay.Beds[2]}\"", browser.LastPage);
        var back = MoveForm(stay, stay.Rooms[0], stay.Beds[1]);
        back["LastBedId"] = stay.Beds[2].ToString();
        await browser.Post("/HIS/InpAdmission/ChangeBed", back);
        Assert.Contains(Valid, browser.LastPage);
        // The second move adds a third detail for Beds[1] and frees Beds[2].
        Assert.Equal((3, stay.Beds[1], BedStatusType.Empty), (Details(stay.Admission.Id).Count, Details(stay.Admission.Id)[2].BedId, Status(stay.Beds[2])));
    }

    [Fact]
    public async Task ThePatientMovesToABedMadeOnTheCentresScreen()
    {
        var stay = await Admit("تخت نو", NationalCodes.New());
        // A bed added through the centre's location screen. After the move it must be InUse.
        var bed = await stay.Browser.AddLocation("تخت نو مرکز", LocationReceptionType.Bed, stay.Rooms[1]);

        await stay.Browser.Get($"/HIS/InpAdmission/ChangeBed?id={stay.Admission.Id}", ajax: true);
        await stay.Browser.Post("/HIS/InpAdmission/ChangeBed", MoveForm(stay, stay.Rooms[1], bed));
        Assert.Contains(Valid, stay.Browser.LastPage);
        Assert.Equal(BedStatusType.InUse, Status(bed));
    }

    [Fact]
    public async Task ThePatientIsDischargedAndTheBedFreed()
    {
        var stay = await Admit("ترخیص", "0012345687");

        Assert.Equal(HttpStatusCode.OK, (await stay.Browser.Get($"/HIS/InpAdmission/Discharge?id={stay.Admission.Id}", ajax: true)).StatusCode);
        Assert.Contains("0012345687", stay.Browser.LastPage);
        await stay.Browser.Post("/HIS/InpAdmission/Discharge", DischargeForm(stay, DischargeType.Recovered, DateTime.Today));
        Assert.Contains(Valid, stay.Browser.LastPage);

        var admission = factory.Query(db => db.Admissions.AsNoTracking().Single(a => a.Id == stay.Admission.Id));
        // Discharge stores the chosen type and a DateOut on the posted day.
        Assert.Equal((DischargeType.Recovered, DateTime.Today), (admission.DischargeType, admission.DateOut?.Date));
        // The single ward detail is closed and the bed goes back to Empty.
        Assert.NotNull(Details(stay.Admission.Id).Single().EndDate);
        Assert.Equal(BedStatusType.Empty, Status(stay.Beds[0]));
    }

    [Fact]
    public async Task TheOpenInpatientsOfAWardAreDischargedAndAdmittedAgain()
    {
        var stay = await Admit("دوره", "0012345695");
        var second = factory.Add(new Patient { FirstName = "زهرا", LastName = "بستری دوم", NationalCode = "0012345709" });
        // A second open inpatient in Beds[2], so the roll-over has two admissions to handle.
        var secondAdmission = AddInpatient(stay.Clinic, stay.WardId, second, stay.Beds[2]);

        Assert.Equal(HttpStatusCode.OK, (await stay.Browser.Get("/HIS/InpAdmission/DischargeAndReAdmitAdmission")).StatusCode);
        // This screen returns a full HTML page rather than a partial.
        Assert.Contains("<html", stay.Browser.LastPage);
        Assert.Contains($"value=\"{stay.WardId}\">بخش دوره</option>", stay.Browser.LastPage);
        // Discharges as of yesterday and readmits as of today.
        await stay.Browser.Post("/HIS/InpAdmission/DischargeAndReAdmitAdmission", new()
        {
            ["LocationId"] = stay.WardId.ToString(), ["PersianDischargeDate"] = DateTime.Today.AddDays(-1).ConvertMiladiToShamsi(),
            ["PersianNewAdmissionDate"] = DateTime.Today.ConvertMiladiToShamsi()
        });
        Assert.Contains("بیماران بستری بخش ترخیص و مجددا پذیرش شدند", stay.Browser.LastPage);

        foreach (var (old, bed) in new[] { (stay.Admission, stay.Beds[0]), (secondAdmission, stay.Beds[2]) })
        {
            var row = factory.Query(db => db.Admissions.AsNoTracking().Single(a => a.Id == old.Id));
            // Each old admission is closed as FollowUP at 23:59 on the discharge date. For
            // example, yesterday 00:00 plus 23 hours 59 minutes.
            Assert.Equal((DischargeType.FollowUP, DateTime.Today.AddDays(-1).AddHours(23).AddMinutes(59)), (row.DischargeType, row.DateOut));
            Assert.NotNull(Details(old.Id).Single().EndDate);
            // The new admission is found as the patient's other admission. Its ward details are
            // loaded to check the bed.
            var again = factory.Query(db => db.Admissions.AsNoTracking().Include(a => a.AdmissionWardDetails)
                .Single(a => a.PatientID == old.PatientID && a.Id != old.Id));
            Assert.Equal((DischargeType.Bedriden, AdmissionType.Inpatient, DateTime.Today, stay.WardId), (again.DischargeType, again.AdmissionType, again.DateIn, again.LocationID));
            // The readmission keeps the same bed in a single open ward detail.
            Assert.Equal((bed, null), (again.AdmissionWardDetails.Single().BedId, again.AdmissionWardDetails.Single().EndDate));
        }
    }

    [Fact]
    public async Task TheServicesOfAnAdmissionAreListedPerService()
    {
        var stay = await Admit("خدمات", "0012345717");
        // Two events for Service1 (quantities 2 and 3) and one for Service2 (quantity 1).
        foreach (var (service, qty) in new[] { (stay.Clinic.Service1, 2m), (stay.Clinic.Service1, 3m), (stay.Clinic.Service2, 1m) })
            factory.Add(new ServiceEvent { AdmissionId = stay.Admission.Id, MasterServiceId = service, Qty = qty, PayAmount = 1000 });

        Assert.Equal(HttpStatusCode.OK, (await stay.Browser.Get($"/HIS/InpAdmission/GetAdmissionServices?admissionId={stay.Admission.Id}", ajax: true)).StatusCode);
        var page = stay.Browser.LastPage;
        Assert.Contains("بستری خدمات", page);
        // The rows are grouped per service and quantities are summed: 2 + 3 gives 5.
        Assert.Matches("ویزیت خدمات</td>\\s*<td>ویزیت خدمات</td>\\s*<td>5</td>", page);
        Assert.Matches("نوار قلب خدمات</td>\\s*<td>نوار قلب خدمات</td>\\s*<td>1</td>", page);
    }

    [Fact]
    public async Task TheDashboardShowsTheIndicatorsOfAWard()
    {
        var stay = await Admit("داشبورد", "0012345725");

        Assert.Equal(HttpStatusCode.OK, (await stay.Browser.Get("/HIS/InpAdmission")).StatusCode);
        Assert.Contains("داشبورد بستری", stay.Browser.LastPage);
        Assert.Contains("GetBedsStatus", stay.Browser.LastPage);
        await stay.Browser.Get($"/HIS/InpAdmission/LoadIndicatorValues?LocationId={stay.WardId}");
        var data = JsonDocument.Parse(stay.Browser.LastPage).RootElement.GetProperty("data").EnumerateArray()
            .ToDictionary(i => i.GetProperty("title").GetString(), i => i.GetProperty("value").GetDecimal());
        // Three beds in the ward, the patient's one occupied, two empty and one inpatient.
        Assert.Equal((3m, 1m, 2m, 1m), (data["تعداد تخت فعال"], data["تخت اشغال"], data["تخت خالی"], data["بیماران بستری"]));
    }

    [Fact]
    public async Task AMoveIsRefusedWithoutAPatientOrToAnOccupiedBed()
    {
        var stay = await Admit("تخت پر", "0012345733");
        var other = factory.Add(new Patient { FirstName = "حسن", LastName = "تخت دوم", NationalCode = "0012345741" });
        // A second inpatient takes Beds[2], the target of the refused move.
        AddInpatient(stay.Clinic, stay.WardId, other, stay.Beds[2]);

        // Id 0 means no patient was picked.
        await stay.Browser.Get("/HIS/InpAdmission/ChangeBed?id=0", ajax: true);
        Assert.Contains("لطفا یک بیمار انتخاب نمایید", stay.Browser.LastPage);
        await stay.Browser.Get($"/HIS/InpAdmission/ChangeBed?id={stay.Admission.Id}", ajax: true);
        // Moving into the bed the other patient holds is refused, and no ward detail is added.
        await stay.Browser.Post("/HIS/InpAdmission/ChangeBed", MoveForm(stay, stay.Rooms[1], stay.Beds[2]));
        Assert.Contains("وضعیت تخت انتخاب شده تغییر کرده است", stay.Browser.LastPage);
        Assert.Single(Details(stay.Admission.Id));
    }

    [Fact]
    public async Task ADischargeNeedsItsTypeAndALaterDateAndIsDoneOnce()
    {
        var stay = await Admit("قوانین ترخیص", "0012345751");
        var url = "/HIS/InpAdmission/Discharge";

        await stay.Browser.Get($"{url}?id={stay.Admission.Id}", ajax: true);
        // Bedriden means still in bed, so it is refused as a discharge type.
        await stay.Browser.Post(url, DischargeForm(stay, DischargeType.Bedriden, DateTime.Today));
        Assert.Contains("نوع ترخیص بیمار را مشخص فرمایید", stay.Browser.LastPage);
        // A discharge on the admission date, three days back, is refused and the bed stays InUse.
        await stay.Browser.Post(url, DischargeForm(stay, DischargeType.Recovered, DateTime.Today.AddDays(-3)));
        Assert.Contains("تاریخ ترخیص کمتر یا برابر با تاریخ پذیرش", stay.Browser.LastPage);
        Assert.Equal(BedStatusType.InUse, Status(stay.Beds[0]));

        await stay.Browser.Post(url, DischargeForm(stay, DischargeType.Recovered, DateTime.Today));
        Assert.Contains(Valid, stay.Browser.LastPage);
        // After one discharge, a repeat discharge is refused, and so is a bed move for the
        // discharged patient.
        await stay.Browser.Post(url, DischargeForm(stay, DischargeType.Recovered, DateTime.Today));
        Assert.Contains("بیمار قبلا ترخیص شده", stay.Browser.LastPage);
        await stay.Browser.Get($"/HIS/InpAdmission/ChangeBed?id={stay.Admission.Id}", ajax: true);
        await stay.Browser.Post("/HIS/InpAdmission/ChangeBed", MoveForm(stay, stay.Rooms[1], stay.Beds[2]));
        Assert.Contains("بیمار در حالت بستری نیست", stay.Browser.LastPage);
    }

    [Fact]
    public async Task AnOutpatientIsNotDischargedHereAndAnEmptyWardIsNotRolledOver()
    {
        var stay = await Admit("سرپایی", "0012345768");
        // A Clinic admission of the same patient at the desk's ward, used to reach the discharge
        // form with a non-inpatient.
        var outpatient = factory.Add(new Admission
        {
            LocationID = stay.Clinic.WardId, DoctorID = stay.Clinic.DoctorId, PatientID = stay.Patient.Id, InsurerID = 1, AdmissionType = AdmissionType.Clinic, VisitDate = DateTime.Today, DateIn = DateTime.Now
        });

        await stay.Browser.Get($"/HIS/InpAdmission/Discharge?id={outpatient.Id}", ajax: true);
        Assert.Contains("بیمار بستری یا تحت نظر اورژانس نیست", stay.Browser.LastPage);

        await stay.Browser.Get($"/HIS/InpAdmission/Discharge?id={stay.Admission.Id}", ajax: true);
        // Discharges the ward's only inpatient, so the roll-over posted without dates finds
        // nothing to do and shows its no-data message.
        await stay.Browser.Post("/HIS/InpAdmission/Discharge", DischargeForm(stay, DischargeType.Recovered, DateTime.Today));
        await stay.Browser.Get("/HIS/InpAdmission/DischargeAndReAdmitAdmission");
        await stay.Browser.Post("/HIS/InpAdmission/DischargeAndReAdmitAdmission", new() { ["LocationId"] = stay.WardId.ToString() });
        Assert.Contains("داده های مناسب جهت ادامه کار موجود نیست", stay.Browser.LastPage);
    }
}

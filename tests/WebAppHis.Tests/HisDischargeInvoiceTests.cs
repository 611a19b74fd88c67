/*
 * Integration tests drive two HIS controllers through a signed-in test browser and check both the
 * returned pages and the saved rows. For the discharge invoice, each test builds its own inpatient
 * admission with pre-priced lines using Admit. It then reads the grouped totals and the per-line
 * list, posts quantity changes, and checks the recomputed shares by reading the line back from the
 * database. For the operating room, wards are inserted with Ward, which also drops the centre's
 * cached settings so the controllers see the new ward. The tests then walk from the ward list to
 * the reception list and the angiography form, and finally post the form. Every test uses its own
 * name, so its rows and page text can be told apart from those of other tests sharing the same
 * factory.
 */
using System.Net;
using Common.Utilities;
using System.Text.Json;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The discharge invoice of an inpatient admission (DischargeInvoiceController: its totals and lines,
/// a line's quantity changed or the line deactivated with the shares recomputed) and the
/// operating-room admission (OpAdmissionController: the wards, a ward's reception list, the
/// angiography form whose post saves the admission).
/// </summary>
public class HisDischargeInvoiceTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Holds what a test needs after Admit: the signed-in browser, the desk with its doctor,
    /// insurers and services, the admission, the visit line's id and the first ECG line's id.
    /// </summary>
    private record Stay(Browser Browser, ClinicDesk Desk, long AdmissionId, long VisitLine, long EcgLine);

    /// <summary>
    /// An inpatient ward of the first centre and an admission there (the inpatient admission and its
    /// services are tested elsewhere, so they go in directly), priced by the desk's primary insurer
    /// at 70% and its secondary at 50% of the rest: the visit twice (200000) and the ECG on two days
    /// (40000 each).
    /// </summary>
    private async Task<Stay> Admit(string name, decimal? maxCredit1 = null)
    {
        // The browser is signed in before the ward is added, so the ward must belong to the centre
        // the session is working in, which is the desk's centre.
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = ClinicDesk.Make(factory, name);
        var ward = factory.Add(new Locations
        {
            LocationName = "بخش " + name, ParentLocationID = desk.CentreId, LocationTypeID = 1, LocationActivityTypeID = 1,
            LocationReceptionType = LocationReceptionType.Ward, InPatientAdmit = true
        });
        // Builds a line already priced the way the controller prices it, so the untouched lines
        // agree with recomputed ones. The primary insurer pays 70% and the patient's 30% goes half
        // to the secondary, leaving 15% payable. For 2 × 100000 this gives a total of 200000, a
        // primary share of 140000, a patient amount of 60000, a secondary share of 30000 and 30000
        // payable.
        ServiceEvent Line(long serviceId, decimal qty, decimal price) => new()
        {
            MasterServiceId = serviceId, Qty = qty, Amount = price, TotalAmount = qty * price, IsActive = true,
            Insurer1Amount = price, Insurer1Percent = 70, Insurer1TotalAmount = qty * price, Insurer1ShareAmount = qty * price * 0.7m, PatientAmount = qty * price * 0.3m,
            Insurer2Amount = price * 0.3m, Insurer2Percent = 50, Insurer2TotalAmount = qty * price * 0.3m, Insurer2ShareAmount = qty * price * 0.15m, PayAmount = qty * price * 0.15m
        };
        var admission = factory.Add(new Admission
        {
            AdmissionType = AdmissionType.Inpatient, LocationID = ward.Id, DoctorID = desk.DoctorId, InsurerID = desk.PrimaryId, InsurerID2 = desk.SecondId,
            Insurer2Percent = 50, MaxCreditInsurer1 = maxCredit1, VisitDate = DateTime.Today.AddDays(-3), DateIn = DateTime.Today.AddDays(-3),
            Patients = new Patient { FirstName = "نرگس", LastName = "بستری " + name, NationalCode = "0012345679" },
            ServiceEvents = new List<ServiceEvent> { Line(desk.Service1, 2, 100000), Line(desk.Service2, 1, 40000), Line(desk.Service2, 1, 40000) }
        });
        // The ids are read back in list order, so index 0 is the visit line and index 1 is the
        // first of the two ECG lines.
        var lines = admission.ServiceEvents.Select(e => e.Id).ToArray();
        return new Stay(browser, desk, admission.Id, lines[0], lines[1]);
    }

    /// <summary>
    /// Reads the line fresh and untracked, so each assertion sees what the controller saved rather
    /// than an entity cached by an earlier query.
    /// </summary>
    private ServiceEvent Line(long id) => factory.Query(db => db.ServiceEvents.AsNoTracking().Single(e => e.Id == id));

    private static async Task<JsonElement> Json(HttpResponseMessage response) => JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

    /// <summary>
    /// Posts the quantity form field by field. IsActive is sent as the bool's text
    /// ("True"/"False"), and the admission defaults to the stay's own.
    /// </summary>
    private Task<HttpResponseMessage> ChangeQty(Stay stay, long lineId, string qty, bool active = true, long? admissionId = null) =>
        stay.Browser.Post("/HIS/DischargeInvoice/ChangeServiceEventQtys", new()
        {
            ["ServiceEventId"] = lineId.ToString(), ["AdmissionId"] = (admissionId ?? stay.AdmissionId).ToString(), ["Qtys"] = qty, ["IsActive"] = active.ToString()
        });

    [Fact]
    public async Task TheDischargeInvoiceShowsTheAdmissionsTotalsAndLines()
    {
        var stay = await Admit("صورتحساب");
        var browser = stay.Browser;

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/DischargeInvoice/Index")).StatusCode);
        Assert.Contains("name=\"id\"", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/DischargeInvoice/Index/{stay.AdmissionId}")).StatusCode);
        Assert.Contains("نرگس بستری صورتحساب", browser.LastPage);
        Assert.Contains("پایه صورتحساب / تکمیلی صورتحساب", browser.LastPage);
        Assert.Contains($"/HIS/DischargeInvoice/GetDataInvoice?admissionId={stay.AdmissionId}", browser.LastPage);
        Assert.Contains($"/HIS/DischargeInvoice/GetDataSubs1?admissionId={stay.AdmissionId}", browser.LastPage);

        // the totals: one row a service, the ECG's two days summed
        var invoice = await Json(await browser.Get($"/HIS/DischargeInvoice/GetDataInvoice?admissionId={stay.AdmissionId}", ajax: true));
        // Two rows, because the totals group by service: one row for the visit and one for the two
        // ECG days together.
        Assert.Equal(2, invoice.GetProperty("total").GetInt32());
        var ecg = invoice.GetProperty("rows").EnumerateArray().Single(r => r.GetProperty("MSID").GetInt64() == stay.Desk.Service2);
        // The ECG row sums both days: quantity 1+1, total 40000+40000, primary share 28000+28000,
        // and 6000+6000 both for the secondary share and for the payable.
        Assert.Equal((2m, 80000m, 56000m, 12000m, 12000m), (ecg.GetProperty("تعداد").GetDecimal(), ecg.GetProperty("مبلغ کل").GetDecimal(),
            ecg.GetProperty("سهم پایه").GetDecimal(), ecg.GetProperty("سهم مکمل").GetDecimal(), ecg.GetProperty("قابل پرداخت").GetDecimal()));

        var lines = await Json(await browser.Get($"/HIS/DischargeInvoice/GetDataSubs1?admissionId={stay.AdmissionId}", ajax: true));
        // The line list is not grouped, so all three lines appear, including both ECG days.
        Assert.Equal(3, lines.GetProperty("total").GetInt32());
        Assert.Contains(lines.GetProperty("rows").EnumerateArray(), r => r.GetProperty("Id").GetInt64() == stay.VisitLine && r.GetProperty("مبلغ کل").GetDecimal() == 200000m);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/DischargeInvoice/RenderService/{stay.AdmissionId}")).StatusCode);
        Assert.Contains("خدمات پذیرش " + stay.AdmissionId, browser.LastPage);
        // 280000 is the whole admission: the visit's 200000 plus the two ECG days at 40000 each.
        Assert.Contains("<td>280,000</td>", browser.LastPage);
    }

    [Fact]
    public async Task ALinesQuantityIsChangedWithTheSharesRecomputed()
    {
        var stay = await Admit("تغییر تعداد");
        var browser = stay.Browser;

        // The form is fetched before it is posted. It must show the line's current quantity of 2
        // in the Qtys field.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/DischargeInvoice/ChangeServiceEventQtys?serviceEventId={stay.VisitLine}&admissionId={stay.AdmissionId}", ajax: true)).StatusCode);
        Assert.Contains("action=\"/HIS/DischargeInvoice/ChangeServiceEventQtys\"", browser.LastPage);
        Assert.Contains("ویزیت تغییر تعداد", browser.LastPage);
        // Only the prefix "2" is matched, since the quantity may be rendered with decimals.
        Assert.Contains("name=\"Qtys\" value=\"2", browser.LastPage);

        await ChangeQty(stay, stay.VisitLine, "3");
        // The redisplayed form reports success through a hidden IsValid field, which is the only
        // page-side sign of whether the save went through.
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        var visit = Line(stay.VisitLine);
        // 70% of 300000 for the primary; the secondary 50% of its 90000; the patient the rest
        Assert.Equal((3m, 300000m, 300000m, 210000m, 90000m, 90000m, 45000m, 45000m),
            (visit.Qty, visit.TotalAmount, visit.Insurer1TotalAmount, visit.Insurer1ShareAmount, visit.PatientAmount, visit.Insurer2TotalAmount, visit.Insurer2ShareAmount, visit.PayAmount));

        var invoice = await Json(await browser.Get($"/HIS/DischargeInvoice/GetDataInvoice?admissionId={stay.AdmissionId}", ajax: true));
        // The grouped total for the visit follows the new quantity: 3 × 100000.
        Assert.Equal(300000m, invoice.GetProperty("rows").EnumerateArray().Single(r => r.GetProperty("MSID").GetInt64() == stay.Desk.Service1).GetProperty("مبلغ کل").GetDecimal());
    }

    [Fact]
    public async Task ALineIsDeactivatedByAZeroQuantityOrUnticked()
    {
        var stay = await Admit("حذف خدمت");

        await stay.Browser.Get($"/HIS/DischargeInvoice/ChangeServiceEventQtys?serviceEventId={stay.EcgLine}&admissionId={stay.AdmissionId}", ajax: true);
        // A quantity of 0 deactivates the line but keeps its old quantity of 1 rather than storing
        // zero.
        await ChangeQty(stay, stay.EcgLine, "0");
        Assert.Equal((false, 1m), (Line(stay.EcgLine).IsActive, Line(stay.EcgLine).Qty));
        // An unticked line is deactivated even with a new quantity, and the quantity of 5 is not
        // stored; it stays 2.
        await ChangeQty(stay, stay.VisitLine, "5", active: false);
        Assert.Equal((false, 2m), (Line(stay.VisitLine).IsActive, Line(stay.VisitLine).Qty));

        // out of the totals, still in the lines
        var invoice = await Json(await stay.Browser.Get($"/HIS/DischargeInvoice/GetDataInvoice?admissionId={stay.AdmissionId}", ajax: true));
        // Only the second ECG day is left active, so the totals have one row of 40000. The line
        // list still holds all three lines, two of them inactive.
        Assert.Equal((1, 40000m), (invoice.GetProperty("total").GetInt32(), invoice.GetProperty("rows")[0].GetProperty("مبلغ کل").GetDecimal()));
        var lines = await Json(await stay.Browser.Get($"/HIS/DischargeInvoice/GetDataSubs1?admissionId={stay.AdmissionId}", ajax: true));
        Assert.Equal(2, lines.GetProperty("rows").EnumerateArray().Count(r => !r.GetProperty("IsActive").GetBoolean()));
    }

    [Fact]
    public async Task ThePrimarysShareStaysWithinWhatIsLeftOfItsCredit()
    {
        // credit 250000; the other lines' shares take 168000 of it (the line's own old share is
        // replaced, not spent)
        var stay = await Admit("سقف بیمه", maxCredit1: 250000);
        // The form is read first so the following post goes through the same get-then-post path as
        // the other changes.
        await stay.Browser.Get($"/HIS/DischargeInvoice/ChangeServiceEventQtys?serviceEventId={stay.EcgLine}&admissionId={stay.AdmissionId}", ajax: true);
        await ChangeQty(stay, stay.EcgLine, "5");
        var ecg = Line(stay.EcgLine);
        // Five ECG days cost 200000. The primary's 70% would be 140000, but it is capped at 250000
        // − 168000 = 82000 (the visit's 140000 plus the other day's 28000). The patient amount
        // becomes 200000 − 82000 = 118000. The secondary's 30000 is still 50% of the uncapped 30%
        // (60000), and the payable is 118000 − 30000 = 88000.
        Assert.Equal((200000m, 82000m, 118000m, 30000m, 88000m), (ecg.TotalAmount, ecg.Insurer1ShareAmount, ecg.PatientAmount, ecg.Insurer2ShareAmount, ecg.PayAmount));
    }

    [Fact]
    public async Task AnotherCentresOrAMissingLineIsNotRead()
    {
        var stay = await Admit("مرکز دیگر");
        var browser = stay.Browser;
        var otherCentre = factory.Add(new Locations { LocationName = "مرکز دیگر صورتحساب", LocationTypeID = 1, LocationActivityTypeID = 1 });
        var otherWard = factory.Add(new Locations { LocationName = "بخش مرکز دیگر", ParentLocationID = otherCentre.Id, LocationTypeID = 1, LocationActivityTypeID = 1, LocationReceptionType = LocationReceptionType.Ward });
        // The admission is moved straight in the database into a ward of another centre, so the
        // signed-in first centre no longer owns it.
        factory.Query(db => db.Admissions.Where(a => a.Id == stay.AdmissionId).ExecuteUpdate(s => s.SetProperty(a => a.LocationID, otherWard.Id)));

        await browser.Get($"/HIS/DischargeInvoice/ChangeServiceEventQtys?serviceEventId={stay.VisitLine}&admissionId={stay.AdmissionId}", ajax: true);
        // Both a foreign admission and a line id of 0 get the same "data was not read correctly"
        // message instead of the form.
        Assert.Contains("داده صحیح خوانده نشد !", browser.LastPage);
        await browser.Get($"/HIS/DischargeInvoice/ChangeServiceEventQtys?serviceEventId=0&admissionId={stay.AdmissionId}", ajax: true);
        Assert.Contains("داده صحیح خوانده نشد", browser.LastPage);
        await ChangeQty(stay, stay.VisitLine, "3");
        Assert.Contains("داده صحیح خوانده نشد", browser.LastPage);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);
        // The rejected post returns IsValid False and leaves the stored quantity at its original
        // 2.
        Assert.Equal(2m, Line(stay.VisitLine).Qty);

        // For a foreign admission the totals endpoint answers with a JSON empty string, not an
        // empty row set. The line list, by contrast, answers with a total of 0.
        Assert.Equal("\"\"", await (await browser.Get($"/HIS/DischargeInvoice/GetDataInvoice?admissionId={stay.AdmissionId}", ajax: true)).Content.ReadAsStringAsync());
        Assert.Equal(0, (await Json(await browser.Get($"/HIS/DischargeInvoice/GetDataSubs1?admissionId={stay.AdmissionId}", ajax: true))).GetProperty("total").GetInt32());
    }

    /// <summary>
    /// A ward of the first centre with this reception type (the centres screen makes it; here it goes
    /// in directly), the centre's settings cache cleared.
    /// </summary>
    private Locations Ward(int centreId, string name, LocationReceptionType type)
    {
        // Like the wards in Admit, this ward hangs under the given centre with the same location
        // and activity type ids; only the reception type varies.
        var ward = factory.Add(new Locations { LocationName = name, ParentLocationID = centreId, LocationTypeID = 1, LocationActivityTypeID = 1, LocationReceptionType = type });
        // The centre's settings are cached in memory under this key. Without removing it, a ward
        // added after the cache was filled would not be seen by the controllers.
        factory.Services.GetRequiredService<IMemoryCache>().Remove($"LocationSettings_{centreId}");
        return ward;
    }

    [Fact]
    public async Task AnOperatingRoomOpensItsReceptionListAndTheAngiographyForm()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = ClinicDesk.Make(factory, "اتاق عمل");
        var room = Ward(desk.CentreId, "اتاق عمل قلب", LocationReceptionType.OpRoom);
        // Reads the desk doctor's field and the subcategory of the desk's first service. The !
        // assumes the desk doctor has a field.
        var (fieldId, subCategoryId) = factory.Query(db => (db.Doctors.Single(d => d.Id == desk.DoctorId).DoctorFieldId!.Value,
            db.MasterServices.Single(s => s.Id == desk.Service1).SubCategoryId));
        // Links that field and subcategory to the room. The subcategory then appears as an option
        // in the room's angiography form.
        factory.Add(new DoctorFieldService { DoctorFieldId = fieldId, SubCategoryId = subCategoryId, LocationId = room.Id });

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/OpAdmission/OpAdmission")).StatusCode);
        // The ward list links to the new room's reception page, which in turn points at the
        // admissions list and the angiography form for that room.
        Assert.Contains($"/HIS/OpAdmission/OpReception/{room.Id}", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/OpAdmission/OpReception/{room.Id}")).StatusCode);
        Assert.Contains($"/HIS/Admissions/GetData?locationid={room.Id}", browser.LastPage);
        Assert.Contains($"/HIS/OpAdmission/CreateAngioAdmission?locationid={room.Id}", browser.LastPage);

        // The PCI form opens as well, and posts back to its own action for the same room.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/OpAdmission/CreatePCIAdmission?locationid={room.Id}", ajax: true)).StatusCode);
        Assert.Contains($"action=\"/HIS/OpAdmission/CreatePCIAdmission?locationid={room.Id}\"", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/OpAdmission/CreateAngioAdmission?locationid={room.Id}", ajax: true)).StatusCode);
        Assert.Contains($"action=\"/HIS/OpAdmission/CreateAngioAdmission?locationid={room.Id}\"", browser.LastPage);
        Assert.Contains($"<option value=\"{subCategoryId}\">دسته اتاق عمل</option>", browser.LastPage);

        // a known patient: the admission is saved at the room with its stay and service, and listed there
        var patient = factory.Add(new Patient { FirstName = "حمید", LastName = "آنژیو", NationalCode = "0499370899" });
        Assert.Equal(HttpStatusCode.OK, (await browser.Post($"/HIS/OpAdmission/CreateAngioAdmission?locationid={room.Id}", new()
        {
            ["LocationId"] = room.Id.ToString(), ["PatientId"] = patient.Id.ToString(), ["NationalCode"] = patient.NationalCode, ["SubCategoryID"] = subCategoryId.ToString(),
            ["MasterServiceId"] = desk.Service1.ToString(), ["Qty"] = "1", ["InsurerID"] = desk.PrimaryId.ToString(), ["InsurerID2"] = desk.SecondId.ToString(),
            ["FirstName"] = patient.FirstName, ["LastName"] = patient.LastName, ["PhoneNumber"] = "09121234567", ["PersianVisitDate"] = DateTime.Today.ConvertMiladiToShamsi(),
            ["ProviderId"] = factory.Query(db => db.Users.Single(u => u.NormalizedUserName == "ADMIN").Id)
        })).StatusCode);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        // Reads back the only admission of this new patient, with its service lines and
        // operating-room record, to check what the post saved.
        var admission = factory.Query(db => db.Admissions.Include(a => a.ServiceEvents).Include(a => a.OpAdmission).Single(a => a.PatientID == patient.Id));
        // The saved admission sits at the room, with one line for the posted service totalling
        // 100000 at quantity 1, and exactly one operating-room record.
        Assert.Equal((room.Id, desk.Service1, 100000m, 1), (admission.LocationID, admission.ServiceEvents.Single().MasterServiceId, admission.ServiceEvents.Single().TotalAmount, admission.OpAdmission.Count));
        await browser.Get($"/HIS/Admissions/GetData?offset=0&limit=50&locationid={room.Id}", ajax: true);
        // The room's admission list shows the patient as last name, a dash, then first name.
        Assert.Contains("\"FullName\":\"آنژیو - حمید\"", browser.LastPage);
    }

    [Fact]
    public async Task TheOperatingRoomScreensSendOtherWardsAwayAndCheckThePatient()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var room = Ward(centre.Id, "اتاق عمل چشم", LocationReceptionType.OpRoom);

        // no accessible ward of the type, a ward of another type: back to the work table
        Assert.StartsWith("/UserPanel/WorkTable", (await browser.Get("/HIS/OpAdmission/OpAdmission?receptionType=Laser")).Headers.Location!.OriginalString);
        var clinic = Ward(centre.Id, "درمانگاه اتاق عمل", LocationReceptionType.Clinic);
        Assert.StartsWith("/UserPanel/WorkTable", (await browser.Get($"/HIS/OpAdmission/OpReception/{clinic.Id}")).Headers.Location!.OriginalString);
        // the cashier's and the turn-based (quota) wards go to their own screens (not in this build)
        var cash = Ward(centre.Id, "صندوق اتاق عمل", LocationReceptionType.Cash);
        Assert.StartsWith("/HIS/Cashier/Reception", (await browser.Get($"/HIS/OpAdmission/OpReception/{cash.Id}")).Headers.Location!.OriginalString);
        var quota = Ward(centre.Id, "سهمیه اتاق عمل", LocationReceptionType.Quota);
        Assert.Contains("TurnRatingReception", (await browser.Get($"/HIS/OpAdmission/OpReception/{quota.Id}")).Headers.Location!.OriginalString);
        // Location id 0 gives 404 on the reception screen, while the angiography form with id 0
        // redirects to the ward list instead.
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get("/HIS/OpAdmission/OpReception/0")).StatusCode);
        Assert.StartsWith("/HIS/OpAdmission/OpAdmission", (await browser.Get("/HIS/OpAdmission/CreateAngioAdmission?locationid=0")).Headers.Location!.OriginalString);

        var patient = factory.Add(new Patient { FirstName = "وحید", LastName = "آنژیو", NationalCode = "0067749828" });
        // Fetches the form and then posts only the location, the patient id and the national code,
        // returning the page that comes back.
        async Task<string> Post(string nationalCode, int patientId)
        {
            await browser.Get($"/HIS/OpAdmission/CreateAngioAdmission?locationid={room.Id}", ajax: true);
            await browser.Post($"/HIS/OpAdmission/CreateAngioAdmission?locationid={room.Id}", new()
            {
                ["LocationId"] = room.Id.ToString(), ["PatientId"] = patientId.ToString(), ["NationalCode"] = nationalCode
            });
            return browser.LastPage;
        }
        // An empty national code, and a code other than the patient's own, both get the "enter the
        // patient's national code" message.
        Assert.Contains("کد ملی بیمار را وارد فرمایید", await Post("", patient.Id));
        Assert.Contains("کد ملی بیمار را وارد فرمایید", await Post("0010350829", patient.Id));
        // The patient's real code with an id that does not belong to it is rejected as a mismatch,
        // and no patient is identified.
        Assert.Contains("شناسه بیمار و کد ملی هم خوانی ندارد. بیمار شناسایی نشد", await Post(patient.NationalCode, patient.Id + 1000));
    }
}

/*
 * Drives the TurnRatings screens through Browser against the database that WebAppFactory shares
 * between tests. QuotaWard prepares each test's data directly: a ClinicDesk ward switched to the
 * Quota reception type, the admin as its provider, a sickness type, a patient and one lot. It then
 * clears the centre's cached location settings so the app reads the switch. Turn builds the
 * reception form from a Ward, and Book posts that form and reads the ward's newest turn back. The
 * tests post forms, read the answers from Browser.LastPage, and check the stored rows through
 * factory.Query.
 */
using System.Net;
using System.Text.Json;
using Common.Utilities;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The turn ratings (TurnRatings area): reception turns, veterans' quotas, the goods
/// of a turn, the look-ups, the goods list of the stock server and the
/// patient-list report. The stock server is another SQL Server that can't be had: the centre
/// names none, so the code that reads it answers as it does when the server is down.
/// </summary>
public class TurnRatingsTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Base path of the reception controller; the turn, quota and goods actions all sit under it.
    /// </summary>
    private const string Turns = "/TurnRatings/TurnRatingReception";

    /// <summary>
    /// What a test needs from its ward: the desk's ids, the provider's user id, the patient, and
    /// the lot with its category.
    /// </summary>
    private record Ward(ClinicDesk Desk, string AdminId, Patient Patient, long LotId, long CategoryId);

    /// <summary>
    /// A ClinicDesk ward turned into a "سهمیه جانبازان" (Quota) ward, the admin as its provider, a
    /// known patient and one lot of goods (patients, providers and the stock server's goods belong to
    /// other screens, so they go in directly).
    /// </summary>
    private Ward QuotaWard(string name, string nationalCode)
    {
        // Each name gives a separate desk, so tests that share the database find only their own
        // ward's rows.
        var desk = ClinicDesk.Make(factory, name);
        // The seeded admin user, found by the normalized name ADMIN, becomes the ward's provider.
        var adminId = factory.Query(db => db.Users.Single(u => u.NormalizedUserName == "ADMIN").Id);
        // ExecuteUpdate writes the reception type straight to the table, without going through the
        // change tracker.
        factory.Query(db => db.Locations.Where(l => l.Id == desk.WardId)
            .ExecuteUpdate(s => s.SetProperty(l => l.LocationReceptionType, LocationReceptionType.Quota)));
        factory.Add(new LocationsProviderUsers { LocationId = desk.WardId, UserID = adminId });
        factory.Add(new SicknessType { TypeName = "قطع عضو " + name, LocationId = desk.WardId });
        var patient = factory.Add(new Patient { FirstName = "حسن", LastName = "جانباز " + name, NationalCode = nationalCode, PhoneNumber = "09121112233", Gender = GenderType.Male });
        // LotId and CategoryId are offset from the ward's id so each ward's numbers differ. For
        // ward 12 they are 7012 and 912, and the lot code is L-12.
        var lot = factory.Add(new TurnRatingRKLots { LotId = 7000 + desk.WardId, LotCode = "L-" + desk.WardId, LotName = "ویلچر " + name, UnitName = "عدد", CategoryId = 900 + desk.WardId, CategoryName = "تجهیزات " + name, IsActive = 1 });
        // The centre's settings are cached under LocationSettings_{CentreId}; removing the entry
        // makes the next request read the ward's new reception type.
        factory.Services.GetRequiredService<IMemoryCache>().Remove($"LocationSettings_{desk.CentreId}");
        // CategoryId is nullable on the lot and falls back to 0 here.
        return new Ward(desk, adminId, patient, lot.Id, lot.CategoryId ?? 0);
    }

    /// <summary>
    /// RateId 0 makes the post create a new turn. The time and the price are always 10:30 and
    /// 250000, and only the date can be passed in.
    /// </summary>
    private static Dictionary<string, string> Turn(Ward ward, string date = "1404/05/10") => new()
    {
        ["RateId"] = "0", ["PatientID"] = ward.Patient.Id.ToString(), ["NationalCode"] = ward.Patient.NationalCode, ["FirstName"] = ward.Patient.FirstName,
        ["LastName"] = ward.Patient.LastName, ["Gender"] = "1", ["PhoneNumber"] = ward.Patient.PhoneNumber, ["ReceptionLocationId"] = ward.Desk.WardId.ToString(),
        ["ProviderID"] = ward.AdminId, ["ReasonID"] = ward.Desk.ReasonId.ToString(), ["InsurerId"] = ward.Desk.PrimaryId.ToString(),
        ["PersianTurnDate"] = date, ["TurnTime"] = "10:30", ["Price"] = "250000"
    };

    /// <summary>Books a turn through the reception's form and returns it.</summary>
    private async Task<TurnRatingReception> Book(Browser browser, Ward ward, string date = "1404/05/10")
    {
        // The form is fetched over ajax before it is posted.
        await browser.Get($"{Turns}/RenderTrun", ajax: true);
        await browser.Post($"{Turns}/RenderTrun", Turn(ward, date));
        Assert.Contains("\"success\":true", browser.LastPage);
        // Ordering by Id and taking the ward's last turn returns the one just booked, even when
        // the ward already has several turns.
        return factory.Query(db => db.TurnRatingReception.OrderBy(t => t.Id).Last(t => t.LocationId == ward.Desk.WardId));
    }

    [Fact]
    public async Task AReceptionTurnIsBookedListedAndEdited()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var ward = QuotaWard("نوبت", "0041112229");

        // The index opens with the id 102030, the same address the confirm action later redirects
        // to. The page must carry the list's GetData link and an option for the new ward.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"{Turns}/Index/102030")).StatusCode);
        Assert.Contains($"{Turns}/GetData?locationid11=", browser.LastPage);
        Assert.Contains($"<option value=\"{ward.Desk.WardId}\">درمانگاه نوبت</option>", browser.LastPage);
        Assert.Contains("function persianParseInt", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"{Turns}/RenderTrun", ajax: true)).StatusCode);
        Assert.Contains($"<option value=\"{ward.Desk.PrimaryId}\">پایه نوبت</option>", browser.LastPage);
        // Booked for today's Persian date, so the stored TurnDate must equal DateTime.Today.
        await browser.Post($"{Turns}/RenderTrun", Turn(ward, DateTime.Today.ConvertMiladiToShamsi()));
        Assert.Contains("\"success\":true", browser.LastPage);
        var turn = factory.Query(db => db.TurnRatingReception.Single(t => t.LocationId == ward.Desk.WardId));
        // One tuple compares the patient, the centre as ParentLocationId, the provider, the
        // reason, the primary insurer, the date, time and price, the turn's type and the Requested
        // status. Nullable values fall back to 0.
        Assert.Equal((ward.Patient.Id, ward.Desk.CentreId, ward.AdminId, ward.Desk.ReasonId, ward.Desk.PrimaryId, DateTime.Today, "10:30", 250000m, TurnRatingType.TurnRating, TurnRateStatus.Requested),
            (turn.PatientId, turn.ParentLocationId, turn.ProviderId, turn.ReasonId ?? 0, turn.InsurerId ?? 0, turn.TurnDate, turn.TurnTime, turn.Price ?? 0, turn.TurnRatingType.Value, turn.TurnRateStatus));

        // the page's first load asks for every ward of the centre
        await browser.Get($"{Turns}/GetData?locationid11={ward.Desk.CentreId}&offset=0&limit=50", ajax: true);
        // locationid11 carries the centre's id and lists every ward of the centre, while a plain
        // locationid filters a single ward.
        Assert.Contains($"\"Id\":{turn.Id}", browser.LastPage);
        await browser.Get($"{Turns}/GetData?offset=0&limit=50&locationid={ward.Desk.WardId}", ajax: true);
        // The rows use Persian column names. The patient's name appears as the last name, a dash
        // and the first name, and the status appears as its Persian label.
        var row = JsonDocument.Parse(browser.LastPage).RootElement.GetProperty("rows")[0];
        Assert.Equal((turn.Id, "0041112229", "جانباز نوبت - حسن", DateTime.Today.ConvertMiladiToShamsi(), "درخواست شده", "بیماری نوبت", "09121112233"),
            (row.GetProperty("Id").GetInt64(), row.GetProperty("کد ملی").GetString(), row.GetProperty("نام بیمار").GetString(), row.GetProperty("تاریخ نوبت").GetString(),
             row.GetProperty("وضعیت").GetString(), row.GetProperty("دلیل مراجعه").GetString(), row.GetProperty("شماره تماس").GetString()));

        // search matches the patient's last name, and a word that matches no patient returns no
        // row.
        await browser.Get($"{Turns}/GetData?offset=0&limit=50&locationid={ward.Desk.WardId}&search=جانباز نوبت", ajax: true);
        Assert.Contains($"\"Id\":{turn.Id}", browser.LastPage);
        await browser.Get($"{Turns}/GetData?offset=0&limit=50&locationid={ward.Desk.WardId}&search=ناشناس", ajax: true);
        Assert.DoesNotContain($"\"Id\":{turn.Id}", browser.LastPage);

        // every sortable column of both lists answers (the provider's name and the day)
        foreach (var list in new[] { "GetData", "GetQoutaData" })
            foreach (var sort in new[] { "قسمت", "کارشناس", "تاریخ", "کد ملی", "نام بیمار" })
                foreach (var order in new[] { "asc", "desc" })
                    Assert.Equal(HttpStatusCode.OK, (await browser.Get($"{Turns}/{list}?offset=0&limit=50&locationid={ward.Desk.WardId}&sort={sort}&order={order}", ajax: true)).StatusCode);

        // the turn opens with its provider and reason, and moves to another time and price
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"{Turns}/RenderTrun?turnid={turn.Id}", ajax: true)).StatusCode);
        // Opening an existing turn preselects its reason in the dropdown.
        Assert.Contains($"<option selected=\"selected\" value=\"{ward.Desk.ReasonId}\">بیماری نوبت</option>", browser.LastPage);
        // Setting RateId to the turn's id makes the post an edit. Only the time and the price
        // change, and the date stays at Turn's default.
        var edit = Turn(ward);
        edit["RateId"] = turn.Id.ToString();
        edit["TurnTime"] = "12:00";
        edit["Price"] = "300000";
        await browser.Post($"{Turns}/RenderTrun", edit);
        Assert.Contains("\"success\":true", browser.LastPage);
        var edited = factory.Query(db => db.TurnRatingReception.Single(t => t.Id == turn.Id));
        // The expected date is the Gregorian form of Turn's default Persian date, since this edit
        // did not pass a date.
        Assert.Equal(("12:00", 300000m, new DateTime(2025, 8, 1)), (edited.TurnTime, edited.Price ?? 0, edited.TurnDate));
    }

    [Fact]
    public async Task TheReceptionAnswersAMissingProviderRegistersAnUnknownPatientAndKeepsAMovedTurn()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var ward = QuotaWard("قواعد نوبت", "0042223334");

        // no provider: the JSON answer names it
        var noProvider = Turn(ward);
        // An empty ProviderID must be refused in the JSON answer, with success false, the
        // required-provider message and the not-saved message.
        noProvider["ProviderID"] = "";
        await browser.Get($"{Turns}/RenderTrun", ajax: true);
        await browser.Post($"{Turns}/RenderTrun", noProvider);
        Assert.Contains("\"success\":false", browser.LastPage);
        Assert.Contains("انتخاب کارشناس  الزامی است", browser.LastPage);
        Assert.Contains("ذخیره سازی انجام نشد", browser.LastPage);

        // SaveNobatChanges registers a patient it doesn't know with the turn
        var unknown = Turn(ward);
        (unknown["NationalCode"], unknown["PatientID"], unknown["FirstName"], unknown["LastName"]) = ("0043334441", "0", "مینا", "تازه");
        // PatientID 0 together with a national code the database doesn't hold makes
        // SaveNobatChanges create the patient from the posted names and then save the turn; the
        // answer contains value="True".
        await browser.Post($"{Turns}/SaveNobatChanges", unknown);
        Assert.Contains("value=\"True\"", browser.LastPage);
        var patient = factory.Query(db => db.Patients.Single(p => p.NationalCode == "0043334441"));
        Assert.Equal(("مینا", "تازه"), (patient.FirstName, patient.LastName));
        var turn = factory.Query(db => db.TurnRatingReception.Single(t => t.PatientId == patient.Id));
        // The form sends no sickness type, so the new turn's SicknessTypeId is null.
        Assert.Equal((ward.Desk.WardId, TurnRateStatus.Requested, null), (turn.LocationId, turn.TurnRateStatus, turn.SicknessTypeId));

        // a turn no longer requested is not edited there
        factory.Query(db => db.TurnRatingReception.Where(t => t.Id == turn.Id).ExecuteUpdate(s => s.SetProperty(t => t.TurnRateStatus, TurnRateStatus.Completed)));
        (unknown["RateId"], unknown["PatientID"]) = (turn.Id.ToString(), patient.Id.ToString());
        // The turn is set to Completed directly, so posting an edit to it now must be refused with
        // the message that only requested turns can be edited.
        await browser.Post($"{Turns}/SaveNobatChanges", unknown);
        Assert.Contains("نوبت ثبت شده تنها در وضعیت درخواست شده امکان ویرایش دارد.", browser.LastPage);
    }

    [Fact]
    public async Task AQuotaIsGivenAtTheWardsDeskListedAndItsGoodsAdded()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var ward = QuotaWard("سهمیه", "0044445555");

        // The general reception desk of a Quota ward redirects to that ward's TurnRatings index.
        var desk = await browser.Get($"/HIS/Admissions/Reception/{ward.Desk.WardId}");
        Assert.Equal($"{Turns}/Index/{ward.Desk.WardId}", desk.Headers.Location!.ToString());
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"{Turns}/Index/{ward.Desk.WardId}")).StatusCode);
        Assert.Contains($"{Turns}/GetQoutaData?locationid={ward.Desk.WardId}", browser.LastPage);
        Assert.Contains($"{Turns}/CreateQouta?ReceptionLocationId={ward.Desk.WardId}", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"{Turns}/CreateQouta?ReceptionLocationId={ward.Desk.WardId}", ajax: true)).StatusCode);
        // The quota form lists the ward's provider, which is the admin that QuotaWard added.
        Assert.Contains($"value=\"{ward.AdminId}\"", browser.LastPage);
        var form = new Dictionary<string, string>
        {
            ["RateId"] = "0", ["ReceptionLocationId"] = ward.Desk.WardId.ToString(), ["NationalCode"] = ward.Patient.NationalCode,
            ["PatientID"] = ward.Patient.Id.ToString(), ["PhoneNumber"] = ward.Patient.PhoneNumber, ["Gender"] = "1", ["QuotaName"] = "ویلچر سالانه", ["ProviderID"] = ""
        };
        // The first post has no provider and is refused; the same form with the provider filled in
        // is then saved.
        await browser.Post($"{Turns}/CreateQouta", form);
        Assert.Contains("انتخاب کارشناس  الزامی است", browser.LastPage);
        form["ProviderID"] = ward.AdminId;
        await browser.Post($"{Turns}/CreateQouta", form);
        Assert.Contains("value=\"True\"", browser.LastPage);
        // Include loads the reception turn behind the quota, which holds the ward and the Qouta
        // type. Single requires exactly one quota for this patient.
        var quota = factory.Query(db => db.TurnRatingQuotas.Include(q => q.TurnRatingReception).Single(q => q.PatientId == ward.Patient.Id));
        Assert.Equal(("ویلچر سالانه", ward.Desk.WardId, TurnRatingType.Qouta), (quota.QuotaName, quota.TurnRatingReception.LocationId, quota.TurnRatingReception.TurnRatingType.Value));

        await browser.Get($"{Turns}/GetQoutaData?offset=0&limit=50&locationid={ward.Desk.WardId}", ajax: true);
        // GetQoutaData lists a quota under its TurnId, not under the quota's own Id.
        Assert.Contains($"\"Id\":{quota.TurnId}", browser.LastPage);
        Assert.Contains("\"کد ملی\":\"0044445555\"", browser.LastPage);
        Assert.Contains("\"نام بیمار\":\"جانباز سهمیه - حسن\"", browser.LastPage);
        Assert.Contains("\"نام سهمیه\":\"ویلچر سالانه\"", browser.LastPage);

        // the quota's goods: a quantity of 0 is refused, then one lot is added
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"{Turns}/RenderLotsQuota?id={quota.TurnId}", ajax: true)).StatusCode);
        // The goods form offers the quota under its own Id, together with the ward's lot.
        Assert.Contains($"<option value=\"{quota.Id}\">ویلچر سالانه</option>", browser.LastPage);
        Assert.Contains($"<option value=\"{ward.LotId}\">ویلچر سهمیه</option>", browser.LastPage);
        var goods = new Dictionary<string, string> { ["TurnId"] = quota.TurnId.ToString(), ["QuotaId"] = quota.Id.ToString(), ["LotId"] = ward.LotId.ToString(), ["Qty"] = "0" };
        // Qty 0 is answered with False and saves nothing. Qty 2 then saves exactly one detail row
        // with that lot and quantity.
        await browser.Post($"{Turns}/CommitLotsQouta", goods);
        Assert.Contains("value=\"False\"", browser.LastPage);
        goods["Qty"] = "2";
        await browser.Post($"{Turns}/CommitLotsQouta", goods);
        Assert.Contains("value=\"True\"", browser.LastPage);
        Assert.Equal((ward.LotId, 2), factory.Query(db => db.TurnRatingRkQuotaDetail.Where(d => d.QuotaId == quota.Id).Select(d => ValueTuple.Create(d.LotId, d.Qty)).Single()));
    }

    [Fact]
    public async Task TheGoodsOfATurnAreAddedChangedBoughtRemovedAndTheTurnConfirmedOrCancelled()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var ward = QuotaWard("کالا", "0045556660");
        var turn = await Book(browser, ward);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"{Turns}/RenderLots?id={turn.Id}", ajax: true)).StatusCode);
        // A new turn opens with the message that it has no goods yet.
        Assert.Contains("کالایی برای این نوبت ثبت نشده است.", browser.LastPage);
        await browser.Post($"{Turns}/CommitLot", new() { ["TurnId"] = turn.Id.ToString(), ["LotId"] = ward.LotId.ToString(), ["Qty"] = "0" });
        Assert.Contains("value=\"False\"", browser.LastPage);
        await browser.Post($"{Turns}/CommitLot", new() { ["TurnId"] = turn.Id.ToString(), ["LotId"] = ward.LotId.ToString(), ["Qty"] = "1" });
        Assert.Contains("value=\"True\"", browser.LastPage);
        // The turn's only lot event. Its Id is the id that the quantity, purchase and enable
        // actions take.
        var lot = factory.Query(db => db.TurnRatingRKLotEvents.Single(e => e.TurnId == turn.Id));
        await browser.Get($"{Turns}/RenderLots?id={turn.Id}", ajax: true);
        Assert.Contains("ویلچر کالا", browser.LastPage);

        // quantity, purchase and removal answer with the list
        TurnRatingRKLotEvent Lot() => factory.Query(db => db.TurnRatingRKLotEvents.Single(e => e.Id == lot.Id));
        // qty is a change, not a new value: 1 raises the count from 1 to 2, and the -1 further
        // down brings it back to 1.
        await browser.Get($"{Turns}/ChangeServiceQty?id={lot.Id}&rateid={turn.Id}&qty=1", ajax: true);
        Assert.Contains("<span class=\"mx-1\" data-qty>2</span>", browser.LastPage);
        Assert.Contains("<td>0</td>", browser.LastPage);
        // ApprovedPrepareLot sets IsPrepared, and DisableServiceByServiceEventId clears IsActive;
        // the answer lists the lot as bought.
        await browser.Get($"{Turns}/ApprovedPrepareLot?id={lot.Id}&rateid={turn.Id}", ajax: true);
        await browser.Get($"{Turns}/DisableServiceByServiceEventId?id={lot.Id}&rateid={turn.Id}", ajax: true);
        Assert.Contains("خریداری شده", browser.LastPage);
        Assert.Equal((2, true, false), (Lot().Qty, Lot().IsPrepared ?? false, Lot().IsActive));
        // The three steps are undone in reverse order, which leaves quantity 1, not prepared and
        // active.
        await browser.Get($"{Turns}/EnableServiceByServiceEventId?id={lot.Id}&rateid={turn.Id}", ajax: true);
        await browser.Get($"{Turns}/UndoPrepareLot?id={lot.Id}&rateid={turn.Id}", ajax: true);
        await browser.Get($"{Turns}/ChangeServiceQty?id={lot.Id}&rateid={turn.Id}&qty=-1", ajax: true);
        Assert.Equal((1, false, true), (Lot().Qty, Lot().IsPrepared ?? false, Lot().IsActive));

        // a second lot chosen by its category, on the versioned route
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"{Turns}/TurnRatingLotsEvent?id={turn.Id}", ajax: true)).StatusCode);
        Assert.Contains($"<option value=\"{ward.CategoryId}\">تجهیزات کالا</option>", browser.LastPage);
        // The chosen category feeds GetLotDropdown, which answers with that category's lots as
        // JSON.
        await browser.Get($"{Turns}/GetLotDropdown?id={ward.CategoryId}", ajax: true);
        Assert.Contains($"\"Id\":{ward.LotId}", browser.LastPage);
        // Posted on the lower-case route ending in /1. The turn then holds two events, with
        // quantities 1 and 3 in Id order.
        await browser.Post("/his/turnratingReception/PostLotsEvents/1", new()
        {
            ["Id"] = turn.Id.ToString(), ["TurnId"] = turn.Id.ToString(), ["CategoryId"] = ward.CategoryId.ToString(), ["LotId"] = ward.LotId.ToString(), ["Qty"] = "3"
        });
        Assert.Contains("value=\"True\"", browser.LastPage);
        Assert.Equal(new[] { 1, 3 }, factory.Query(db => db.TurnRatingRKLotEvents.Where(e => e.TurnId == turn.Id).OrderBy(e => e.Id).Select(e => e.Qty).ToList()));

        // confirmed: back to the turn list, and its goods no longer change; then cancelled and restored
        TurnRateStatus Status() => factory.Query(db => db.TurnRatingReception.Single(t => t.Id == turn.Id).TurnRateStatus);
        // Confirming redirects to the index with id 102030 and sets the turn to Completed. A
        // quantity change on the completed turn then leaves Qty at 1.
        var confirm = await browser.Get($"{Turns}/ConfirmRequestCompletion?id={turn.Id}", ajax: true);
        Assert.Equal($"{Turns}/Index/102030", confirm.Headers.Location!.ToString());
        Assert.Equal(TurnRateStatus.Completed, Status());
        await browser.Get($"{Turns}/ChangeServiceQty?id={lot.Id}&rateid={turn.Id}&qty=1", ajax: true);
        Assert.Equal(1, Lot().Qty);
        // Each status step is undone by its pair: unconfirming returns the turn to Requested,
        // rejecting sets Rejected, and undoing the rejection returns it to Requested.
        await browser.Get($"{Turns}/UnConfirmRequestCompletion?id={turn.Id}", ajax: true);
        Assert.Equal(TurnRateStatus.Requested, Status());
        await browser.Get($"{Turns}/RejectRequest?id={turn.Id}", ajax: true);
        Assert.Equal(TurnRateStatus.Rejected, Status());
        await browser.Get($"{Turns}/UndoRejectedRequest?id={turn.Id}", ajax: true);
        Assert.Equal(TurnRateStatus.Requested, Status());
    }

    [Fact]
    public async Task TheFormsLookUpTheWardsProvidersReasonsDoctorsAndSicknessTypes()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var ward = QuotaWard("جستجو", "0012345679");
        var id = ward.Desk.WardId;
        // Each look-up answers with a JSON array. The ward has one provider, one reason, one
        // doctor and one sickness type, so each list must hold a single item.
        async Task<List<JsonElement>> Look(string url)
        {
            await browser.Get(url, ajax: true);
            return JsonDocument.Parse(browser.LastPage).RootElement.EnumerateArray().ToList();
        }

        Assert.Equal(ward.AdminId, (await Look($"{Turns}/GetProviders/{id}")).Single().GetProperty("Id").GetString());
        var reason = (await Look($"{Turns}/GetReasons/{id}")).Single();
        Assert.Equal((ward.Desk.ReasonId, "بیماری جستجو"), (reason.GetProperty("Id").GetInt32(), reason.GetProperty("Name").GetString()));
        var doctor = (await Look($"{Turns}/GetDoctors/{id}")).Single();
        // PersonId is read as a string, so the doctor's id is compared in its ToString form.
        Assert.Equal((ward.Desk.DoctorId.ToString(), "پزشک جستجو - رضا - 12345"), (doctor.GetProperty("PersonId").GetString(), doctor.GetProperty("FullName").GetString()));
        // The sickness type's key starts with a space, which must be kept to read the property.
        Assert.Equal("قطع عضو جستجو", (await Look($"{Turns}/GetSicknessType?locationid={id}")).Single().GetProperty(" نوع بیماری").GetString());
    }

    [Fact]
    public async Task TheStockServersGoodsAreListedAndItsRefreshAnswersWhenTheCodeOrTheServerIsMissing()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var ward = QuotaWard("انبار", "0023456711");

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/TurnRatings/TurnRatingRKLots")).StatusCode);
        Assert.Contains("/TurnRatings/TurnRatingRKLots/GetData?locationid11=", browser.LastPage);
        // The list must show the lot that QuotaWard added, found by its code L-{WardId} and its
        // name.
        await browser.Get("/TurnRatings/TurnRatingRKLots/GetData?offset=0&limit=500", ajax: true);
        Assert.Contains($"\"کد کالا\":\"L-{ward.Desk.WardId}\"", browser.LastPage);
        Assert.Contains("\"نام\":\"ویلچر انبار\"", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/TurnRatings/TurnRatingRKLots/UpdateLotsFromRahkaran", ajax: true)).StatusCode);
        // An empty LotId is refused with the enter-a-code message. With the code 5, the refresh
        // answers with the message that the data was not read and the settings should be checked.
        await browser.Post("/TurnRatings/TurnRatingRKLots/UpdateLotsFromRahkaran", new() { ["LotId"] = "" });
        Assert.Contains("کد یکی از کالاهای مورد نظر را وارد نمایید", browser.LastPage);
        await browser.Post("/TurnRatings/TurnRatingRKLots/UpdateLotsFromRahkaran", new() { ["LotId"] = "5" });
        Assert.Contains("اطلاعات به درستی خوانده نشده. تنظیمات را بررسی نمایید.", browser.LastPage);
    }

    [Fact]
    public async Task TheStockServersGoodsListCountsTheGoodsBeyondItsPage()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        QuotaWard("صفحه یک", "0023456720");
        QuotaWard("صفحه دو", "0023456738");

        // With limit=1 only one row comes back, but total must count every lot in the table,
        // including the lots of other tests.
        await browser.Get("/TurnRatings/TurnRatingRKLots/GetData?offset=0&limit=1", ajax: true);
        var list = JsonDocument.Parse(browser.LastPage).RootElement;
        Assert.Equal(1, list.GetProperty("rows").GetArrayLength());
        Assert.Equal(factory.Query(db => db.TurnRatingRKLots.Count()), list.GetProperty("total").GetInt32());
    }

    [Fact]
    public async Task ThePatientListReportIsAskedAndShownThroughTheReportEngine()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var ward = QuotaWard("گزارش", "0034567828");

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"{Turns}/GetPatientList")).StatusCode);
        Assert.Contains($"<option value=\"{ward.Desk.ReasonId}\">بیماری گزارش</option>", browser.LastPage);
        // Posting the chosen reasons answers with a page whose frame loads GetReport.
        await browser.Post($"{Turns}/GetPatientList", new() { ["ReasonIds"] = ward.Desk.ReasonId.ToString() });
        Assert.Contains($"src=\"{Turns}/GetReport\"", browser.LastPage);
        // the procedure's server can't be had: the report comes with no rows
        await browser.Get($"{Turns}/GetReport");
        // Even with no rows, GetReport answers with the report page titled TurnRatingPatientList.
        Assert.Contains("<title>TurnRatingPatientList</title>", browser.LastPage);
    }
}

/*
 * Exercises the HIS catalogue screens (admission reasons, amputation levels and foundation
 * offices), cashier discounts, legacy patient records and the entry of service results. Most tests
 * follow one cycle: render the form over ajax, post CreateOrUpdate or an equivalent, read the row
 * back through factory.Query, then render and post again to edit it. MakeAdmission seeds an
 * admission whose balance is 500000 − 100000 = 400000, and the discount tests rely on that figure.
 * AddLegacyPatient seeds the legacy patient rows. Tests share one factory through the class
 * fixture, so each uses its own names, and lookups with Single must match exactly one row.
 */
using System.Net;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The HIS catalogues and small patient screens: admission reasons, amputation levels, veterans'
/// foundation offices, cashier discounts, legacy patients and the results of a patient's services.
/// </summary>
public class HisCataloguesTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Gives each test its own signed-in Browser at the first centre, along with that centre.
    /// </summary>
    private async Task<(Browser Browser, Locations Centre)> AdminAtWork()
    {
        var browser = new Browser(factory);
        var first = await browser.SignInAtFirstCentre();
        return (browser, first);
    }

    /// <summary>
    /// A new ward of the first centre with one admission of today: one service worth 500000 whose
    /// master service has the given result fields, and a payment of 100000. Admissions, services,
    /// payments and result fields are made by screens tested elsewhere, so they go in directly.
    /// </summary>
    private (long AdmissionId, int WardId, long EventId) MakeAdmission(string wardName, LocationReceptionType? type = null, params string[] resultFields)
    {
        // A scope is created so that the context is resolved and disposed here, apart from the
        // request scopes the pages use.
        using var scope = factory.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
        var centre = db.Locations.Single(l => l.LocationName == DatabaseStartup.FirstCentreName);
        // The ward's reception type defaults to null; the results test passes ServicesReception so
        // the ward appears on the answering screen.
        var ward = new Locations { LocationName = wardName, ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1, LocationReceptionType = type };
        var group = new MasterServiceGroupCategory { GroupCategoryName = "گروه " + wardName };
        db.AddRange(ward, group);
        // The ward and group are saved first because the subcategory needs the group id and the
        // service code needs the ward id.
        db.SaveChanges();
        var sub = new MasterServiceSubCategory { SubCategoryName = "دسته " + wardName, GroupCategoryId = group.Id };
        db.Add(sub);
        db.SaveChanges();
        // The national code is "80" followed by the ward id padded to four digits, for example
        // ward 12 gives "800012".
        var service = new MasterService { ServiceName = "آزمایش " + wardName, NationalCode = $"80{ward.Id:0000}", GroupCategoryId = group.Id, SubCategoryId = sub.Id };
        db.Add(service);
        db.SaveChanges();
        // The result fields are tracked here and are saved by the final SaveChanges together with
        // the admission.
        db.AddRange(resultFields.Select(f => new MasterServiceResult { Title = f, ServiceResultType = ServiceResultType.Text, Unit = "mg/dl", MasterServiceId = service.Id }));
        var admission = new Admission
        {
            LocationID = ward.Id, Doctors = new Doctors { FirstName = "علی", LastName = "پزشک" },
            Patients = new Patient { FirstName = "مریم", LastName = "صبوری", NationalCode = "0012345679" },
            VisitDate = DateTime.Today.AddHours(9), DateIn = DateTime.Today.AddHours(9)
        };
        // One unit at 500000 gives PayAmount 500000, and the 100000 payment below leaves 400000 to
        // pay.
        var serviceEvent = new ServiceEvent { MasterServiceId = service.Id, Admission = admission, Qty = 1, Amount = 500000, TotalAmount = 500000, PayAmount = 500000 };
        db.AddRange(admission, serviceEvent, new BillingAccount { Admission = admission, Amount = 100000, CashOperationType = CashOperationType.Income });
        db.SaveChanges();
        // The event id is returned because the results form posts it once per result field.
        return (admission.Id, ward.Id, serviceEvent.Id);
    }

    [Fact]
    public async Task AdminAddsAnAdmissionReasonToALocationAndEditsIt()
    {
        var (browser, centre) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/AdmissionReasons?locationid={centre.Id}")).StatusCode);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/AdmissionReasons/Render?locationid={centre.Id}&id=0", ajax: true)).StatusCode);
        // The reason is tied to the centre through LocationID, and the stored row must keep that
        // id.
        await browser.Post("/HIS/AdmissionReasons/CreateOrUpdate", new() { ["ReasonName"] = "تصادف", ["LocationID"] = centre.Id.ToString() });
        var reason = factory.Query(db => db.AdmissionReasons.Single(r => r.ReasonName == "تصادف"));
        Assert.Equal(centre.Id, reason.LocationID);
        await browser.Get($"/HIS/AdmissionReasons/GetData?offset=0&limit=50&locationid={centre.Id}", ajax: true);
        Assert.Contains("\"علت مراجعه\":\"تصادف\"", browser.LastPage);
        // bool.ToString gives "True" or "False", so it is lowered to match the JSON literal the
        // grid emits.
        Assert.Contains($"\"وضعیت\":{reason.IsActive.ToString().ToLower()}", browser.LastPage);

        await browser.Get($"/HIS/AdmissionReasons/Render?locationid={centre.Id}&id={reason.Id}", ajax: true);
        Assert.Contains("value=\"تصادف\"", browser.LastPage);
        // The edit deactivates the reason and renames it in one post.
        await browser.Post("/HIS/AdmissionReasons/CreateOrUpdate", new()
        {
            ["Id"] = reason.Id.ToString(), ["ReasonName"] = "سانحه رانندگی", ["LocationID"] = centre.Id.ToString(), ["IsActive"] = "false"
        });
        var edited = factory.Query(db => db.AdmissionReasons.Single(r => r.Id == reason.Id));
        Assert.Equal(("سانحه رانندگی", false), (edited.ReasonName, edited.IsActive));
    }

    [Fact]
    public async Task AdminAddsAnAmputationLevelAndEditsIt()
    {
        var (browser, _) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/AmputationLevels")).StatusCode);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/AmputationLevels/Render?id=0", ajax: true)).StatusCode);
        // Amputation levels are not tied to a location, so only the name is posted.
        await browser.Post("/HIS/AmputationLevels/CreateOrUpdate", new() { ["LevelName"] = "بالای زانو" });
        var level = factory.Query(db => db.AmputationLevel.Single(l => l.LevelName == "بالای زانو"));
        await browser.Get("/HIS/AmputationLevels/GetData?offset=0&limit=50&search=", ajax: true);
        Assert.Contains("\"نام سطح\":\"بالای زانو\"", browser.LastPage);

        await browser.Get($"/HIS/AmputationLevels/Render?id={level.Id}", ajax: true);
        Assert.Contains("value=\"بالای زانو\"", browser.LastPage);
        await browser.Post("/HIS/AmputationLevels/CreateOrUpdate", new() { ["Id"] = level.Id.ToString(), ["LevelName"] = "زیر زانو", ["IsActive"] = "false" });
        var edited = factory.Query(db => db.AmputationLevel.Single(l => l.Id == level.Id));
        Assert.Equal(("زیر زانو", false), (edited.LevelName, edited.IsActive));
    }

    [Fact]
    public async Task AdminAddsAFoundationOfficeAndEditsIt()
    {
        var (browser, _) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/JanbazOffices")).StatusCode);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/JanbazOffices/Render?id=0", ajax: true)).StatusCode);
        // The office is posted with its name alone, the same as the amputation level.
        await browser.Post("/HIS/JanbazOffices/CreateOrUpdate", new() { ["JanbazOfficeName"] = "منطقه شمال" });
        var office = factory.Query(db => db.JanbazOffice.Single(o => o.JanbazOfficeName == "منطقه شمال"));
        await browser.Get("/HIS/JanbazOffices/GetData?offset=0&limit=50&search=", ajax: true);
        Assert.Contains("\"نام منطقه\":\"منطقه شمال\"", browser.LastPage);

        await browser.Get($"/HIS/JanbazOffices/Render?id={office.Id}", ajax: true);
        Assert.Contains("value=\"منطقه شمال\"", browser.LastPage);
        await browser.Post("/HIS/JanbazOffices/CreateOrUpdate", new() { ["Id"] = office.Id.ToString(), ["JanbazOfficeName"] = "منطقه جنوب", ["IsActive"] = "false" });
        var edited = factory.Query(db => db.JanbazOffice.Single(o => o.Id == office.Id));
        Assert.Equal(("منطقه جنوب", false), (edited.JanbazOfficeName, edited.IsActive));
    }

    [Fact]
    public async Task ADuplicateOrMissingCatalogueNameIsRefused()
    {
        var (browser, centre) = await AdminAtWork();
        // Two distinct reasons are made so the second can later be renamed onto the first.
        foreach (var name in new[] { "مسمومیت", "سوختگی" })
        {
            await browser.Get($"/HIS/AdmissionReasons/Render?locationid={centre.Id}&id=0", ajax: true);
            await browser.Post("/HIS/AdmissionReasons/CreateOrUpdate", new() { ["ReasonName"] = name, ["LocationID"] = centre.Id.ToString() });
        }
        var burn = factory.Query(db => db.AdmissionReasons.Single(r => r.ReasonName == "سوختگی"));
        await browser.Get($"/HIS/AdmissionReasons/Render?locationid={centre.Id}&id={burn.Id}", ajax: true);
        // Renaming the second reason to the first one's name is refused, and the stored name stays
        // unchanged.
        await browser.Post("/HIS/AdmissionReasons/CreateOrUpdate", new() { ["Id"] = burn.Id.ToString(), ["ReasonName"] = "مسمومیت", ["LocationID"] = centre.Id.ToString(), ["IsActive"] = "true" });
        Assert.Contains("نام تکراری است", browser.LastPage);
        Assert.Equal("سوختگی", factory.Query(db => db.AdmissionReasons.Single(r => r.Id == burn.Id).ReasonName));
        // An empty name is refused with the fill-in message, and nothing is added for it.
        await browser.Post("/HIS/AdmissionReasons/CreateOrUpdate", new() { ["ReasonName"] = "", ["LocationID"] = centre.Id.ToString() });
        Assert.Contains("علت مراجعه تکمیل نمایید", browser.LastPage);

        // The second name differs from the first only by a doubled space. It is refused as a
        // duplicate, so the comparison treats runs of spaces as one.
        foreach (var name in new[] { "زیر آرنج", "زیر  آرنج" })
        {
            await browser.Get("/HIS/AmputationLevels/Render?id=0", ajax: true);
            await browser.Post("/HIS/AmputationLevels/CreateOrUpdate", new() { ["LevelName"] = name });
        }
        Assert.Contains("نام تکراری است", browser.LastPage);
        // Counting by prefix and suffix catches both spellings, and only one row may exist.
        Assert.Equal(1, factory.Query(db => db.AmputationLevel.Count(l => l.LevelName.StartsWith("زیر") && l.LevelName.EndsWith("آرنج"))));
        await browser.Post("/HIS/AmputationLevels/CreateOrUpdate", new() { ["LevelName"] = "" });
        Assert.Contains("تکمیل نمایید", browser.LastPage);

        // The same office name is posted twice, and the second post must be refused.
        foreach (var _ in new[] { 1, 2 })
        {
            await browser.Get("/HIS/JanbazOffices/Render?id=0", ajax: true);
            await browser.Post("/HIS/JanbazOffices/CreateOrUpdate", new() { ["JanbazOfficeName"] = "منطقه غرب" });
        }
        Assert.Contains("نام تکراری است", browser.LastPage);
        Assert.Equal(1, factory.Query(db => db.JanbazOffice.Count(o => o.JanbazOfficeName == "منطقه غرب")));
    }

    [Fact]
    public async Task ACashierGrantsADiscountOnAnAdmissionAndEditsIt()
    {
        var (browser, _) = await AdminAtWork();
        // The admission owes 400000: 500000 of services less the 100000 payment.
        var (admissionId, _, _) = MakeAdmission("صندوق درمانگاه");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/CashDiscounts")).StatusCode);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/CashDiscounts/Create?admissionid={admissionId}", ajax: true)).StatusCode);
        Assert.Contains("مریم صبوری", browser.LastPage);
        // The form carries the balance in a Mandeh field, which the discount post sends back.
        Assert.Contains("name=\"Mandeh\" value=\"400000", browser.LastPage);
        await browser.Post("/HIS/CashDiscounts/CreateDiscount", Discount(admissionId, "400000", "50000", "1"));
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        // Single asserts that exactly one discount row exists for the admission; its type comes
        // through the linked CashDiscounts row.
        var discount = factory.Query(db => db.BillingAccounts.Where(b => b.AdmissionId == admissionId && b.CashOperationType == CashOperationType.Discount)
            .Select(b => new { b.Id, b.Amount, b.CashDiscounts.CashDiscountTypeId }).Single());
        Assert.Equal((50000m, 1), (discount.Amount, discount.CashDiscountTypeId));
        await browser.Get("/HIS/CashDiscounts/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("\"تخفیف\":50000", browser.LastPage);
        Assert.Contains("صبوری - مریم", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/CashDiscounts/Edit?id={discount.Id}", ajax: true)).StatusCode);
        Assert.Contains("value=\"50000", browser.LastPage);
        // The edit changes both the amount and the discount type, from 50000 to 60000 and from
        // type 1 to type 2.
        await browser.Post("/HIS/CashDiscounts/Edit", new()
        {
            ["Id"] = discount.Id.ToString(), ["AdmissionId"] = admissionId.ToString(), ["DiscountAmounts"] = "60000", ["CashDiscountTypeId"] = "2"
        });
        var edited = factory.Query(db => db.BillingAccounts.Where(b => b.Id == discount.Id).Select(b => new { b.Amount, b.CashDiscounts.CashDiscountTypeId }).Single());
        Assert.Equal((60000m, 2), (edited.Amount, edited.CashDiscountTypeId));
    }

    /// <summary>
    /// The paid and payable totals are fixed to the seeded 500000 and 100000. Only the balance the
    /// client believes in, the discount and its type vary per post.
    /// </summary>
    private static Dictionary<string, string> Discount(long admissionId, string balance, string amount, string typeId) => new()
    {
        ["AdmissionId"] = admissionId.ToString(), ["PayAmounts"] = "500000", ["PaidAmounts"] = "100000", ["Mandeh"] = balance,
        ["DiscountAmounts"] = amount, ["CashDiscountTypeId"] = typeId, ["HasLastDiscount"] = "false"
    };

    [Fact]
    public async Task ADiscountAboveTheBalanceOnAChangedAccountOrOnAPaymentIsRefused()
    {
        var (browser, _) = await AdminAtWork();
        var (admissionId, _, _) = MakeAdmission("صندوق اورژانس");

        await browser.Get($"/HIS/CashDiscounts/Create?admissionid={admissionId}", ajax: true);
        // A discount of 450000 is above the 400000 balance and is refused.
        await browser.Post("/HIS/CashDiscounts/CreateDiscount", Discount(admissionId, "400000", "450000", "1"));
        Assert.Contains("مبلغ تخفیف از حساب بیمار بیشتر است", browser.LastPage);

        // The posted balance of 500000 no longer matches the stored 400000, so even a 10000
        // discount is refused as a changed account.
        await browser.Post("/HIS/CashDiscounts/CreateDiscount", Discount(admissionId, "500000", "10000", "1"));
        Assert.Contains("اطلاعات مالی بیمار تغییر کرده است", browser.LastPage);
        Assert.False(factory.Query(db => db.BillingAccounts.Any(b => b.AdmissionId == admissionId && b.CashOperationType == CashOperationType.Discount)));

        // No discount was stored, so the admission's only billing account is the seeded 100000
        // payment. Opening it in the discount editor is refused.
        var payment = factory.Query(db => db.BillingAccounts.Single(b => b.AdmissionId == admissionId).Id);
        await browser.Get($"/HIS/CashDiscounts/Edit?id={payment}", ajax: true);
        Assert.Contains("داده ها معتبر نیستند", browser.LastPage);
    }

    /// <summary>
    /// Legacy rows carry their own location id and name, and the returned BulkPatientId is the key
    /// the edit pages use.
    /// </summary>
    private int AddLegacyPatient(string lastName, string nationalCode) => factory.Add(new CollectPatients
    {
        LocationID = 1, LocationName = "مرکز قدیم", FirstName = "حسن", LastName = lastName, NationalCode = nationalCode, FatherName = "احمد",
        BirthDate = "1350/02/10", RecordNo = "R-" + lastName, PhoneNumber = "09121234567", Gender = Entities.Person.GenderType.Male, ReceptionDate = "1390/01/01"
    }).BulkPatientId;

    [Fact]
    public async Task AClerkFindsALegacyPatientAndFixesTheNationalCode()
    {
        var (browser, _) = await AdminAtWork();
        var id = AddLegacyPatient("قدیمی پور", "1234");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/CollectPatients")).StatusCode);
        await browser.Get("/HIS/CollectPatients/GetData?offset=0&limit=50&search=قدیمی", ajax: true);
        // The search matches the last name, and totals counts the matching rows.
        Assert.Contains("\"totals\":1", browser.LastPage);
        Assert.Contains("\"نام خانوادگی\":\"قدیمی پور\"", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/CollectPatients/Edit?id={id}", ajax: true)).StatusCode);
        Assert.Contains("value=\"1350/02/10\"", browser.LastPage);
        // Update is posted with a new national code, and the legacy row must take it.
        await browser.Post("/HIS/CollectPatients/Update", new()
        {
            ["PatientId"] = id.ToString(), ["NationalCode"] = "0499370899", ["FirstName"] = "حسن", ["LastName"] = "قدیمی پور", ["FatherName"] = "احمد",
            ["PersianBirthDate"] = "1350/02/10", ["Gender"] = "1", ["PhoneNumber"] = "09121234567"
        });
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        Assert.Equal("0499370899", factory.Query(db => db.CollectPatients.Single(p => p.BulkPatientId == id).NationalCode));
        // The update also stores a patient with the new code. This test uses a code other than the
        // one MakeAdmission gives its patients, so Single finds one row.
        var patient = factory.Query(db => db.Patients.Single(p => p.NationalCode == "0499370899"));
        Assert.Equal(("قدیمی پور", "احمد"), (patient.LastName, patient.FatherName));
    }

    [Fact]
    public async Task AClerkGivesTheTickedLegacyPatientsOneNationalCode()
    {
        var (browser, _) = await AdminAtWork();
        var ids = new[] { AddLegacyPatient("گروهی یک", "1"), AddLegacyPatient("گروهی دو", "2") };

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/CollectPatients/Render", ajax: true)).StatusCode);
        Assert.Contains("btSelectItem", browser.LastPage);
        var form = new Dictionary<string, string> { ["NationalCode"] = "0012345679" };
        // A dictionary cannot hold the repeated btSelectItem key, so both ticked ids are appended
        // as extra pairs to the form sequence.
        var content = new FormUrlEncodedContent(form.Append(new("btSelectItem", ids[0].ToString())).Append(new("btSelectItem", ids[1].ToString())));
        var request = new HttpRequestMessage(HttpMethod.Post, "/HIS/CollectPatients/UpdateGroup") { Content = content };
        // The request is sent through the raw client with the ajax header added by hand, because
        // it carries the repeated key.
        request.Headers.Add("X-Requested-With", "XMLHttpRequest");
        Assert.Equal(HttpStatusCode.OK, (await browser.Client.SendAsync(request)).StatusCode);
        // Both ticked records must end up with the one posted code.
        Assert.True(factory.Query(db => db.CollectPatients.Where(p => ids.Contains(p.BulkPatientId)).All(p => p.NationalCode == "0012345679")));
    }

    [Fact]
    public async Task AWrongNationalCodeOrNoTickedPatientIsAnswered()
    {
        var (browser, _) = await AdminAtWork();
        var id = AddLegacyPatient("نادرست زاده", "5");
        // A two-letter search returns no rows even though the last name begins with those letters.
        await browser.Get("/HIS/CollectPatients/GetData?offset=0&limit=50&search=نا", ajax: true);
        Assert.Contains("\"totals\":0", browser.LastPage);

        await browser.Get($"/HIS/CollectPatients/Edit?id={id}", ajax: true);
        // The code ending in 678 is refused, and the record keeps its old code "5".
        await browser.Post("/HIS/CollectPatients/Update", new()
        {
            ["PatientId"] = id.ToString(), ["NationalCode"] = "0012345678", ["FirstName"] = "حسن", ["LastName"] = "نادرست زاده", ["FatherName"] = "احمد",
            ["PersianBirthDate"] = "1350/02/10", ["Gender"] = "1", ["PhoneNumber"] = "09121234567"
        });
        Assert.Contains("کد ملی وارد شده معتبر نیست", browser.LastPage);
        Assert.Equal("5", factory.Query(db => db.CollectPatients.Single(p => p.BulkPatientId == id).NationalCode));

        await browser.Get("/HIS/CollectPatients/Render", ajax: true);
        // A group update with no ticked patients is answered with a message and changes nothing.
        await browser.Post("/HIS/CollectPatients/UpdateGroup", new() { ["NationalCode"] = "0012345679" });
        Assert.Contains("هیچ بیماری برای بروزرسانی انتخاب نشده است.", browser.LastPage);
    }

    [Fact]
    public async Task ALabEntersTheResultsOfAPatientsService()
    {
        var (browser, _) = await AdminAtWork();
        // The ward uses the services reception type, and the two result fields added for its
        // service are those the answering form lists.
        var (admissionId, wardId, eventId) = MakeAdmission("آزمایشگاه مرکزی", LocationReceptionType.ServicesReception, "قند خون", "کلسترول");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/PatientServiceAnswering")).StatusCode);
        Assert.Contains("RenderAnswering1", browser.LastPage);
        Assert.Contains("/HIS/Admissions/_ServiceList?admissionid=", browser.LastPage);
        await browser.Get($"/HIS/PatientServiceAnswering/GetData?offset=0&limit=50&locationId={wardId}", ajax: true);
        Assert.Contains("صبوری - مریم", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/PatientServiceAnswering/RenderAnswering1?id={admissionId}&locationid={wardId}", ajax: true)).StatusCode);
        Assert.Contains("قند خون", browser.LastPage);
        Assert.Contains("کلسترول", browser.LastPage);
        // The result fields are ordered by id so that the first field is paired with "95" and the
        // second with "180".
        var fields = factory.Query(db => db.MasterServiceResult.Where(r => r.MasterService.ServiceName == "آزمایش آزمایشگاه مرکزی").OrderBy(r => r.Id).Select(r => new { r.Id, r.MasterServiceId }).ToList());
        // The four lists are posted in step, so index i of each list describes one result: the
        // event, the service, the field and the value.
        var form = new List<KeyValuePair<string, string>> { new("AdmissionId", admissionId.ToString()) };
        foreach (var (field, amount) in fields.Zip(new[] { "95", "180" }))
        {
            form.Add(new("ServiceEventIds", eventId.ToString()));
            form.Add(new("MasterServiceIds", field.MasterServiceId.ToString()));
            form.Add(new("MasterServiceResultIds", field.Id.ToString()));
            form.Add(new("Amounts", amount));
        }
        var request = new HttpRequestMessage(HttpMethod.Post, "/HIS/PatientServiceAnswering/SaveResult1") { Content = new FormUrlEncodedContent(form) };
        request.Headers.Add("X-Requested-With", "XMLHttpRequest");
        Assert.Equal(HttpStatusCode.OK, (await browser.Client.SendAsync(request)).StatusCode);
        var results = factory.Query(db => db.Set<ServiceEventResult>().Where(r => r.ServiceEventId == eventId).OrderBy(r => r.MasterServiceResultId).Select(r => new { r.MasterServiceResultId, r.Amount }).ToList());
        // The saved results are sorted by field id. Because anonymous types compare by value, each
        // pair must match the posted field and amount.
        Assert.Equal(fields.Select(f => f.Id).Zip(new[] { "95", "180" }).Select(p => new { MasterServiceResultId = p.First, Amount = p.Second }), results);

        // The table's results button shows what was saved.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/PatientServiceAnswering/ViewAnswering?id={admissionId}&locationid={wardId}", ajax: true)).StatusCode);
        // The saved value sits in the cell after the field's title and before its unit; \s* allows
        // for whitespace between the cells.
        Assert.Matches("<td>قند خون</td>\\s*<td>95</td>\\s*<td>mg/dl</td>", browser.LastPage);
        Assert.Matches("<td>کلسترول</td>\\s*<td>180</td>", browser.LastPage);
    }
}

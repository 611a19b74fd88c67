/*
 * Drives the admission claim actions over HTTP with a signed-in browser. Each test builds an
 * admission through Admit, points an insurer at a web service type and login with WebService, then
 * posts a register action through Send or Result and asserts on the JSON answer and on rows read
 * back. Change opens its own scope and DbContext for every edit and saves once, and Admission and
 * Event query fresh rows, so assertions see what the action stored. The service panel partial is
 * fetched before and after registering to check which register or cancel links it offers, and
 * CancelClaim posts the cancel form that a GET rendered. The class fixture shares one
 * WebAppFactory and database across the tests, and each test makes its desk under a different
 * name.
 */
using System.Net;
using System.Text.Json;
using Data;
using Entities.HIS;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// An admission's claim at its insurer's web service (AdmissionsController), sent and cancelled
/// from the service panel and answered by the stand-in (stubs/OutsideServices): Rasa
/// (RegisterCostService, RasaCancelClaim; the stand-in's account is stand-in-user /
/// stand-in-password, the person and their 10% franchise follow from the national code), Bank
/// Melli's Jafam (JafamRegisterCostServices, JafamCancelClaim) and IHIO/SAMAD
/// (IhioRegisterCostServices; the user's IHIO password is the user name backwards).
/// </summary>
public class HisInsurerClaimsTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>A national code with its check digit; Rasa gives it a 10% franchise.</summary>
    private const string NationalCode = "1234567891";

    /// <summary>
    /// Bundles what every helper needs about one admission: the browser that is signed in, the desk
    /// whose ward, doctor, insurer and service ids the tests edit, and the saved admission's key.
    /// </summary>
    private record Visit(Browser Browser, ClinicDesk Desk, long AdmissionId);

    /// <summary>
    /// Shape of the JSON body that the register actions return. System.Text.Json matches property
    /// names case-sensitively by default, so these names must match the keys exactly or the fields
    /// stay null or 0.
    /// </summary>
    private record Answer(string Code, string Message, int IsSuccess);

    /// <summary>
    /// A clinic desk and an admission of today there with the desk's visit service (100000, the
    /// primary paying 70000 and the secondary 15000) and, with two, its ECG too (40000: 28000 and
    /// 6000); the admission forms and the service panel's adding are tested elsewhere, so it goes
    /// in directly.
    /// </summary>
    private async Task<Visit> Admit(string name, int services = 1, int? insurerId2 = null, string prescriptionCode = null)
    {
        // The browser signs in before the desk and admission exist, and the tests then use it for
        // every page and post on this admission.
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = ClinicDesk.Make(factory, name);
        // Shares are stored as already worked out. For the visit service, PatientAmount is 100000
        // − 70000 = 30000 and PayAmount is the secondary's 15000. For the ECG they are 40000 −
        // 28000 = 12000 and 6000. Take(services) keeps the first n tuples, so 0 gives an admission
        // with no service events.
        var admission = new Admission
        {
            LocationID = desk.WardId, DoctorID = desk.DoctorId, AdmissionReasonID = desk.ReasonId, InsurerID = desk.PrimaryId,
            InsurerID2 = insurerId2 ?? desk.SecondId, Insurer1Percent = 70, Insurer2Percent = 50, VisitDate = DateTime.Today, DateIn = DateTime.Now,
            PrescriptionCode = prescriptionCode, Patients = new Patient { FirstName = "نرگس", LastName = "بیمار " + name, NationalCode = NationalCode },
            ServiceEvents = new[] { (desk.Service1, 100000m, 70000m, 15000m), (desk.Service2, 40000m, 28000m, 6000m) }.Take(services)
                .Select(s => new ServiceEvent
                {
                    MasterServiceId = s.Item1, Qty = 1, Amount = s.Item2, TotalAmount = s.Item2, Insurer1Percent = 70, Insurer1TotalAmount = s.Item2,
                    Insurer1ShareAmount = s.Item3, Insurer2Percent = 50, Insurer2ShareAmount = s.Item4, PatientAmount = s.Item2 - s.Item3, PayAmount = s.Item4, IsActive = true
                }).ToList()
        };
        // The Id is read only after Add, so the Visit carries the key the saved row received.
        factory.Add(admission);
        return new Visit(browser, desk, admission.Id);
    }

    /// <summary>The insurer's web service of this type at the first centre, with this login.</summary>
    private void WebService(int insurerId, InsuranceWebServiceType type, string password = "stand-in-password", bool active = true)
    {
        // Sets both the insurer's service type and its link to the first centre. Single throws if
        // that centre has no link, or more than one, for the insurer.
        Change(db =>
        {
            db.Insurers.Find(insurerId)!.InsuranceWebServiceType = type;
            var link = db.InsurersLocations.Single(l => l.Locations.LocationName == DatabaseStartup.FirstCentreName && l.InsurerId == insurerId);
            (link.WebServiceUserName, link.WebServicePassword, link.WebServiceEconomicCode, link.WebServiceIsActive) = ("stand-in-user", password, "411111111111", active);
        });
    }

    /// <summary>
    /// Every call gets a new scope and context, so nothing tracked by an earlier edit carries over.
    /// All changes made inside the action are saved by one SaveChanges.
    /// </summary>
    private void Change(Action<PortalDbContext> change)
    {
        using var scope = factory.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
        change(db);
        db.SaveChanges();
    }

    /// <summary>
    /// Queried anew on each call, so the values are what the last action wrote, not a copy held by
    /// the test.
    /// </summary>
    private Admission Admission(long id) => factory.Query(db => db.Admissions.Single(a => a.Id == id));

    private ServiceEvent Event(long admissionId, long serviceId) =>
        factory.Query(db => db.ServiceEvents.Single(e => e.AdmissionId == admissionId && e.MasterServiceId == serviceId));

    /// <summary>
    /// Refusals also come back with 200; only the JSON tells success from failure. The post carries
    /// an empty form, so the admission id travels in the query string alone.
    /// </summary>
    private static async Task<Answer> Send(Browser browser, string action, long admissionId)
    {
        Assert.Equal(HttpStatusCode.OK, (await browser.Post($"/HIS/Admissions/{action}?id={admissionId}", new())).StatusCode);
        return JsonSerializer.Deserialize<Answer>(browser.LastPage);
    }

    /// <summary>
    /// Both ids are needed: the same admission is listed under the desk's ward.
    /// </summary>
    private static string PanelUrl(Visit visit) => $"/HIS/Admissions/_ServiceList?admissionid={visit.AdmissionId}&locationid={visit.Desk.WardId}";

    /// <summary>Posts the cancel form (_RasaCancelClaim) that the GET of this action rendered.</summary>
    private static async Task CancelClaim(Visit visit, string action, string description = "اشتباه در انتخاب خدمت")
    {
        // The default description is long enough to pass. A three-letter description is refused
        // for being under 5 characters, as the last test shows.
        await visit.Browser.Post($"/HIS/Admissions/{action}", new()
        {
            ["AdmissionId"] = visit.AdmissionId.ToString(), ["NationalCode"] = NationalCode, ["FullName"] = "نرگس - بیمار", ["PersianDateIn"] = "1403/01/01",
            ["CancelCauseId"] = "4", ["CancelCauseDescription"] = description
        });
    }

    [Fact]
    public async Task ARasaClaimIsRegisteredWithTheCentresLetterAndCancelled()
    {
        var visit = await Admit("رسا");
        var browser = visit.Browser;
        // Insurer 3 (the first desk's secondary in this class's database) is the one whose shares
        // the code reckons again from Rasa's coverage; a centre with Rasa code "54" asks for an
        // introduction letter first.
        var rasaId = 3;
        // The web service is set on the insurer before the admission is moved onto it as
        // secondary. Only Service1 gets a Rasa service code, so it is the service the claim is
        // built from.
        WebService(rasaId, InsuranceWebServiceType.Rasa);
        Change(db =>
        {
            db.Admissions.Find(visit.AdmissionId)!.InsurerID2 = rasaId;
            db.MasterServices.Find(visit.Desk.Service1)!.RasaServiceCode = "R-901";
            db.Locations.Find(visit.Desk.CentreId)!.RasaLocationCode = "54";
        });

        // Before any claim exists, the panel links to registering but not to cancelling.
        await browser.Get(PanelUrl(visit), ajax: true);
        Assert.Contains($"/HIS/Admissions/RegisterCostService/{visit.AdmissionId}\"", browser.LastPage);
        Assert.DoesNotContain("/HIS/Admissions/RasaCancelClaim", browser.LastPage);

        var answer = await Send(browser, "RegisterCostService", visit.AdmissionId);
        // The message ends with the claim code that the answer also returns, so both are checked
        // together with the success flag 1.
        Assert.Equal((1, $" ثبت رسا انجام شد {answer.Code}"), (answer.IsSuccess, answer.Message));
        var admission = Admission(visit.AdmissionId);
        // Registration stores the claim code and a serial number and raises the secondary's
        // percent from the 50 that Admit set to 90.
        Assert.Equal((answer.Code, 90, "RC-123"), (admission.Insurer2ClaimNumber, admission.Insurer2Percent, admission.InsuranceSerialNo2));
        Assert.StartsWith(" Rasa : فعال", admission.InsuranceSystemSectionComment);
        // 10% franchise, 90% cover: the secondary pays 90000 less what the primary pays above the franchise.
        var visitEvent = Event(visit.AdmissionId, visit.Desk.Service1);
        // Franchise 10000 is 10% of the 100000 amount. The secondary share of 30000 equals the
        // admission's PatientAmount of 100000 − 70000, and PayAmount falls from 15000 to 0.
        Assert.Equal((90, 10000m, 30000m, 0m), (visitEvent.Insurer2Percent, visitEvent.FranchiseAmount, visitEvent.Insurer2ShareAmount, visitEvent.PayAmount));

        // Once a claim number is stored, the panel shows it and swaps in the cancel link.
        await browser.Get(PanelUrl(visit), ajax: true);
        Assert.Contains($"شماره پرونده بیمه:  {answer.Code}", browser.LastPage);
        Assert.Contains($"/HIS/Admissions/RasaCancelClaim/{visit.AdmissionId}\"", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/RasaCancelClaim?id={visit.AdmissionId}", ajax: true)).StatusCode);
        Assert.Contains("لغو پرونده رسا !", browser.LastPage);
        Assert.Contains("action=\"/HIS/Admissions/RasaCancelClaim\"", browser.LastPage);
        // Cancelling clears the stored claim number and also deactivates the whole admission.
        await CancelClaim(visit, "RasaCancelClaim");
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        admission = Admission(visit.AdmissionId);
        Assert.Equal(((string)null, false), (admission.Insurer2ClaimNumber, admission.IsActive));

        // A claim cancelled once is refused.
        Change(db => db.Admissions.Find(visit.AdmissionId)!.Insurer2ClaimNumber = answer.Code);
        // The claim number is put back by hand so the action will try again, and the insurer's
        // service now refuses a claim that was already cancelled.
        await CancelClaim(visit, "RasaCancelClaim");
        Assert.Contains("ابطال پرونده انجام نشد", browser.LastPage);
    }

    [Fact]
    public async Task ARefusedRasaAsPrimaryLeavesTheAdmissionFreeAndTheWholeTotalToThePatient()
    {
        // The secondary is insurer 1. The wrong password makes the insurer's service refuse the
        // login.
        var visit = await Admit("رسا پایه", insurerId2: 1);
        var rasaId = 3;
        WebService(rasaId, InsuranceWebServiceType.Rasa, password: "wrong");
        Change(db =>
        {
            db.Admissions.Find(visit.AdmissionId)!.InsurerID = rasaId;
            db.MasterServices.Find(visit.Desk.Service1)!.RasaServiceCode = "R-901";
        });

        Assert.Equal(("", "نام کاربری یا رمز عبور وب سرویس رسا نادرست است", 0), await Result(visit, "RegisterCostService"));
        var admission = Admission(visit.AdmissionId);
        // After the refusal, insurer 3 is gone from the primary slot, and both slots hold insurer
        // 1.
        Assert.Equal((1, 1), (admission.InsurerID, admission.InsurerID2));
        // Rasa was the primary: its share is cleared too, and the patient pays the whole 100000.
        var visitEvent = Event(visit.AdmissionId, visit.Desk.Service1);
        // Both insurer shares are nulled, so PayAmount becomes the full 100000 instead of the
        // 15000 that Admit set.
        Assert.Equal(((decimal?)null, (decimal?)null, 100000m), (visitEvent.Insurer1ShareAmount, visitEvent.Insurer2ShareAmount, visitEvent.PayAmount));
    }

    [Fact]
    public async Task AJafamClaimIsRegisteredAndCancelled()
    {
        // Eight hex characters of a new Guid make the prescription code differ on each run against
        // the shared database, so only this test's second send meets a duplicate.
        var visit = await Admit("جافام", services: 2, insurerId2: 1, prescriptionCode: "BMI-" + Guid.NewGuid().ToString("N")[..8]);
        var browser = visit.Browser;
        WebService(visit.Desk.PrimaryId, InsuranceWebServiceType.Jafam);

        await browser.Get(PanelUrl(visit), ajax: true);
        Assert.Contains($"/HIS/Admissions/JafamRegisterCostServices/{visit.AdmissionId}\"", browser.LastPage);

        var answer = await Send(browser, "JafamRegisterCostServices", visit.AdmissionId);
        // This action reports success with IsSuccess 0 and code "200". The flag's meaning differs
        // between actions, so each test compares it per action.
        Assert.Equal(("200", 0), (answer.Code, answer.IsSuccess));
        // The message is five words before "ثبت شد": نسخه, با, کد, رهگیری and then the code, so
        // index 4 is the tracking code. The next line checks the whole message against it.
        var validationCode = answer.Message.Split(' ')[4];
        Assert.Equal($"نسخه با کد رهگیری {validationCode} ثبت شد", answer.Message);
        // The primary's claim number is stored with the "جافام : " prefix in front of the tracking
        // code.
        Assert.Equal("جافام : " + validationCode, Admission(visit.AdmissionId).Insurer1ClaimNumber);

        // The same prescription again: the service refuses the duplicate.
        answer = await Send(browser, "JafamRegisterCostServices", visit.AdmissionId);
        // The duplicate answer carries code 409 and repeats the first tracking code.
        Assert.Equal(("409", $"این نسخه قبلا با کد رهگیری {validationCode} ثبت شده است", 1), (answer.Code, answer.Message, answer.IsSuccess));

        await browser.Get(PanelUrl(visit), ajax: true);
        Assert.Contains($"/HIS/Admissions/JafamCancelClaim/{visit.AdmissionId}\"", browser.LastPage);
        await browser.Get($"/HIS/Admissions/JafamCancelClaim?id={visit.AdmissionId}", ajax: true);
        Assert.Contains("ابطال پرونده در جافام", browser.LastPage);
        Assert.Contains("action=\"/HIS/Admissions/JafamCancelClaim\"", browser.LastPage);
        // As with the other cancel form, success clears the primary's claim number and deactivates
        // the admission.
        await CancelClaim(visit, "JafamCancelClaim");
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        var admission = Admission(visit.AdmissionId);
        Assert.Equal(((string)null, false), (admission.Insurer1ClaimNumber, admission.IsActive));

        // Cancelled once: the service answers that it is.
        Change(db => db.Admissions.Find(visit.AdmissionId)!.Insurer1ClaimNumber = "جافام : " + validationCode);
        await CancelClaim(visit, "JafamCancelClaim");
        // The refusal names the tracking code that is already cancelled.
        Assert.Contains($"نسخه {validationCode} قبلا ابطال شده است", browser.LastPage);
    }

    [Fact]
    public async Task AnIhioVisitIsPricedAndRegisteredInSamad()
    {
        var visit = await Admit("سلامت", insurerId2: 1);
        var browser = visit.Browser;
        WebService(visit.Desk.PrimaryId, InsuranceWebServiceType.Ihio);
        // The login is stored on the ADMIN user's settings rather than on the insurer's link.
        IhioLogin("clinic7", "7cinilc");
        Change(db =>
        {
            db.MasterServices.Find(visit.Desk.Service1)!.GroupCategoryId = 1; // the visits' group
            // Partner, counterparty and item ids are set on the doctor's row for this ward. The
            // action reads them from there.
            var doctor = db.LocationsDoctors.Single(d => d.DoctorId == visit.Desk.DoctorId && d.LocationId == visit.Desk.WardId);
            (doctor.IhioPartnerId, doctor.IhioCPartyId, doctor.IhioCpartyItemId) = (120001, 730001, "visit-1");
        });

        await browser.Get(PanelUrl(visit), ajax: true);
        Assert.Contains($"/HIS/Admissions/IhioRegisterCostServices/{visit.AdmissionId}\"", browser.LastPage);

        var answer = await Send(browser, "IhioRegisterCostServices", visit.AdmissionId);
        Assert.Equal(("پذیرش در سامانه سماد ثبت شد", 1), (answer.Message, answer.IsSuccess));
        // The claim number starts with the doctor's counterparty id 730001 and is stored as the
        // primary's claim number.
        Assert.StartsWith("730001", answer.Code);
        Assert.Equal(answer.Code, Admission(visit.AdmissionId).Insurer1ClaimNumber);
        // The insurer's price: it pays 70%, the patient the rest.
        var visitEvent = Event(visit.AdmissionId, visit.Desk.Service1);
        // Percent 70 applies to the insurer's own total. The share is 70% of Insurer1TotalAmount
        // and the patient pays the other 30%.
        Assert.Equal((70, visitEvent.Insurer1TotalAmount * 0.7m, visitEvent.Insurer1TotalAmount * 0.3m),
            (visitEvent.Insurer1Percent, visitEvent.Insurer1ShareAmount, visitEvent.PatientAmount));
        // The service's answer for the event is stored as a message row linked to that service
        // event.
        Assert.Contains("سهم سازمان 70 درصد", factory.Query(db => db.Set<ServiceEventWebServiceMessage>().Single(m => m.ServiceEventId == visitEvent.Id).Text));
    }

    /// <summary>
    /// Creates the ADMIN user's settings row when it is missing and otherwise overwrites its login,
    /// so tests sharing the database can call it in any order.
    /// </summary>
    private void IhioLogin(string userName, string password)
    {
        Change(db =>
        {
            var adminId = db.Users.Single(u => u.NormalizedUserName == "ADMIN").Id;
            var setting = db.AdditionalUserSetting.SingleOrDefault(s => s.UserId == adminId);
            if (setting == null)
                db.AdditionalUserSetting.Add(setting = new Entities.IdentityEntities.AdditionalUserSetting { Id = Guid.NewGuid().ToString(), UserId = adminId });
            (setting.IhioUserName, setting.IhioPassword) = (userName, password);
        });
    }

    [Fact]
    public async Task AClaimIsNotSentWithoutAnActiveWebServiceOrServicesAndARefusedLoginAnswersWithItsMessage()
    {
        // No web service: nothing to send to, and the panel offers no button.
        var visit = await Admit("بدون وب سرویس", insurerId2: 1);
        // Both codes are set so that each action stops because no web service exists, not because
        // the service lacks a code.
        Change(db => (db.MasterServices.Find(visit.Desk.Service1)!.RasaServiceCode, db.MasterServices.Find(visit.Desk.Service1)!.GroupCategoryId) = ("R-901", 1));
        await visit.Browser.Get(PanelUrl(visit), ajax: true);
        // The paper-plane icon marks the send buttons, and none show without a web service.
        Assert.DoesNotContain("fa-paper-plane", visit.Browser.LastPage);
        // Each action has its own code and flag for the same situation: "7" and 0, "1" and 1, "4"
        // and 0.
        Assert.Equal(("7", " سرویس رسا فعال / یا در دسترس نیست", 0), await Result(visit, "RegisterCostService"));
        Assert.Equal(("1", " وب سرویس بانک ملی فعال نیست ", 1), await Result(visit, "JafamRegisterCostServices"));
        Assert.Equal(("4", " وب سرویس 'بیمه سلامت' فعال نیست ", 0), await Result(visit, "IhioRegisterCostServices"));

        // No services to send.
        var empty = await Admit("بدون خدمت", services: 0, insurerId2: 1);
        // With services set to 0 the admission has no events, and each action answers with its own
        // code for the empty list.
        Assert.Equal(("1", "داده های مراجعه معتبر نیستند / خدمتی برای ثبت موجود نیست", 0), await Result(empty, "RegisterCostService"));
        Assert.Equal(("1", "خدمتی برای بیمار ثبت نشده است", 1), await Result(empty, "JafamRegisterCostServices"));
        Assert.Equal(("2", "خدمتی برای بیمار ثبت نشده است", 0), await Result(empty, "IhioRegisterCostServices"));

        // A refused login comes back with the service's message.
        var refused = await Admit("رمز نادرست", insurerId2: 1, prescriptionCode: "BMI-refused");
        // The same insurer is moved through three service types in turn, and each gets a wrong
        // password.
        WebService(refused.Desk.PrimaryId, InsuranceWebServiceType.Jafam, password: "wrong");
        Assert.Equal(("401", "نام کاربری یا رمز عبور سرویس بانک ملی نادرست است", 1), await Result(refused, "JafamRegisterCostServices"));
        WebService(refused.Desk.PrimaryId, InsuranceWebServiceType.Rasa, password: "wrong");
        Change(db => db.MasterServices.Find(refused.Desk.Service1)!.RasaServiceCode = "R-901");
        // Service1 of this desk has no Rasa code until the line above, so the refusal comes from
        // the login and not from a missing code.
        Assert.Equal(("", "نام کاربری یا رمز عبور وب سرویس رسا نادرست است", 0), await Result(refused, "RegisterCostService"));
        WebService(refused.Desk.PrimaryId, InsuranceWebServiceType.Ihio);
        Change(db =>
        {
            db.MasterServices.Find(refused.Desk.Service1)!.GroupCategoryId = 1;
            var doctor = db.LocationsDoctors.Single(d => d.DoctorId == refused.Desk.DoctorId && d.LocationId == refused.Desk.WardId);
            (doctor.IhioPartnerId, doctor.IhioCPartyId) = (120001, 730001);
        });
        // The IHIO login is set on the ADMIN user's settings, and the wrong password comes back as
        // an invalid-token message with a null code.
        IhioLogin("clinic8", "wrong");
        Assert.Equal((null, "توکن نامعتبر یا منقضی شده است؛ دوباره وارد شوید", 0), await Result(refused, "IhioRegisterCostServices"));
    }

    [Fact]
    public async Task IhioSendsOneVisitOfADoctorWithItsIdsAndOnlyAClaimMadeIsCancelled()
    {
        // Two services: the checks are made one at a time, and each is removed before the next by
        // fixing the data.
        var visit = await Admit("دو خدمت", services: 2, insurerId2: 1);
        WebService(visit.Desk.PrimaryId, InsuranceWebServiceType.Ihio);
        Change(db =>
        {
            db.MasterServices.Find(visit.Desk.Service1)!.GroupCategoryId = 1; // the visits' group
            // A new group category puts the ECG outside the visits' group, so it is refused first.
            db.MasterServices.Find(visit.Desk.Service2)!.GroupCategory = new MasterServiceGroupCategory { GroupCategoryName = "نوار قلب", ServiceType = "12" };
        });
        Assert.Equal(("1", "فقط اجازه ثبت ویزیت برای شما مقدور است", 0), await Result(visit, "IhioRegisterCostServices"));
        Change(db => db.MasterServices.Find(visit.Desk.Service2)!.GroupCategoryId = 1);
        // With both services in the visits' group, a second visit in the same admission is
        // refused.
        Assert.Equal(("1", "فقط یکبار ویزیت قابل ثبت برای هر مراجعه است", 0), await Result(visit, "IhioRegisterCostServices"));
        Change(db => db.ServiceEvents.Remove(db.ServiceEvents.Single(e => e.AdmissionId == visit.AdmissionId && e.MasterServiceId == visit.Desk.Service2)));
        // This desk's doctor got no IHIO ids, so once a single visit is left the doctor check is
        // the one that refuses it.
        Assert.Equal(("5", " شناسه پزشک در تنظیمات پزشکان وارد نشده است ", 0), await Result(visit, "IhioRegisterCostServices"));

        // Nothing registered yet: neither cancel form opens on the admission; a short description is refused.
        var browser = visit.Browser;
        // Neither claim number is set on the admission, so both cancel forms open with a message
        // instead of a form.
        await browser.Get($"/HIS/Admissions/RasaCancelClaim?id={visit.AdmissionId}", ajax: true);
        Assert.Contains("شماره پرونده رسا برای بیمار ثبت نشده است / امکان لغو وجود ندارد", browser.LastPage);
        await browser.Get($"/HIS/Admissions/JafamCancelClaim?id={visit.AdmissionId}", ajax: true);
        Assert.Contains("شماره پرونده &#x27;جافام&#x27; برای بیمار ثبت نشده است / امکان لغو وجود ندارد", browser.LastPage);
        await CancelClaim(visit, "RasaCancelClaim", description: "خطا");
        Assert.Contains("حداقل 5 کاراکتر وارد نمایید", browser.LastPage);
        // The refused short description leaves the admission active.
        Assert.True(Admission(visit.AdmissionId).IsActive);
    }

    /// <summary>
    /// Flattens the answer into a tuple so that a test compares code, message and flag in one
    /// Assert.Equal.
    /// </summary>
    private static async Task<(string, string, int)> Result(Visit visit, string action)
    {
        var answer = await Send(visit.Browser, action, visit.AdmissionId);
        return (answer.Code, answer.Message, answer.IsSuccess);
    }
}

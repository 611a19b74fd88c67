/*
 * Tests here drive the outpatient admission screens over HTTP through a signed-in Browser, and
 * check both the pages and the database rows behind them. Each test makes its own clinic ward with
 * ClinicDesk.Make and adds patients, admissions or links straight through factory.Add and
 * factory.Query, then requests pages and checks the HTML or JSON. The last test posts the HISAdmin
 * tariff forms through InsurerWithTariff before it admits, serves, reprices and closes one
 * admission. All tests share one WebAppFactory database, so each finds its rows by its own ids or
 * by a national code no other test admits through a form.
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
/// HIS outpatient admissions (AdmissionsController): the reception desk of a clinic ward and the
/// day's admissions in its list, and an admission used from start to end with the tariffs made on
/// the HISAdmin screens.
/// </summary>
public class HisAdmissionsTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    [Fact]
    public async Task TheReceptionDeskOfAClinicListsTheDaysAdmissions()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = ClinicDesk.Make(factory, "پذیرش");
        var patient = factory.Add(new Patient { FirstName = "مریم", LastName = "صبوری", NationalCode = "0012345679" });
        using var scope = factory.Services.CreateScope();
        // The admin's id is read through UserManager in its own scope so it can be written into
        // rows that are added outside any request.
        var adminId = (await scope.ServiceProvider.GetRequiredService<UserManager<User>>().FindByNameAsync("admin"))!.Id.ToString();
        var admission = factory.Add(new Admission
        {
            LocationID = desk.WardId, DoctorID = desk.DoctorId, PatientID = patient.Id, InsurerID = desk.PrimaryId, InsurerID2 = desk.SecondId,
            VisitDate = DateTime.Today, DateIn = DateTime.Now
        });
        // the list shows who admitted; an admission made outside a request has no user
        factory.Query(db => db.Admissions.Where(a => a.Id == admission.Id).ExecuteUpdate(s => s.SetProperty(a => a.InsertedBy, adminId)));

        // The clinic list of reception desks must link to this ward's reception page, and that
        // page must carry the ward's GetData URL for its table.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/Admissions/OutPatientAdmission?receptionType=Clinic")).StatusCode);
        Assert.Contains($"/HIS/Admissions/Reception/{desk.WardId}", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/Reception/{desk.WardId}")).StatusCode);
        Assert.Contains("GetData?locationid=" + desk.WardId, browser.LastPage);

        // UserId=All lists every user's admissions, and the JSON shows FullName as last name, a
        // hyphen, then first name.
        await browser.Get($"/HIS/Admissions/GetData?offset=0&limit=50&locationid={desk.WardId}&UserId=All", ajax: true);
        Assert.Contains("\"FullName\":\"صبوری - مریم\"", browser.LastPage);
    }

    [Fact]
    public async Task TheMenuLeadsToTheRedCrescentAndVeteransQuotaDesks()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        // Each reception type is paired with the menu title whose link should lead to a desk of
        // that type.
        foreach (var (type, title) in new[] { (LocationReceptionType.Quanoria, "پذیرش مطب هلال"), (LocationReceptionType.Quota, "سهمیه جانبازان") })
        {
            var desk = ClinicDesk.Make(factory, "منو " + type);
            // The new ward's reception type is switched to the one under test directly in the
            // database before the work table is read.
            factory.Query(db => db.Locations.Where(l => l.Id == desk.WardId).ExecuteUpdate(s => s.SetProperty(l => l.LocationReceptionType, type)));
            await browser.Get("/UserPanel/WorkTable");
            // The link is taken from the work-table anchor whose text is exactly the title, so the
            // test follows whatever URL the menu builds.
            var link = System.Text.RegularExpressions.Regex.Match(browser.LastPage, $"href=\"([^\"]+)\">{title}</a>").Groups[1].Value;
            Assert.Equal(HttpStatusCode.OK, (await browser.Get(link)).StatusCode);
            // The closing quote keeps the match to the whole ward id, so ward 12 would not match a
            // link to ward 123.
            Assert.Contains($"/HIS/Admissions/Reception/{desk.WardId}\"", browser.LastPage);
        }
    }

    /// <summary>
    /// An insurer (the Admin area's screen makes it) linked to the work place on the HISAdmin
    /// screens, with a tariff of one fixed price for the services of a subcategory.
    /// </summary>
    private async Task<int> InsurerWithTariff(Browser browser, int centreId, int subCategoryId, string name, int percent, decimal price)
    {
        // OutPatientPercentage is the share later copied onto the admission as Insurer1Percent;
        // for example, 70 here gives 70 on the admission.
        var insurer = factory.Add(new Insurer { InsurerName = name, InsurerType = InsurerType.Primary, OutPatientPercentage = percent, InsuranceBox = new InsuranceBox { Name = name, Code = 5 } });
        // Each form is opened before its post, in the same order the screens use: link, then
        // history, then details, then contract.
        await browser.Get($"/HISAdmin/InsurersLocations/Render?locationid={centreId}", ajax: true);
        await browser.Post("/HISAdmin/InsurersLocations/CreateOrUpdate", new() { ["LocationID"] = centreId.ToString(), ["InsurerID"] = insurer.Id.ToString() });
        // The post returns no id the test can use, so the link is read back; Single assumes one
        // link per centre and insurer, which holds because each call makes a new insurer.
        var linkId = factory.Query(db => db.InsurersLocations.Single(l => l.LocationId == centreId && l.InsurerId == insurer.Id).Id).ToString();
        await browser.Get($"/HISAdmin/InsurersLocations/RenderHistory?insurersLocationsID={linkId}&insurerid={insurer.Id}", ajax: true);
        await browser.Post("/HISAdmin/InsurersLocations/CreateOrUpdateHistory", new()
        {
            ["InsurersLocationsId"] = linkId, ["InsurerId"] = insurer.Id.ToString(), ["HistoryName"] = "تعرفه " + name, ["IsActive"] = "true"
        });
        // A fresh insurer has exactly one history, the one just posted.
        var historyId = factory.Query(db => db.InsurerHistories.Single(h => h.InsurerId == insurer.Id).Id).ToString();
        // The validity starts a month back and ends a year ahead, so today's services fall inside
        // it; dates are posted in Shamsi form.
        var start = DateTime.Today.AddMonths(-1).ConvertMiladiToShamsi();
        await browser.Get($"/HISAdmin/InsurersLocations/RenderDetails?id=0&historyid={historyId}", ajax: true);
        // IsFixedCost with FixedCostValue gives every covered service the one price, so a quantity
        // of 2 costs twice that price.
        await browser.Post("/HISAdmin/InsurersLocations/CreateDetails", new()
        {
            ["InsurerHistoryId"] = historyId, ["StartDate"] = start, ["EndDate"] = DateTime.Today.AddYears(1).ConvertMiladiToShamsi(), ["ApplyDate"] = start,
            ["IsFixedCost"] = "true", ["FixedCostValue"] = price.ToString()
        });
        await browser.Get($"/HISAdmin/MasterServiceInsuranceContracts/RenderByCategory?insurerlocationid={linkId}&insurerhistoryid={historyId}", ajax: true);
        // The contract by subcategory puts every service of subCategoryId under this history's
        // fixed price.
        await browser.Post("/HISAdmin/MasterServiceInsuranceContracts/CreateOrUpdateByCategory", new()
        {
            ["InsurerlocationId"] = linkId, ["InsurerHistoryId"] = historyId, ["SubCategoryId"] = subCategoryId.ToString(), ["IsActive"] = "true"
        });
        return insurer.Id;
    }

    [Fact]
    public async Task APatientIsAdmittedServedFromTheTariffRepricedForANewInsurerAndTheAccountClosed()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var desk = ClinicDesk.Make(factory, "کاربرد");
        // The same subcategory id is sent with both services, so both are priced by the fixed
        // tariff.
        var subCategoryId = factory.Query(db => db.MasterServices.Single(s => s.Id == desk.Service1).SubCategoryId);
        var first = await InsurerWithTariff(browser, centre.Id, subCategoryId, "بیمه اول", 70, 100000);
        var second = await InsurerWithTariff(browser, centre.Id, subCategoryId, "بیمه دوم", 90, 120000);
        using var scope = factory.Services.CreateScope();
        var adminId = (await scope.ServiceProvider.GetRequiredService<UserManager<User>>().FindByNameAsync("admin"))!.Id.ToString();
        // This links the admin to the ward as a provider; the admission form below sends adminId
        // as ProviderId.
        factory.Add(new LocationsProviderUsers { LocationId = desk.WardId, UserID = adminId });

        // a new patient admitted with the first insurer and the ward's doctor (the full form)
        await browser.Get($"/HIS/Admissions/Reception/{desk.WardId}");
        // The form's insurer list must offer the first insurer, which was linked to the centre
        // just above.
        await browser.Get($"/HIS/Admissions/CreateAdmissionWithPatient?locationid={desk.WardId}", ajax: true);
        Assert.Contains("بیمه اول", browser.LastPage);
        await browser.Post($"/HIS/Admissions/CreateWithPatient?locationid={desk.WardId}", new()
        {
            ["LocationId"] = desk.WardId.ToString(), ["AdmissionType"] = "Clinic", ["PersianVisitDate"] = DateTime.Today.ConvertMiladiToShamsi(),
            ["ReasonID"] = desk.ReasonId.ToString(), ["InsurerID"] = first.ToString(), ["InsurerID2"] = "1", ["PageNo"] = "0",
            ["DoctorId"] = desk.DoctorId.ToString(), ["ProviderId"] = adminId, ["NationalCode"] = "0084575948", ["FirstName"] = "لیلا",
            ["LastName"] = "کاربردی", ["PhoneNumber"] = "09121112233", ["Gender"] = "2", ["FatherName"] = "احمد"
        });
        // Single relies on this national code being admitted only here.
        var admission = factory.Query(db => db.Admissions.Single(a => a.Patients.NationalCode == "0084575948"));
        // The 70 is copied from the first insurer's OutPatientPercentage.
        Assert.Equal((first, desk.DoctorId, 70), (admission.InsurerID, admission.DoctorID, admission.Insurer1Percent));

        // two services from the panel, priced by the first insurer's tariff at its 70%
        foreach (var (service, qty) in new[] { (desk.Service1, "1"), (desk.Service2, "2") })
        {
            // The service panel is loaded before each add, as the screen does.
            await browser.Get($"/HIS/Admissions/_ServiceList?admissionid={admission.Id}&locationid={desk.WardId}", ajax: true);
            await browser.Post("/HIS/Admissions/AddService", new()
            {
                ["AdmissionId"] = admission.Id.ToString(), ["LocationId"] = desk.WardId.ToString(), ["AdmissionIsActive"] = "True",
                ["SubCategoryId"] = subCategoryId.ToString(), ["MasterServiceId"] = service.ToString(), ["Qty"] = qty
            });
        }
        // This queries again on every call, so later assertions see the rows after each post;
        // Single expects one event per service, and the event is kept even when disabled.
        ServiceEvent Event(long service) => factory.Query(db => db.ServiceEvents.Single(e => e.AdmissionId == admission.Id && e.MasterServiceId == service));
        // Service1: 1 × 100000 = 100000, the insurer pays 70% = 70000, the patient 30000; Service2
        // at quantity 2: 200000, 140000 and 60000.
        Assert.Equal((100000m, 70000m, 30000m), (Event(desk.Service1).TotalAmount, Event(desk.Service1).Insurer1ShareAmount, Event(desk.Service1).PayAmount));
        Assert.Equal((200000m, 140000m, 60000m), (Event(desk.Service2).TotalAmount, Event(desk.Service2).Insurer1ShareAmount, Event(desk.Service2).PayAmount));

        // one removed, then the second insurer: the other is repriced at 120000 × 2 and 90%
        await browser.Get($"/HIS/Admissions/DisableServiceByServiceEventId?serviceevnetid={Event(desk.Service1).Id}&admissionid={admission.Id}", ajax: true);
        // Service1 was disabled just above; now the change-insurer form is opened.
        await browser.Get($"/HIS/Admissions/UpdateInsurerAndServiceEventPrice?id={admission.Id}", ajax: true);
        // Insurer1Percent is posted as 0, yet the assertions below expect the second insurer's 90%
        // to apply after the change.
        await browser.Post("/HIS/Admissions/UpdateInsurerAndServiceEventPrice", new()
        {
            ["AdmissionId"] = admission.Id.ToString(), ["InsurerId1"] = second.ToString(), ["Insurer1Percent"] = "0", ["IsChangedInsurer1"] = "true",
            ["InsurerId2"] = "1", ["Insurer2Percent"] = "0"
        });
        // A disabled event is kept with its total set to 0 and IsActive false.
        Assert.Equal((0m, false), (Event(desk.Service1).TotalAmount, Event(desk.Service1).IsActive));
        // 2 × 120000 = 240000; 90% gives 216000 to the insurer and leaves 24000 for the patient.
        Assert.Equal((240000m, 216000m, 24000m), (Event(desk.Service2).TotalAmount, Event(desk.Service2).Insurer1ShareAmount, Event(desk.Service2).PayAmount));

        // the account closed
        await browser.Get($"/HIS/Admissions/ClosePatientAccountStatus?id={admission.Id}", ajax: true);
        // Closing posts the patient's identity back with the admission id.
        await browser.Post("/HIS/Admissions/ClosePatientAccountStatus", new()
        {
            ["AdmissionId"] = admission.Id.ToString(), ["NationalCode"] = "0084575948", ["FullName"] = "کاربردی", ["InsuranceSectionMonthEnum"] = "3"
        });
        var closed = factory.Query(db => db.Admissions.Single(a => a.Id == admission.Id));
        // After closing, the admission keeps the second insurer and its account status is
        // Complete.
        Assert.Equal((second, AccountStatusType.Complete), (closed.InsurerID, closed.AccountStatusType));
    }
}

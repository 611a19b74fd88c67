/*
 * Drives an outpatient admission's services end to end through a signed-in Browser against the
 * WebAppFactory host, checking both the HTML or JSON that comes back and the rows left in the
 * database. Each test seeds its own desk and admission through Admit, under a name of its own that
 * then shows up in the labels it matches. Services are added with AddService, which loads the
 * panel before posting its form. Recorded rows are then read with Event and changed through the
 * URLs that ListAction builds from the row's id. AnotherPrimaryInsurer writes a second priced
 * insurer straight into the context and drops the centre's cached insurer list, so the controller
 * reads the new insurer on the next request.
 */
using System.Net;
using System.Text.Json;
using Data;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The services of an outpatient admission (AdmissionsController): the service panel opened from
/// the reception desk and adding a service, its look-ups, correcting recorded services from the
/// ServiceEventList component, and changing the insurers with the services repriced. The desk's
/// tariffs (ClinicDesk): free 150000 / 60000, primary 100000 / 40000 at 70%, secondary
/// 80000 / 30000; no insurer differences, so a service is priced by the primary's tariff and the
/// secondary pays its percent of what the primary leaves.
/// </summary>
public class HisAdmissionServicesTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Carries what the helpers need from one request to the next: the signed-in browser that keeps
    /// the session, the seeded desk whose ids fill the URLs and forms, and the id of the admission
    /// row.
    /// </summary>
    private record Visit(Browser Browser, ClinicDesk Desk, long AdmissionId);

    /// <summary>
    /// A clinic desk and an admission of today there (the admission forms are tested elsewhere, so
    /// it goes in directly): the desk's primary and secondary insurers, the secondary at 50%.
    /// </summary>
    private async Task<Visit> Admit(string name, int? insurerId = null, int? insurerId2 = null, int? turnNo = null)
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        // The name given here comes back in the desk's labels, which the tests match, for example
        // the subcategory and service options the panel lists.
        var desk = ClinicDesk.Make(factory, name);
        // Null insurer arguments fall back to the desk's primary and secondary. Passing 1 for
        // both, as the free-admission test does, gives an admission whose first service is priced
        // by the free tariff of 150000.
        var admission = factory.Add(new Admission
        {
            LocationID = desk.WardId, DoctorID = desk.DoctorId, InsurerID = insurerId ?? desk.PrimaryId, InsurerID2 = insurerId2 ?? desk.SecondId,
            Insurer2Percent = 50, TurnNo = turnNo, VisitDate = DateTime.Today, DateIn = DateTime.Now,
            Patients = new Patient { FirstName = "سارا", LastName = "بیمار " + name, NationalCode = "0012345679" }
        });
        return new Visit(browser, desk, admission.Id);
    }

    /// <summary>
    /// The panel partial, fetched with the ajax flag; AddService and the completed-account test
    /// load it so the browser holds that page before their next step.
    /// </summary>
    private string PanelUrl(Visit visit) => $"/HIS/Admissions/_ServiceList?admissionid={visit.AdmissionId}&locationid={visit.Desk.WardId}";

    /// <summary>
    /// Adds a service through the panel's form, as its "ثبت خدمت" button posts it.
    /// </summary>
    private async Task AddService(Visit visit, long serviceId, decimal qty)
    {
        // Loads the panel first, as the desk does before pressing the button; the post then goes
        // from the same browser and session.
        await visit.Browser.Get(PanelUrl(visit), ajax: true);
        // The doctor's field and the first service's subcategory are read from the database so the
        // form carries what the panel would fill in; the subcategory also serves the second
        // service, since that subcategory holds both.
        var fieldId = factory.Query(db => db.Doctors.Single(d => d.Id == visit.Desk.DoctorId).DoctorFieldId);
        var subCategoryId = factory.Query(db => db.MasterServices.Single(s => s.Id == visit.Desk.Service1).SubCategoryId);
        await visit.Browser.Post("/HIS/Admissions/AddService", new()
        {
            ["AdmissionId"] = visit.AdmissionId.ToString(), ["LocationId"] = visit.Desk.WardId.ToString(), ["DoctorFieldId"] = fieldId.ToString(),
            ["FullName"] = "بیمار", ["AdmissionIsActive"] = "True", ["SubCategoryId"] = subCategoryId.ToString(), ["MasterServiceId"] = serviceId.ToString(),
            ["Qty"] = qty.ToString()
        });
    }

    /// <summary>
    /// Single throws unless exactly one event of that service exists on the admission, so this
    /// helper cannot be used for a service recorded twice.
    /// </summary>
    private ServiceEvent Event(long admissionId, long serviceId) =>
        factory.Query(db => db.ServiceEvents.Single(e => e.AdmissionId == admissionId && e.MasterServiceId == serviceId));

    /// <summary>
    /// extra carries the action's own query and starts with its '&amp;', as in "&amp;qty=1"; the
    /// event id is looked up fresh on each call.
    /// </summary>
    private string ListAction(Visit visit, string action, long serviceId, string extra = "") =>
        $"/HIS/Admissions/{action}?serviceevnetid={Event(visit.AdmissionId, serviceId).Id}&admissionid={visit.AdmissionId}{extra}";

    [Fact]
    public async Task ThePanelAddsServicesPricedByTheAdmissionsInsurers()
    {
        var visit = await Admit("پنل خدمات");
        var (browser, desk) = (visit.Browser, visit.Desk);
        var service1 = factory.Query(db => db.MasterServices.Single(s => s.Id == desk.Service1));

        // Before anything is added, the panel lists the desk's subcategory and its first service
        // as national code / name, offers the add form and shows the empty-list message.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(PanelUrl(visit), ajax: true)).StatusCode);
        Assert.Contains("خدمات مراجعه بیمار پنل خدمات سارا", browser.LastPage);
        Assert.Contains($"<option value=\"{service1.SubCategoryId}\">دسته پنل خدمات</option>", browser.LastPage);
        Assert.Contains($"<option value=\"{desk.Service1}\">{service1.NationalCode} / ویزیت پنل خدمات</option>", browser.LastPage);
        Assert.Contains("action=\"/HIS/Admissions/AddService\"", browser.LastPage);
        Assert.Contains("خدمتی برای این مراجعه ثبت نشده است.", browser.LastPage);
        // the routine / template services open from the panel
        Assert.Contains($"/HIS/Admissions/RenderRoutineService?admissionId={visit.AdmissionId}&amp;locationId={desk.WardId}", browser.LastPage);
        // In the page the routine-service link is HTML-encoded (&amp;), so the request itself is
        // made with a plain &.
        await browser.Get($"/HIS/Admissions/RenderRoutineService?admissionId={visit.AdmissionId}&locationId={desk.WardId}", ajax: true);
        Assert.Contains("action=\"/HIS/Admissions/CommitRoutineService\"", browser.LastPage);

        await AddService(visit, desk.Service1, 1);
        // The hidden IsValid value is how the partial tells whether the post was saved; the
        // failure tests look for False instead.
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        await AddService(visit, desk.Service2, 2);
        // Counts the list's data rows: splitting on the row prefix gives one more piece than there
        // are rows, so 2 rows give 3 pieces.
        Assert.Equal(2, browser.LastPage.Split("<tr class=\"\" data-id=").Length - 1);

        // The primary's tariff at its 70%; the secondary pays 50% of what the primary leaves.
        var visitEvent = Event(visit.AdmissionId, desk.Service1);
        // Service1 at qty 1: tariff 100000, primary 70% = 70000, leaving 30000 as PatientAmount;
        // secondary 50% of 30000 = 15000, so the patient pays 30000 − 15000 = 15000.
        Assert.Equal((1m, 100000m, 100000m, 100000m, 70000m, 70, 15000m, 50, 30000m, 15000m),
            (visitEvent.Qty, visitEvent.Amount, visitEvent.TotalAmount, visitEvent.Insurer1TotalAmount, visitEvent.Insurer1ShareAmount, visitEvent.Insurer1Percent,
                visitEvent.Insurer2ShareAmount, visitEvent.Insurer2Percent, visitEvent.PatientAmount, visitEvent.PayAmount));
        var ecgEvent = Event(visit.AdmissionId, desk.Service2);
        // Service2 at qty 2: 2 × 40000 = 80000, 70% of it 56000, leaving 24000; the secondary
        // takes half, 12000, and the patient pays the other 12000.
        Assert.Equal((2m, 40000m, 80000m, 56000m, 12000m, 24000m, 12000m),
            (ecgEvent.Qty, ecgEvent.Amount, ecgEvent.TotalAmount, ecgEvent.Insurer1ShareAmount, ecgEvent.Insurer2ShareAmount, ecgEvent.PatientAmount, ecgEvent.PayAmount));
        // The list total adds the TotalAmount of the active rows: 100000 + 80000 = 180000, shown
        // with thousands separators.
        Assert.Contains("<td class=\"service-total\">180,000</td>", browser.LastPage);
    }

    [Fact]
    public async Task RecordedServicesAreCorrectedFromTheList()
    {
        var visit = await Admit("اصلاح خدمات");
        var (browser, desk) = (visit.Browser, visit.Desk);
        await AddService(visit, desk.Service1, 1);
        await AddService(visit, desk.Service2, 2);

        // Deleted: struck through and out of the totals; restored: back in.
        await browser.Get(ListAction(visit, "DisableServiceByServiceEventId", desk.Service1), ajax: true);
        // Disabling keeps the row with IsActive false; the returned list shows it struck through
        // with an enable link, and the total falls to service2's 80000.
        Assert.False(Event(visit.AdmissionId, desk.Service1).IsActive);
        Assert.Contains("text-decoration-line-through", browser.LastPage);
        Assert.Contains("EnableServiceByServiceEventId", browser.LastPage);
        Assert.Contains("<td class=\"service-total\">80,000</td>", browser.LastPage);
        await browser.Get(ListAction(visit, "EnableServiceByServiceEventId", desk.Service1), ajax: true);
        Assert.True(Event(visit.AdmissionId, desk.Service1).IsActive);
        Assert.Contains("<td class=\"service-total\">180,000</td>", browser.LastPage);

        // One more: recomputed from the stored unit prices, as the pricing gives 3: the secondary's 50% of what the primary leaves.
        await browser.Get(ListAction(visit, "ChangeServiceQty", desk.Service2, "&qty=1"), ajax: true);
        // qty=1 is added to the stored 2 rather than set, so the row ends at 3: 3 × 40000 =
        // 120000, 70% = 84000, 36000 left, the secondary's 18000 and a pay of 18000.
        var ecg = Event(visit.AdmissionId, desk.Service2);
        Assert.Equal((3m, 120000m, 120000m, 84000m, 36000m, 18000m), (ecg.Qty, ecg.TotalAmount, ecg.Insurer1TotalAmount, ecg.Insurer1ShareAmount, ecg.PatientAmount, ecg.PayAmount));
        Assert.Equal(18000m, ecg.Insurer2ShareAmount);

        // Not covered: the insurers pay nothing, the patient all.
        await browser.Get(ListAction(visit, "ChangeServiceToNotInsurerCovered", desk.Service1), ajax: true);
        // Marking service1 not covered zeroes both insurers' shares and moves its whole 100000
        // into PayAmount; the list tags the row as well.
        var visitEvent = Event(visit.AdmissionId, desk.Service1);
        Assert.Equal((true, 0m, 0m, 100000m), (visitEvent.IsNotCoverdByInsurer1, visitEvent.Insurer1ShareAmount, visitEvent.Insurer2ShareAmount, visitEvent.PayAmount));
        Assert.Contains("غیر بیمه</span>", browser.LastPage);
        // Calling again with isNotCoveredByInsurer=true leaves the flag set, so an explicit true
        // does not switch it back.
        await browser.Get(ListAction(visit, "ChangeServiceToNotInsurerCovered", desk.Service1, "&isNotCoveredByInsurer=true"), ajax: true);
        Assert.True(Event(visit.AdmissionId, desk.Service1).IsNotCoverdByInsurer1);

        // An amount2 of 0 is stored as null rather than 0, while the list still shows it as "5,000
        // / 0".
        await browser.Get(ListAction(visit, "AddOrUpdateDeductionService", desk.Service2, "&amount1=5000&amount2=0"), ajax: true);
        Assert.Equal((5000m, (decimal?)null), (Event(visit.AdmissionId, desk.Service2).DeductionsAmount1, Event(visit.AdmissionId, desk.Service2).DeductionsAmount2));
        Assert.Contains("5,000 / 0", browser.LastPage);
        // A plain link, as from another site, changes neither the deductions nor the service.
        await browser.Get(ListAction(visit, "AddOrUpdateDeductionService", desk.Service2, "&amount1=9000&amount2=0"));
        await browser.Get(ListAction(visit, "DisableServiceByServiceEventId", desk.Service2));
        // Checked after both plain requests: 5000 is the value set with the ajax flag, not the
        // 9000 of the plain one, and service2 is still active.
        Assert.Equal((5000m, true), (Event(visit.AdmissionId, desk.Service2).DeductionsAmount1, Event(visit.AdmissionId, desk.Service2).IsActive));

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/ReloadServiceEvent?admissionid={visit.AdmissionId}", ajax: true)).StatusCode);
        // Reloaded list: 100000 for the not-covered service1, whose TotalAmount is kept, plus
        // 120000 for service2 at qty 3 gives 220000; the 5000 deduction does not enter this total.
        Assert.Contains("<td class=\"service-total\">220,000</td>", browser.LastPage);
    }

    [Fact]
    public async Task DeductionsSetBackToZeroAreCleared()
    {
        var visit = await Admit("کسورات صفر");
        await AddService(visit, visit.Desk.Service1, 1);
        await visit.Browser.Get(ListAction(visit, "AddOrUpdateDeductionService", visit.Desk.Service1, "&amount1=5000&amount2=2000"), ajax: true);
        Assert.Equal((5000m, 2000m), (Event(visit.AdmissionId, visit.Desk.Service1).DeductionsAmount1, Event(visit.AdmissionId, visit.Desk.Service1).DeductionsAmount2));

        await visit.Browser.Get(ListAction(visit, "AddOrUpdateDeductionService", visit.Desk.Service1, "&amount1=0&amount2=0"), ajax: true);
        // Posting zeros clears both columns to null instead of storing 0, the same rule that
        // stored the earlier amount2 of 0 as null.
        Assert.Equal(((decimal?)null, (decimal?)null), (Event(visit.AdmissionId, visit.Desk.Service1).DeductionsAmount1, Event(visit.AdmissionId, visit.Desk.Service1).DeductionsAmount2));
    }

    [Fact]
    public async Task TheAdmissionsServicesAndTheServiceGroupsAnswerTheirJson()
    {
        var visit = await Admit("جیسون خدمات");
        await AddService(visit, visit.Desk.Service1, 1);
        // The first service's group category id, which both group look-ups below must include in
        // their answers.
        var group = factory.Query(db => db.MasterServices.Single(s => s.Id == visit.Desk.Service1).GroupCategoryId);

        await visit.Browser.Get($"/HIS/Admissions/AdmissionServicesList?admissionId={visit.AdmissionId}", ajax: true);
        var list = JsonSerializer.Deserialize<JsonElement>(visit.Browser.LastPage);
        // total counts the rows; each row keys the service id under a Persian column name, so the
        // only row must carry the service just added.
        Assert.Equal((1, visit.Desk.Service1), (list.GetProperty("total").GetInt32(), list.GetProperty("rows")[0].GetProperty("ش-خدمت").GetInt64()));
        // Both look-ups are called with a 0 filter (id=0 and doctorFiledId=0), and the test asks
        // only that the desk's group be among their answers.
        foreach (var url in new[] { "/HIS/Admissions/GetGroupCategory?id=0", $"/HIS/Admissions/GetGroupCategory_Test?doctorFiledId=0&locationId={visit.Desk.CentreId}" })
        {
            await visit.Browser.Get(url, ajax: true);
            Assert.Contains(JsonSerializer.Deserialize<JsonElement[]>(visit.Browser.LastPage), g => g.GetProperty("id").GetInt32() == group);
        }
    }

    [Fact]
    public async Task TheServicesOfSubcategoriesAreLookedUp()
    {
        var visit = await Admit("خدمات دسته");
        var subCategory = factory.Query(db => db.MasterServices.Single(s => s.Id == visit.Desk.Service1).SubCategoryId);
        // The subcategory holds exactly the desk's two services; the ids are sorted before
        // comparing, so the order of the JSON does not matter.
        Assert.Equal(HttpStatusCode.OK, (await visit.Browser.Get($"/HIS/Admissions/GetMasterService?subCategoriesId={subCategory}", ajax: true)).StatusCode);
        var services = JsonSerializer.Deserialize<JsonElement[]>(visit.Browser.LastPage);
        Assert.Equal([visit.Desk.Service1, visit.Desk.Service2], services.Select(s => s.GetProperty("id").GetInt64()).Order());
    }

    /// <summary>
    /// A second primary insurer of the centre, at 90%, with its own tariff for the desk's services.
    /// </summary>
    private int AnotherPrimaryInsurer(ClinicDesk desk, string name, decimal price1, decimal price2)
    {
        // A scope of its own gives a fresh PortalDbContext, disposed together with the scope when
        // the method returns.
        using var scope = factory.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
        // OutPatientPercentage 90 is the percent the repriced shares use, so each share is 90% of
        // this insurer's tariff.
        var insurer = new Insurer { InsurerName = name, InsurerType = InsurerType.Primary, OutPatientPercentage = 90, InsuranceBox = new InsuranceBox { Name = name, Code = 4 } };
        db.Insurers.Add(insurer);
        // Saved first so that insurer.Id is set before the link and the histories that use it are
        // built.
        db.SaveChanges();
        // HasDiffrence is false, as for the desk's insurers, so the price is this insurer's tariff
        // alone.
        var link = new InsurersLocations { LocationId = desk.CentreId, InsurerId = insurer.Id, HasDiffrence = false };
        // The tariff applies from a month back and ends a year after that, so today falls between
        // StartDate and EndDate.
        var applyDate = DateTime.Today.AddMonths(-1);
        // One history, one fixed-cost detail and one covered contract per service: 120000 / 50000
        // in the reprice test and 100000 / 50000 in the credit test.
        foreach (var (serviceId, price) in new[] { (desk.Service1, price1), (desk.Service2, price2) })
        {
            var history = new InsurerHistory { HistoryName = "تعرفه " + name, InsurerId = insurer.Id, InsurersLocations = link };
            db.InsurerHistoryDetails.Add(new InsurerHistoryDetail
            {
                IsFixedCost = true, FixedCostValue = price, StartDate = applyDate, EndDate = applyDate.AddYears(1), ApplyDate = applyDate, InsurerHistory = history
            });
            db.MasterServiceInsuranceContract.Add(new MasterServiceInsuranceContract { MasterServiceId = serviceId, InsurerHistory = history, InsurersLocations = link, IsInsurerCovered = true });
        }
        db.SaveChanges();
        // Drops the centre's cached insurer list so the next request reads the insurer just saved;
        // the change form offers it only after this.
        factory.Services.GetRequiredService<IMemoryCache>().Remove($"InsurersLocationList_{desk.CentreId}");
        return insurer.Id;
    }

    [Fact]
    public async Task ChangingTheInsurersRepricesTheServices()
    {
        var visit = await Admit("تغییر بیمه");
        var (browser, desk) = (visit.Browser, visit.Desk);
        await AddService(visit, desk.Service1, 1);
        await AddService(visit, desk.Service2, 2);
        // Service1 is disabled before repricing so the test can see how an inactive row is
        // treated.
        await browser.Get(ListAction(visit, "DisableServiceByServiceEventId", desk.Service1), ajax: true);
        var newInsurer = AnotherPrimaryInsurer(desk, "بیمه نو", 120000, 50000);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/UpdateInsurerAndServiceEventPrice?id={visit.AdmissionId}", ajax: true)).StatusCode);
        Assert.Contains("بیمار تغییر بیمه سارا", browser.LastPage);
        // The change form preselects the admission's current primary and also offers the newly
        // saved insurer.
        Assert.Contains($"<option selected=\"selected\" value=\"{desk.PrimaryId}\">پایه تغییر بیمه</option>", browser.LastPage);
        Assert.Contains($"<option value=\"{newInsurer}\">بیمه نو</option>", browser.LastPage);
        // InsurerId2 "1" at 0% drops the secondary; Insurer1Percent "0" with IsChangedInsurer1
        // still ends with the insurer's own 90% on the header, as checked below.
        await browser.Post("/HIS/Admissions/UpdateInsurerAndServiceEventPrice", new()
        {
            ["AdmissionId"] = visit.AdmissionId.ToString(), ["InsurerId1"] = newInsurer.ToString(), ["Insurer1Percent"] = "0", ["IsChangedInsurer1"] = "true",
            ["InsurerId2"] = "1", ["Insurer2Percent"] = "0"
        });
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);

        // The new primary's tariff, 2 × 50000 at its 90%; no secondary any more. The deleted service is zeroed.
        var ecg = Event(visit.AdmissionId, desk.Service2);
        // Service2 repriced: 2 × 50000 = 100000, 90% = 90000, and the patient pays the 10000 left,
        // with no secondary share taken from it.
        Assert.Equal((50000m, 100000m, 100000m, 90000m, 90, 10000m, 10000m),
            (ecg.Amount, ecg.TotalAmount, ecg.Insurer1TotalAmount, ecg.Insurer1ShareAmount, ecg.Insurer1Percent, ecg.PatientAmount, ecg.PayAmount));
        Assert.Equal(((decimal?)null, (int?)null), (ecg.Insurer2ShareAmount, ecg.Insurer2Percent));
        // The disabled service1 is zeroed rather than repriced at the new tariff's 120000.
        Assert.Equal((0m, 0m), (Event(visit.AdmissionId, desk.Service1).TotalAmount, Event(visit.AdmissionId, desk.Service1).PayAmount));
        var admission = factory.Query(db => db.Admissions.Single(a => a.Id == visit.AdmissionId));
        Assert.Equal((newInsurer, 90, 1), (admission.InsurerID, admission.Insurer1Percent, admission.InsurerID2));
    }

    [Fact]
    public async Task ThePrimarysCreditIsSpentOnceAcrossTheServices()
    {
        var visit = await Admit("سقف اعتبار");
        await AddService(visit, visit.Desk.Service1, 1);
        await AddService(visit, visit.Desk.Service2, 2);
        // A third event, for service1, is inserted directly with no prices; repricing prices it
        // too, which is why the sum below counts three shares.
        factory.Add(new ServiceEvent { AdmissionId = visit.AdmissionId, MasterServiceId = visit.Desk.Service1, Qty = 1 });
        var newInsurer = AnotherPrimaryInsurer(visit.Desk, "بیمه سقف", 100000, 50000);

        await visit.Browser.Get($"/HIS/Admissions/UpdateInsurerAndServiceEventPrice?id={visit.AdmissionId}", ajax: true);
        // MaxCreditInsurer1 of 300000 is the ceiling on the primary's shares across all of the
        // admission's services.
        await visit.Browser.Post("/HIS/Admissions/UpdateInsurerAndServiceEventPrice", new()
        {
            ["AdmissionId"] = visit.AdmissionId.ToString(), ["InsurerId1"] = newInsurer.ToString(), ["Insurer1Percent"] = "0", ["IsChangedInsurer1"] = "true",
            ["MaxCreditInsurer1"] = "300000", ["InsurerId2"] = "1", ["Insurer2Percent"] = "0"
        });

        // 90% of each: three shares of 90000 stay under the credit of 300000.
        Assert.Equal(270000m, factory.Query(db => db.ServiceEvents.Where(e => e.AdmissionId == visit.AdmissionId).Select(e => e.Insurer1ShareAmount).ToList().Sum()));
    }

    [Fact]
    public async Task TheInsurersAreNotChangedTwiceTheSameOrOnACompletedAdmission()
    {
        var visit = await Admit("بیمه تکراری");
        var browser = visit.Browser;
        // id=0 stands for no admission selected and gets the select-one-patient message instead of
        // the form.
        await browser.Get("/HIS/Admissions/UpdateInsurerAndServiceEventPrice?id=0", ajax: true);
        Assert.Contains("فقط یک بیمار را انتخاب نمایید", browser.LastPage);

        await browser.Get($"/HIS/Admissions/UpdateInsurerAndServiceEventPrice?id={visit.AdmissionId}", ajax: true);
        // The same insurer as both primary and secondary is refused: the form comes back invalid
        // and still offers the desk's secondary among its options.
        await browser.Post("/HIS/Admissions/UpdateInsurerAndServiceEventPrice", new()
        {
            ["AdmissionId"] = visit.AdmissionId.ToString(), ["InsurerId1"] = visit.Desk.PrimaryId.ToString(), ["InsurerId2"] = visit.Desk.PrimaryId.ToString()
        });
        Assert.Contains("بیمه پایه و بیمه تکمیلی یکسان انتخاب شده اند", browser.LastPage);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);
        Assert.Contains($"<option value=\"{visit.Desk.SecondId}\">تکمیلی بیمه تکراری</option>", browser.LastPage);

        // An admission without services changes its header only.
        await browser.Post("/HIS/Admissions/UpdateInsurerAndServiceEventPrice", new()
        {
            ["AdmissionId"] = visit.AdmissionId.ToString(), ["InsurerId1"] = "1", ["InsurerId2"] = "1", ["Insurer2Percent"] = "0"
        });
        // Both insurer ids of 1 are stored on the header exactly as posted.
        var header = factory.Query(db => db.Admissions.Single(a => a.Id == visit.AdmissionId));
        Assert.Equal(((int?)1, (int?)1), (header.InsurerID, header.InsurerID2));

        // ExecuteUpdate writes the status straight to the row; the next GET then refuses the
        // change with the completed-admission message.
        factory.Query(db => db.Admissions.Where(a => a.Id == visit.AdmissionId).ExecuteUpdate(s => s.SetProperty(a => a.AccountStatusType, AccountStatusType.Complete)));
        await browser.Get($"/HIS/Admissions/UpdateInsurerAndServiceEventPrice?id={visit.AdmissionId}", ajax: true);
        Assert.Contains("این مراجعه تکمیل شده است . امکان تغییر بیمه وجود ندارد", browser.LastPage);
    }

    [Fact]
    public async Task AServiceIsNotAddedWithoutAServiceOrUnderTheSameInsurerTwice()
    {
        var visit = await Admit("خدمت ناقص");
        // An admission id that does not exist gets the invalid-admission message instead of the
        // panel.
        await visit.Browser.Get("/HIS/Admissions/_ServiceList?admissionid=999999&locationid=1", ajax: true);
        Assert.Contains("اطلاعات مراجعه معتبر نیست", visit.Browser.LastPage);

        // MasterServiceId 0 means no service chosen: the form comes back invalid with its message.
        await AddService(visit, 0, 1);
        Assert.Contains("خدمت را انتخاب نمایید", visit.Browser.LastPage);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", visit.Browser.LastPage);
        // Admission 0 is not found at all, so AddService answers 404 rather than a form.
        Assert.Equal(HttpStatusCode.NotFound, (await visit.Browser.Post("/HIS/Admissions/AddService", new() { ["AdmissionId"] = "0", ["MasterServiceId"] = "1", ["Qty"] = "1" })).StatusCode);

        var twice = await Admit("بیمه دوبار");
        // The secondary is set to the primary after admission, and the add-service check still
        // refuses it.
        factory.Query(db => db.Admissions.Where(a => a.Id == twice.AdmissionId).ExecuteUpdate(s => s.SetProperty(a => a.InsurerID2, twice.Desk.PrimaryId)));
        await AddService(twice, twice.Desk.Service1, 1);
        Assert.Contains("بیمه پایه و بیمه تکمیلی یکسان انتخاب شده اند", twice.Browser.LastPage);
        // Neither admission has a row: the post without a service and the same-insurer post both
        // saved nothing.
        Assert.False(factory.Query(db => db.ServiceEvents.Any(e => e.AdmissionId == visit.AdmissionId || e.AdmissionId == twice.AdmissionId)));
    }

    [Fact]
    public async Task RecordedServicesKeepTheirRules()
    {
        var visit = await Admit("قواعد خدمات");
        var (browser, desk) = (visit.Browser, visit.Desk);
        await AddService(visit, desk.Service2, 2);

        // The quantity never falls to zero.
        await browser.Get(ListAction(visit, "ChangeServiceQty", desk.Service2, "&qty=-2"), ajax: true);
        // Adding −2 to the stored 2 would leave 0, so the change is refused and the quantity stays
        // at 2.
        Assert.Equal(2m, Event(visit.AdmissionId, desk.Service2).Qty);
        // There is no event with id 0, so the action answers 404.
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get($"/HIS/Admissions/DisableServiceByServiceEventId?serviceevnetid=0&admissionid={visit.AdmissionId}", ajax: true)).StatusCode);

        // A free admission has no insurer to take a service off.
        var free = await Admit("قواعد آزاد", insurerId: 1, insurerId2: 1);
        await AddService(free, free.Desk.Service1, 1);
        await free.Browser.Get(ListAction(free, "ChangeServiceToNotInsurerCovered", free.Desk.Service1), ajax: true);
        // With insurers 1 / 1, service1 is priced at the free tariff of 150000; the not-covered
        // action leaves the flag null and the pay unchanged.
        Assert.Equal(((bool?)null, 150000m), (Event(free.AdmissionId, free.Desk.Service1).IsNotCoverdByInsurer1, Event(free.AdmissionId, free.Desk.Service1).PayAmount));

        // A completed account is closed to changes, and its panel offers none.
        factory.Query(db => db.Admissions.Where(a => a.Id == visit.AdmissionId).ExecuteUpdate(s => s.SetProperty(a => a.AccountStatusType, AccountStatusType.Complete)));
        await browser.Get(ListAction(visit, "DisableServiceByServiceEventId", desk.Service2), ajax: true);
        // On a completed account the action changes nothing, and the list it returns has no row
        // buttons (service-action).
        Assert.True(Event(visit.AdmissionId, desk.Service2).IsActive);
        Assert.DoesNotContain("service-action", browser.LastPage);
        await browser.Get(PanelUrl(visit), ajax: true);
        Assert.Contains("حساب آن تکمیل شده است", browser.LastPage);
        Assert.DoesNotContain("ثبت خدمت</button>", browser.LastPage);
    }

    [Fact]
    public async Task ThePanelsLookUpsAnswerTheServicesPricesAndPeopleOfTheWard()
    {
        // This admission's turnNo of 4 is what GetTurnNo's answer of 5 follows from.
        var visit = await Admit("جستجوی خدمات", turnNo: 4);
        var (browser, desk) = (visit.Browser, visit.Desk);
        var service1 = factory.Query(db => db.MasterServices.Single(s => s.Id == desk.Service1));
        var fieldId = factory.Query(db => db.Doctors.Single(d => d.Id == desk.DoctorId).DoctorFieldId);

        // The services of a subcategory priced at the work place, as the panel fills its list.
        foreach (var url in new[] { $"/HIS/Admissions/GetServicesPrice?id={service1.SubCategoryId}", $"/HIS/Admissions/SearchServices?id={service1.SubCategoryId}" })
        {
            await browser.Get(url, ajax: true);
            var services = JsonSerializer.Deserialize<JsonElement[]>(browser.LastPage);
            Assert.Equal([desk.Service1, desk.Service2], services.Select(s => s.GetProperty("Id").GetInt64()).Order());
            Assert.Contains($"{service1.NationalCode} ویزیت جستجوی خدمات", services.Select(s => s.GetProperty("ServiceName").GetString()));
        }
        // Each of these, given a 0 id, a blank id or doctorFieldId 0, answers the not-found
        // message as a JSON string instead of an array.
        foreach (var url in new[] { "/HIS/Admissions/GetServicesPrice?id=0", "/HIS/Admissions/SearchServices?id=0", "/HIS/Admissions/FindServices?id=%20",
                     $"/HIS/Admissions/GetRequestServicesBySecondLevel?doctorFieldId=0&admissionId={visit.AdmissionId}&id=1" })
        {
            await browser.Get(url, ajax: true);
            Assert.Equal("موردی یافت نشد", JsonSerializer.Deserialize<string>(browser.LastPage));
        }
        // With the doctor's field and the service's group, the second-level look-up answers only
        // the desk's subcategory.
        await browser.Get($"/HIS/Admissions/GetRequestServicesBySecondLevel?doctorFieldId={fieldId}&admissionId={visit.AdmissionId}&id={service1.GroupCategoryId}", ajax: true);
        Assert.Equal(service1.SubCategoryId, Assert.Single(JsonSerializer.Deserialize<JsonElement[]>(browser.LastPage)).GetProperty("SubCategoryId").GetInt32());
        // GetServiceName answers plain text: the national code followed by the service's name.
        await browser.Get($"/HIS/Admissions/GetServiceName?id={desk.Service1}", ajax: true);
        Assert.Equal($"{service1.NationalCode} ویزیت جستجوی خدمات", browser.LastPage);

        // The performers of a role: doctors of the ward below role 100, nobody for no role.
        await browser.Get($"/HIS/Admissions/GetProvidersForInpatientServiceJson?roleId=1&locationId={desk.WardId}", ajax: true);
        Assert.Contains(JsonSerializer.Deserialize<JsonElement[]>(browser.LastPage), d => d.GetProperty("Id").GetInt32() == desk.DoctorId);
        await browser.Get($"/HIS/Admissions/GetProvidersForInpatientServiceJson?roleId=0&locationId={desk.WardId}", ajax: true);
        // Role 0 answers a single object whose PersonId is null, not an array of people.
        Assert.Equal(JsonValueKind.Null, JsonSerializer.Deserialize<JsonElement>(browser.LastPage).GetProperty("PersonId").ValueKind);

        // The ward's reasons, its centre's wards, the doctor's next turn; no doctor stands for the admin.
        await browser.Get($"/HIS/Admissions/GetAdmissionReasons?locationid={desk.WardId}", ajax: true);
        // The ward has one admission reason, named from the desk's name, under a Persian JSON key.
        Assert.Equal("بیماری جستجوی خدمات", Assert.Single(JsonSerializer.Deserialize<JsonElement[]>(browser.LastPage)).GetProperty("علت مراجعه").GetString());
        await browser.Get($"/HIS/Admissions/GetLocationsJson?id={desk.CentreId}", ajax: true);
        Assert.Contains(JsonSerializer.Deserialize<JsonElement[]>(browser.LastPage), l => l.GetProperty("Id").GetInt32() == desk.WardId);
        await browser.Get($"/HIS/Admissions/GetTurnNo?locationId={desk.WardId}&doctorId={desk.DoctorId}", ajax: true);
        Assert.Equal("5", browser.LastPage);
        // A doctor without a history is offered the group's catalogue.
        await browser.Get($"/HIS/Admissions/GetConsumerServices?doctorId={desk.DoctorId}&isDrug=false&retrieveRecord=5&categoryId={service1.GroupCategoryId}", ajax: true);
        Assert.Equal(2, JsonSerializer.Deserialize<JsonElement[]>(browser.LastPage).Length);
        await browser.Get("/HIS/Admissions/GetExpert", ajax: true);
        Assert.Equal("1", browser.LastPage);
    }

    [Fact]
    public async Task ADoctorsMostUsedServicesComeFromAllOfTheirHistory()
    {
        var visit = await Admit("پرمصرف");
        var desk = visit.Desk;
        var service1 = factory.Query(db => db.MasterServices.Single(s => s.Id == desk.Service1));
        // A hundred and one other services used by the same doctor, in a group of their own,
        // before the ward's visit.
        var group = new MasterServiceGroupCategory { GroupCategoryName = "گروه دیگر پرمصرف", ServiceType = "12", IsDrugGroup = false };
        // The 101 services share a group of their own, which the category filter below leaves out,
        // and are saved ahead of the visit's event.
        var sub = new MasterServiceSubCategory { SubCategoryName = "دسته دیگر پرمصرف", MasterServiceGroupCategories = group };
        factory.Query(db =>
        {
            db.AddRange(Enumerable.Range(1, 101).Select(i => new ServiceEvent
            {
                AdmissionId = visit.AdmissionId, Qty = 1, IsActive = true,
                MasterService = new MasterService { ServiceName = $"S{i:000}", DisplayServiceName = $"S{i:000}", GroupCategory = group, SubCategory = sub, IsDrug = false }
            }));
            // The visit's event is added after all 101, so finding it shows the look-up reads past
            // them in the doctor's history.
            db.Add(new ServiceEvent { AdmissionId = visit.AdmissionId, MasterServiceId = desk.Service1, Qty = 1, IsActive = true });
            return db.SaveChanges();
        });

        // The visit comes from the doctor's history (used once), not from the group's catalogue.
        await visit.Browser.Get($"/HIS/Admissions/GetConsumerServices?doctorId={desk.DoctorId}&isDrug=false&retrieveRecord=5&categoryId={service1.GroupCategoryId}", ajax: true);
        var used = Assert.Single(JsonSerializer.Deserialize<JsonElement[]>(visit.Browser.LastPage));
        // Filtered to the visit's group, only service1 remains, and counterId 1 counts its single
        // use.
        Assert.Equal((desk.Service1, 1), (used.GetProperty("masterServiceId").GetInt64(), used.GetProperty("counterId").GetInt32()));
    }
}

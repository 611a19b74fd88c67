/*
 * Exercises the HIS routine-template and automatic-service screens and the BaseHis look-ups over
 * HTTP as the signed-in admin. MakeWardAndPricedService writes a ward and one service with tariffs
 * for three insurers straight into PortalDbContext; MakeAdmission inserts admissions with chosen
 * insurers; MakeTemplate builds a one-line template through the screens. Tests drive the pages and
 * then compare the rows they wrote, most closely the service event amounts written when a template
 * is committed to an admission. Each test uses its own ward name and service national code,
 * because the shared fixture database keeps every test's rows.
 */
using System.Net;
using System.Text.Json;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// HIS routine-service templates and automatic services of a ward, applying a template to an
/// admission (its services priced by the admission's insurers), and the look-ups of the
/// admission and service forms (BaseHisController).
/// </summary>
public class HisServiceTemplatesTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Each call gives a fresh browser signed in at the first centre; tests do not share a session.
    /// </summary>
    private async Task<Browser> SignedIn()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        return browser;
    }

    /// <summary>
    /// The priced service together with the ids of the primary and secondary insurers created for
    /// it; the free insurer is always Id 1.
    /// </summary>
    private record Tariffs(MasterService Service, int PrimaryId, int SecondId);

    /// <summary>
    /// A ward of the first centre and a service priced there (the catalogue and tariffs belong to
    /// HISAdmin, so they go in directly): the free insurer (Id 1) 150000 fixed, a primary insurer
    /// 2 × 10000 + 3 × 20000 = 80000 from RVU coefficients at 70%, and a second insurer 100000
    /// fixed.
    /// </summary>
    private (int WardId, Tariffs Tariffs) MakeWardAndPricedService(string wardName, string serviceName, string nationalCode)
    {
        // One scope and context hold all the seeding, so entities linked only through navigation
        // properties get their keys at the same SaveChanges.
        using var scope = factory.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
        var centre = db.Locations.Single(l => l.LocationName == DatabaseStartup.FirstCentreName);
        // The ward hangs under the first centre. The insurer links below use the centre's id, so
        // the ward's services are priced through its centre.
        var ward = new Locations { LocationName = wardName, ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1 };
        db.Locations.Add(ward);
        // Group, subcategory and service are new on each call and carry the service name, keeping
        // the look-up results of one test apart from another's.
        var group = new MasterServiceGroupCategory { GroupCategoryName = "گروه " + serviceName, ServiceType = "12", IsDrugGroup = false };
        var service = new MasterService
        {
            ServiceName = serviceName, DisplayServiceName = serviceName, NationalCode = nationalCode, GroupCategory = group,
            SubCategory = new MasterServiceSubCategory { SubCategoryName = "دسته " + serviceName, MasterServiceGroupCategories = group }, IsDrug = false
        };
        db.MasterServices.Add(service);
        // Insurer 1 is created once with an explicit Id and saved at once. Later calls, including
        // those from other tests, find it and skip this step.
        if (!db.Insurers.Any(i => i.Id == 1))
        {
            db.Insurers.Add(new Insurer { Id = 1, InsurerName = "آزاد", InsurerType = InsurerType.Both, InsuranceBox = new InsuranceBox { Name = "آزاد", Code = 1 } });
            db.SaveChanges();
        }
        // OutPatientPercentage 70 is the share the primary insurer pays on these admissions, which
        // gives 112000 of 160000 in the pricing test.
        var primary = new Insurer { InsurerName = "پایه " + nationalCode, InsurerType = InsurerType.Primary, OutPatientPercentage = 70, InsuranceBox = new InsuranceBox { Name = "صندوق " + nationalCode, Code = 2 } };
        var second = new Insurer { InsurerName = "تکمیلی " + nationalCode, InsurerType = InsurerType.Secondary, InsuranceBox = new InsuranceBox { Name = "تکمیلی " + nationalCode, Code = 3 } };
        db.Insurers.AddRange(primary, second);
        // Saving here assigns primary.Id, second.Id and service.Id, which the tariff loop below
        // needs.
        db.SaveChanges();

        // Tariffs start a month back and run for a year, so admissions dated today fall inside
        // their window.
        var applyDate = DateTime.Today.AddMonths(-1);
        // Insurer 1 and the secondary insurer have fixed costs; the primary insurer gets
        // professional and technical values that are multiplied by the RVU coefficients.
        foreach (var (insurerId, detail) in new[]
                 {
                     (1, new InsurerHistoryDetail { IsFixedCost = true, FixedCostValue = 150000 }),
                     (primary.Id, new InsurerHistoryDetail { ProfessionalValue = 10000, TechnicalValue = 20000 }),
                     (second.Id, new InsurerHistoryDetail { IsFixedCost = true, FixedCostValue = 100000 })
                 })
        {
            // Each insurer gets its own link to the centre, shared by its history and its
            // contract.
            var link = new InsurersLocations { LocationId = centre.Id, InsurerId = insurerId, HasDiffrence = false };
            var history = new InsurerHistory { HistoryName = "تعرفه", InsurerId = insurerId, InsurersLocations = link };
            detail.StartDate = applyDate;
            detail.EndDate = applyDate.AddYears(1);
            detail.ApplyDate = applyDate;
            detail.InsurerHistory = history;
            db.InsurerHistoryDetails.Add(detail);
            // The contract marks the service as covered by that insurer under that tariff history;
            // without it the service has no price for that insurer.
            db.MasterServiceInsuranceContract.Add(new MasterServiceInsuranceContract
            {
                MasterServiceId = service.Id, InsurerHistory = history, InsurersLocations = link, IsInsurerCovered = true
            });
        }
        // With coefficients 2 and 3, the primary tariff is 2 × 10000 + 3 × 20000 = 80000.
        // int.Parse needs a numeric national code, and First needs at least one RVU version in the
        // database.
        db.RVUServices.Add(new RVUServices
        {
            NationalCode = int.Parse(nationalCode), ServiceName = serviceName, KProfessional = 2, KTechnical = 3,
            RVUVersionID = db.RVUVersions.Select(v => v.RVUVersionId).First()
        });
        db.SaveChanges();
        return (ward.Id, new Tariffs(service, primary.Id, second.Id));
    }

    /// <summary>
    /// An admission of today in the ward (admissions come from a later area, so it goes in
    /// directly).
    /// </summary>
    private long MakeAdmission(int wardId, string lastName, int? insurerId, int? insurerId2 = null, int? insurer2Percent = null)
    {
        // Each call also inserts a new doctor and patient. The patients share one national code,
        // which is harmless here because admissions are looked up by id.
        var admission = factory.Add(new Admission
        {
            LocationID = wardId, Doctors = new Doctors { FirstName = "علی", LastName = "پزشک" },
            Patients = new Patient { FirstName = "مریم", LastName = lastName, NationalCode = "0012345678" },
            InsurerID = insurerId, InsurerID2 = insurerId2, Insurer2Percent = insurer2Percent,
            VisitDate = DateTime.Today.AddHours(9), DateIn = DateTime.Today.AddHours(9)
        });
        return admission.Id;
    }

    /// <summary>
    /// A routine-service template of the ward with one line, made through the screens.
    /// </summary>
    private async Task<int> MakeTemplate(Browser browser, int wardId, string title, long serviceId, string qty)
    {
        // Render is requested before each post, as the browser does; the template's Id is read
        // back by title and ward because CreateOrUpdate is not read for it.
        await browser.Get($"/HIS/RoutineService/Render?locationId={wardId}&id=0", ajax: true);
        await browser.Post("/HIS/RoutineService/CreateOrUpdate", new() { ["Id"] = "0", ["LocationId"] = wardId.ToString(), ["Title"] = title });
        var id = factory.Query(db => db.RoutineService.Single(r => r.Title == title && r.LocationId == wardId).Id);
        await browser.Get($"/HIS/RoutineService/RenderDetail?locationId={wardId}&id={id}", ajax: true);
        // The line's Id is the template's id, and its quantity is posted as text.
        await browser.Post("/HIS/RoutineService/CreateOrUpdateDetail", new()
        {
            ["Id"] = id.ToString(), ["RoutineServiceId"] = id.ToString(), ["MasterServiceId"] = serviceId.ToString(), ["Qty"] = qty
        });
        return id;
    }

    [Fact]
    public async Task TheMenuOpensTheTemplatesAutomaticServicesAndReasonsOfAClinicWardOfTheWorkPlace()
    {
        var browser = await SignedIn();
        var centreId = factory.Query(db => db.Locations.Single(l => l.LocationName == DatabaseStartup.FirstCentreName).Id);
        // A clinic ward of the first centre, which should then be listed on each of the three
        // screens.
        var ward = factory.Add(new Locations { LocationName = "درمانگاه منو", ParentLocationID = centreId, LocationTypeID = 1, LocationActivityTypeID = 1, LocationReceptionType = LocationReceptionType.Clinic });
        // Each pair is a menu label on the work table and the controller its link reaches.
        foreach (var (label, controller) in new[] { ("تعریف خدمات روتین / الگو", "RoutineService"), ("تعریف خدمات خودکار", "AutomaticService"), ("علت مراجعه", "AdmissionReasons") })
        {
            await browser.Get("/UserPanel/WorkTable");
            // The href right before the label's text is taken from the work table page, so the
            // test follows the real menu link instead of a built URL.
            var menu = System.Text.RegularExpressions.Regex.Match(browser.LastPage, $"href=\"([^\"]+)\">{label}</a>").Groups[1].Value;
            Assert.Equal(HttpStatusCode.OK, (await browser.Get(menu)).StatusCode);
            // Each screen lists the ward with a link carrying its id, and the ward's page loads
            // its rows from that controller's GetData.
            Assert.Contains($"href=\"/HIS/{controller}?LocationId={ward.Id}\"", browser.LastPage);
            Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/{controller}?LocationId={ward.Id}")).StatusCode);
            // Compared ignoring case, so any casing of the GetData path in the page passes.
            Assert.Contains($"/HIS/{controller}/GetData?LocationId={ward.Id}", browser.LastPage, StringComparison.OrdinalIgnoreCase);
        }
    }

    [Fact]
    public async Task AdminMakesARoutineTemplateWithItsServices()
    {
        var browser = await SignedIn();
        var (wardId, tariffs) = MakeWardAndPricedService("بخش الگو", "سرم تراپی", "903001");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/RoutineService?LocationId={wardId}")).StatusCode);
        Assert.Contains($"/HIS/RoutineService/GetData?LocationId={wardId}", browser.LastPage);

        await browser.Get($"/HIS/RoutineService/Render?locationId={wardId}&id=0", ajax: true);
        // A new template's form already carries the ward as a hidden LocationId.
        Assert.Contains($"name=\"LocationId\" value=\"{wardId}\"", browser.LastPage);
        await browser.Post("/HIS/RoutineService/CreateOrUpdate", new() { ["Id"] = "0", ["LocationId"] = wardId.ToString(), ["Title"] = "الگوی صبح" });
        // The response carries a hidden IsValid field; True means the template was saved.
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        var id = factory.Query(db => db.RoutineService.Single(r => r.LocationId == wardId).Id);
        await browser.Get($"/HIS/RoutineService/GetData?offset=0&limit=50&LocationId={wardId}", ajax: true);
        Assert.Contains("\"Title\":\"الگوی صبح\"", browser.LastPage);

        await browser.Get($"/HIS/RoutineService/Render?locationId={wardId}&id={id}", ajax: true);
        Assert.Contains("value=\"الگوی صبح\"", browser.LastPage);
        // The same action edits when Id is not 0; posting IsActive false turns the template off.
        await browser.Post("/HIS/RoutineService/CreateOrUpdate", new()
        {
            ["Id"] = id.ToString(), ["LocationId"] = wardId.ToString(), ["Title"] = "الگوی عصر", ["IsActive"] = "false"
        });
        var template = factory.Query(db => db.RoutineService.Single(r => r.Id == id));
        Assert.Equal(("الگوی عصر", false), (template.Title, template.IsActive));

        // A line's service is one priced at the work place; once in the template it is offered no more.
        await browser.Get($"/HIS/RoutineService/RenderDetail?locationId={wardId}&id={id}", ajax: true);
        // Options read the service's national code, then its name, and only services priced at the
        // work place are listed.
        Assert.Contains($"<option value=\"{tariffs.Service.Id}\">903001 / سرم تراپی</option>", browser.LastPage);
        Assert.Contains("خدمتی برای این الگو تعریف نشده است.", browser.LastPage);
        await browser.Post("/HIS/RoutineService/CreateOrUpdateDetail", new()
        {
            ["Id"] = id.ToString(), ["RoutineServiceId"] = id.ToString(), ["MasterServiceId"] = tariffs.Service.Id.ToString(), ["Qty"] = "3"
        });
        // Adding a line re-renders the template's service table, and the line keeps the posted
        // quantity of 3.
        Assert.Contains("<td>سرم تراپی</td>", browser.LastPage);
        Assert.Equal(3m, factory.Query(db => db.RoutineServiceDetail.Single(d => d.RoutineServiceId == id && d.MasterServiceId == tariffs.Service.Id).Qty));
        await browser.Get($"/HIS/RoutineService/ReloadService?id={id}", ajax: true);
        Assert.Contains("<td>903001</td>", browser.LastPage);
        await browser.Get($"/HIS/RoutineService/RenderDetail?locationId={wardId}&id={id}", ajax: true);
        // Once the service is in the template, the detail form offers it no more, so the same
        // service cannot be added twice.
        Assert.DoesNotContain($"<option value=\"{tariffs.Service.Id}\">", browser.LastPage);
    }

    [Fact]
    public async Task AnAutomaticServiceChargedAfterSixHoursIsNotSavedAsDaily()
    {
        var browser = await SignedIn();
        var (wardId, _) = MakeWardAndPricedService("بخش شش ساعت", "تخت شش ساعت", "903007");
        await browser.Get($"/HIS/AutomaticService/Render?locationId={wardId}&id=0", ajax: true);
        await browser.Post("/HIS/AutomaticService/CreateOrUpdate", new()
        {
            ["Id"] = "0", ["LocationId"] = wardId.ToString(), ["Title"] = "تخت کوتاه", ["AutomaticServicePeriod"] = "Over6"
        });
        // Over6 must be saved as its own period, not stored as Daily.
        Assert.NotEqual(AutomaticServicePeriod.Daily, factory.Query(db => db.AutomaticService.Single(a => a.LocationId == wardId).AutomaticServicePeriod));
        await browser.Get($"/HIS/AutomaticService/GetData?offset=0&limit=50&LocationId={wardId}", ajax: true);
        // GetData names the period in text rather than by its enum value.
        Assert.Contains("\"PeriodName\":\"بیشتر از 6 ساعت\"", browser.LastPage);
    }

    [Fact]
    public async Task AdminMakesAnAutomaticServiceWithItsServices()
    {
        var browser = await SignedIn();
        var (wardId, tariffs) = MakeWardAndPricedService("بخش خودکار", "تخت روزانه", "903002");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/AutomaticService?LocationId={wardId}")).StatusCode);
        Assert.Contains($"/HIS/AutomaticService/GetData?LocationId={wardId}", browser.LastPage);

        await browser.Get($"/HIS/AutomaticService/Render?locationId={wardId}&id=0", ajax: true);
        // The new automatic-service form offers the on-reception period.
        Assert.Contains("در هنگام پذیرش", browser.LastPage);
        await browser.Post("/HIS/AutomaticService/CreateOrUpdate", new()
        {
            ["Id"] = "0", ["LocationId"] = wardId.ToString(), ["Title"] = "هزینه تخت", ["AutomaticServicePeriod"] = "OnReception", ["IsBed"] = "true"
        });
        var automatic = factory.Query(db => db.AutomaticService.Single(a => a.LocationId == wardId));
        // The IsBed checkbox posted as true is stored on the row.
        Assert.Equal(("هزینه تخت", AutomaticServicePeriod.OnReception, true), (automatic.Title, automatic.AutomaticServicePeriod, automatic.IsBed));
        await browser.Get($"/HIS/AutomaticService/GetData?offset=0&limit=50&LocationId={wardId}", ajax: true);
        Assert.Contains("\"PeriodName\":\"در هنگام پذیرش\"", browser.LastPage);
        Assert.Contains("\"IsBed\":true", browser.LastPage);

        await browser.Get($"/HIS/AutomaticService/Render?locationId={wardId}&id={automatic.Id}", ajax: true);
        Assert.Contains("value=\"هزینه تخت\"", browser.LastPage);
        // The edit leaves IsBed out, and the stored flag becomes false, as an unchecked checkbox
        // would send it.
        await browser.Post("/HIS/AutomaticService/CreateOrUpdate", new()
        {
            ["Id"] = automatic.Id.ToString(), ["LocationId"] = wardId.ToString(), ["Title"] = "هزینه تخت روزانه", ["AutomaticServicePeriod"] = "Daily", ["IsActive"] = "true"
        });
        automatic = factory.Query(db => db.AutomaticService.Single(a => a.Id == automatic.Id));
        Assert.Equal(("هزینه تخت روزانه", AutomaticServicePeriod.Daily, false), (automatic.Title, automatic.AutomaticServicePeriod, automatic.IsBed));

        await browser.Get($"/HIS/AutomaticService/RenderDetail?locationId={wardId}&id={automatic.Id}", ajax: true);
        // As with templates, the detail form offers the priced service by national code and name.
        Assert.Contains($"<option value=\"{tariffs.Service.Id}\">903002 / تخت روزانه</option>", browser.LastPage);
        await browser.Post("/HIS/AutomaticService/CreateOrUpdateDetail", new()
        {
            ["Id"] = automatic.Id.ToString(), ["AutomaticServiceId"] = automatic.Id.ToString(), ["MasterServiceId"] = tariffs.Service.Id.ToString(), ["Qty"] = "1"
        });
        Assert.Contains("<td>تخت روزانه</td>", browser.LastPage);
        // The detail row keeps the posted quantity, and ReloadService lists the service by its
        // national code.
        Assert.Equal(1m, factory.Query(db => db.AutomaticServiceDetail.Single(d => d.AutomaticServiceId == automatic.Id).Qty));
        await browser.Get($"/HIS/AutomaticService/ReloadService?id={automatic.Id}", ajax: true);
        Assert.Contains("<td>903002</td>", browser.LastPage);
    }

    [Fact]
    public async Task ATemplateWithoutATitleIsRefusedAndAnEmptyOneIsDeleted()
    {
        var browser = await SignedIn();
        var (wardId, _) = MakeWardAndPricedService("بخش بی عنوان", "ویزیت پرستار", "903003");
        // Both controllers reject an empty title with the same message and a hidden IsValid of
        // False.
        foreach (var controller in new[] { "RoutineService", "AutomaticService" })
        {
            await browser.Get($"/HIS/{controller}/Render?locationId={wardId}&id=0", ajax: true);
            await browser.Post($"/HIS/{controller}/CreateOrUpdate", new() { ["Id"] = "0", ["LocationId"] = wardId.ToString(), ["Title"] = "" });
            Assert.Contains("عنوان تکمیل نمایید", browser.LastPage);
            Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);
        }
        // Neither refused post left a row for the ward.
        Assert.False(factory.Query(db => db.RoutineService.Any(r => r.LocationId == wardId) || db.AutomaticService.Any(a => a.LocationId == wardId)));

        await browser.Get($"/HIS/RoutineService/Render?locationId={wardId}&id=0", ajax: true);
        await browser.Post("/HIS/RoutineService/CreateOrUpdate", new() { ["Id"] = "0", ["LocationId"] = wardId.ToString(), ["Title"] = "الگوی زائد" });
        var id = factory.Query(db => db.RoutineService.Single(r => r.LocationId == wardId).Id);
        // DisableService removes the template row outright, not just a flag, and answers "true".
        await browser.Get($"/HIS/RoutineService/DisableService?id={id}", ajax: true);
        Assert.Equal("true", browser.LastPage);
        Assert.False(factory.Query(db => db.RoutineService.Any(r => r.Id == id)));
        // A second call on the deleted id answers "false".
        await browser.Get($"/HIS/RoutineService/DisableService?id={id}", ajax: true);
        Assert.Equal("false", browser.LastPage);
    }

    [Fact]
    public async Task ATemplateAppliedToAnAdmissionIsPricedByItsInsurers()
    {
        var browser = await SignedIn();
        var (wardId, tariffs) = MakeWardAndPricedService("بخش پانسمان", "پانسمان روتین", "903004");
        var templateId = await MakeTemplate(browser, wardId, "الگوی پانسمان", tariffs.Service.Id, "2");
        // Three admissions: free insurer only, primary only, and primary plus secondary at 50%.
        var free = MakeAdmission(wardId, "آزاد", 1);
        var primary = MakeAdmission(wardId, "پایه", tariffs.PrimaryId);
        var both = MakeAdmission(wardId, "دو بیمه", tariffs.PrimaryId, tariffs.SecondId, 50);

        // The form names the patient by last and first name, offers the ward's template and loads
        // its lines from GetRoutineServiceList.
        await browser.Get($"/HIS/BaseHis/RenderRoutineService?admissionId={free}&locationId={wardId}", ajax: true);
        Assert.Contains("آزاد مریم", browser.LastPage);
        Assert.Contains($"<option value=\"{templateId}\">الگوی پانسمان</option>", browser.LastPage);
        Assert.Contains("action=\"/HIS/BaseHis/CommitRoutineService\"", browser.LastPage);
        Assert.Contains("data-url=\"/HIS/BaseHis/GetRoutineServiceList\"", browser.LastPage);
        // The lines come back as hidden MasterServiceIds and Qtys inputs, which
        // CommitRoutineService takes as parallel lists.
        await browser.Get($"/HIS/BaseHis/GetRoutineServiceList?routineId={templateId}", ajax: true);
        Assert.Contains("پانسمان روتین", browser.LastPage);
        Assert.Contains($"name=\"MasterServiceIds\" value=\"{tariffs.Service.Id}\"", browser.LastPage);
        Assert.Contains("name=\"Qtys\" value=\"2\"", browser.LastPage);

        // The same template line, quantity 2, is committed to each admission in turn.
        foreach (var admissionId in new[] { free, primary, both })
        {
            await browser.Get($"/HIS/BaseHis/RenderRoutineService?admissionId={admissionId}&locationId={wardId}", ajax: true);
            await browser.Post("/HIS/BaseHis/CommitRoutineService", new()
            {
                ["AdmissionId"] = admissionId.ToString(), ["RoutineServiceId"] = templateId.ToString(),
                ["MasterServiceIds"] = tariffs.Service.Id.ToString(), ["Qtys"] = "2"
            });
            Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        }

        // Free: the patient pays the free tariff, 2 × 150000, in one service event.
        var freeEvent = Assert.Single(factory.Query(db => db.ServiceEvents.Where(e => e.AdmissionId == free).ToList()));
        // Free insurer: Amount 150000 × quantity 2 = 300000, and total, payable and patient
        // amounts are all that 300000.
        Assert.Equal((tariffs.Service.Id, 2m, 150000m, 300000m, 300000m, 300000m),
            (freeEvent.MasterServiceId, freeEvent.Qty, freeEvent.Amount, freeEvent.TotalAmount, freeEvent.PayAmount, freeEvent.PatientAmount));

        // The primary insurer: 2 × 80000, of which it pays 70%.
        var primaryEvent = Assert.Single(factory.Query(db => db.ServiceEvents.Where(e => e.AdmissionId == primary).ToList()));
        // Primary: 80000 × 2 = 160000; 70% of it is 112000, leaving 48000 both payable and the
        // patient's share; with no second insurer its share stays null.
        Assert.Equal((80000m, 160000m, 160000m, 112000m, 70, 48000m, 48000m),
            (primaryEvent.Amount, primaryEvent.TotalAmount, primaryEvent.Insurer1TotalAmount, primaryEvent.Insurer1ShareAmount,
                primaryEvent.Insurer1Percent, primaryEvent.PayAmount, primaryEvent.PatientAmount));
        Assert.Null(primaryEvent.Insurer2ShareAmount);

        // With a second insurer at 50%, it pays half of what the primary leaves: 24000.
        var bothEvent = Assert.Single(factory.Query(db => db.ServiceEvents.Where(e => e.AdmissionId == both).ToList()));
        // With the second insurer: 160000 − 112000 = 48000 left by the primary, 50% of which is
        // 24000. The second insurer's share and the payable amount are both 24000, while
        // PatientAmount stays at 48000.
        Assert.Equal((160000m, 112000m, 24000m, 50, 24000m, 48000m),
            (bothEvent.TotalAmount, bothEvent.Insurer1ShareAmount, bothEvent.Insurer2ShareAmount, bothEvent.Insurer2Percent,
                bothEvent.PayAmount, bothEvent.PatientAmount));
    }

    [Fact]
    public async Task ATemplateIsNotAppliedToAnUnknownAdmissionOrOneWithTheSameInsurerTwice()
    {
        var browser = await SignedIn();
        var (wardId, tariffs) = MakeWardAndPricedService("بخش بیمه تکراری", "تزریق روتین", "903005");
        var templateId = await MakeTemplate(browser, wardId, "الگوی تزریق", tariffs.Service.Id, "1");

        // Admission id 0 is refused on the form with the invalid-visit message.
        await browser.Get($"/HIS/BaseHis/RenderRoutineService?admissionId=0&locationId={wardId}", ajax: true);
        Assert.Contains("اطلاعات مراجعه معتبر نیست", browser.LastPage);

        // The same insurer is both the primary and the second insurer.
        var admissionId = MakeAdmission(wardId, "تکراری", tariffs.PrimaryId, tariffs.PrimaryId);
        await browser.Get($"/HIS/BaseHis/RenderRoutineService?admissionId={admissionId}&locationId={wardId}", ajax: true);
        await browser.Post("/HIS/BaseHis/CommitRoutineService", new()
        {
            ["AdmissionId"] = admissionId.ToString(), ["RoutineServiceId"] = templateId.ToString(),
            ["MasterServiceIds"] = tariffs.Service.Id.ToString(), ["Qtys"] = "1"
        });
        // The commit is refused with the same-insurer message, and no service event is written for
        // the admission.
        Assert.Contains("بیمه پایه و بیمه تکمیلی یکسان انتخاب شده اند", browser.LastPage);
        Assert.False(factory.Query(db => db.ServiceEvents.Any(e => e.AdmissionId == admissionId)));
    }

    [Fact]
    public async Task TheLookUpsAnswerTheDoctorsServicesAndCarsOfAWard()
    {
        var browser = await SignedIn();
        var (wardId, tariffs) = MakeWardAndPricedService("درمانگاه قلب", "اکو قلب", "903006");
        var subCategoryId = tariffs.Service.SubCategoryId;
        var field = factory.Add(new DoctorFieldCategory { FieldName = "قلب و عروق" });
        // The field is tied to the service's subcategory in this ward, so the field's doctor can
        // reach that subcategory.
        factory.Add(new DoctorFieldService { SubCategoryId = subCategoryId, DoctorFieldId = field.Id, LocationId = wardId });
        var doctor = factory.Add(new Doctors { FirstName = "رضا", LastName = "قلبی", EducationLevel = DoctorsEducationLevels.Specialty, DoctorFieldId = field.Id });
        // A general doctor with no field, linked to the same ward, for the empty case below.
        var plainDoctor = factory.Add(new Doctors { FirstName = "حسن", LastName = "عمومی", EducationLevel = DoctorsEducationLevels.General });
        factory.Add(new LocationsDoctors { DoctorId = doctor.Id, LocationId = wardId });
        factory.Add(new LocationsDoctors { DoctorId = plainDoctor.Id, LocationId = wardId });
        var adminId = factory.Query(db => db.Users.Single(u => u.UserName == "Admin").Id);
        var centreId = factory.Query(db => db.Locations.Single(l => l.LocationName == DatabaseStartup.FirstCentreName).Id);
        var car = factory.Add(new Car { Name = "آمبولانس", Plaque = "12ب345", LocationId = centreId, CarType = new CarType { Name = "آمبولانس" } });
        factory.Add(new CarDriver { CarId = car.Id, UserId = adminId });

        // eduid filters by education level, so only the specialist of the ward comes back, with
        // his full name.
        await browser.Get($"/HIS/BaseHis/GetDoctorsJson?eduid={(int)DoctorsEducationLevels.Specialty}&locationid={wardId}", ajax: true);
        var doctors = JsonSerializer.Deserialize<JsonElement[]>(browser.LastPage);
        Assert.Equal("رضا قلبی", Assert.Single(doctors).GetProperty("FullName").GetString());

        // The subcategories of the doctor's field that are priced at the work place, in each shape.
        foreach (var url in new[]
                 {
                     $"/HIS/BaseHis/GetSubCategoriesWithOutSelectGroupsJson?locationId={wardId}&doctorId={doctor.Id}",
                     $"/HIS/BaseHis/GetSubCategoriesByProviderJson?locationId={wardId}&doctorId={doctor.Id}&providerId={adminId}",
                     $"/HIS/BaseHis/GetSubCategoriesByProviderJson?locationId={wardId}&doctorId={doctor.Id}&providerId=0",
                     $"/HIS/BaseHis/GetDoctorServiceByFieldId?locationId={wardId}&doctorId={doctor.Id}",
                     $"/HIS/BaseHis/GetServiceByLocationIdAndDoctorId?locationId={wardId}&doctorId={doctor.Id}"
                 })
        {
            await browser.Get(url, ajax: true);
            // Every endpoint returns just the one subcategory. Some name it Name and others
            // SubCategoryName, so either property is read.
            var subCategory = Assert.Single(JsonSerializer.Deserialize<JsonElement[]>(browser.LastPage));
            Assert.Equal(subCategoryId, subCategory.GetProperty("Id").GetInt32());
            Assert.Equal("دسته اکو قلب", (subCategory.TryGetProperty("Name", out var name) ? name : subCategory.GetProperty("SubCategoryName")).GetString());
        }

        // A doctor without a field has none.
        foreach (var url in new[]
                 {
                     $"/HIS/BaseHis/GetDoctorServiceByFieldId?locationId={wardId}&doctorId={plainDoctor.Id}",
                     $"/HIS/BaseHis/GetServiceByLocationIdAndDoctorId?locationId={wardId}&doctorId={plainDoctor.Id}"
                 })
        {
            await browser.Get(url, ajax: true);
            // These two endpoints answer a doctor without a field with a JSON string message
            // instead of an empty array.
            Assert.Equal("موردی یافت نشد", JsonSerializer.Deserialize<string>(browser.LastPage));
        }

        // The car is found through its driver: the provider id is the admin user, and the response
        // is the bare car id.
        await browser.Get($"/HIS/BaseHis/GetCarInfoByProviderId?id={adminId}", ajax: true);
        Assert.Equal(car.Id.ToString(), browser.LastPage);
    }
}

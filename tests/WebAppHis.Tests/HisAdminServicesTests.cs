/*
 * Tests the HISAdmin service catalogue and the repricing of admissions. MakeGroup, MakeSubCategory
 * and MakeService create groups, subcategories and services through their forms, and each is read
 * back by name with Single. Rows that belong to other screens are written straight into
 * PortalDbContext by MakeTariffs and MakeAdmission: the insurers with their tariffs, and the
 * admissions with their service events. The repricing tests chain these in order: a service first,
 * then its tariffs, then an admission using it with prices of 1 and 2. Last comes a post to
 * UpdateAdmissionPrice, whose recomputed amounts are checked in the database, and dates enter
 * these forms in Persian calendar form.
 */
using System.Globalization;
using System.Net;
using System.Text.Json;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// HISAdmin's service catalogue: service groups, subcategories, services with their result fields,
/// and the recomputing of existing admissions' prices from the tariffs.
/// </summary>
public class HisAdminServicesTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Returns a browser signed in at the first centre, the same centre that MakeTariffs and
    /// MakeAdmission look up by name.
    /// </summary>
    private async Task<Browser> SignedIn()
    {
        var browser = new Browser(factory);
        var first = await browser.SignInAtFirstCentre();
        return browser;
    }

    /// <summary>
    /// Posts a new group with id 0 and reads its id back by name. When the name is refused as a
    /// duplicate, Single finds the group that already had it, so callers check the returned page
    /// for the refusal.
    /// </summary>
    private async Task<int> MakeGroup(Browser browser, string name)
    {
        await browser.Get("/HISAdmin/MasterServiceGroupCategories/Render?id=0", ajax: true);
        await browser.Post("/HISAdmin/MasterServiceGroupCategories/CreateOrUpdate", new()
        {
            ["GroupCategoryId"] = "0", ["GroupCategoryName"] = name, ["ServiceType"] = "12", ["IsActive"] = "true", ["IsDrugGroup"] = "false"
        });
        return factory.Query(db => db.MasterServiceGroupCategory.Single(g => g.GroupCategoryName == name).Id);
    }

    /// <summary>
    /// Follows the same flow for a subcategory under the given group, and the returned id is found
    /// by name alone.
    /// </summary>
    private async Task<int> MakeSubCategory(Browser browser, string name, int groupId)
    {
        await browser.Get("/HISAdmin/MasterServiceSubCategories/Render?id=0", ajax: true);
        await browser.Post("/HISAdmin/MasterServiceSubCategories/CreateOrUpdate", new()
        {
            ["SubCategoryID"] = "0", ["SubCategoryName"] = name, ["GroupCategoryID"] = groupId.ToString(), ["IsActive"] = "true"
        });
        return factory.Query(db => db.MasterServiceSubCategory.Single(s => s.SubCategoryName == name).Id);
    }

    /// <summary>
    /// Creates a service with LOINC code 2345-7 and returns the stored entity, so callers see the
    /// values that were actually saved.
    /// </summary>
    private async Task<MasterService> MakeService(Browser browser, string name, string nationalCode, int groupId, int subCategoryId)
    {
        await browser.Get("/HISAdmin/MasterServices/Render?id=0", ajax: true);
        await browser.Post("/HISAdmin/MasterServices/CreateOrUpdate", new()
        {
            ["MasterServiceId"] = "0", ["ServiceName"] = name, ["DisplayServiceName"] = name, ["NationalCode"] = nationalCode,
            ["GroupCategoryID"] = groupId.ToString(), ["SubCategoryID"] = subCategoryId.ToString(), ["LoincCode"] = "2345-7", ["IsActive"] = "true"
        });
        return factory.Query(db => db.MasterServices.Single(s => s.ServiceName == name));
    }

    [Fact]
    public async Task AdminMakesAndRenamesAServiceGroup()
    {
        var browser = await SignedIn();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/MasterServiceGroupCategories")).StatusCode);
        Assert.Contains("/HISAdmin/MasterServiceGroupCategories/GetData", browser.LastPage);

        // A successful save returns the form with IsValid True in a hidden field.
        var id = await MakeGroup(browser, "گروه نمونه");
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        await browser.Get("/HISAdmin/MasterServiceGroupCategories/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("گروه نمونه", browser.LastPage);

        // Reopening with the id fills in the name, and posting with that id renames the same
        // group.
        await browser.Get($"/HISAdmin/MasterServiceGroupCategories/Render?id={id}", ajax: true);
        Assert.Contains("value=\"گروه نمونه\"", browser.LastPage);
        await browser.Post("/HISAdmin/MasterServiceGroupCategories/CreateOrUpdate", new()
        {
            ["GroupCategoryId"] = id.ToString(), ["GroupCategoryName"] = "گروه نمونه دوم", ["IsActive"] = "true"
        });
        Assert.Equal("گروه نمونه دوم", factory.Query(db => db.MasterServiceGroupCategory.Single(g => g.Id == id).GroupCategoryName));
    }

    [Fact]
    public async Task AGroupOrSubCategoryRenamedToAnothersNameIsRefused()
    {
        var browser = await SignedIn();
        var groupId = await MakeGroup(browser, "گروه تکراری");
        // Renaming to a name another group already holds is refused, and the stored name stays
        // unchanged.
        await browser.Get($"/HISAdmin/MasterServiceGroupCategories/Render?id={groupId}", ajax: true);
        await browser.Post("/HISAdmin/MasterServiceGroupCategories/CreateOrUpdate", new()
        {
            ["GroupCategoryId"] = groupId.ToString(), ["GroupCategoryName"] = "ویزیت", ["IsActive"] = "true"
        });
        Assert.Contains("نام تکراری است", browser.LastPage);
        Assert.Equal("گروه تکراری", factory.Query(db => db.MasterServiceGroupCategory.Single(g => g.Id == groupId).GroupCategoryName));

        var subId = await MakeSubCategory(browser, "دسته تکراری", groupId);
        await browser.Get($"/HISAdmin/MasterServiceSubCategories/Render?id={subId}", ajax: true);
        await browser.Post("/HISAdmin/MasterServiceSubCategories/CreateOrUpdate", new()
        {
            ["SubCategoryID"] = subId.ToString(), ["SubCategoryName"] = "MRI", ["GroupCategoryID"] = groupId.ToString(), ["IsActive"] = "true"
        });
        // The refused subcategory form comes back with its group still selected.
        Assert.Contains("نام تکراری است", browser.LastPage);
        Assert.Contains($"<option selected=\"selected\" value=\"{groupId}\">", browser.LastPage);
        Assert.Equal("دسته تکراری", factory.Query(db => db.MasterServiceSubCategory.Single(s => s.Id == subId).SubCategoryName));
    }

    [Fact]
    public async Task ANewGroupOrSubCategoryWithAnothersNameIsRefused()
    {
        var browser = await SignedIn();
        // Both names already exist in the catalogue, so each create is refused and each name still
        // occurs exactly once.
        await MakeGroup(browser, "ویزیت");
        Assert.Contains("نام تکراری است", browser.LastPage);
        Assert.Equal(1, factory.Query(db => db.MasterServiceGroupCategory.Count(g => g.GroupCategoryName == "ویزیت")));

        // Group id 1 is passed as it stands; the refusal comes from the name, and the count shows
        // that no second row was added.
        await MakeSubCategory(browser, "MRI", 1);
        Assert.Contains("نام تکراری است", browser.LastPage);
        Assert.Equal(1, factory.Query(db => db.MasterServiceSubCategory.Count(s => s.SubCategoryName == "MRI")));
    }

    [Fact]
    public async Task AdminMakesASubCategoryOfAGroup()
    {
        var browser = await SignedIn();
        var groupId = await MakeGroup(browser, "گروه دسته ها");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/MasterServiceSubCategories")).StatusCode);
        Assert.Contains("/HISAdmin/MasterServiceSubCategories/GetData", browser.LastPage);

        // The new group is offered in the subcategory form's group list.
        await browser.Get("/HISAdmin/MasterServiceSubCategories/Render?id=0", ajax: true);
        Assert.Contains($"<option value=\"{groupId}\">گروه دسته ها</option>", browser.LastPage);
        var id = await MakeSubCategory(browser, "دسته نمونه", groupId);
        Assert.Equal(groupId, factory.Query(db => db.MasterServiceSubCategory.Single(s => s.Id == id).GroupCategoryId));
        // The grid JSON uses the Persian column title for the group as its key.
        await browser.Get("/HISAdmin/MasterServiceSubCategories/GetData?offset=0&limit=50&search=دسته نمونه", ajax: true);
        Assert.Contains("\"گروه خدمت\":\"گروه دسته ها\"", browser.LastPage);

        await browser.Get($"/HISAdmin/MasterServiceSubCategories/Render?id={id}", ajax: true);
        Assert.Contains($"<option selected=\"selected\" value=\"{groupId}\">", browser.LastPage);
        await browser.Post("/HISAdmin/MasterServiceSubCategories/CreateOrUpdate", new()
        {
            ["SubCategoryID"] = id.ToString(), ["SubCategoryName"] = "دسته نمونه دوم", ["GroupCategoryID"] = groupId.ToString(), ["IsActive"] = "true"
        });
        Assert.Equal("دسته نمونه دوم", factory.Query(db => db.MasterServiceSubCategory.Single(s => s.Id == id).SubCategoryName));
    }

    [Fact]
    public async Task AdminMakesAServiceAndItsResultFields()
    {
        var browser = await SignedIn();
        var groupId = await MakeGroup(browser, "آزمایش ها");
        var subId = await MakeSubCategory(browser, "هورمون ها", groupId);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/MasterServices")).StatusCode);
        Assert.Contains("آزمایش ها", browser.LastPage);

        // The subcategory lookup answers with a JSON array of objects carrying SubCategoryName.
        await browser.Get($"/HISAdmin/MasterServices/GetSubCategories?id={groupId}&ignoreContract=true", ajax: true);
        Assert.Contains(JsonSerializer.Deserialize<JsonElement[]>(browser.LastPage), s => s.GetProperty("SubCategoryName").GetString() == "هورمون ها");
        var service = await MakeService(browser, "تیروئید", "801234", groupId, subId);
        // The saved service keeps the posted group, subcategory and LOINC code.
        Assert.Equal((groupId, subId, "2345-7"), (service.GroupCategoryId, service.SubCategoryId, service.LoincCode));
        await browser.Get($"/HISAdmin/MasterServices/GetData?offset=0&limit=50&GroupCategoryId={groupId}", ajax: true);
        Assert.Contains("\"نام\":\"تیروئید\"", browser.LastPage);
        Assert.Contains("\"دسته\":\"هورمون ها\"", browser.LastPage);

        // An edit shows what the service has and keeps what the form did not change.
        await browser.Get($"/HISAdmin/MasterServices/Render?id={service.Id}", ajax: true);
        Assert.Contains("value=\"2345-7\"", browser.LastPage);
        Assert.Contains($"<option selected=\"selected\" value=\"{subId}\">", browser.LastPage);
        await browser.Post("/HISAdmin/MasterServices/CreateOrUpdate", new()
        {
            ["MasterServiceId"] = service.Id.ToString(), ["ServiceName"] = "تیروئید TSH", ["GroupCategoryID"] = groupId.ToString(),
            ["SubCategoryID"] = subId.ToString(), ["LoincCode"] = "2345-7", ["IsActive"] = "true"
        });
        Assert.Equal("تیروئید TSH", factory.Query(db => db.MasterServices.Single(s => s.Id == service.Id).ServiceName));

        // A service with no result fields shows the empty-fields message.
        await browser.Get($"/HISAdmin/MasterServices/RenderResult?id={service.Id}", ajax: true);
        Assert.Contains("فیلد جوابدهی تعریف نشده است.", browser.LastPage);
        // Adds one decimal result field, and the answer already lists its unit.
        await browser.Post("/HISAdmin/MasterServices/CreateResult", new()
        {
            ["MasterServiceId"] = service.Id.ToString(), ["Title"] = "TSH", ["ServiceResultType"] = "Double", ["Unit"] = "mIU/L"
        });
        Assert.Contains("<td>mIU/L</td>", browser.LastPage);
        // ReloadView lists the field with its title and the Persian label for Double.
        await browser.Get($"/HISAdmin/MasterServices/ReloadView?id={service.Id}", ajax: true);
        Assert.Contains("<td>TSH</td>", browser.LastPage);
        Assert.Contains("<td>اعشاری</td>", browser.LastPage);
        // A plain link, as from another site, adds no field.
        await browser.Get($"/HISAdmin/MasterServices/CreateResult?MasterServiceId={service.Id}&Title=T4&ServiceResultType=Double");
        // There is still only one field, because the GET did not add T4.
        Assert.Equal(1, factory.Query(db => db.MasterServiceResult.Count(r => r.MasterServiceId == service.Id)));
    }

    [Fact]
    public async Task AServiceWithoutANameOrWithAnothersNameIsRefused()
    {
        var browser = await SignedIn();
        var groupId = await MakeGroup(browser, "جراحی ها");
        var subId = await MakeSubCategory(browser, "جراحی عمومی", groupId);
        await MakeService(browser, "آپاندکتومی", "400001", groupId, subId);
        var service = await MakeService(browser, "کوله سیستکتومی", "400002", groupId, subId);

        // A post without a name is refused, and the form keeps the chosen subcategory selected.
        await browser.Get("/HISAdmin/MasterServices/Render?id=0", ajax: true);
        await browser.Post("/HISAdmin/MasterServices/CreateOrUpdate", new()
        {
            ["MasterServiceId"] = "0", ["GroupCategoryID"] = groupId.ToString(), ["SubCategoryID"] = subId.ToString()
        });
        Assert.Contains("لطفا یک نام انتخاب نمایید", browser.LastPage);
        Assert.Contains($"<option selected=\"selected\" value=\"{subId}\">", browser.LastPage);

        // Renaming the second service to the first one's name is refused, and the old name is
        // kept.
        await browser.Get($"/HISAdmin/MasterServices/Render?id={service.Id}", ajax: true);
        await browser.Post("/HISAdmin/MasterServices/CreateOrUpdate", new()
        {
            ["MasterServiceId"] = service.Id.ToString(), ["ServiceName"] = "آپاندکتومی", ["GroupCategoryID"] = groupId.ToString(),
            ["SubCategoryID"] = subId.ToString(), ["IsActive"] = "true"
        });
        Assert.Contains("نام تکراری است", browser.LastPage);
        Assert.Equal("کوله سیستکتومی", factory.Query(db => db.MasterServices.Single(s => s.Id == service.Id).ServiceName));
    }

    /// <summary>
    /// The free insurer (Id 1) and a primary insurer with their tariffs for the service at the
    /// first centre: the free one a fixed price, the primary one from RVU coefficients. These rows
    /// belong to other screens, so they go in directly. Returns the primary insurer's id.
    /// </summary>
    private int MakeTariffs(MasterService service)
    {
        // Uses its own scope and context so the rows are saved directly, outside any request.
        using var scope = factory.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
        var centre = db.Locations.Single(l => l.LocationName == DatabaseStartup.FirstCentreName);
        // The free insurer must have id 1 and may already exist from another test, so it is added
        // only when absent.
        if (!db.Insurers.Any(i => i.Id == 1))
        {
            var freeBox = new InsuranceBox { Name = "آزاد", Code = 1, IsActive = true };
            db.Insurers.Add(new Insurer { Id = 1, InsurerName = "آزاد", InsurerType = InsurerType.Both, InsuranceBox = freeBox, IsActive = true });
            db.SaveChanges();
        }
        // The primary insurer and its box are named after the service's national code. This keeps
        // them apart between tests and lets the price page show the insurer under that name.
        var box = new InsuranceBox { Name = "صندوق " + service.NationalCode, Code = 2, IsActive = true };
        var primary = new Insurer { InsurerName = "بیمه " + service.NationalCode, InsurerType = InsurerType.Primary, InsuranceBox = box, OutPatientPercentage = 70, IsActive = true };
        db.Insurers.Add(primary);
        db.SaveChanges();

        // The tariff periods start a month back and end eleven months ahead, so admissions dated
        // today fall inside them.
        var applyDate = DateTime.Today.AddMonths(-1);
        // Each insurer gets its own centre link, history, one period and a covering contract for
        // the service. The free tariff is a fixed cost, while the primary one uses professional
        // and technical values.
        foreach (var (insurerId, detail) in new[]
                 {
                     (1, new InsurerHistoryDetail { IsFixedCost = true, FixedCostValue = 150000 }),
                     (primary.Id, new InsurerHistoryDetail { ProfessionalValue = 10000, TechnicalValue = 20000 })
                 })
        {
            var link = new InsurersLocations { LocationId = centre.Id, InsurerId = insurerId, HasDiffrence = false, IsActive = true };
            var history = new InsurerHistory { HistoryName = "تعرفه", InsurerId = insurerId, InsurersLocations = link, IsActive = true };
            detail.StartDate = applyDate;
            detail.EndDate = applyDate.AddYears(1);
            detail.ApplyDate = applyDate;
            detail.InsurerHistory = history;
            detail.IsActive = true;
            db.InsurerHistoryDetails.Add(detail);
            db.MasterServiceInsuranceContract.Add(new MasterServiceInsuranceContract
            {
                MasterServiceId = service.Id, InsurerHistory = history, InsurersLocations = link, IsInsurerCovered = true, IsActive = true
            });
        }
        // The RVU row gives coefficients 2 and 3, so the primary price is 2 × 10000 + 3 × 20000 =
        // 80000. The national code must parse as an integer, and at least one RVU version must
        // exist for First to succeed.
        db.RVUServices.Add(new RVUServices
        {
            NationalCode = int.Parse(service.NationalCode), ServiceName = service.ServiceName, KProfessional = 2, KTechnical = 3,
            RVUVersionID = db.RVUVersions.Select(v => v.RVUVersionId).First(), IsActive = true
        });
        db.SaveChanges();
        return primary.Id;
    }

    /// <summary>
    /// A new ward of the first centre with one admission of today (admissions come from a later
    /// area, so they go in directly), with two units of the service priced wrongly, if a service
    /// is given. Returns the ward and the service event.
    /// </summary>
    private (int WardId, long EventId) MakeAdmission(string wardName, MasterService service, int? insurerId = null)
    {
        using var scope = factory.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
        var centre = db.Locations.Single(l => l.LocationName == DatabaseStartup.FirstCentreName);
        var ward = new Locations { LocationName = wardName, ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1 };
        // The admission is dated today at 9:00 with a new doctor and patient, and a null insurerId
        // leaves it without an insurer.
        var admission = new Admission
        {
            Locations = ward, Doctors = new Doctors { FirstName = "علی", LastName = "پزشک", IsActive = true },
            Patients = new Patient { FirstName = "مریم", LastName = "بیمار", NationalCode = "0012345678", IsActive = true },
            InsurerID = insurerId, VisitDate = DateTime.Today.AddHours(9), DateIn = DateTime.Today.AddHours(9), IsActive = true
        };
        db.Admissions.Add(admission);
        // Two units at 1 each give totals of 2, which the repricing must overwrite; no event is
        // made when service is null.
        var serviceEvent = service == null ? null
            : new ServiceEvent { MasterServiceId = service.Id, Admission = admission, Qty = 2, Amount = 1, TotalAmount = 2, PayAmount = 2, Insurer1Percent = 70, IsActive = true };
        if (serviceEvent != null)
            db.ServiceEvents.Add(serviceEvent);
        db.SaveChanges();
        // Ids are read after SaveChanges, and with no service the returned event id is 0.
        return (ward.Id, serviceEvent?.Id ?? 0);
    }

    /// <summary>
    /// Formats a date as yyyy/MM/dd in the Persian calendar, the shape the price screen's date
    /// fields take.
    /// </summary>
    private static string Persian(DateTime date)
    {
        var calendar = new PersianCalendar();
        return $"{calendar.GetYear(date):0000}/{calendar.GetMonth(date):00}/{calendar.GetDayOfMonth(date):00}";
    }

    [Fact]
    public async Task UpdatingPricesRewritesTheServiceEventsOfTheChosenAdmissions()
    {
        var browser = await SignedIn();
        var groupId = await MakeGroup(browser, "خدمات سرپایی");
        var subId = await MakeSubCategory(browser, "پانسمان", groupId);
        var service = await MakeService(browser, "پانسمان ساده", "901001", groupId, subId);
        var insurerId = MakeTariffs(service);
        var (wardId, eventId) = MakeAdmission("درمانگاه پانسمان", service, insurerId);

        // The price page lists the new ward as a LocationIds checkbox and the primary insurer by
        // name.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/UpdateAdmissionPrice")).StatusCode);
        Assert.Contains($"name=\"LocationIds\" id=\"price-loc-{wardId}\"", browser.LastPage);
        Assert.Contains("بیمه 901001", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HISAdmin/UpdateAdmissionPrice/UpdateServicesPrice")).StatusCode);
        Assert.Contains("خدمات سرپایی", browser.LastPage);

        // Reprices the chosen ward's admissions from yesterday to today, limited to the new group
        // and subcategory.
        var response = await browser.Post("/HISAdmin/UpdateAdmissionPrice/UpdateServicesPrice", new()
        {
            ["PersianVisitDateFrom"] = Persian(DateTime.Today.AddDays(-1)), ["PersianVisitDateTo"] = Persian(DateTime.Today),
            ["LocationIds"] = wardId.ToString(), ["GroupIds"] = groupId.ToString(), ["SubCategoryIds"] = subId.ToString()
        });
        // Success answers with a redirect, and following its Location shows the success message.
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        await browser.Get(response.Headers.Location!.ToString());
        Assert.Contains("با موفقیت انجام شد", browser.LastPage);

        // The primary tariff: 2 × 10000 + 3 × 20000 = 80000 a unit, two units, the insurer pays 70%.
        var serviceEvent = factory.Query(db => db.ServiceEvents.Single(e => e.Id == eventId));
        // Amount 80000 × Qty 2 gives 160000 for both totals. Seventy percent of that is 112000,
        // and the remaining 48000 is both PayAmount and PatientAmount.
        Assert.Equal(80000m, serviceEvent.Amount);
        Assert.Equal(160000m, serviceEvent.TotalAmount);
        Assert.Equal(160000m, serviceEvent.Insurer1TotalAmount);
        Assert.Equal(112000m, serviceEvent.Insurer1ShareAmount);
        Assert.Equal(48000m, serviceEvent.PayAmount);
        Assert.Equal(48000m, serviceEvent.PatientAmount);
    }

    [Fact]
    public async Task TheOlderUpdateRepricesEachAdmissionByItsOwnInsurer()
    {
        var browser = await SignedIn();
        var groupId = await MakeGroup(browser, "خدمات دو بیمه");
        var subId = await MakeSubCategory(browser, "تزریقات", groupId);
        var service = await MakeService(browser, "تزریق عضلانی", "903001", groupId, subId);
        // MakeTariffs runs before the admission is made, so the admission is tied to the primary
        // insurer.
        var (wardId, insuredEvent) = MakeAdmission("درمانگاه دو بیمه", service, MakeTariffs(service));
        // A second admission in the same ward, with the same doctor at 10:00 today, has no insurer
        // and the same prices of 1 and 2.
        var free = factory.Add(new Admission
        {
            LocationID = wardId, DoctorID = factory.Query(db => db.Admissions.Single(a => a.LocationID == wardId).DoctorID),
            Patients = new Patient { FirstName = "رضا", LastName = "آزاد", NationalCode = "0012345679", IsActive = true },
            VisitDate = DateTime.Today.AddHours(10), DateIn = DateTime.Today.AddHours(10), IsActive = true,
            ServiceEvents = [new ServiceEvent { MasterServiceId = service.Id, Qty = 2, Amount = 1, TotalAmount = 2, PayAmount = 2, IsActive = true }]
        });

        await browser.Get("/HISAdmin/UpdateAdmissionPrice");
        // UpdateServicesPrice1 is given only the dates and the ward, with no group or subcategory
        // filter.
        await browser.Post("/HISAdmin/UpdateAdmissionPrice/UpdateServicesPrice1", new()
        {
            ["PersianVisitDateFrom"] = Persian(DateTime.Today), ["PersianVisitDateTo"] = Persian(DateTime.Today), ["LocationIds"] = wardId.ToString()
        });

        // The insured admission keeps its insurer's 70% share; the free one pays the free tariff, 150000 a unit.
        Assert.Equal(112000m, factory.Query(db => db.ServiceEvents.Single(e => e.Id == insuredEvent).Insurer1ShareAmount));
        // The uninsured admission's two units at the fixed 150000 give 300000.
        Assert.Equal(300000m, factory.Query(db => db.ServiceEvents.Single(e => e.AdmissionId == free.Id).PayAmount));
    }

    [Fact]
    public async Task UpdatingPricesWithoutWardsOrWithNothingToUpdateIsAnswered()
    {
        var browser = await SignedIn();
        await browser.Get("/HISAdmin/UpdateAdmissionPrice");
        // Posting only a start date is refused with a general message plus one per missing field,
        // the end date and the ward. The quotes inside those messages come back HTML-encoded.
        await browser.Post("/HISAdmin/UpdateAdmissionPrice/UpdateServicesPrice", new() { ["PersianVisitDateFrom"] = Persian(DateTime.Today) });
        Assert.Contains("لطفا اطلاعات ورودی را بررسی فرمایید", browser.LastPage);
        Assert.Contains("وارد کردن &#x27;پذیرش تا&#x27; الزامی است", browser.LastPage);
        Assert.Contains("انتخاب کردن &#x27;مکان مراجعه&#x27; الزامی است", browser.LastPage);

        var groupId = await MakeGroup(browser, "خدمات بی تعرفه");
        var subId = await MakeSubCategory(browser, "مشاوره تغذیه", groupId);
        var untariffed = await MakeService(browser, "مشاوره تغذیه", "902001", groupId, subId);
        // One ward gets an admission with no service events, and the other an admission whose
        // service has no tariff.
        var (emptyWardId, _) = MakeAdmission("بخش بی خدمت", null);
        var (wardId, _) = MakeAdmission("بخش بی تعرفه", untariffed);
        // Three cases are tried: a range in 1390 with no admissions, today in the empty ward, and
        // today in the ward whose service has no tariff. The first two report that no data was
        // found, and the third that tariffs are missing or inactive.
        foreach (var (from, ward, message) in new[]
                 {
                     ("1390/01/01", wardId, "داده ای یافت نشد. ورودی ها را کنترل نمایید"),
                     (Persian(DateTime.Today), emptyWardId, "داده ای یافت نشد. ورودی ها را کنترل نمایید"),
                     (Persian(DateTime.Today), wardId, "تعرفه ها به صورت صحیح وارد نشده و یا غیر فعال شده اند")
                 })
        {
            var response = await browser.Post("/HISAdmin/UpdateAdmissionPrice/UpdateServicesPrice", new()
            {
                ["PersianVisitDateFrom"] = from, ["PersianVisitDateTo"] = from == "1390/01/01" ? "1390/01/02" : from, ["LocationIds"] = ward.ToString()
            });
            // Each post redirects, and the message appears on the followed page.
            await browser.Get(response.Headers.Location!.ToString());
            Assert.Contains(message, browser.LastPage);
        }
    }
}

/*
 * Drives the ward prescription screens through a signed-in Browser against the WebAppFactory host,
 * then checks the results in the database through factory.Query. Every test starts with MakeWard,
 * which seeds a ward, an inpatient admission and a drug next to a ClinicDesk. It returns them in a
 * Ward record together with the group of the desk's first service. The other helpers write a
 * one-item service prescription, load an item or its service event, and read the ward list as JSON
 * rows. Each test passes MakeWard its own name, and that name ends up in the seeded texts the page
 * assertions search for, so tests sharing the class fixture's database can tell their rows apart.
 */
using System.Net;
using System.Text.Json;
using Common.Utilities;
using Entities.Drugstores;
using Entities.HIS;
using Entities.LocationsEntities;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The prescriptions of a ward's inpatients (PrescriptionController): the ward's list, writing a
/// service prescription (by service group, or from a group of the ward's prescription list) and a
/// drug prescription, changing an item's quantity, removing an item and sending the prescription.
/// The services are ClinicDesk's; the ward, its inpatient admission, a drug and the ward's
/// prescription groups belong to other screens, so they go in directly.
/// </summary>
public class HisPrescriptionTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Everything a test needs from MakeWard: the signed-in browser, the desk whose services are
    /// prescribed, the ward and admission ids that go into every URL, the group used as the
    /// prescription group, and the seeded drug's id.
    /// </summary>
    private record Ward(Browser Browser, ClinicDesk Desk, int WardId, long AdmissionId, int GroupId, long DrugId);

    /// <summary>
    /// Signs in before seeding anything. The discharge type defaults to Bedriden, and with it the
    /// admission's prescriptions appear in the ward list; the list-rules test passes Recovered to
    /// get an admission the list leaves out.
    /// </summary>
    private async Task<Ward> MakeWard(string name, DischargeType discharge = DischargeType.Bedriden)
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = ClinicDesk.Make(factory, name);
        // A child location of the desk's centre, of reception type Ward and admitting inpatients.
        // The desk's own ward is not set up this way, and Index sends it back to the work table,
        // as the list-rules test checks.
        var ward = factory.Add(new Locations
        {
            LocationName = "بخش " + name, ParentLocationID = desk.CentreId, LocationTypeID = 1, LocationActivityTypeID = 1,
            LocationReceptionType = LocationReceptionType.Ward, InPatientAdmit = true
        });
        // DateIn is now and VisitDate is today, and the prescriptions the tests write are also of
        // today, so a list that ends yesterday comes back empty. The patient is created together
        // with the admission through its Patients navigation.
        var admission = factory.Add(new Admission
        {
            LocationID = ward.Id, DoctorID = desk.DoctorId, InsurerID = desk.PrimaryId, AdmissionType = AdmissionType.Inpatient,
            DischargeType = discharge, DateIn = DateTime.Now, VisitDate = DateTime.Today,
            Patients = new Patient { FirstName = "مهدی", LastName = "بستری " + name, NationalCode = "0012345680" }
        });
        // One IsDrugGroup category is shared by the drug and its subcategory; the drug form shows
        // the subcategory's name, which ADrugPrescriptionIsWritten looks for.
        var drugGroup = new MasterServiceGroupCategory { GroupCategoryName = "دارو " + name, ServiceType = "12", IsDrugGroup = true };
        // PersianName is the text the drug prescription's table shows in its own cell, and
        // ADrugPrescriptionIsWritten asserts that cell.
        var drug = factory.Add(new MasterService
        {
            ServiceName = "آموکسی سیلین " + name, PersianName = "کپسول", DisplayServiceName = "آموکسی سیلین", IsDrug = true, GroupCategory = drugGroup,
            SubCategory = new MasterServiceSubCategory { SubCategoryName = "آنتی بیوتیک " + name, MasterServiceGroupCategories = drugGroup }
        });
        // The prescription group is the group category of the desk's first service. It is read
        // back from the database because the desk only exposes the service id.
        var groupId = factory.Query(db => db.MasterServices.Single(s => s.Id == desk.Service1).GroupCategoryId);
        return new Ward(browser, desk, ward.Id, admission.Id, groupId, drug.Id);
    }

    /// <summary>
    /// A service prescription of the desk's group with one item, written through its form.
    /// </summary>
    private async Task<long> WriteServicePrescription(Ward ward, long serviceId, decimal qty)
    {
        // Opens the group's form with no prescription yet, as a ward tab does. Id 0 in the commit
        // URL makes the commit create a new prescription together with this item, as shown where
        // the form is opened this way in AServicePrescriptionIsWrittenByGroupWithItsServiceEvents.
        await ward.Browser.Get($"/HIS/Prescription/CreatePrescription?id={ward.AdmissionId}&locationId={ward.WardId}&groupId={ward.GroupId}", ajax: true);
        await ward.Browser.Post("/HIS/Prescription/CreatePrescriptionCommit/0", new()
        {
            ["AdmissionId"] = ward.AdmissionId.ToString(), ["groupId"] = ward.GroupId.ToString(), ["MasterServiceId"] = serviceId.ToString(), ["Qty"] = qty.ToString()
        });
        // The commit is not asked for the new id, so the admission's highest prescription id is
        // taken. This relies on a newly written prescription getting a higher id than the
        // admission's earlier ones.
        return factory.Query(db => db.Prescriptions.Where(p => p.AdmissionId == ward.AdmissionId).Max(p => p.Id));
    }

    /// <summary>
    /// Single fails the test when the prescription holds the service twice or not at all, so each
    /// prescription here carries a given service at most once.
    /// </summary>
    private PrescriptionDetail Item(long prescriptionId, long serviceId) =>
        factory.Query(db => db.PrescriptionDetails.Single(d => d.PrescriptionId == prescriptionId && d.MasterServiceId == serviceId));

    /// <summary>
    /// Returns null rather than throwing when the item has no event, so tests can assert both that
    /// it is kept and that it is gone.
    /// </summary>
    private ServiceEvent EventOf(long detailId) => factory.Query(db => db.ServiceEvents.SingleOrDefault(e => e.PrescriptionDetailId == detailId));

    /// <summary>
    /// Reads the first page, up to 50 rows, of the ward's list between two Shamsi dates and returns
    /// the "rows" array of the JSON answer.
    /// </summary>
    private async Task<JsonElement[]> ListRows(Ward ward, string from, string to)
    {
        await ward.Browser.Get($"/HIS/Prescription/GetInPatientsData?offset=0&limit=50&locationId={ward.WardId}&fromDate={from}&toDate={to}", ajax: true);
        return JsonDocument.Parse(ward.Browser.LastPage).RootElement.GetProperty("rows").EnumerateArray().ToArray();
    }

    /// <summary>
    /// The list's fromDate and toDate take Shamsi dates, so today is converted before it goes into
    /// a query string.
    /// </summary>
    private static string Today => DateTime.Today.ConvertMiladiToShamsi();

    [Fact]
    public async Task TheWardListShowsThePrescriptionsOfItsInpatientsAndItsGroups()
    {
        var ward = await MakeWard("فهرست نسخه");
        var browser = ward.Browser;
        // The Index page embeds the ward's data URL, which the list's table then loads with the
        // paging and date parameters ListRows adds.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Prescription/Index/{ward.WardId}")).StatusCode);
        Assert.Contains($"/HIS/Prescription/GetInPatientsData?locationId={ward.WardId}", browser.LastPage);

        // A fresh prescription is a draft: status number 0 with its draft name. The "شناسه" column
        // carries the admission id, and FullName is the last name, a dash, then the first name.
        var prescriptionId = await WriteServicePrescription(ward, ward.Desk.Service1, 1);
        var row = Assert.Single(await ListRows(ward, Today, Today));
        Assert.Equal((prescriptionId, ward.AdmissionId, "بستری فهرست نسخه - مهدی", "پیش نویس", 0),
            (row.GetProperty("Id").GetInt64(), row.GetProperty("شناسه").GetInt64(), row.GetProperty("FullName").GetString(),
                row.GetProperty("PrescriptionStatusTypeName").GetString(), row.GetProperty("PrescriptionStatusType").GetInt32()));

        // The ward's prescription groups, a tab each, under the toolbar.
        await browser.Get($"/HIS/Prescription/Render1?locationId={ward.WardId}", ajax: true);
        // With no PrescriptionSetting for this ward yet, the toolbar answers with the no-group
        // text instead of tabs.
        Assert.Contains("گروه خدمتی در نسخه تعریف نشده است", browser.LastPage);
        // One setting row linking the ward to the desk's group is enough to make a tab. Its button
        // opens CreatePrescription with that group id, and the tab also shows the group's
        // subcategory name.
        factory.Add(new PrescriptionSetting { LocationId = ward.WardId, GroupCategoryId = ward.GroupId });
        await browser.Get($"/HIS/Prescription/Render1?locationId={ward.WardId}", ajax: true);
        Assert.Contains("نسخه جدید گروه فهرست نسخه", browser.LastPage);
        Assert.Contains($"data-action=\"CreatePrescription\" data-key=\"id\" data-group=\"{ward.GroupId}\"", browser.LastPage);
        Assert.Contains("دسته فهرست نسخه", browser.LastPage);
    }

    [Fact]
    public async Task AServicePrescriptionIsWrittenByGroupWithItsServiceEvents()
    {
        var ward = await MakeWard("نسخه خدمت");
        var browser = ward.Browser;
        // by a group chosen in the first step
        await browser.Get($"/HIS/Prescription/RenderService?admissionId={ward.AdmissionId}&locationId={ward.WardId}", ajax: true);
        // RenderService is the first step of the group route: it names the patient and offers the
        // desk's group as an option.
        Assert.Contains("نسخه خدمت بستری نسخه خدمت - مهدی", browser.LastPage);
        Assert.Contains($"<option value=\"{ward.GroupId}\">گروه نسخه خدمت</option>", browser.LastPage);
        // Posting the chosen group creates the draft prescription at once, before it has any item.
        // The answer is the item form, whose commit URL carries the new id and whose hidden
        // groupId field keeps the group.
        await browser.Post("/HIS/Prescription/CreatePrescription1", new()
        {
            ["AdmissionId"] = ward.AdmissionId.ToString(), ["FullName"] = "بستری", ["GroupCategoryId"] = ward.GroupId.ToString()
        });
        // Single holds because nothing has been written for this admission before this post.
        var first = factory.Query(db => db.Prescriptions.Single(p => p.AdmissionId == ward.AdmissionId));
        Assert.Equal(PrescriptionStatusType.Draft, first.PrescriptionStatusType);
        Assert.Contains($"action=\"/HIS/Prescription/CreatePrescriptionCommit/{first.Id}\"", browser.LastPage);
        Assert.Contains($"name=\"groupId\" type=\"hidden\" value=\"{ward.GroupId}\"", browser.LastPage);
        var subCategoryId = factory.Query(db => db.MasterServices.Single(s => s.Id == ward.Desk.Service1).SubCategoryId);
        Assert.Contains($"<option value=\"{subCategoryId}\">دسته نسخه خدمت</option>", browser.LastPage);
        // a subcategory's services come from the reception's look-up
        Assert.Contains("data-url=\"/HIS/Admissions/GetServicesPrice\"", browser.LastPage);
        // The reception's price look-up is keyed by a subcategory id. Its JSON answer lists the
        // desk's first service among that subcategory's services.
        await browser.Get($"/HIS/Admissions/GetServicesPrice?id={subCategoryId}", ajax: true);
        Assert.Contains($"\"Id\":{ward.Desk.Service1},", browser.LastPage);
        await browser.Get($"/HIS/Prescription/RenderService?admissionId={ward.AdmissionId}&locationId={ward.WardId}", ajax: true);
        // A commit carrying the draft's id adds the item to that prescription instead of making a
        // new one. The answer lists the item and still offers the group's other service.
        await browser.Post($"/HIS/Prescription/CreatePrescriptionCommit/{first.Id}", new()
        {
            ["AdmissionId"] = ward.AdmissionId.ToString(), ["groupId"] = ward.GroupId.ToString(), ["MasterServiceId"] = ward.Desk.Service1.ToString(), ["Qty"] = "2"
        });
        Assert.Contains("<td>ویزیت نسخه خدمت</td>", browser.LastPage);
        Assert.Contains($"<option value=\"{ward.Desk.Service2}\">نوار قلب نسخه خدمت", browser.LastPage);
        var item = Item(first.Id, ward.Desk.Service1);
        var serviceEvent = EventOf(item.Id);
        // Each item brings one service event with the same admission, service and quantity. Here
        // the quantity is 2 on both.
        Assert.Equal((2m, ward.AdmissionId, ward.Desk.Service1, 2m), (item.Qty, serviceEvent.AdmissionId, serviceEvent.MasterServiceId, serviceEvent.Qty));

        // straight from a group of the ward's list: the first item makes the prescription, the next joins it
        await browser.Get($"/HIS/Prescription/CreatePrescription?id={ward.AdmissionId}&locationId={ward.WardId}&groupId={ward.GroupId}", ajax: true);
        // A tab opens the form with id 0 and the empty-item text, so no prescription exists until
        // its first item is committed.
        Assert.Contains("action=\"/HIS/Prescription/CreatePrescriptionCommit/0\"", browser.LastPage);
        Assert.Contains("خدمتی در این نسخه ثبت نشده است.", browser.LastPage);
        // The tab's first item starts a second prescription rather than joining the draft from
        // RenderService. The answer's commit URL then carries the new id, so the next item joins
        // it.
        var second = await WriteServicePrescription(ward, ward.Desk.Service1, 1);
        Assert.NotEqual(first.Id, second);
        Assert.Contains($"action=\"/HIS/Prescription/CreatePrescriptionCommit/{second}\"", browser.LastPage);
        Assert.Contains("ارسال نسخه", browser.LastPage);
        await browser.Post($"/HIS/Prescription/CreatePrescriptionCommit/{second}", new()
        {
            ["AdmissionId"] = ward.AdmissionId.ToString(), ["groupId"] = ward.GroupId.ToString(), ["MasterServiceId"] = ward.Desk.Service2.ToString(), ["Qty"] = "1"
        });
        Assert.Equal(2, factory.Query(db => db.PrescriptionDetails.Count(d => d.PrescriptionId == second)));
        // Three events in all: one for the draft's item and two for the second prescription's
        // items, each tied to its detail.
        Assert.Equal(3, factory.Query(db => db.ServiceEvents.Count(e => e.AdmissionId == ward.AdmissionId && e.PrescriptionDetailId != null)));
    }

    [Fact]
    public async Task ADrugPrescriptionIsWritten()
    {
        var ward = await MakeWard("نسخه دارو");
        var browser = ward.Browser;
        // Seeds a dosage type so that the drug form has one to list.
        factory.Add(new DrugDosageType { Name = "هر ۸ ساعت" });
        await browser.Get($"/HIS/Prescription/CreatePrescriptionDrug?id={ward.AdmissionId}&locationId={ward.WardId}", ajax: true);
        Assert.Contains("نسخه دارو بستری نسخه دارو - مهدی", browser.LastPage);
        Assert.Contains("آنتی بیوتیک نسخه دارو", browser.LastPage);
        Assert.Contains("هر ۸ ساعت", browser.LastPage);
        Assert.Contains("action=\"/HIS/Prescription/CreatePrescriptionCommitDrug/0\"", browser.LastPage);
        // Id 0 again makes the commit create the prescription. DrugOrder is posted along with the
        // drug and its quantity.
        await browser.Post("/HIS/Prescription/CreatePrescriptionCommitDrug/0", new()
        {
            ["AdmissionId"] = ward.AdmissionId.ToString(), ["MasterServiceId"] = ward.DrugId.ToString(), ["Qty"] = "10", ["DrugOrder"] = "بعد از غذا"
        });
        var prescriptionId = factory.Query(db => db.Prescriptions.Single(p => p.AdmissionId == ward.AdmissionId).Id);
        Assert.Contains($"action=\"/HIS/Prescription/CreatePrescriptionCommitDrug/{prescriptionId}\"", browser.LastPage);
        Assert.Contains("<td>کپسول</td>", browser.LastPage);
        var item = Item(prescriptionId, ward.DrugId);
        // The drug item's service event carries the same quantity of 10.
        Assert.Equal((10m, 10m), (item.Qty, EventOf(item.Id).Qty));
    }

    [Fact]
    public async Task AnItemsQuantityIsChangedAndAnItemIsRemovedWithItsServiceEvent()
    {
        var ward = await MakeWard("تغییر نسخه");
        var browser = ward.Browser;
        var prescriptionId = await WriteServicePrescription(ward, ward.Desk.Service1, 2);
        var item = Item(prescriptionId, ward.Desk.Service1);

        // qty is an amount added, not the new value: 2 + 1 gives 3, both on the item and on its
        // event, and the answer's table shows 3.
        await browser.Get($"/HIS/Prescription/ChangeRequestItemQty/{item.Id}?qty=1&prescriptionId={prescriptionId}", ajax: true);
        Assert.Contains("<td>3</td>", browser.LastPage);
        Assert.Equal((3m, 3m), (Item(prescriptionId, ward.Desk.Service1).Qty, EventOf(item.Id).Qty));
        // -1 takes the item back from 3 to 2. isDrug=true makes the answer the drug table, with
        // its drug-form heading, even though this item is a service.
        await browser.Get($"/HIS/Prescription/ChangeRequestItemQty/{item.Id}?qty=-1&prescriptionId={prescriptionId}&isDrug=true", ajax: true);
        Assert.Contains("<th>شکل دارو</th>", browser.LastPage);
        Assert.Equal(2m, Item(prescriptionId, ward.Desk.Service1).Qty);

        // Removal deletes both the detail and its service event, and answers with the
        // prescription's table, now showing the empty-item text.
        await browser.Get($"/HIS/Prescription/RemoveRequestItem/{item.Id}?prescriptionId={prescriptionId}", ajax: true);
        Assert.Contains("خدمتی در این نسخه ثبت نشده است.", browser.LastPage);
        Assert.False(factory.Query(db => db.PrescriptionDetails.Any(d => d.Id == item.Id) || db.ServiceEvents.Any(e => e.PrescriptionDetailId == item.Id)));
    }

    [Fact]
    public async Task APrescriptionIsSent()
    {
        var ward = await MakeWard("ارسال نسخه");
        var prescriptionId = await WriteServicePrescription(ward, ward.Desk.Service1, 1);
        // SendRequest answers the bare text true and moves the draft to Requested; the list then
        // shows that status's name for the row.
        await ward.Browser.Get($"/HIS/Prescription/SendRequest?id={prescriptionId}", ajax: true);
        Assert.Equal("true", ward.Browser.LastPage);
        Assert.Equal(PrescriptionStatusType.Requested, factory.Query(db => db.Prescriptions.Single(p => p.Id == prescriptionId).PrescriptionStatusType));
        Assert.Equal("درخواست شده", Assert.Single(await ListRows(ward, Today, Today)).GetProperty("PrescriptionStatusTypeName").GetString());
    }

    [Fact]
    public async Task TheListIsOfAWardOfTheWorkPlaceItsInpatientsNotDischargedAndTheDates()
    {
        var ward = await MakeWard("قواعد فهرست");
        var browser = ward.Browser;
        // An id of 0 finds no location and answers NotFound rather than redirecting.
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get("/HIS/Prescription/Index/0")).StatusCode);
        // a clinic is not a ward
        var response = await browser.Get($"/HIS/Prescription/Index/{ward.Desk.WardId}");
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.Contains("/UserPanel/WorkTable", response.Headers.Location!.ToString());

        await WriteServicePrescription(ward, ward.Desk.Service1, 1);
        // A range from ten days ago to yesterday leaves out today's prescription, while the same
        // range ending today includes it, so the end day is part of the range.
        Assert.Empty(await ListRows(ward, DateTime.Today.AddDays(-10).ConvertMiladiToShamsi(), DateTime.Today.AddDays(-1).ConvertMiladiToShamsi()));
        Assert.Single(await ListRows(ward, DateTime.Today.AddDays(-10).ConvertMiladiToShamsi(), Today));

        // A second ward whose admission is discharged as Recovered. Its prescription is written,
        // but its list stays empty.
        var discharged = await MakeWard("ترخیص شده", DischargeType.Recovered);
        await WriteServicePrescription(discharged, discharged.Desk.Service1, 1);
        Assert.Empty(await ListRows(discharged, Today, Today));
    }

    [Fact]
    public async Task TheFormsAnswerNotFoundWithoutAnAdmissionOrAnItem()
    {
        var ward = await MakeWard("قواعد فرم");
        var browser = ward.Browser;
        // Each URL lacks a usable record: admission 0 or an unknown admission, group 0, item 0, or
        // prescription 0. Each of them is expected to answer NotFound, not an empty form.
        foreach (var url in new[]
                 {
                     $"/HIS/Prescription/CreatePrescription?id=0&groupId={ward.GroupId}", $"/HIS/Prescription/CreatePrescription?id=987654&groupId={ward.GroupId}",
                     "/HIS/Prescription/CreatePrescriptionDrug?id=0", $"/HIS/Prescription/RenderService?admissionId=0&locationId={ward.WardId}",
                     $"/HIS/Prescription/CreatePrescription1?AdmissionId={ward.AdmissionId}&GroupCategoryId=0",
                     "/HIS/Prescription/ChangeRequestItemQty/0?qty=1&prescriptionId=1", "/HIS/Prescription/RemoveRequestItem/1?prescriptionId=0"
                 })
            Assert.Equal(HttpStatusCode.NotFound, (await browser.Get(url, ajax: true)).StatusCode);

        await browser.Get($"/HIS/Prescription/CreatePrescription?id={ward.AdmissionId}&groupId={ward.GroupId}", ajax: true);
        // A commit with admission 0 and no group answers NotFound and creates no prescription, not
        // even for the real admission whose form was opened just before.
        var answer = await browser.Post("/HIS/Prescription/CreatePrescriptionCommit/0", new() { ["AdmissionId"] = "0", ["MasterServiceId"] = ward.Desk.Service1.ToString(), ["Qty"] = "1" });
        Assert.Equal(HttpStatusCode.NotFound, answer.StatusCode);
        Assert.False(factory.Query(db => db.Prescriptions.Any(p => p.AdmissionId == ward.AdmissionId)));

        // An unknown prescription is not NotFound here: SendRequest answers the text false.
        await browser.Get("/HIS/Prescription/SendRequest?id=987654", ajax: true);
        Assert.Equal("false", browser.LastPage);
    }

    [Fact]
    public async Task AQuantityIsNotTakenToZeroAndAnItemIsChangedOnlyInItsOwnPrescription()
    {
        var ward = await MakeWard("قواعد تعداد");
        var browser = ward.Browser;
        var prescriptionId = await WriteServicePrescription(ward, ward.Desk.Service1, 1);
        // The second prescription holds only the desk's second service, so the two prescriptions
        // share the admission but none of their items.
        var other = await WriteServicePrescription(ward, ward.Desk.Service2, 1);
        var item = Item(prescriptionId, ward.Desk.Service1);

        // Taking 1 down by 1 would reach 0, so the change is refused and both the item and its
        // event stay at 1.
        await browser.Get($"/HIS/Prescription/ChangeRequestItemQty/{item.Id}?qty=-1&prescriptionId={prescriptionId}", ajax: true);
        Assert.Equal((1m, 1m), (Item(prescriptionId, ward.Desk.Service1).Qty, EventOf(item.Id).Qty));
        // The item's id paired with the other prescription's id changes nothing; the quantity
        // stays 1 instead of reaching 6.
        await browser.Get($"/HIS/Prescription/ChangeRequestItemQty/{item.Id}?qty=5&prescriptionId={other}", ajax: true);
        Assert.Equal(1m, Item(prescriptionId, ward.Desk.Service1).Qty);
        // Removal through the wrong prescription answers with that other prescription's table,
        // showing its service, and the item's event is kept.
        await browser.Get($"/HIS/Prescription/RemoveRequestItem/{item.Id}?prescriptionId={other}", ajax: true);
        Assert.Contains("نوار قلب قواعد تعداد", browser.LastPage);
        Assert.NotNull(EventOf(item.Id));
    }
}

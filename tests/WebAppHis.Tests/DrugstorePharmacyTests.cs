/*
 * Tests the pharmacy screens by building each scenario in the database and then driving the pages
 * with the Browser that MakePharmacy signs in. MakePharmacy creates a fresh desk, a store location
 * under its centre and two drugs, so each test works with its own ids and labels. Prescribe adds
 * an open outpatient admission with one drug line, and MakeOffice must run before office
 * prescriptions are added, because it turns the desk's ward into the office type. The tests then
 * check list JSON, rendered forms and the stored status of admissions, documents and document
 * lines, including refusals for unknown ids and for locations of the wrong kind.
 */
using System.Net;
using System.Text.Json;
using Entities.Drugstores;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The pharmacy (area Drugstore): the pharmacies' list and a pharmacy's prescription reception
/// (Drugstores), delivering an office prescription (MatabPresc), the prescriptions' list
/// (PrescriptionManagement) and a drug store's incoming documents (Warehouse). The drug stores, the
/// drugs, the companies and the admissions with drugs belong to other screens, so they go in
/// directly: an outpatient admission of ClinicDesk's doctor and reason with a drug ServiceEvent, as
/// the Red Crescent office visit writes it (at the office ward, visited and sent to the pharmacy) or
/// as a pharmacy's own reception would (at the pharmacy).
/// </summary>
public class DrugstorePharmacyTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Everything one test needs: its signed-in browser, the desk from ClinicDesk, the store
    /// location and the ids of the two drugs.
    /// </summary>
    private record Pharmacy(Browser Browser, ClinicDesk Desk, int StoreId, long DrugId, long Drug2Id);

    /// <summary>
    /// Each call makes a new ClinicDesk under the given name, a store location under its centre
    /// with OutPatientAdmit set and the chosen reception type, and two drugs sharing one group and
    /// subcategory; the name is appended to every label so that pages can be matched per test.
    /// </summary>
    private async Task<Pharmacy> MakePharmacy(string name, LocationReceptionType storeType = LocationReceptionType.DrugstoreWard)
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = ClinicDesk.Make(factory, name);
        var store = factory.Add(new Locations
        {
            LocationName = "داروخانه " + name, ParentLocationID = desk.CentreId, LocationTypeID = 1, LocationActivityTypeID = 1,
            LocationReceptionType = storeType, OutPatientAdmit = true
        });
        // The group and subcategory are not added on their own: they go in with the first drug
        // through its GroupCategory and SubCategory navigations.
        var group = new MasterServiceGroupCategory { GroupCategoryName = "دارو " + name, ServiceType = "20", IsDrugGroup = true };
        var sub = new MasterServiceSubCategory { SubCategoryName = "مسکن " + name, MasterServiceGroupCategories = group };
        var drug = factory.Add(new MasterService { ServiceName = "استامینوفن " + name, PersianName = "قرص", DisplayServiceName = "ژلوفن", IsDrug = true, GroupCategory = group, SubCategory = sub });
        // The second drug refers to group.Id and sub.Id, which only hold the stored keys once the
        // first drug has been added, so the order of these two Adds matters.
        var drug2 = factory.Add(new MasterService { ServiceName = "ایبوپروفن " + name, PersianName = "کپسول", DisplayServiceName = "بروفن", IsDrug = true, GroupCategoryId = group.Id, SubCategoryId = sub.Id });
        return new Pharmacy(browser, desk, store.Id, drug.Id, drug2.Id);
    }

    /// <summary>
    /// An outpatient admission at the location with two of the drug, open for the pharmacy.
    /// </summary>
    private Admission Prescribe(Pharmacy pharmacy, int locationId, string nationalCode, string lastName, DoctorVisitType visit = DoctorVisitType.Visited) =>
        factory.Add(new Admission
        {
            LocationID = locationId, DoctorID = pharmacy.Desk.DoctorId, AdmissionReasonID = pharmacy.Desk.ReasonId, InsurerID = 1,
            AdmissionType = AdmissionType.Clinic, DateIn = DateTime.Now, VisitDate = DateTime.Today, DoctorVisitType = visit, DrugStatusType = DrugStatusType.Open,
            Patients = new Patient { FirstName = "علی", LastName = lastName, NationalCode = nationalCode },
            ServiceEvents = new List<ServiceEvent>
            {
                new() { MasterServiceId = pharmacy.DrugId, Qty = 2, DrugOrder = "بعد از غذا", DrugDosageType = new DrugDosageType { Name = "هر ۸ ساعت " + lastName } }
            }
        });

    /// <summary>
    /// The desk's ward as a Red Crescent office, whose visited admissions the pharmacy delivers.
    /// </summary>
    private void MakeOffice(ClinicDesk desk) =>
        factory.Query(db => db.Locations.Where(l => l.Id == desk.WardId).ExecuteUpdate(s => s.SetProperty(l => l.LocationReceptionType, LocationReceptionType.Quanoria)));

    [Fact]
    public async Task ThePharmacyListOpensAPharmacysReceptionOfItsPrescriptions()
    {
        var pharmacy = await MakePharmacy("پذیرش نسخ");
        var browser = pharmacy.Browser;
        // The admission is placed at the store itself, as a pharmacy's own reception would place
        // it.
        var admission = Prescribe(pharmacy, pharmacy.StoreId, "0012345601", "نسخه دار");

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Drugstore/Drugstores")).StatusCode);
        Assert.Contains($"href=\"/Drugstore/Drugstores/Reception/{pharmacy.StoreId}\"", browser.LastPage);
        Assert.Contains("داروخانه پذیرش نسخ", browser.LastPage);

        // The heading joins the page title and the store's name.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Drugstore/Drugstores/Reception/{pharmacy.StoreId}")).StatusCode);
        Assert.Contains("پذیرش نسخ داروخانه پذیرش نسخ", browser.LastPage);
        Assert.Contains($"/Drugstore/Drugstores/GetDataMatabPresc?locationId={pharmacy.StoreId}", browser.LastPage);

        // The admission, opened with DrugStatusType.Open, is listed with drugStatusType=0 and
        // absent from drugStatusType=1, which has no rows at all for this new store.
        await browser.Get($"/Drugstore/Drugstores/GetDataMatabPresc?offset=0&limit=50&drugStatusType=0&locationId={pharmacy.StoreId}", ajax: true);
        Assert.Contains($"\"Id\":{admission.Id},", browser.LastPage);
        Assert.Contains("\"FullName\":\"نسخه دار علی\"", browser.LastPage);
        // Rows carry a running row number starting at 1.
        Assert.Contains("\"ردیف\":1,", browser.LastPage);
        await browser.Get($"/Drugstore/Drugstores/GetDataMatabPresc?offset=0&limit=50&drugStatusType=1&locationId={pharmacy.StoreId}", ajax: true);
        Assert.Contains("\"total\":0", browser.LastPage);

        // a row opens the delivery form of its drugs
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Drugstore/MatabPresc/Render?id={admission.Id}", ajax: true)).StatusCode);
        Assert.Contains("استامینوفن پذیرش نسخ", browser.LastPage);
    }

    [Fact]
    public async Task AnOfficePrescriptionIsListedShownAndDelivered()
    {
        var pharmacy = await MakePharmacy("نسخ مطب");
        var browser = pharmacy.Browser;
        // MakeOffice changes the ward's reception type in place with ExecuteUpdate, before the
        // admissions are added there.
        MakeOffice(pharmacy.Desk);
        var admission = Prescribe(pharmacy, pharmacy.Desk.WardId, "0012345602", "مطبی");
        // Both admissions sit at the office ward; only `unvisited` has DoctorVisitType.UnVisited.
        var unvisited = Prescribe(pharmacy, pharmacy.Desk.WardId, "0012345603", "ویزیت نشده", DoctorVisitType.UnVisited);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Drugstore/MatabPresc")).StatusCode);
        Assert.Contains("/Drugstore/MatabPresc/GetDataMatabPresc", browser.LastPage);
        Assert.Contains("/Drugstore/MatabPresc/GetDataInPatientPresc", browser.LastPage);

        // only the visited admissions are sent to the pharmacy
        await browser.Get("/Drugstore/MatabPresc/GetDataMatabPresc?offset=0&limit=50&statusType=0", ajax: true);
        Assert.Contains($"\"Id\":{admission.Id},", browser.LastPage);
        Assert.DoesNotContain($"\"Id\":{unvisited.Id},", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Drugstore/MatabPresc/Render?id={admission.Id}", ajax: true)).StatusCode);
        // The form's heading shows the last name, then the first name.
        Assert.Contains("تحویل دارو: مطبی - علی", browser.LastPage);
        // Each drug line shows its name, dosage and order in cells; the dosage cell ends with the
        // patient's last name because Prescribe names each dosage type after it.
        Assert.Contains("<td>استامینوفن نسخ مطب</td>", browser.LastPage);
        Assert.Contains("<td>هر ۸ ساعت مطبی</td>", browser.LastPage);
        Assert.Contains("<td>بعد از غذا</td>", browser.LastPage);

        // Posting the admission id alone records the delivery, and the form answers with IsValid
        // True.
        await browser.Post("/Drugstore/MatabPresc/Render", new() { ["AdmissionId"] = admission.Id.ToString() });
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        var delivered = factory.Query(db => db.Admissions.Single(a => a.Id == admission.Id));
        Assert.Equal(DrugStatusType.Delivered, delivered.DrugStatusType);
        // Delivery changes the status and also stamps DrugDeliveredDateTime.
        Assert.NotNull(delivered.DrugDeliveredDateTime);

        // After delivery the admission leaves the statusType=0 list and appears under statusType=1
        // with its status name.
        await browser.Get("/Drugstore/MatabPresc/GetDataMatabPresc?offset=0&limit=50&statusType=0", ajax: true);
        Assert.DoesNotContain($"\"Id\":{admission.Id},", browser.LastPage);
        await browser.Get("/Drugstore/MatabPresc/GetDataMatabPresc?offset=0&limit=50&statusType=1", ajax: true);
        Assert.Contains($"\"Id\":{admission.Id},", browser.LastPage);
        Assert.Contains("\"DrugStatusTypeName\":\"تحویل شده\"", browser.LastPage);

        // the inpatient prescriptions of the work place, requested ones by default
        var inpatient = factory.Add(new Prescription { AdmissionId = unvisited.Id, PrescriptionStatusType = PrescriptionStatusType.Requested });
        await browser.Get($"/Drugstore/MatabPresc/GetDataInPatientPresc?offset=0&limit=50&statusType=0&locId={pharmacy.Desk.WardId}", ajax: true);
        // The row's Id is the prescription's own, followed by its admission's id.
        Assert.Contains($"\"Id\":{inpatient.Id},\"AdmissionId\":{unvisited.Id},", browser.LastPage);
        // Filtering by Rejected returns nothing, since the only prescription is Requested.
        await browser.Get($"/Drugstore/MatabPresc/GetDataInPatientPresc?offset=0&limit=50&statusType={(int)PrescriptionStatusType.Rejected}&locId={pharmacy.Desk.WardId}", ajax: true);
        Assert.Contains("\"total\":0", browser.LastPage);
    }

    [Fact]
    public async Task ThePrescriptionsListShowsThePharmaciesAdmissionsWithDrugs()
    {
        var pharmacy = await MakePharmacy("مدیریت نسخ");
        var browser = pharmacy.Browser;
        var admission = Prescribe(pharmacy, pharmacy.StoreId, "0012345604", "مدیریتی");

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Drugstore/PrescriptionManagement")).StatusCode);
        Assert.Contains("/Drugstore/PrescriptionManagement/GetData", browser.LastPage);
        // statusType=100 lists the open admission with its account status name, while filtering by
        // Complete leaves it out.
        await browser.Get("/Drugstore/PrescriptionManagement/GetData?offset=0&limit=50&statusType=100", ajax: true);
        Assert.Contains($"\"Id\":{admission.Id},", browser.LastPage);
        Assert.Contains("\"AccountStatusTypeName\":\"باز\"", browser.LastPage);
        await browser.Get($"/Drugstore/PrescriptionManagement/GetData?offset=0&limit=50&statusType={(int)AccountStatusType.Complete}", ajax: true);
        Assert.DoesNotContain($"\"Id\":{admission.Id},", browser.LastPage);
    }

    [Fact]
    public async Task APatientReceivedAtThePharmacyWithADrugIsInBothListsAndDelivered()
    {
        var pharmacy = await MakePharmacy("پذیرش داروخانه");
        var browser = pharmacy.Browser;
        // The admin user's id is posted as ProviderId on the reception form.
        var adminId = factory.Query(db => db.Users.Single(u => u.NormalizedUserName == "ADMIN").Id);

        // the pharmacy's own reception desk, its admission with the drug as first service
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/Reception/{pharmacy.StoreId}")).StatusCode);
        await browser.Get($"/HIS/Admissions/CreateAdmissionWithService?locationId={pharmacy.StoreId}", ajax: true);
        // The post names the store both in the query string and as LocationId, with a fresh
        // national code from NationalCodes.New and the first drug as the admission's service with
        // quantity 2.
        await browser.Post($"/HIS/Admissions/CreateAdmissionWithService?locationid={pharmacy.StoreId}", new()
        {
            ["LocationId"] = pharmacy.StoreId.ToString(), ["AdmissionType"] = "Clinic", ["PatientId"] = "0", ["NationalCode"] = NationalCodes.New(),
            ["FirstName"] = "رضا", ["LastName"] = "داروخانه ای", ["PhoneNumber"] = "09121234567", ["Gender"] = "Male", ["FamilyRelationId"] = "1",
            ["InsurerID"] = "1", ["InsurerID2"] = "1", ["DoctorId"] = pharmacy.Desk.DoctorId.ToString(), ["ProviderId"] = adminId,
            ["MasterServiceId"] = pharmacy.DrugId.ToString(), ["Qty"] = "2"
        });
        // Single works because the store was made by this test, so its only admission is the one
        // just posted.
        var id = factory.Query(db => db.Admissions.Single(a => a.LocationID == pharmacy.StoreId).Id);

        // Each entry already carries a query string, so the paging values are appended with &.
        foreach (var list in new[] { $"Drugstores/GetDataMatabPresc?drugStatusType=0&locationId={pharmacy.StoreId}", "PrescriptionManagement/GetData?statusType=100" })
        {
            await browser.Get($"/Drugstore/{list}&offset=0&limit=50", ajax: true);
            Assert.Contains($"\"Id\":{id},", browser.LastPage);
        }
        await browser.Get($"/Drugstore/MatabPresc/Render?id={id}", ajax: true);
        // The delivery post works for this admission as it does for office admissions.
        await browser.Post("/Drugstore/MatabPresc/Render", new() { ["AdmissionId"] = id.ToString() });
        Assert.Equal(DrugStatusType.Delivered, factory.Query(db => db.Admissions.Single(a => a.Id == id).DrugStatusType));
    }

    [Fact]
    public async Task ADrugStoreTakesAnIncomingDocumentWithItsDrugs()
    {
        var pharmacy = await MakePharmacy("انبار", LocationReceptionType.DrugWarehouse);
        var browser = pharmacy.Browser;
        // Companies belong to another screen, so the supplier is added directly and must appear in
        // the document form's company list.
        var company = factory.Add(new DrugCompany { Name = "پخش البرز" });

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Drugstore/Warehouse")).StatusCode);
        Assert.Contains($"href=\"/Drugstore/Warehouse/InDocIndex/{pharmacy.StoreId}\"", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Drugstore/Warehouse/InDocIndex/{pharmacy.StoreId}")).StatusCode);
        // docType=0 is the link for a new incoming document of this store.
        Assert.Contains($"/Drugstore/Warehouse/CreateInDoc?id={pharmacy.StoreId}&docType=0", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Drugstore/Warehouse/CreateInDoc?id={pharmacy.StoreId}&docType=0")).StatusCode);
        Assert.Contains($"<option value=\"{company.Id}\">پخش البرز</option>", browser.LastPage);
        // DocId 0 creates the document; it is stored as an InDoc in its Initial status, and the
        // response is the page for adding its lines.
        await browser.Post("/Drugstore/Warehouse/CreateInDoc", new()
        {
            ["LocationId"] = pharmacy.StoreId.ToString(), ["DrugDocType"] = "InDoc", ["DocId"] = "0",
            ["DrugCompanyId"] = company.Id.ToString(), ["No"] = "F-100", ["PersianDocDate"] = "1403/05/01"
        });
        var doc = factory.Query(db => db.DrugDoc.Single(d => d.LocationId == pharmacy.StoreId));
        Assert.Equal(("F-100", DrugDocType.InDoc, DrugDocStatusType.Initial), (doc.No, doc.DrugDocType, doc.DrugDocStatusType));
        Assert.Contains($"action=\"/Drugstore/Warehouse/CommitDrug/{doc.Id}\"", browser.LastPage);
        // Drug options show the service name followed by the display name.
        Assert.Contains($"<option value=\"{pharmacy.DrugId}\">استامینوفن انبار ژلوفن</option>", browser.LastPage);

        // Two lines are posted: 10 of the first drug and 5 of the second, both at buy price 1000
        // and sale price 1500.
        foreach (var (drugId, qty) in new[] { (pharmacy.DrugId, "10"), (pharmacy.Drug2Id, "5") })
            await browser.Post($"/Drugstore/Warehouse/CommitDrug/{doc.Id}", new()
            {
                ["msId"] = drugId.ToString(), ["qty"] = qty, ["buyPrice"] = "1000", ["salePrice"] = "1500", ["mfDate"] = "1403/01/01", ["expDate"] = "1405/01/01"
            });
        // LastPage is the page returned after the second line, which lists that line with its
        // expiry date.
        Assert.Contains("<td>ایبوپروفن انبار</td>", browser.LastPage);
        Assert.Contains("<td>1405/01/01</td>", browser.LastPage);
        // Ordered by Id, details[1] is the second drug's line, the one removed below.
        var details = factory.Query(db => db.DrugDocDetails.Where(d => d.DrugDocId == doc.Id).OrderBy(d => d.Id).ToList());
        Assert.Equal(2, details.Count);
        Assert.Contains($"data-detail-id=\"{details[1].Id}\"", browser.LastPage);

        // A plain link, as from another site, removes nothing; the page's button posts with its token.
        await browser.Get($"/Drugstore/Warehouse/RemoveDocItem?id={doc.Id}&detailId={details[1].Id}");
        Assert.Equal(2, factory.Query(db => db.DrugDocDetails.Count(d => d.DrugDocId == doc.Id)));
        // The POST removes the line, and the returned page no longer lists the second drug.
        await browser.Post($"/Drugstore/Warehouse/RemoveDocItem?id={doc.Id}&detailId={details[1].Id}", new());
        Assert.DoesNotContain("ایبوپروفن انبار", browser.LastPage);
        Assert.Contains("<td>استامینوفن انبار</td>", browser.LastPage);

        await browser.Get($"/Drugstore/Warehouse/GetData?offset=0&limit=50&locationId={pharmacy.StoreId}", ajax: true);
        Assert.Contains("\"DrugCompanyName\":\"پخش البرز\"", browser.LastPage);
        Assert.Contains("\"No\":\"F-100\"", browser.LastPage);
        // The totals of the first row count only the 10 units of the first drug left, so buy is 10
        // × 1000 = 10000 and sale is 10 × 1500 = 15000; with the removed line kept they would have
        // been 15000 and 22500.
        var row = JsonDocument.Parse(browser.LastPage).RootElement.GetProperty("rows")[0];
        Assert.Equal((10000m, 15000m), (row.GetProperty("TotalBuyAmount").GetDecimal(), row.GetProperty("TotalSaleAmount").GetDecimal()));
    }

    [Fact]
    public async Task TheDeliveryFormRefusesAnUnknownAdmission()
    {
        var pharmacy = await MakePharmacy("تحویل نادرست");
        var browser = pharmacy.Browser;

        // Id 0 and an id with no admission fail on GET with different messages.
        await browser.Get("/Drugstore/MatabPresc/Render?id=0", ajax: true);
        Assert.Contains("خطا در خواندن داده های بیمار", browser.LastPage);
        await browser.Get("/Drugstore/MatabPresc/Render?id=999999", ajax: true);
        Assert.Contains("خطا در خواندن داده های مرکز", browser.LastPage);

        // On POST, id 0 gives the same message as on GET, while the unknown id gives a general
        // read error and IsValid False.
        await browser.Post("/Drugstore/MatabPresc/Render", new() { ["AdmissionId"] = "0" });
        Assert.Contains("خطا در خواندن داده های بیمار", browser.LastPage);
        await browser.Post("/Drugstore/MatabPresc/Render", new() { ["AdmissionId"] = "999999" });
        Assert.Contains("خطا در خواندن داده ها", browser.LastPage);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);

        // a pharmacy's reception needs a pharmacy: another ward is sent back to the work table
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get("/Drugstore/Drugstores/Reception/0")).StatusCode);
        MakeOffice(pharmacy.Desk);
        var office = await browser.Get($"/Drugstore/Drugstores/Reception/{pharmacy.Desk.WardId}");
        Assert.Equal(HttpStatusCode.Redirect, office.StatusCode);
        Assert.StartsWith("/UserPanel/WorkTable?Err=", office.Headers.Location!.OriginalString);
    }

    [Fact]
    public async Task TheIncomingDocumentRefusesAMissingCompanyOrDrugAndAWrongStore()
    {
        var pharmacy = await MakePharmacy("سند نادرست", LocationReceptionType.DrugWarehouse);
        var browser = pharmacy.Browser;

        // documents belong to a drug store the user may use
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get("/Drugstore/Warehouse/InDocIndex/0")).StatusCode);
        Assert.Equal(HttpStatusCode.Redirect, (await browser.Get($"/Drugstore/Warehouse/InDocIndex/{pharmacy.Desk.WardId}")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get("/Drugstore/Warehouse/CreateInDoc?docType=0")).StatusCode);

        await browser.Get($"/Drugstore/Warehouse/CreateInDoc?id={pharmacy.StoreId}&docType=0");
        // DrugCompanyId 0 counts as no company: the form comes back with its message, still
        // posting to CreateInDoc, and no document is saved.
        await browser.Post("/Drugstore/Warehouse/CreateInDoc", new() { ["LocationId"] = pharmacy.StoreId.ToString(), ["DrugDocType"] = "InDoc", ["DrugCompanyId"] = "0" });
        Assert.Contains("شرکت را انتخاب نمایید", browser.LastPage);
        Assert.Contains("action=\"/Drugstore/Warehouse/CreateInDoc\"", browser.LastPage);
        Assert.False(factory.Query(db => db.DrugDoc.Any(d => d.LocationId == pharmacy.StoreId)));

        var company = factory.Add(new DrugCompany { Name = "پخش رازی" });
        // A document is stored directly so that lines can be posted to it.
        var doc = factory.Add(new DrugDoc { LocationId = pharmacy.StoreId, DrugCompanyId = company.Id, No = "F-200", DocDate = DateTime.Today });
        // msId 0 and qty 0 each produce their own message, and no line is saved.
        await browser.Post($"/Drugstore/Warehouse/CommitDrug/{doc.Id}", new() { ["msId"] = "0", ["qty"] = "0" });
        Assert.Contains("نام کالا را انتخاب نمایید", browser.LastPage);
        Assert.Contains("تعداد کالا معتبر نیست", browser.LastPage);
        Assert.False(factory.Query(db => db.DrugDocDetails.Any(d => d.DrugDocId == doc.Id)));
        // Removing a detail id that the document lacks answers NotFound.
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Post($"/Drugstore/Warehouse/RemoveDocItem?id={doc.Id}&detailId=999999", new())).StatusCode);
    }
}

/*
 * Drives the office-reception flow of a Quanoria ward over HTTP with a signed-in Browser, then
 * reads the database back through factory.Query to check what each request wrote. MakeOffice turns
 * a ClinicDesk into such a ward, makes the admin user its only doctor, drops the centre's cached
 * location settings and seeds one nursing service, one drug and one dosage. Receive posts the
 * reception form and returns the resulting Admission. Service and Drug build the form bodies that
 * the visit's ajax endpoints take. Each test builds its own office under a distinct name and uses
 * its own national codes, because the Single lookups on ward and national code need exactly one
 * match in the database the fixture shares.
 */
using System.Net;
using System.Text.RegularExpressions;
using Data;
using Entities.Drugstores;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The Red Crescent doctor's office (AdmissionsController, a ward whose reception type is Quanoria):
/// the doctor's list, the office reception, the doctor's visit (vital signs, services, drugs, sent to
/// the pharmacy) and the nursing reception. The ward is a ClinicDesk turned Quanoria, its doctor is the
/// signed-in admin; the visit's services are of group category 15 (as the code reads them), the
/// drugs of a drug group.
/// </summary>
public class HisQuanoriaVisitTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Everything a test needs about its office: the browser signed in for it, the desk it was
    /// built from, and the ids of the seeded service, drug and dosage that the form helpers post.
    /// </summary>
    private record Office(Browser Browser, ClinicDesk Desk, long ServiceId, long DrugId, int DosageId);

    /// <summary>
    /// Order matters: the ward, doctor and cache changes come before any page is requested, and
    /// SaveChanges must run before the record is built because the new Ids only exist after it.
    /// </summary>
    private async Task<Office> MakeOffice(string name)
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = ClinicDesk.Make(factory, name);
        using var scope = factory.Services.CreateScope();
        var adminId = (await scope.ServiceProvider.GetRequiredService<UserManager<User>>().FindByNameAsync("admin"))!.Id.ToString();
        var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
        // ExecuteUpdate writes straight to the database without loading or tracking the location,
        // so the context's own SaveChanges later does not touch this column.
        db.Locations.Where(l => l.Id == desk.WardId).ExecuteUpdate(s => s.SetProperty(l => l.LocationReceptionType, LocationReceptionType.Quanoria));
        // the signed-in user is this ward's doctor (and no other's)
        db.Doctors.Where(d => d.UserID == adminId).ExecuteUpdate(s => s.SetProperty(d => d.UserID, (string)null));
        // This step must follow the clearing step. In the other order, this desk's doctor would
        // already hold adminId when the clear runs, and it would be unlinked again.
        db.Doctors.Where(d => d.Id == desk.DoctorId).ExecuteUpdate(s => s.SetProperty(d => d.UserID, adminId));
        // The reception type was changed behind the application's back, so the centre's cached
        // settings entry is removed; otherwise a request could still see this ward under its old
        // type.
        factory.Services.GetRequiredService<IMemoryCache>().Remove($"LocationSettings_{desk.CentreId}");

        // Category 15 has a fixed Id and the database is shared by every test in the class, so the
        // first office creates it and later offices find it with Find and reuse it instead of
        // inserting a duplicate key.
        var nursing = db.MasterServiceGroupCategory.Find(15)
                      ?? new MasterServiceGroupCategory { Id = 15, GroupCategoryName = "خدمات پرستاری", ServiceType = "15", IsDrugGroup = false, IsActive = true };
        // The drug group is new for each office and carries the office name, so its subcategory
        // and drug stay apart from other offices' rows.
        var drugs = new MasterServiceGroupCategory { GroupCategoryName = "دارو " + name, ServiceType = "20", IsDrugGroup = true, IsActive = true };
        // A non-drug service under category 15. The reception and nursing pages later offer it as
        // an option under its DisplayServiceName.
        var service = new MasterService
        {
            ServiceName = "تزریق " + name, DisplayServiceName = "تزریق " + name, GroupCategory = nursing, IsDrug = false, IsActive = true,
            SubCategory = new MasterServiceSubCategory { SubCategoryName = "پرستاری " + name, MasterServiceGroupCategories = nursing, IsActive = true }
        };
        // The drug's ServiceName and DisplayServiceName differ on purpose. The visit's drug table
        // is asserted to show the ServiceName, so a change in which name the page uses will show
        // up as a failure.
        var drug = new MasterService
        {
            ServiceName = "استامینوفن " + name, PersianName = "قرص", DisplayServiceName = "ژلوفن", GroupCategory = drugs, IsDrug = true, IsActive = true,
            SubCategory = new MasterServiceSubCategory { SubCategoryName = "مسکن " + name, MasterServiceGroupCategories = drugs, IsActive = true }
        };
        // Suffixed with the office name so that each test's dosage is a separate row.
        var dosage = new DrugDosageType { Name = "هر ۸ ساعت " + name, IsActive = true };
        // The two subcategories and the groups they reference are not added on their own; they go
        // in through the navigation properties of the services added here.
        db.AddRange(service, drug, dosage);
        db.SaveChanges();
        // The Ids read here are assigned by the SaveChanges call just above.
        return new Office(browser, desk, service.Id, drug.Id, dosage.Id);
    }

    /// <summary>
    /// Admits a patient through the office reception (CreateMatabQuanoria GET and POST), with the desk's reason.
    /// </summary>
    private async Task<Admission> Receive(Office office, string nationalCode, string lastName)
    {
        // The POST follows a GET of the same form, as a browser would send them, and its response
        // page stays in Browser.LastPage for the caller to assert on.
        var desk = office.Desk;
        await office.Browser.Get($"/HIS/Admissions/CreateMatabQuanoria?id={desk.WardId}");
        // PatientId 0 and a national code not yet used in this ward give a new patient; the tests
        // then read FirstName, Sys ("12") and Dis ("8") back from what this POST stored.
        await office.Browser.Post($"/HIS/Admissions/CreateMatabQuanoria?locationid={desk.WardId}", new()
        {
            ["LocationId"] = desk.WardId.ToString(), ["PatientId"] = "0", ["NationalCode"] = nationalCode, ["FirstName"] = "علی", ["LastName"] = lastName,
            ["PersianBirthDate"] = "1360/01/01", ["Gender"] = "1", ["DoctorId"] = desk.DoctorId.ToString(), ["ReasonId"] = desk.ReasonId.ToString(),
            ["Sys"] = "12", ["Dis"] = "8"
        });
        // Single on ward plus national code throws if the POST admitted nobody or admitted the
        // same patient twice in this ward.
        return factory.Query(db => db.Admissions.Include(a => a.Patients).Single(a => a.LocationID == desk.WardId && a.Patients.NationalCode == nationalCode));
    }

    /// <summary>
    /// A bool in an interpolated string renders as "True" or "False", the same casing as the
    /// doctorVisit=True link that the reception page is asserted to carry.
    /// </summary>
    private string VisitUrl(Office office, long admissionId, bool doctorVisit = true) =>
        $"/HIS/Admissions/MatabQuanoriaVisit?id={admissionId}&locationId={office.Desk.WardId}&doctorVisit={doctorVisit}";

    /// <summary>
    /// The default quantity of one gives the starting value that the quantity-change request later
    /// moves from 1 to 2.
    /// </summary>
    private Dictionary<string, string> Service(Admission admission, Office office, long serviceId, string qty = "1") => new()
    {
        ["admissionId"] = admission.Id.ToString(), ["patientId"] = admission.PatientID.ToString(), ["locationId"] = office.Desk.WardId.ToString(),
        ["MasterServiceId"] = serviceId.ToString(), ["Qty"] = qty
    };

    /// <summary>
    /// The default drug quantity of 2, the office's dosage and a fixed order text are exactly the
    /// three values read back from the drug's service event.
    /// </summary>
    private Dictionary<string, string> Drug(Admission admission, Office office, long drugId, string qty = "2") => new()
    {
        ["admissionId"] = admission.Id.ToString(), ["patientId"] = admission.PatientID.ToString(), ["locationId"] = office.Desk.WardId.ToString(),
        ["DrugId"] = drugId.ToString(), ["DrugQty"] = qty, ["drugDosage"] = office.DosageId.ToString(), ["DrugOrder"] = "بعد از غذا"
    };

    [Fact]
    public async Task TheOfficeReceptionAdmitsThePatientAndOpensTheVisit()
    {
        var office = await MakeOffice("پذیرش مطب");
        var (browser, desk) = (office.Browser, office.Desk);

        // The form's action carries the ward as locationid, and its selects list the office doctor
        // and the seeded nursing service under its display name.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/CreateMatabQuanoria?id={desk.WardId}")).StatusCode);
        Assert.Contains($"action=\"/HIS/Admissions/CreateMatabQuanoria?locationid={desk.WardId}\"", browser.LastPage);
        Assert.Contains($"<option value=\"{desk.DoctorId}\">پزشک پذیرش مطب رضا 12345</option>", browser.LastPage);
        Assert.Contains($"<option value=\"{office.ServiceId}\">تزریق پذیرش مطب</option>", browser.LastPage);

        // Receive posts with the desk's reason, and the response is the visit page with its ajax
        // service form, so one POST both admits and opens the visit.
        var admission = await Receive(office, "0012345709", "کریمی");
        Assert.Contains("ویزیت مطب هلال: علی - کریمی", browser.LastPage);
        Assert.Contains("action=\"/HIS/Admissions/CommitAjaxServiceQuanoria\"", browser.LastPage);
        // Tuple equality checks doctor, reason, vital signs and admission type in one assert; the
        // reason id is cast to int? to match the column's nullable type.
        Assert.Equal((desk.DoctorId, (int?)desk.ReasonId, "12", "8", AdmissionType.Clinic), (admission.DoctorID, admission.AdmissionReasonID, admission.Sys, admission.Dis, admission.AdmissionType));
        Assert.Equal("علی", admission.Patients.FirstName);
        // The reception alone writes exactly one service event for this admission, and it is for
        // master service 1; no service was chosen on the form.
        Assert.Equal(1, factory.Query(db => db.ServiceEvents.Single(e => e.AdmissionId == admission.Id).MasterServiceId));

        // the manual admission opens the same form with the user's doctors and the reasons
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/ManualInpatientAdmission?id={desk.WardId}")).StatusCode);
        // The manual admission form fills its doctor select from the doctors linked to the
        // signed-in user, so it offers this office's doctor too.
        Assert.Contains($"<option value=\"{desk.DoctorId}\">پزشک پذیرش مطب رضا 12345</option>", browser.LastPage);
        Assert.Contains("name=\"ReasonId\"", browser.LastPage);
    }

    [Fact]
    public async Task TheDoctorsListShowsTheDaysAdmissionsAndOpensEachVisit()
    {
        var office = await MakeOffice("لیست پزشک");
        var (browser, desk) = (office.Browser, office.Desk);
        var admission = await Receive(office, "0012345717", "رضایی");

        // the ward's desk leads to the doctor's list
        await browser.Get($"/HIS/Admissions/Reception/{desk.WardId}");
        // The reception page links to the doctor's list of the same ward with doctorVisit=True.
        Assert.Contains($"href=\"/HIS/Admissions/Reception/{desk.WardId}?doctorVisit=True\"", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/Reception/{desk.WardId}?doctorVisit=True")).StatusCode);
        // The list loads its rows from GetData for every user, with the office doctor preselected;
        // its rows link to the visit, and the page links to the nursing reception.
        Assert.Contains($"GetData?locationid={desk.WardId}&UserId=All", browser.LastPage);
        Assert.Contains($"<option selected=\"selected\" value=\"{desk.DoctorId}\">", browser.LastPage);
        Assert.Contains("MatabQuanoriaVisit?id=", browser.LastPage);
        Assert.Contains($"/HIS/Admissions/CreateMatabQuanoriaNursing/{desk.WardId}", browser.LastPage);

        // visitType=0 returns the admission just received, with FullName built as last name, then
        // a dash, then first name.
        await browser.Get($"/HIS/Admissions/GetData?offset=0&limit=50&locationid={desk.WardId}&UserId=All&doctorId={desk.DoctorId}&visitType=0", ajax: true);
        Assert.Contains($"\"Id\":{admission.Id},", browser.LastPage);
        Assert.Contains("\"FullName\":\"رضایی - علی\"", browser.LastPage);
        // The same query with visitType=1 returns no rows: nothing has been recorded on this fresh
        // admission's visit yet.
        await browser.Get($"/HIS/Admissions/GetData?offset=0&limit=50&locationid={desk.WardId}&UserId=All&doctorId={desk.DoctorId}&visitType=1", ajax: true);
        Assert.Contains("\"total\":0", browser.LastPage);

        // a row opens the doctor's visit of an admission with a reason
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(VisitUrl(office, admission.Id))).StatusCode);
        // The visit page carries DoctorVisit=True in a hidden field and the link that sends this
        // admission to the pharmacy.
        Assert.Contains("ویزیت مطب هلال: رضایی - علی", browser.LastPage);
        Assert.Contains("id=\"DoctorVisit\" name=\"DoctorVisit\" value=\"True\"", browser.LastPage);
        Assert.Contains($"SendMatabQuanoriaToDrug/{admission.Id}", browser.LastPage);
    }

    [Fact]
    public async Task TheVisitRecordsVitalSignsServicesAndDrugs()
    {
        var office = await MakeOffice("ویزیت");
        var (browser, desk) = (office.Browser, office.Desk);
        var admission = await Receive(office, "0012345725", "احمدی");
        // Opening the visit page first mirrors the browser's order; the vital-signs POST that
        // follows goes to the same reception action as a new admission.
        await browser.Get(VisitUrl(office, admission.Id));

        // the vital signs and the history: the admission is visited by the signed-in doctor
        await browser.Post($"/HIS/Admissions/CreateMatabQuanoria?locationid={desk.WardId}", new()
        {
            ["LocationId"] = desk.WardId.ToString(), ["AdmissionId"] = admission.Id.ToString(), ["AdmissionId_V"] = admission.Id.ToString(),
            ["PatientId"] = admission.PatientID.ToString(), ["PatientId_V"] = admission.PatientID.ToString(), ["DoctorId_V"] = desk.DoctorId.ToString(),
            ["NationalCode"] = "0012345725", ["NationalCode_V"] = "0012345725", ["FullName_V"] = "احمدی - علی", ["FirstName"] = "علی", ["LastName"] = "احمدی",
            ["ReasonId_V"] = desk.ReasonId.ToString(), ["InitialBiography"] = "سردرد", ["Sys"] = "13", ["Dis"] = "9", ["PulseRate"] = "80", ["BS"] = "110", ["Fever"] = "37"
        });
        // The _V fields name the existing admission, patient, doctor and reason, so this POST
        // updates that admission rather than adding one. The asserts read the history and the
        // vital signs back from it.
        Assert.Contains("ویزیت مطب هلال: احمدی - علی", browser.LastPage);
        var visited = factory.Query(db => db.Admissions.Single(a => a.Id == admission.Id));
        Assert.Equal(("سردرد", "13", "9", "80", "110", "37"), (visited.InitialBiography, visited.Sys, visited.Dis, visited.PulseRate, visited.BS, visited.Fever));
        // Recording the visit sets DoctorVisitType to Visited and leaves the desk's doctor on the
        // admission.
        Assert.Equal((DoctorVisitType.Visited, desk.DoctorId), (visited.DoctorVisitType, visited.DoctorID));

        // a service, one more of it, then deleted
        Assert.Equal(HttpStatusCode.OK, (await browser.Post("/HIS/Admissions/CommitAjaxServiceQuanoria", Service(admission, office, office.ServiceId))).StatusCode);
        // The response re-renders the visit's service table, which now lists the injection.
        Assert.Contains("تزریق ویزیت", browser.LastPage);
        var service = factory.Query(db => db.ServiceEvents.Single(e => e.AdmissionId == admission.Id && e.MasterServiceId == office.ServiceId));
        // A new service event starts at quantity 1 and active.
        Assert.Equal((1m, true), (service.Qty, service.IsActive));
        // qty is a change, not a new value: qty=1 on a quantity of 1 gives 2. drug=0 targets the
        // service table rather than the drug table.
        await browser.Get($"/HIS/Admissions/ChangeServiceQtyQuanoria?seId={service.Id}&qty=1&drug=0&id={admission.Id}&ptId={admission.PatientID}", ajax: true);
        Assert.Equal(2m, factory.Query(db => db.ServiceEvents.Single(e => e.Id == service.Id).Qty));
        // Disabling is soft: the row stays in ServiceEvents with IsActive false, and the
        // re-rendered table leaves it out.
        await browser.Get($"/HIS/Admissions/DisableServiceByServiceEventIdQuanoria?seId={service.Id}&drug=0&id={admission.Id}&ptId={admission.PatientID}", ajax: true);
        Assert.False(factory.Query(db => db.ServiceEvents.Single(e => e.Id == service.Id).IsActive));
        Assert.DoesNotContain("تزریق ویزیت", browser.LastPage);

        // a drug with its dosage and order
        await browser.Post("/HIS/Admissions/CommitAjaxDrugsQuanoria", Drug(admission, office, office.DrugId));
        // The drug table lists the drug under its ServiceName, followed by the order text.
        Assert.Contains("<td>استامینوفن ویزیت</td>", browser.LastPage);
        Assert.Contains("بعد از غذا", browser.LastPage);
        var drug = factory.Query(db => db.ServiceEvents.Single(e => e.AdmissionId == admission.Id && e.MasterServiceId == office.DrugId));
        // The dosage id and order posted by Drug land on the drug's service event, along with its
        // quantity of 2.
        Assert.Equal((2m, office.DosageId, "بعد از غذا"), (drug.Qty, drug.DrugDosageTypeId, drug.DrugOrder));

        // the reopened visit lists the drug, now among the doctor's most used; the pilgrim's exam record (none here)
        await browser.Get(VisitUrl(office, admission.Id));
        Assert.Contains("<td>استامینوفن ویزیت</td>", browser.LastPage);
        // Now that the doctor has prescribed the drug once, the reopened page offers it among the
        // frequent drugs through a data-drug attribute.
        Assert.Contains($"data-drug=\"{office.DrugId}\"", browser.LastPage);
        // The exam-record view is looked up by national code. This code has no record, so it
        // answers 200 with the not-found message, not an error status.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/Admissions/QuanoriaExamView/0012345725", ajax: true)).StatusCode);
        Assert.Contains("سابقه معاینه ای برای این کد ملی یافت نشد.", browser.LastPage);
    }

    [Fact]
    public async Task SendingToThePharmacyMarksTheVisitOfTheSignedInDoctorAndThePharmacyDeliversIt()
    {
        var office = await MakeOffice("داروخانه");
        var (browser, desk) = (office.Browser, office.Desk);
        var admission = await Receive(office, "0012345733", "نوری");
        // The doctor is first moved to id 1, so the later assert can show that sending puts the
        // signed-in user's doctor (desk.DoctorId) back on the admission.
        factory.Query(db => db.Admissions.Where(a => a.Id == admission.Id).ExecuteUpdate(s => s.SetProperty(a => a.DoctorID, 1)));
        await browser.Get(VisitUrl(office, admission.Id));
        await browser.Post("/HIS/Admissions/CommitAjaxDrugsQuanoria", Drug(admission, office, office.DrugId));

        // The empty form body is enough; the action answers with the bare text "true" on success.
        await browser.Post($"/HIS/Admissions/SendMatabQuanoriaToDrug/{admission.Id}", new());
        Assert.Equal("true", browser.LastPage);
        var sent = factory.Query(db => db.Admissions.Single(a => a.Id == admission.Id));
        // Sending marks the visit Visited but leaves DrugStatusType null; statusType=0 on the
        // pharmacy list below is the query that returns such a prescription.
        Assert.Equal((DoctorVisitType.Visited, desk.DoctorId, (DrugStatusType?)null), (sent.DoctorVisitType, sent.DoctorID, sent.DrugStatusType));

        // the office pharmacy lists the sent prescription and delivers its drugs
        await browser.Get("/Drugstore/MatabPresc/GetDataMatabPresc?offset=0&limit=50&statusType=0", ajax: true);
        Assert.Contains($"\"Id\":{admission.Id},", browser.LastPage);
        // The pharmacy's delivery form is rendered first and then posted with only the admission
        // id; that POST sets the status to Delivered.
        await browser.Get($"/Drugstore/MatabPresc/Render?id={admission.Id}", ajax: true);
        await browser.Post("/Drugstore/MatabPresc/Render", new() { ["AdmissionId"] = admission.Id.ToString() });
        Assert.Equal(DrugStatusType.Delivered, factory.Query(db => db.Admissions.Single(a => a.Id == admission.Id).DrugStatusType));
    }

    [Fact]
    public async Task AnOfficeReceptionWithItsReasonIsOneAdmissionFromTheVisitToThePharmacy()
    {
        var office = await MakeOffice("یک پذیرش");
        var (browser, desk) = (office.Browser, office.Desk);
        // The reception form offers the desk's reason under its name before anything is posted.
        await browser.Get($"/HIS/Admissions/CreateMatabQuanoria?id={desk.WardId}");
        Assert.Contains($"<option value=\"{desk.ReasonId}\">بیماری یک پذیرش</option>", browser.LastPage);
        var admission = await Receive(office, "0012345784", "توکلی");

        // the visit page's form as the browser posts it back: its hidden fields, the reason and the vital signs
        var visitForm = Regex.Match(browser.LastPage, "CreateMatabQuanoria\\?locationid=.*?</form>", RegexOptions.Singleline).Value;
        // Collects every hidden input of the visit form into a name-to-value map. The regex
        // expects type, then name, then value in that order inside the tag, so a change in
        // attribute order in the view would leave keys out.
        var form = Regex.Matches(visitForm, "<input type=\"hidden\"[^>]* name=\"(\\w+)\" value=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        // The hidden fields name the admission just made, its patient and the office doctor, which
        // is what ties the posted-back form to that admission.
        Assert.Equal((admission.Id.ToString(), admission.PatientID.ToString(), desk.DoctorId.ToString()), (form["AdmissionId_V"], form["PatientId_V"], form["DoctorId_V"]));
        // The reason and fever are set by hand as a user would fill them; all other fields are
        // sent exactly as the page rendered them.
        form["ReasonId_V"] = desk.ReasonId.ToString();
        form["Fever"] = "38";
        await browser.Post($"/HIS/Admissions/CreateMatabQuanoria?locationid={desk.WardId}", form);
        await browser.Post("/HIS/Admissions/CommitAjaxDrugsQuanoria", Drug(admission, office, office.DrugId));
        await browser.Post($"/HIS/Admissions/SendMatabQuanoriaToDrug/{admission.Id}", new());

        var admissions = factory.Query(db => db.Admissions.Where(a => a.PatientID == admission.PatientID).ToList());
        // Assert.Single over all of this patient's admissions shows that posting the visit form
        // back updated the reception's admission instead of creating a second one.
        Assert.Equal(("38", DoctorVisitType.Visited, (int?)desk.ReasonId), (Assert.Single(admissions).Fever, admissions[0].DoctorVisitType, admissions[0].AdmissionReasonID));
        await browser.Get("/Drugstore/MatabPresc/GetDataMatabPresc?offset=0&limit=50&statusType=0", ajax: true);
        Assert.Contains($"\"Id\":{admission.Id},", browser.LastPage);
    }

    [Fact]
    public async Task TheNursingReceptionAdmitsWithAServiceAndAddsMore()
    {
        var office = await MakeOffice("پرستار");
        var (browser, desk) = (office.Browser, office.Desk);

        // The nursing reception lives at a route with the ward id and offers the seeded nursing
        // service.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/CreateMatabQuanoriaNursing/{desk.WardId}")).StatusCode);
        Assert.Contains("پذیرش پرستار هلال", browser.LastPage);
        Assert.Contains($"<option value=\"{office.ServiceId}\">تزریق پرستار</option>", browser.LastPage);
        // AdmissionId_V 0 and PatientId 0 ask for a new admission; no doctor or reason is posted,
        // and one service is chosen together with a history.
        await browser.Post("/HIS/Admissions/CreateMatabQuanoriaNursing", new()
        {
            ["LocationId"] = desk.WardId.ToString(), ["PatientId"] = "0", ["AdmissionId_V"] = "0", ["NationalCode"] = "0012345741", ["FirstName"] = "زهرا",
            ["LastName"] = "صالحی", ["PersianBirthDate"] = "1370/05/05", ["Gender"] = "2", ["MasterServiceId"] = office.ServiceId.ToString(), ["InitialBiography"] = "تب"
        });
        var admission = factory.Query(db => db.Admissions.Include(a => a.Patients).Single(a => a.LocationID == desk.WardId && a.Patients.NationalCode == "0012345741"));
        // With no doctor posted the admission gets doctor id 1, and its reason stays null.
        Assert.Equal((1, (int?)null, "تب", "صالحی"), (admission.DoctorID, admission.AdmissionReasonID, admission.InitialBiography, admission.Patients.LastName));
        Assert.Contains("<td>تزریق پرستار</td>", browser.LastPage);
        // After the first admission the form posts back with AdmissionId_V set, so later posts add
        // to this admission.
        Assert.Contains($"action=\"/HIS/Admissions/CreateMatabQuanoriaNursing?AdmissionId_V={admission.Id}\"", browser.LastPage);

        // the nursing page adds another service to the same admission
        await browser.Post($"/HIS/Admissions/CreateMatabQuanoriaNursing?AdmissionId_V={admission.Id}", new()
        {
            ["AdmissionId"] = admission.Id.ToString(), ["PatientId"] = admission.PatientID.ToString(), ["LocationId"] = desk.WardId.ToString(),
            ["FirstName"] = "زهرا", ["LastName"] = "صالحی", ["NationalCode"] = "0012345741", ["MasterServiceId"] = desk.Service2.ToString(), ["Qty"] = "3"
        });
        // Service2 is the desk's second service; it is stored with the posted quantity of 3.
        Assert.Equal(3m, factory.Query(db => db.ServiceEvents.Single(e => e.AdmissionId == admission.Id && e.MasterServiceId == desk.Service2).Qty));
        // Two events in total: the service chosen at admission plus Service2. The nursing
        // reception adds no visit service of its own.
        Assert.Equal(2, factory.Query(db => db.ServiceEvents.Count(e => e.AdmissionId == admission.Id)));

        // the service is now among the most used of the nursing reception
        await browser.Get($"/HIS/Admissions/CreateMatabQuanoriaNursing/{desk.WardId}");
        // The nursing page now offers the service used earlier among its frequent ones through a
        // data-service attribute.
        Assert.Contains($"data-service=\"{office.ServiceId}\"", browser.LastPage);

        // with no reason yet, the admission's visit opens the nursing page
        Assert.Equal(HttpStatusCode.OK, (await browser.Get(VisitUrl(office, admission.Id, doctorVisit: false))).StatusCode);
        // doctorVisit=false on an admission with no reason opens the nursing page, with the
        // admission's names filled in and its services listed.
        Assert.Contains("ثبت نهایی و پذیرش جدید", browser.LastPage);
        Assert.Contains("id=\"FullName\" name=\"FullName\" value=\"صالحی - زهرا\"", browser.LastPage);
        Assert.Contains("id=\"FirstName\" name=\"FirstName\" value=\"زهرا\"", browser.LastPage);
        Assert.Contains("<td>تزریق پرستار</td>", browser.LastPage);
    }

    [Fact]
    public async Task TheFormsOpenOnlyInAQuanoriaWardAndTheVisitOnlyForAnAdmission()
    {
        var office = await MakeOffice("بخش هلال");
        var browser = office.Browser;
        var clinic = ClinicDesk.Make(factory, "درمانگاه عادی");
        // Three actions times two ids gives six requests: an ordinary clinic ward and id 0 must
        // both redirect to the outpatient admission page with a message.
        foreach (var action in new[] { "CreateMatabQuanoria", "CreateMatabQuanoriaNursing", "ManualInpatientAdmission" })
            foreach (var id in new[] { clinic.WardId, 0 })
            {
                var response = await browser.Get($"/HIS/Admissions/{action}?id={id}");
                Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
                Assert.StartsWith("/HIS/Admissions/OutPatientAdmission?message=", response.Headers.Location!.OriginalString);
            }
        // locationId 0 redirects as well, and no admission lookup is needed for that.
        var visit = await browser.Get("/HIS/Admissions/MatabQuanoriaVisit?id=1&locationId=0");
        Assert.Equal(HttpStatusCode.Redirect, visit.StatusCode);
        Assert.StartsWith("/HIS/Admissions/OutPatientAdmission", visit.Headers.Location!.OriginalString);
        // A Quanoria ward with an admission id that does not exist answers 404 instead of
        // redirecting.
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get(VisitUrl(office, 999999))).StatusCode);
    }

    [Fact]
    public async Task TheReceptionsRefuseAWrongInputWithItsMessage()
    {
        var office = await MakeOffice("ورودی نادرست");
        var (browser, desk) = (office.Browser, office.Desk);
        var ward = desk.WardId.ToString();
        // Counts this ward's admissions; the final assert expects zero, because every POST in this
        // test is refused.
        int Admissions() => factory.Query(db => db.Admissions.Count(a => a.LocationID == desk.WardId));

        await browser.Get($"/HIS/Admissions/CreateMatabQuanoria?id={ward}");
        // Only the national code is given, so the response lists both missing-name messages at
        // once.
        await browser.Post($"/HIS/Admissions/CreateMatabQuanoria?locationid={ward}", new() { ["LocationId"] = ward, ["PatientId"] = "0", ["NationalCode"] = "0012345768" });
        Assert.Contains("لطفا نام را ثبت نمایید", browser.LastPage);
        Assert.Contains("لطفا نام خانوادگی را ثبت نمایید", browser.LastPage);
        Assert.Contains($"<option value=\"{desk.DoctorId}\">", browser.LastPage); // the reception form again, its look-ups refilled
        await browser.Post($"/HIS/Admissions/CreateMatabQuanoria?locationid={ward}", new()
        {
            ["LocationId"] = ward, ["PatientId"] = "0", ["NationalCode"] = "0012345760", ["FirstName"] = "علی", ["LastName"] = "نادری", ["DoctorId"] = desk.DoctorId.ToString()
        });
        // Names and doctor are now present, so the message left is the one for the national code,
        // which this value fails.
        Assert.Contains("کد ملی وارد شده معتبر نیست", browser.LastPage);

        await browser.Get($"/HIS/Admissions/CreateMatabQuanoriaNursing/{ward}");
        await browser.Post("/HIS/Admissions/CreateMatabQuanoriaNursing", new()
        {
            ["LocationId"] = ward, ["PatientId"] = "0", ["AdmissionId_V"] = "0", ["NationalCode"] = "0012345768", ["MasterServiceId"] = office.ServiceId.ToString()
        });
        // The expected text holds the apostrophes HTML-encoded (&#x27;) as the page renders them,
        // so the comparison is against the raw markup.
        Assert.Contains("<li>وارد کردن &#x27; نام خانوادگی&#x27;الزامی است</li>", browser.LastPage);
        Assert.Equal(0, Admissions());
    }

    [Fact]
    public async Task TheVisitRefusesAMissingServiceOrDrugAndAQuantityBelowOne()
    {
        var office = await MakeOffice("خدمت نادرست");
        var browser = office.Browser;
        var admission = await Receive(office, "0012345751", "یزدانی");
        // Counts every event of the admission; the reception itself already wrote one.
        int Events() => factory.Query(db => db.ServiceEvents.Count(e => e.AdmissionId == admission.Id));

        // A quantity of 0 and service id 0 are both reported in a single response.
        await browser.Post("/HIS/Admissions/CommitAjaxServiceQuanoria", Service(admission, office, 0, qty: "0"));
        Assert.Contains("تعداد خدمت به درستی وارد نشده است", browser.LastPage);
        Assert.Contains("لطفا خدمت را انتخاب فرمایید", browser.LastPage);
        // The copy constructor takes a valid service form and only admissionId is set to 0, so the
        // admission-missing message is the only cause.
        await browser.Post("/HIS/Admissions/CommitAjaxServiceQuanoria", new(Service(admission, office, office.ServiceId)) { ["admissionId"] = "0" });
        Assert.Contains("پذیرش انجام نشده است، امکان ادامه فرآیند وجود ندارد", browser.LastPage);
        await browser.Post("/HIS/Admissions/CommitAjaxDrugsQuanoria", Drug(admission, office, 0, qty: "0"));
        Assert.Contains("تعداد دارو به درستی وارد نشده است", browser.LastPage);
        Assert.Contains("لطفا دارو را انتخاب فرمایید", browser.LastPage);
        // Likewise for drugs: a valid drug form with only patientId set to 0.
        await browser.Post("/HIS/Admissions/CommitAjaxDrugsQuanoria", new(Drug(admission, office, office.DrugId)) { ["patientId"] = "0" });
        Assert.Contains("پذیرش انجام نشده است، امکان ثبت دارو وجود ندارد", browser.LastPage);
        Assert.Equal(1, Events()); // the reception's visit service only

        var visitService = factory.Query(db => db.ServiceEvents.Single(e => e.AdmissionId == admission.Id));
        // qty=-1 on a quantity of 1 would give 0; the quantity stays at 1, so the change cannot
        // take it below one.
        await browser.Get($"/HIS/Admissions/ChangeServiceQtyQuanoria?seId={visitService.Id}&qty=-1&drug=0&id={admission.Id}&ptId={admission.PatientID}", ajax: true);
        Assert.Equal(1m, factory.Query(db => db.ServiceEvents.Single(e => e.Id == visitService.Id).Qty));
        // Leaving out the admission (id=0) or the event (seId=0) answers 404.
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get($"/HIS/Admissions/ChangeServiceQtyQuanoria?seId={visitService.Id}&qty=1&id=0", ajax: true)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get($"/HIS/Admissions/DisableServiceByServiceEventIdQuanoria?seId=0&id={admission.Id}", ajax: true)).StatusCode);
    }

    [Fact]
    public async Task ThePharmacyTakesOnlyAnOpenPrescription()
    {
        var office = await MakeOffice("نسخه تحویلی");
        var browser = office.Browser;
        var admission = await Receive(office, "0012345776", "کاظمی");
        // The admission is marked Delivered before anything is sent, so it is no longer open.
        factory.Query(db => db.Admissions.Where(a => a.Id == admission.Id).ExecuteUpdate(s => s.SetProperty(a => a.DrugStatusType, DrugStatusType.Delivered)));

        // A delivered admission, id 0 and an id that does not exist each get the text "false".
        foreach (var id in new[] { admission.Id, 0, 999999 })
        {
            await browser.Post($"/HIS/Admissions/SendMatabQuanoriaToDrug/{id}", new());
            Assert.Equal("false", browser.LastPage);
        }
        // None of the refused sends marked the visit: DoctorVisitType stays null, as it was after
        // reception.
        Assert.Null(factory.Query(db => db.Admissions.Single(a => a.Id == admission.Id).DoctorVisitType));
    }
}

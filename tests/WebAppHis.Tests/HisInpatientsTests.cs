/*
 * Drives a whole inpatient stay through the web app's HTTP endpoints with a signed-in Browser. A
 * ward under the first centre, a room and two beds are saved straight through a scoped
 * PortalDbContext. The test then posts the admission, bed change, prescriptions, invoice quantity
 * change and discharge forms in that order. After each post it reads the stored state back with
 * factory.Query. Later steps use ids read in earlier ones (the admission, prescription and service
 * events), so the steps cannot be reordered or run on their own.
 */
using System.Text.Json;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// An inpatient ward used from start to end: a ward with two beds, a patient admitted to one,
/// moved to the other, two services and a drug prescribed, the discharge invoice shown, one
/// line's quantity changed, the patient discharged and the bed free again.
/// </summary>
public class HisInpatientsTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Hidden field rendered by the form views; finding it with value True in LastPage is this
    /// test's sign that a posted form passed validation.
    /// </summary>
    private const string Valid = "name=\"IsValid\" type=\"hidden\" value=\"True\"";

    [Fact]
    public async Task APatientIsAdmittedMovedPrescribedInvoicedAndDischargedAndTheBedIsFreed()
    {
        var browser = new Browser(factory);
        // The centre returned by signing in becomes the ward's parent, so the ward belongs to the
        // centre the browser is working at.
        var centre = await browser.SignInAtFirstCentre();
        // The desk supplies the doctor, reason, primary insurer and two services that the forms
        // below refer to by id.
        var desk = ClinicDesk.Make(factory, "بستری کامل");
        // the ward, its room and beds come from the centres screen; here they go in directly
        Locations Place(string title, LocationReceptionType type) => new()
        {
            LocationName = title, LocationTypeID = 1, LocationActivityTypeID = 1, LocationReceptionType = type,
            InPatientAdmit = type == LocationReceptionType.Ward, BedStatusType = type == LocationReceptionType.Bed ? BedStatusType.Empty : null
        };
        var ward = Place("بخش داخلی", LocationReceptionType.Ward);
        ward.ParentLocationID = centre.Id;
        var room = Place("اتاق ۱", LocationReceptionType.Room);
        // Place gives every bed the Empty status, so each later status check compares against that
        // start.
        var beds = new[] { Place("تخت ۱", LocationReceptionType.Bed), Place("تخت ۲", LocationReceptionType.Bed) };
        // Only the ward gets an explicit parent id; the room and beds are linked by navigation, so
        // EF Core fills in their foreign keys when the whole graph is saved together.
        room.Parent = ward;
        foreach (var bed in beds)
            bed.Parent = room;
        // The drug has its own group marked IsDrugGroup and a subcategory in that group; it is
        // later posted through the drug action, not the services one.
        var drugGroup = new MasterServiceGroupCategory { GroupCategoryName = "داروهای بخش", ServiceType = "12", IsDrugGroup = true };
        var drug = new MasterService
        {
            ServiceName = "سفتریاکسون", PersianName = "ویال", DisplayServiceName = "سفتریاکسون", IsDrug = true, GroupCategory = drugGroup,
            SubCategory = new MasterServiceSubCategory { SubCategoryName = "آنتی بیوتیک", MasterServiceGroupCategories = drugGroup }
        };
        using (var scope = factory.Services.CreateScope())
        {
            var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
            // After SaveChanges these entity objects carry their generated ids, which every form
            // field below reads.
            db.AddRange(ward, room, drug);
            db.AddRange(beds);
            // Links the desk's doctor to the ward, since the admission form names that doctor for
            // this ward.
            db.Add(new LocationsDoctors { DoctorId = desk.DoctorId, Locations = ward });
            db.SaveChanges();
        }
        // Reads the status fresh each time, because the requests never touch the in-memory bed
        // objects.
        BedStatusType? Status(Locations bed) => factory.Query(db => db.Locations.Single(l => l.Id == bed.Id).BedStatusType);

        // admitted with the full form into the first bed
        await browser.Get($"/HIS/InpAdmission/_CreateFull?locationId={ward.Id}", ajax: true);
        // The ajax GET first renders the form as a user would see it; the post names the ward,
        // room and first bed, and the admission is then found by the national code it carries.
        await browser.Post($"/HIS/InpAdmission/CreateInpatientAdmissionFull?locationId={ward.Id}", new()
        {
            ["LocationId"] = ward.Id.ToString(), ["WardId"] = ward.Id.ToString(), ["RoomId"] = room.Id.ToString(), ["BedId"] = beds[0].Id.ToString(),
            ["DoctorId"] = desk.DoctorId.ToString(), ["AdmittingDoctorId"] = desk.DoctorId.ToString(), ["ReferringDoctorId"] = desk.DoctorId.ToString(),
            ["ReasonId"] = desk.ReasonId.ToString(), ["InsurerId"] = desk.PrimaryId.ToString(), ["InsurerId2"] = "1", ["PageNo"] = "0",
            ["Insurer1Percent"] = "0", ["Insurer2Percent"] = "0", ["FamilyRelationId"] = "0", ["NationalCode"] = "0084575948", ["PatientId"] = "0",
            ["FirstName"] = "رضا", ["LastName"] = "بستری", ["FatherName"] = "حسن", ["PersianBirthDate"] = "1360/01/01", ["PhoneNumber"] = "09121112233", ["Gender"] = "1"
        });
        Assert.Contains(Valid, browser.LastPage);
        // Single also proves that exactly one admission exists for this national code.
        var admission = factory.Query(db => db.Admissions.Single(a => a.Patients.NationalCode == "0084575948"));
        Assert.Equal(BedStatusType.InUse, Status(beds[0]));

        // moved to the other bed
        await browser.Get($"/HIS/InpAdmission/ChangeBed?id={admission.Id}", ajax: true);
        // LastBedId names the bed to release; the check below expects the old bed Empty and the
        // new one InUse.
        await browser.Post("/HIS/InpAdmission/ChangeBed", new()
        {
            ["AdmissionId"] = admission.Id.ToString(), ["PatientID"] = admission.PatientID.ToString(), ["NationalCode"] = "0084575948",
            ["LastBedId"] = beds[0].Id.ToString(), ["WardId"] = ward.Id.ToString(), ["RoomId"] = room.Id.ToString(), ["BedId"] = beds[1].Id.ToString()
        });
        Assert.Contains(Valid, browser.LastPage);
        Assert.Equal((BedStatusType.Empty, BedStatusType.InUse), (Status(beds[0]), Status(beds[1])));

        // two services and a drug prescribed from the ward's prescription list
        var groupId = factory.Query(db => db.MasterServices.Single(s => s.Id == desk.Service1).GroupCategoryId).ToString();
        await browser.Get($"/HIS/Prescription/Index/{ward.Id}");
        // Posting to id 0 creates the prescription; the second service goes to the id just
        // created, and the query in between needs exactly one prescription for the admission.
        await browser.Post("/HIS/Prescription/CreatePrescriptionCommit/0", new()
        {
            ["AdmissionId"] = admission.Id.ToString(), ["groupId"] = groupId, ["MasterServiceId"] = desk.Service1.ToString(), ["Qty"] = "1"
        });
        var prescriptionId = factory.Query(db => db.Prescriptions.Single(p => p.AdmissionId == admission.Id).Id);
        await browser.Post($"/HIS/Prescription/CreatePrescriptionCommit/{prescriptionId}", new()
        {
            ["AdmissionId"] = admission.Id.ToString(), ["groupId"] = groupId, ["MasterServiceId"] = desk.Service2.ToString(), ["Qty"] = "2"
        });
        // The drug uses its own action and also starts from id 0.
        await browser.Post("/HIS/Prescription/CreatePrescriptionCommitDrug/0", new()
        {
            ["AdmissionId"] = admission.Id.ToString(), ["MasterServiceId"] = drug.Id.ToString(), ["Qty"] = "10"
        });
        var events = factory.Query(db => db.ServiceEvents.Where(e => e.AdmissionId == admission.Id).ToList());
        // Both id lists are sorted before comparing, so the check asks for exactly one event per
        // posted item, in any order.
        Assert.Equal(new[] { desk.Service1, desk.Service2, drug.Id }.OrderBy(i => i), events.Select(e => e.MasterServiceId).OrderBy(i => i));

        // the discharge invoice, one line's quantity changed
        await browser.Get($"/HIS/DischargeInvoice/Index/{admission.Id}");
        await browser.Get($"/HIS/DischargeInvoice/GetDataSubs1?admissionId={admission.Id}", ajax: true);
        // The invoice grid's JSON carries a total of 3, one line per service event.
        Assert.Equal(3, JsonDocument.Parse(browser.LastPage).RootElement.GetProperty("total").GetInt32());
        var visit = events.Single(e => e.MasterServiceId == desk.Service1);
        await browser.Get($"/HIS/DischargeInvoice/ChangeServiceEventQtys?serviceEventId={visit.Id}&admissionId={admission.Id}", ajax: true);
        await browser.Post("/HIS/DischargeInvoice/ChangeServiceEventQtys", new()
        {
            ["ServiceEventId"] = visit.Id.ToString(), ["AdmissionId"] = admission.Id.ToString(), ["Qtys"] = "3", ["IsActive"] = "True"
        });
        var changed = factory.Query(db => db.ServiceEvents.Single(e => e.Id == visit.Id));
        // Qty becomes 3 and the total is recomputed from the unit Amount read before the change,
        // e.g. an Amount of 100000 gives 300000.
        Assert.Equal((3m, visit.Amount * 3), (changed.Qty, changed.TotalAmount));

        // discharged the next day, the bed free again
        await browser.Get($"/HIS/InpAdmission/Discharge?id={admission.Id}", ajax: true);
        // The discharge date is tomorrow, converted to the Shamsi date text the form takes.
        await browser.Post("/HIS/InpAdmission/Discharge", new()
        {
            ["Id"] = admission.Id.ToString(), ["PatientID"] = admission.PatientID.ToString(), ["LocationId"] = ward.Id.ToString(),
            ["DischargeType"] = ((int)DischargeType.Recovered).ToString(), ["DischargeDate"] = DateTime.Today.AddDays(1).ConvertMiladiToShamsi()
        });
        Assert.Contains(Valid, browser.LastPage);
        Assert.Equal(DischargeType.Recovered, factory.Query(db => db.Admissions.Single(a => a.Id == admission.Id).DischargeType));
        // beds[1] is the bed in use after the move, so it is the one that must be free again.
        Assert.Equal(BedStatusType.Empty, Status(beds[1]));
    }
}

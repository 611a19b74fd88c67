/*
 * Runs the Quanoria reception desk through a signed-in Browser. QuanoriaWard turns a fresh
 * ClinicDesk ward into a Quanoria ward and adds a second doctor to it, and Reception builds the
 * form posted for a new patient's reception. The first test admits a patient, lists them, admits
 * them again and edits the first reception. The second test checks the refusals and that a known
 * national code reuses its existing patient. Because QuanoriaWard changes the ward and its doctors
 * directly in the database, it drops the cached centre settings and the ward's doctor list, so the
 * pages read the new state.
 */
using System.Net;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The Red Crescent ("هلال") clinic reception desk (AdmissionsController): a ward of
/// LocationReceptionType Quanoria, its desk, the reception of a new or known patient, the day's
/// list and the edit of a reception.
/// </summary>
public class HisQuanoriaReceptionTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// A clinic ward of the first centre (ClinicDesk) turned into a Red Crescent office, with a
    /// second doctor whose name comes first in the ward's list.
    /// </summary>
    private (ClinicDesk Desk, int OtherDoctorId) QuanoriaWard(string name)
    {
        var desk = ClinicDesk.Make(factory, name);
        // ExecuteUpdate writes straight to the database, bypassing any tracked entity; only the
        // ward's reception type changes.
        factory.Query(db => db.Locations.Where(l => l.Id == desk.WardId)
            .ExecuteUpdate(s => s.SetProperty(l => l.LocationReceptionType, LocationReceptionType.Quanoria)));
        // The second doctor is linked to the ward through LocationsDoctors, so the edit can move a
        // reception to them.
        var other = factory.Add(new Doctors { FirstName = "علی", LastName = "احمدی " + name, EducationLevel = DoctorsEducationLevels.General, RegisterationNo = 54321 });
        factory.Add(new LocationsDoctors { DoctorId = other.Id, LocationId = desk.WardId });
        // The ward and its doctors were changed directly in the database above, so the entries
        // keyed by the centre and by the ward are removed. Otherwise pages could serve values
        // cached before these changes.
        var cache = factory.Services.GetRequiredService<IMemoryCache>();
        cache.Remove($"LocationSettings_{desk.CentreId}");
        cache.Remove($"DoctorsLocations_{desk.WardId}");
        return (desk, other.Id);
    }

    /// <summary>
    /// AdmissionId and PatientId of 0 make a reception of a new patient. Gender 2 is read back as
    /// Female in the first test. The tests overwrite single keys of this form to build their bad
    /// cases.
    /// </summary>
    private static Dictionary<string, string> Reception(ClinicDesk desk, string nationalCode, string first, string last) => new()
    {
        ["LocationId"] = desk.WardId.ToString(), ["AdmissionId"] = "0", ["PatientId"] = "0", ["NationalCode"] = nationalCode,
        ["FirstName"] = first, ["LastName"] = last, ["PhoneNumber"] = "09123334455", ["Gender"] = "2", ["PersianBirthDate"] = "1370/05/10",
        ["DoctorId"] = desk.DoctorId.ToString(), ["ReasonId"] = desk.ReasonId.ToString()
    };

    [Fact]
    public async Task ANewPatientIsAdmittedAtTheRedCrescentDeskListedAndTheReceptionEdited()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var (desk, otherDoctor) = QuanoriaWard("هلال");

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/Reception/{desk.WardId}")).StatusCode);
        // The desk page loads its list from GetData for this ward and links to the Quanoria
        // reception form.
        Assert.Contains("GetData?locationid=" + desk.WardId, browser.LastPage);
        Assert.Contains($"/HIS/Admissions/CreateQuanoriaClinic/{desk.WardId}", browser.LastPage);
        Assert.Contains("id=\"reception-doctor\"", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/CreateQuanoriaClinic?id={desk.WardId}", ajax: true)).StatusCode);
        Assert.Contains("بیماری هلال", browser.LastPage);
        // The commit answers OK with a page holding value="True", which is how the asserts tell a
        // saved reception from a refused one.
        var answer = await browser.Post($"/HIS/Admissions/CreateQuanoriaClinicCommit?locationId={desk.WardId}", Reception(desk, "0023456711", "زهرا", "هلالی"));
        Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
        Assert.Contains("value=\"True\"", browser.LastPage);

        var patient = factory.Query(db => db.Patients.Single(p => p.NationalCode == "0023456711"));
        Assert.Equal(("زهرا", "هلالی", "09123334455", Entities.Person.GenderType.Female), (patient.FirstName, patient.LastName, patient.PhoneNumber, patient.Gender));
        var admission = factory.Query(db => db.Admissions.Single(a => a.PatientID == patient.Id));
        // Both insurer fields come back as 1, and the turn is 1 because it is the first reception
        // of this doctor here. AdmissionReasonID and TurnNo are nullable, so 0 stands in for null
        // in the tuple.
        Assert.Equal((desk.WardId, desk.DoctorId, desk.ReasonId, 1, 1, 1), (admission.LocationID, admission.DoctorID, admission.AdmissionReasonID ?? 0, admission.InsurerID, admission.InsurerID2, admission.TurnNo ?? 0));

        await browser.Get($"/HIS/Admissions/GetData?offset=0&limit=50&locationid={desk.WardId}&doctorId={desk.DoctorId}", ajax: true);
        // The day's list, filtered by the doctor, shows the patient as last name, dash, first
        // name.
        Assert.Contains("\"FullName\":\"هلالی - زهرا\"", browser.LastPage);

        // the same patient again through the known patient's modal: the doctor's next turn
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/CreateQuanoriaClinicModal?id={desk.WardId}", ajax: true)).StatusCode);
        // The known patient's form posts the patient id of an existing patient. The same patient
        // then gets a new admission with turn 2.
        await browser.Post($"/GetMatabQuanoria?locationId={desk.WardId}", new()
        {
            ["LocationId"] = desk.WardId.ToString(), ["PatientId"] = patient.Id.ToString(), ["NationalCode"] = "0023456711", ["FirstName"] = "زهرا",
            ["LastName"] = "هلالی", ["DoctorId"] = desk.DoctorId.ToString(), ["ReasonId"] = desk.ReasonId.ToString()
        });
        Assert.Contains("value=\"True\"", browser.LastPage);
        Assert.Equal(new[] { 1, 2 }, factory.Query(db => db.Admissions.Where(a => a.PatientID == patient.Id).OrderBy(a => a.Id).Select(a => a.TurnNo ?? 0).ToList()));

        // the first reception edited: it opens with its doctor, and moves to the other one (its first turn)
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/AjaxEditQuanoriaReception?id={admission.Id}&locationId={desk.WardId}", ajax: true)).StatusCode);
        Assert.Contains($"<option selected=\"selected\" value=\"{desk.DoctorId}\">رضا پزشک هلال", browser.LastPage);
        // Moving the reception to the other doctor renumbers its turn within that doctor's
        // receptions. That doctor has none yet, so the turn stays 1.
        await browser.Post("/HIS/Admissions/EditQuanoriaReception", new()
        {
            ["AdmissionId"] = admission.Id.ToString(), ["LocationId"] = desk.WardId.ToString(), ["DoctorId"] = otherDoctor.ToString(), ["ReasonId"] = desk.ReasonId.ToString()
        });
        Assert.Contains("value=\"True\"", browser.LastPage);
        var edited = factory.Query(db => db.Admissions.Single(a => a.Id == admission.Id));
        Assert.Equal((otherDoctor, 1), (edited.DoctorID, edited.TurnNo ?? 0));
    }

    [Fact]
    public async Task TheReceptionSendsAnUnknownWardBackRefusesAMissingNameOrCodeAndKeepsAKnownPatientsName()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var (desk, _) = QuanoriaWard("قواعد هلال");
        await browser.Get($"/HIS/Admissions/CreateQuanoriaClinic?id={desk.WardId}", ajax: true);
        // Counts the ward's admissions, so that the refused posts can be shown to have saved
        // nothing.
        int Admissions() => factory.Query(db => db.Admissions.Count(a => a.LocationID == desk.WardId));

        // an unknown ward sends the user back to choose one
        var form = Reception(desk, "0034567828", "سارا", "امینی");
        // Both the new-patient commit and the known-patient post send an unknown ward back to
        // OutPatientAdmission with a message; the GET of the form does the same.
        form["LocationId"] = "999999";
        foreach (var url in new[] { "/HIS/Admissions/CreateQuanoriaClinicCommit?locationId=999999", "/GetMatabQuanoria?locationId=999999" })
        {
            var redirect = await browser.Post(url, form);
            Assert.Equal(HttpStatusCode.Redirect, redirect.StatusCode);
            Assert.Contains("/HIS/Admissions/OutPatientAdmission?message=", redirect.Headers.Location!.ToString());
        }
        Assert.Contains("OutPatientAdmission", (await browser.Get("/HIS/Admissions/CreateQuanoriaClinic/999999", ajax: true)).Headers.Location!.ToString());

        // no first name; no national code (the patient can't be saved); the known patient's form with no patient found
        await browser.Get($"/HIS/Admissions/CreateQuanoriaClinic?id={desk.WardId}", ajax: true);
        // A missing first name comes back as a validation message on the form.
        await browser.Post($"/HIS/Admissions/CreateQuanoriaClinicCommit?locationId={desk.WardId}", Reception(desk, "0034567828", "", "امینی"));
        Assert.Contains("لطفا نام را ثبت نمایید", browser.LastPage);
        // With no national code the answer is value="False"; the existing comment explains why.
        await browser.Post($"/HIS/Admissions/CreateQuanoriaClinicCommit?locationId={desk.WardId}", Reception(desk, "", "سارا", "امینی"));
        Assert.Contains("value=\"False\"", browser.LastPage);
        // GetMatabQuanoria with PatientId 0 finds no known patient and answers with the prompt to
        // enter the national code and press Enter.
        await browser.Post($"/GetMatabQuanoria?locationId={desk.WardId}", Reception(desk, "0034567828", "سارا", "امینی"));
        Assert.Contains("کد ملی &#x2B; Enter", browser.LastPage);
        // None of the refused posts above left an admission on the ward.
        Assert.Equal(0, Admissions());

        // a known national code with another name: admitted as the known patient, whose name stays
        var known = factory.Add(new Patient { FirstName = "مینا", LastName = "رحیمی", NationalCode = "0045678936" });
        // The posted names differ from the stored patient's, yet the admission goes to the
        // existing patient, and no second patient with that code is created.
        await browser.Post($"/HIS/Admissions/CreateQuanoriaClinicCommit?locationId={desk.WardId}", Reception(desk, "0045678936", "نام", "دیگر"));
        Assert.Equal(known.Id, factory.Query(db => db.Admissions.Single(a => a.LocationID == desk.WardId).PatientID));
        var patients = factory.Query(db => db.Patients.Where(p => p.NationalCode == "0045678936").Select(p => p.LastName + " - " + p.FirstName).ToList());
        Assert.Equal(new[] { "رحیمی - مینا" }, patients);
    }
}

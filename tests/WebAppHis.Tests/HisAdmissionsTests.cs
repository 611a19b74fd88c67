using System.Net;
using Entities.HIS;
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// HIS outpatient admissions (AdmissionsController): the reception desk of a clinic ward and the
/// day's admissions in its list.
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
        var adminId = (await scope.ServiceProvider.GetRequiredService<UserManager<User>>().FindByNameAsync("admin"))!.Id.ToString();
        var admission = factory.Add(new Admission
        {
            LocationID = desk.WardId, DoctorID = desk.DoctorId, PatientID = patient.Id, InsurerID = desk.PrimaryId, InsurerID2 = desk.SecondId,
            VisitDate = DateTime.Today, DateIn = DateTime.Now
        });
        // the list shows who admitted; an admission made outside a request has no user
        factory.Query(db => db.Admissions.Where(a => a.Id == admission.Id).ExecuteUpdate(s => s.SetProperty(a => a.InsertedBy, adminId)));

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HIS/Admissions/OutPatientAdmission?receptionType=Clinic")).StatusCode);
        Assert.Contains($"/HIS/Admissions/Reception/{desk.WardId}", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/Reception/{desk.WardId}")).StatusCode);
        Assert.Contains("GetData?locationid=" + desk.WardId, browser.LastPage);

        await browser.Get($"/HIS/Admissions/GetData?offset=0&limit=50&locationid={desk.WardId}&UserId=All", ajax: true);
        Assert.Contains("\"FullName\":\"صبوری - مریم\"", browser.LastPage);
    }
}

/*
 * Exercises two outside-service features against the app that WebAppFactory runs. The payment test
 * takes the payment client from the app's own service container and calls it in order: a token,
 * then a payment, then two inquiries that use the payment's Identifier and its reservation number.
 * The import tests sign in through Browser and post ImportForm's fields, which point at
 * StandIn.Url. They then read through factory.Query what the import wrote. All tests share one app
 * and one database through the class fixture, so the user checks compare counts taken before and
 * after rather than absolute numbers.
 */
using System.Net;
using Entities.LocationsEntities;
using Microsoft.Extensions.DependencyInjection;
using OutsideServices;
using SamanKish.Repository;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// Two features that call outside web services, run against the stand-in: Saman's PC-POS client
/// (SamanKish) as the program registers it, and the doctor import from another HIS's REST API
/// (/Admin/Convert/CreateFromExamDoctor).
/// </summary>
public class PaymentAndImportServicesTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    [Fact]
    public async Task ThePaymentClientGetsATokenStartsAPaymentAndItsInquiryAnswersUnpaid()
    {
        // The client is resolved from the app's container so the test uses it with the app's own
        // settings.
        var client = factory.Services.GetRequiredService<ISamankishRepository>();

        var token = await client.GetTokenAsync();
        Assert.False(string.IsNullOrEmpty(token?.access_token));

        // The second argument, 4321, must come back as ResNum in string form; the inquiry at the
        // end of the test looks the payment up by that number.
        var payment = await client.StartPaymentAsync("150000", 4321, "T-77", "مریم بیمار");
        Assert.True(payment.IsSuccess);
        Assert.False(string.IsNullOrEmpty(payment.Identifier));
        Assert.Equal("4321", payment.ResNum);

        var inquiry = await client.InqueryAsync("T-77", payment.Identifier);
        Assert.True(inquiry.IsSuccess);
        Assert.Equal(payment.Identifier, inquiry.Data.Identifier);
        Assert.Equal("UNPAID", inquiry.Data.StateDescription);
        // The same payment, looked up by its long reservation number rather than by Identifier,
        // must report the same UNPAID state.
        Assert.Equal("UNPAID", (await client.InqueryAsync("T-77", 4321L)).Data.StateDescription);
    }

    /// <summary>The import form's fields: the API's address as the user types it, and its login.</summary>
    private static Dictionary<string, string> ImportForm(Locations centre, string password) => new()
    {
        ["IPAddress"] = StandIn.Url + "/his/", ["UserName"] = OtherHisEndpoints.UserName, ["Password"] = password,
        ["Organization"] = OtherHisEndpoints.Organization, ["LocationID"] = centre.Id.ToString(), ["LocationServiceId"] = "17", ["INFOPROV"] = "23"
    };

    /// <summary>
    /// Counts every Doctor-type user in the shared database, so callers compare a before value with
    /// an after value.
    /// </summary>
    private int DoctorUsers() => factory.Query(db => db.Users.Count(u => u.Type == "Doctor"));

    [Fact]
    public async Task TheDoctorImportWritesEachDoctorsUserOnceAndRecordsTheServer()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        // Taken before the first import, because other tests in the fixture may already have added
        // doctor users.
        var before = DoctorUsers();

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/Convert/CreateFromExamDoctor")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await browser.Post("/Admin/Convert/CreateFromExamDoctor", ImportForm(centre, OtherHisEndpoints.Password))).StatusCode);

        // The test finds the imported doctors by this last-name prefix, and their number must
        // equal OtherHisEndpoints.DoctorCount.
        var doctors = factory.Query(db => db.Users.Where(u => u.Type == "Doctor" && u.LastName.StartsWith("شماره")).ToList());
        Assert.Equal(OtherHisEndpoints.DoctorCount, doctors.Count);
        Assert.All(doctors, d =>
        {
            // Each doctor's user must have a ten-character user name, an upper-cased normalized
            // copy of it and a password hash.
            Assert.Equal(10, d.UserName.Length);
            Assert.Equal(d.UserName.ToUpper(), d.NormalizedUserName);
            Assert.Equal("پزشک", d.FirstName);
            Assert.StartsWith("912", d.PhoneNumber);
            Assert.False(string.IsNullOrEmpty(d.PasswordHash));
        });
        // Single fails if the import wrote no hospital row or more than one for this centre and
        // service 17, the LocationServiceId sent in the form. The form's INFOPROV of 23 must reach
        // HISPROV both here and on the centre's Location.
        var hospital = factory.Query(db => db.Hospitals.Single(h => h.LocationsId == centre.Id && h.LocationServiceId == 17));
        Assert.Equal("23", hospital.HISPROV);
        Assert.True(factory.Query(db => db.HisServerSenders.Any(s => s.Id == hospital.HisServerSenderId && s.Ip == StandIn.Url + "/his/" && s.Organization == OtherHisEndpoints.Organization)));
        Assert.Equal("23", factory.Query(db => db.Locations.Find(centre.Id).HISPROV));

        // Imported again, the doctors' users are updated, not made twice.
        await browser.Get("/Admin/Convert/CreateFromExamDoctor");
        // This second import uses the same login. The doctor count must still grow only by
        // DoctorCount in total, so the existing users were matched and not written twice.
        await browser.Post("/Admin/Convert/CreateFromExamDoctor", ImportForm(centre, OtherHisEndpoints.Password));
        Assert.Equal(before + OtherHisEndpoints.DoctorCount, DoctorUsers());
    }

    [Fact]
    public async Task AWrongLoginImportsNoDoctor()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        // A new centre that no import has touched yet; the form below targets it with a wrong
        // password.
        var centre = factory.Add(new Locations { LocationName = "مرکز ورود نادرست", LocationTypeID = 1, LocationActivityTypeID = 1 });
        var users = factory.Query(db => db.Users.Count());

        await browser.Get("/Admin/Convert/CreateFromExamDoctor");
        Assert.Equal(HttpStatusCode.OK, (await browser.Post("/Admin/Convert/CreateFromExamDoctor", ImportForm(centre, "wrong-password"))).StatusCode);
        // All users are counted, not only doctors, so the check shows that the failed login wrote
        // no user of any kind, even though the page answers 200.
        Assert.Equal(users, factory.Query(db => db.Users.Count()));
    }
}

/*
 * Checks the HIS invoice screens end to end through a signed-in Browser over the WebAppFactory
 * host. Each test calls Admit with its own name and national code, so the ward, patient and two
 * admissions it makes are new and the ward or name filters find only them. Tests then call the
 * controller's pages and JSON endpoints, and read the saved admissions back with Row to see what a
 * post changed or left alone. Dates go to the server as Shamsi strings built by Today, so they
 * match the DateTime values the fixture stored.
 */
using System.Net;
using System.Text.Json;
using Common.Utilities;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// HIS invoices (AdmissionInvoiceController): the admissions to invoice with their filters,
/// the invoice form of an admission, many accounts closed or opened at once
/// and an inpatient's discharge date and type.
/// </summary>
public class HisAdmissionInvoiceTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// What one test works with: the signed-in browser, the clinic setup, the new inpatient ward's
    /// id, the patient, and the admission of each type.
    /// </summary>
    private record Desk(Browser Browser, ClinicDesk Clinic, int WardId, Patient Patient, Admission Inpatient, Admission Outpatient);

    /// <summary>
    /// Signed in at the first centre, with the clinic of ClinicDesk and an inpatient ward, and a
    /// patient with two admissions added directly (the screens that make them are tested
    /// elsewhere): an inpatient one of three days ago, discharged today at 09:00, with two services
    /// (140000 in all, 42000 payable) and its account open at the primary
    /// insurer; and an outpatient one of today at the clinic.
    /// </summary>
    private async Task<Desk> Admit(string name, string nationalCode)
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        var clinic = ClinicDesk.Make(factory, name);
        var ward = factory.Add(new Locations
        {
            LocationName = "بخش " + name, ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1,
            LocationReceptionType = LocationReceptionType.Ward, InPatientAdmit = true, IsActive = true
        });
        var patient = factory.Add(new Patient { FirstName = "مریم", LastName = "صبوری " + name, NationalCode = nationalCode });
        var inpatient = AddInpatient(clinic, ward.Id, patient);
        var outpatient = factory.Add(new Admission
        {
            AdmissionType = AdmissionType.Clinic, LocationID = clinic.WardId, DoctorID = clinic.DoctorId, PatientID = patient.Id,
            InsurerID = clinic.PrimaryId, InsurerID2 = clinic.SecondId, VisitDate = DateTime.Today, DateIn = DateTime.Now
        });
        return new Desk(browser, clinic, ward.Id, patient, inpatient, outpatient);
    }

    /// <summary>
    /// The amounts give the totals the list test expects: 100000 + 40000 = 140000 in all and 30000
    /// + 12000 = 42000 payable. DateIn is three days back and DateOut is today at 09:00, so a
    /// discharge date before that admission date can be refused. No DischargeType is set here.
    /// </summary>
    private Admission AddInpatient(ClinicDesk clinic, int wardId, Patient patient) => factory.Add(new Admission
    {
        AdmissionType = AdmissionType.Inpatient, LocationID = wardId, DoctorID = clinic.DoctorId, PatientID = patient.Id,
        InsurerID = clinic.PrimaryId, InsurerID2 = clinic.SecondId, VisitDate = DateTime.Today.AddDays(-3), DateIn = DateTime.Today.AddDays(-3),
        DateOut = DateTime.Today.AddHours(9),
        ServiceEvents =
        [
            new ServiceEvent { MasterServiceId = clinic.Service1, Qty = 1, Amount = 100000, TotalAmount = 100000, PayAmount = 30000, IsActive = true },
            new ServiceEvent { MasterServiceId = clinic.Service2, Qty = 1, Amount = 40000, TotalAmount = 40000, PayAmount = 12000, IsActive = true }
        ]
    });

    /// <summary>
    /// Reads the admission as stored, without change tracking, so the asserts see what the
    /// controller saved.
    /// </summary>
    private Admission Row(long id) => factory.Query(db => db.Admissions.AsNoTracking().Single(a => a.Id == id));

    /// <summary>
    /// Today(" 09:00") gives today's Shamsi date followed by " 09:00", the text the pages show for
    /// a DateOut of DateTime.Today.AddHours(9).
    /// </summary>
    private static string Today(string time = "") => DateTime.Today.ConvertMiladiToShamsi() + time;

    /// <summary>
    /// GetData's answer for these filters, as the list's table asks it.
    /// </summary>
    private static async Task<JsonElement> List(Browser browser, string filters)
    {
        // The first page of 50 rows and the statusType and admissionActivity values are fixed on
        // every call; callers add only their filters.
        await browser.Get("/HIS/AdmissionInvoice/GetData?offset=0&limit=50&statusType=5&admissionActivity=1&" + filters, ajax: true);
        // The body is JSON with "total" and a "rows" array whose keys are the table's column
        // names.
        return JsonDocument.Parse(browser.LastPage).RootElement;
    }

    [Fact]
    public async Task AdmissionsToInvoiceAreListedWithTheirAmountsAndFilters()
    {
        var desk = await Admit("فهرست", "0056789017");

        // The public index page must name the new ward and hold the URL its table loads rows from.
        Assert.Equal(HttpStatusCode.OK, (await desk.Browser.Get("/HIS/AdmissionInvoice/IndexPublic1")).StatusCode);
        Assert.Contains("بخش فهرست", desk.Browser.LastPage);
        Assert.Contains("/HIS/AdmissionInvoice/GetData", desk.Browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await desk.Browser.Get("/HIS/AdmissionInvoice")).StatusCode);

        // Seven days back to today covers the inpatient's visit three days ago.
        var week = $"startDate={DateTime.Today.AddDays(-7).ConvertMiladiToShamsi()}&endDate={Today()}";
        var list = await List(desk.Browser, $"admissionType=3&{week}&locationIds={desk.WardId}");
        // The ward was made by this test, so its inpatient is the only row.
        Assert.Equal(1, list.GetProperty("total").GetInt32());
        var row = list.GetProperty("rows")[0];
        Assert.Equal(desk.Inpatient.Id, row.GetProperty("Id").GetInt64());
        Assert.Equal("صبوری فهرست - مریم", row.GetProperty("نام").GetString());
        // Total and payable are the sums of the two service events in AddInpatient.
        Assert.Equal((140000m, 42000m), (row.GetProperty("کل").GetDecimal(), row.GetProperty("بدهکار").GetDecimal()));
        Assert.Equal(Today(" 09:00"), row.GetProperty("ترخیص").GetString());

        // the outpatients (of today: no dates gives this month's) are the other type; a discharge
        // date of yesterday finds nobody; the search finds by name
        list = await List(desk.Browser, $"admissionType=1&locationIds={desk.Clinic.WardId}");
        Assert.Equal(desk.Outpatient.Id, list.GetProperty("rows")[0].GetProperty("Id").GetInt64());
        var yesterday = DateTime.Today.AddDays(-1).ConvertMiladiToShamsi();
        // The inpatient was discharged today, so a discharge range of only yesterday finds no row.
        list = await List(desk.Browser, $"admissionType=3&searchByDischargeDate=true&dischargeFrom={yesterday}&dischargeTo={yesterday}&locationIds={desk.WardId}");
        Assert.Equal(0, list.GetProperty("total").GetInt32());
        // No ward filter here; the search text alone, the fixture's last name, must bring the
        // inpatient to the first row, sorted by the name column.
        list = await List(desk.Browser, $"admissionType=3&{week}&search=" + Uri.EscapeDataString("صبوری فهرست") + "&sort=" + Uri.EscapeDataString("نام"));
        Assert.Equal(desk.Inpatient.Id, list.GetProperty("rows")[0].GetProperty("Id").GetInt64());

        // The second list endpoint takes its own parameter names (searchText, accountStatusType,
        // orderBy) but returns the same total amount.
        await desk.Browser.Get($"/HIS/AdmissionInvoice/GetInvoiceAdmissionList?limit=10&offset=0&orderBy=VisitDate%20desc&admissionType=3&accountStatusType=5&searchText={Uri.EscapeDataString("صبوری فهرست")}&admissionActivity=1&locationIds={desk.WardId}", ajax: true);
        Assert.Contains("\"کل\":140000", desk.Browser.LastPage);
    }

    [Fact]
    public async Task TheInvoiceFormOfAnAdmissionOpensWithItsPatientAndIsChecked()
    {
        var desk = await Admit("صورتحساب", "0067890121");
        var id = desk.Inpatient.Id.ToString();

        Assert.Equal(HttpStatusCode.OK, (await desk.Browser.Get($"/HIS/AdmissionInvoice/CreateInvoiceByAdmissionId?id={id}", ajax: true)).StatusCode);
        // The form carries the admission id as a field value.
        Assert.Contains($"value=\"{id}\"", desk.Browser.LastPage);
        await desk.Browser.Get($"/HIS/AdmissionInvoice/GetAdmissionData?id={id}", ajax: true);
        Assert.Contains("\"NationalCode\":\"0067890121\"", desk.Browser.LastPage);

        // The form is opened again before the post, in the order a user would follow.
        await desk.Browser.Get($"/HIS/AdmissionInvoice/CreateInvoiceByAdmissionId?id={id}", ajax: true);
        await desk.Browser.Post("/HIS/AdmissionInvoice/CreateInvoiceByAdmissionId", new() { ["AdmissionId"] = id, ["NationalCode"] = "0067890121" });
        // A hidden IsValid of True in the returned form marks an accepted post.
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", desk.Browser.LastPage);
    }

    [Fact]
    public async Task AnInvoiceFormWithoutItsAdmissionComesBackWithItsMessage()
    {
        var desk = await Admit("صورتحساب نامعتبر", "0013579241");

        // Id 0 and an id no test creates each bring back the read-error message instead of the
        // form.
        foreach (var id in new[] { "0", "987654321" })
        {
            await desk.Browser.Get($"/HIS/AdmissionInvoice/CreateInvoiceByAdmissionId?id={id}", ajax: true);
            await desk.Browser.Post("/HIS/AdmissionInvoice/CreateInvoiceByAdmissionId", new() { ["AdmissionId"] = id, ["NationalCode"] = "0013579241" });
            Assert.Contains("خطا در خواندن داده های مراجعه", desk.Browser.LastPage);
        }
    }

    [Fact]
    public async Task TheDischargedInpatientsOfAnInsurerAreClosedAtOnce()
    {
        var desk = await Admit("بستن حساب", "0078901235");

        Assert.Equal(HttpStatusCode.OK, (await desk.Browser.Get("/HIS/AdmissionInvoice/CloseMultipleAdmissionsAccountStatus", ajax: true)).StatusCode);
        // The form's lists hold the new ward and the clinic's insurer.
        Assert.Contains("بخش بستن حساب", desk.Browser.LastPage);
        Assert.Contains("پایه بستن حساب", desk.Browser.LastPage);
        await desk.Browser.Post("/HIS/AdmissionInvoice/CloseMultipleAdmissionsAccountStatus", new()
        {
            ["LocationId"] = desk.WardId.ToString(), ["InsurerId"] = desk.Clinic.PrimaryId.ToString(), ["EmployerId"] = "777",
            ["PersianVisitDateFrom"] = DateTime.Today.AddDays(-7).ConvertMiladiToShamsi(), ["PersianVisitDateTo"] = Today(),
            ["InsuranceSectionMonthEnum"] = "5", ["IsSocialInsurance"] = "true", ["DueDateBime"] = Today(), ["InsuranceSectionComment"] = "ارسال مرداد"
        });
        // Only the inpatient lies in the posted ward, insurer and date range, so one admission is
        // counted.
        Assert.Contains("تعداد 1 بستری", desk.Browser.LastPage);

        var closed = Row(desk.Inpatient.Id);
        // Month value 5 and the comment must be saved on the closed admission together with the
        // Complete status.
        Assert.Equal((AccountStatusType.Complete, DateCoordinatorForReport.PersianMonthEnum.مرداد, "ارسال مرداد"),
            (closed.AccountStatusType, closed.InsuranceSectionMonthEnum, closed.InsuranceSectionComment));
        // The outpatient is in the clinic's ward, outside the posted LocationId, so its account
        // stays open.
        Assert.Equal(AccountStatusType.Open, Row(desk.Outpatient.Id).AccountStatusType);
        // The bulk close leaves an entry under its action name in UserLogs.
        Assert.True(factory.Query(db => db.UserLogs.Any(l => l.ActionName == "CloseMultipleAdmissionsAccountStatus")));
    }

    [Fact]
    public async Task ClosingOrOpeningManyAccountsAsksForItsChoices()
    {
        var desk = await Admit("قواعد حساب", "0089012348");

        await desk.Browser.Get("/HIS/AdmissionInvoice/CloseMultipleAdmissionsAccountStatus", ajax: true);
        // No employer, month 0, no insurance type and no due date: the post must name each of the
        // four missing choices.
        await desk.Browser.Post("/HIS/AdmissionInvoice/CloseMultipleAdmissionsAccountStatus", new()
        {
            ["LocationId"] = desk.WardId.ToString(), ["InsurerId"] = desk.Clinic.PrimaryId.ToString(),
            ["PersianVisitDateFrom"] = Today(), ["PersianVisitDateTo"] = Today(), ["InsuranceSectionMonthEnum"] = "0"
        });
        foreach (var message in new[] { "کد کارفرما را وارد نمایید", "لطفا ماه بستن حسابداری را تعیین نمایید", "نوع بیمه درمانی حتما باید تعیین شود", "تاریخ واریز به حساب موسسه را مشخص نمایید" })
            Assert.Contains(message, desk.Browser.LastPage);
        // A refused post leaves the account open.
        Assert.Equal(AccountStatusType.Open, Row(desk.Inpatient.Id).AccountStatusType);

        Assert.Equal(HttpStatusCode.OK, (await desk.Browser.Get("/HIS/AdmissionInvoice/OpenMultipleAdmissionsAccountStatus", ajax: true)).StatusCode);
        Assert.Contains("بخش قواعد حساب", desk.Browser.LastPage);
        // LocationId 0 stands for no section chosen and brings back its own message.
        await desk.Browser.Post("/HIS/AdmissionInvoice/OpenMultipleAdmissionsAccountStatus", new()
        {
            ["LocationId"] = "0", ["InsurerId"] = desk.Clinic.PrimaryId.ToString(), ["PersianVisitDateFrom"] = Today(), ["PersianVisitDateTo"] = Today()
        });
        Assert.Contains("حداقل یک قسمت انتخاب نمایید", desk.Browser.LastPage);
    }

    [Fact]
    public async Task TheDischargeDateAndTypeOfAnInpatientAreChanged()
    {
        var desk = await Admit("ترخیص", "0090123451");
        var id = desk.Inpatient.Id.ToString();

        Assert.Equal(HttpStatusCode.OK, (await desk.Browser.Get($"/HIS/AdmissionInvoice/ChangeDischargeDate?id={id}", ajax: true)).StatusCode);
        // The form opens with the current discharge time of 09:00.
        Assert.Contains(Today(" 09:00"), desk.Browser.LastPage);
        await desk.Browser.Post("/HIS/AdmissionInvoice/Discharge", new()
        {
            ["Id"] = id, ["PatientID"] = desk.Patient.Id.ToString(), ["LocationId"] = desk.WardId.ToString(),
            ["DischargeDate"] = Today(" 11:30"), ["DischargeType"] = ((int)DischargeType.Recovered).ToString()
        });
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", desk.Browser.LastPage);

        var admission = Row(desk.Inpatient.Id);
        // The Shamsi date with " 11:30" is saved as today at 11:30, together with the new
        // discharge type.
        Assert.Equal((DateTime.Today.AddHours(11).AddMinutes(30), DischargeType.Recovered), (admission.DateOut, admission.DischargeType));
    }

    [Fact]
    public async Task ADischargeIsRefusedWithItsMessage()
    {
        var desk = await Admit("قواعد ترخیص", "0024681350");

        // The GET refuses id 0 and an outpatient admission before any form is shown.
        await desk.Browser.Get("/HIS/AdmissionInvoice/ChangeDischargeDate?id=0", ajax: true);
        Assert.Contains("بیمار را انتخاب نمایید", desk.Browser.LastPage);
        await desk.Browser.Get($"/HIS/AdmissionInvoice/ChangeDischargeDate?id={desk.Outpatient.Id}", ajax: true);
        Assert.Contains("بیمار بستری یا تحت نظر اورژانس نیست", desk.Browser.LastPage);

        // Each case fails one rule: the Bedriden type is refused, the outpatient admission is
        // refused, and a date five days back falls before the DateIn of three days ago.
        var cases = new[]
        {
            (desk.Inpatient.Id, Today(" 11:30"), DischargeType.Bedriden, "نوع ترخیص بیمار را مشخص فرمایید"),
            (desk.Outpatient.Id, Today(" 11:30"), DischargeType.Recovered, "بیمار بستری یا تحت نظر اورژانس نیست"),
            (desk.Inpatient.Id, DateTime.Today.AddDays(-5).ConvertMiladiToShamsi(), DischargeType.Recovered, "تاریخ ترخیص کمتر یا برابر با تاریخ پذیرش")
        };
        foreach (var (id, date, type, message) in cases)
        {
            await desk.Browser.Post("/HIS/AdmissionInvoice/Discharge", new()
            {
                ["Id"] = id.ToString(), ["PatientID"] = desk.Patient.Id.ToString(), ["DischargeDate"] = date, ["DischargeType"] = ((int)type).ToString()
            });
            Assert.Contains(message, desk.Browser.LastPage);
        }
        // No refused post changed the row: DateOut is still 09:00 and DischargeType reads
        // Bedriden, though AddInpatient sets none.
        Assert.Equal((DateTime.Today.AddHours(9), DischargeType.Bedriden), (Row(desk.Inpatient.Id).DateOut, Row(desk.Inpatient.Id).DischargeType));
    }
}

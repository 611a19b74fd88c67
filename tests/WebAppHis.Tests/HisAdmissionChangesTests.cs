/*
 * Integration tests that drive the reception-desk admission forms of the HIS web app. They post
 * through a signed-in Browser against the shared WebAppFactory host, seed rows directly with
 * factory.Add and read results back with factory.Query. Each test starts with Admit, which signs
 * in, builds a clinic ward, makes the admin a provider there, adds a patient and an admission, and
 * opens the reception page. The returned Desk carries these pieces into the posted forms. EditForm
 * and PatientForm hold the field sets that several tests share. Row reloads one admission without
 * tracking, so every assertion reads the row again after the request.
 */
using System.Net;
using Common.Utilities;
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
/// HIS outpatient admissions, the forms a row of the reception desk opens: the header, the
/// doctor and providers, the extra information, one insurance number on all
/// admissions, the account opened, closed and confirmed, the cancel and
/// the balance.
/// </summary>
public class HisAdmissionChangesTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// AdminId is the admin user's Id as a string, because the forms post it as ProviderID and the
    /// admission's provider columns are compared against it as text.
    /// </summary>
    private record Desk(Browser Browser, ClinicDesk Clinic, Patient Patient, Admission Admission, string AdminId);

    /// <summary>
    /// Signed in at the first centre with a clinic ward whose provider is the admin, and an admission
    /// of a new patient there at the primary and secondary insurers (added directly: the screens
    /// that make admissions are tested elsewhere). The reception desk is open.
    /// </summary>
    private async Task<Desk> Admit(string name, string nationalCode)
    {
        // Each desk gets its own Browser, which is signed in before any HIS page is requested.
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var clinic = ClinicDesk.Make(factory, name);
        using var scope = factory.Services.CreateScope();
        // A short-lived scope resolves UserManager to find the seeded "admin" user; the
        // null-forgiving operator assumes that user exists, and FindByNameAsync returning null
        // would throw here.
        var adminId = (await scope.ServiceProvider.GetRequiredService<UserManager<User>>().FindByNameAsync("admin"))!.Id.ToString();
        // With the admin linked as a provider of the ward, the edit form can post the admin as
        // ProviderID, and ChangeProviders offers it, as the providers test checks.
        factory.Add(new LocationsProviderUsers { LocationId = clinic.WardId, UserID = adminId });
        var patient = factory.Add(new Patient { FirstName = "مریم", LastName = "صبوری " + name, NationalCode = nationalCode });
        var admission = AddAdmission(clinic, patient);
        // The reception page must answer 200 before the desk is handed back, so a failure here
        // points at setup rather than the form under test.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HIS/Admissions/Reception/{clinic.WardId}")).StatusCode);
        return new Desk(browser, clinic, patient, admission, adminId);
    }

    /// <summary>
    /// The admission is placed at the desk's ward with the clinic's doctor and reason, both
    /// insurers, today's visit date and the current time. The insurance-number test calls this a
    /// second time to give one patient two admissions.
    /// </summary>
    private Admission AddAdmission(ClinicDesk clinic, Patient patient) => factory.Add(new Admission
    {
        LocationID = clinic.WardId, DoctorID = clinic.DoctorId, PatientID = patient.Id, AdmissionReasonID = clinic.ReasonId,
        InsurerID = clinic.PrimaryId, InsurerID2 = clinic.SecondId, VisitDate = DateTime.Today, DateIn = DateTime.Now
    });

    /// <summary>
    /// Single throws if the id has no row. AsNoTracking plus a fresh query on each call means two
    /// Row calls in one assertion each read the database.
    /// </summary>
    private Admission Row(long id) => factory.Query(db => db.Admissions.AsNoTracking().Single(a => a.Id == id));

    /// <summary>
    /// A valid edit form. PersianVisitDate is today converted to Shamsi text, and ProviderID is the
    /// admin. PageNo 3, InsuranceNo 12345 and the description are the values the header test reads
    /// back. The wrong-input test starts from this form and breaks only the date and the provider.
    /// </summary>
    private static Dictionary<string, string> EditForm(Desk desk) => new()
    {
        ["AdmissionID"] = desk.Admission.Id.ToString(), ["LocationId"] = desk.Clinic.WardId.ToString(), ["PatientId"] = desk.Patient.Id.ToString(),
        ["DisableDoctor"] = "False", ["PersianVisitDate"] = DateTime.Today.ConvertMiladiToShamsi(), ["InsurerID"] = desk.Clinic.PrimaryId.ToString(),
        ["InsurerID2"] = desk.Clinic.SecondId.ToString(), ["ReasonID"] = desk.Clinic.ReasonId.ToString(), ["DoctorId"] = desk.Clinic.DoctorId.ToString(),
        ["ProviderID"] = desk.AdminId, ["PageNo"] = "3", ["InsuranceNo"] = "12345", ["Description"] = "ویزیت مجدد"
    };

    /// <summary>
    /// The cancel and account forms identify the admission by id and the patient by national code
    /// and last name. Blanking NationalCode in the refusal test is enough to make the server reject
    /// the patient.
    /// </summary>
    private static Dictionary<string, string> PatientForm(Desk desk) => new()
    {
        ["AdmissionId"] = desk.Admission.Id.ToString(), ["NationalCode"] = desk.Patient.NationalCode, ["FullName"] = desk.Patient.LastName
    };

    [Fact]
    public async Task TheHeaderOfAnAdmissionIsEdited()
    {
        // Each test passes its own name and national code, so the wards, patients and rows differ
        // between tests that share the one factory fixture.
        var desk = await Admit("ویرایش", "0012345679");
        var editUrl = $"/HIS/Admissions/Edit/{desk.Admission.Id}?locationid={desk.Clinic.WardId}";

        // The edit form is loaded over ajax first, and it shows the patient's national code.
        Assert.Equal(HttpStatusCode.OK, (await desk.Browser.Get(editUrl, ajax: true)).StatusCode);
        Assert.Contains("0012345679", desk.Browser.LastPage);
        await desk.Browser.Post(editUrl, EditForm(desk));
        // Success is read from the hidden IsValid field of the returned partial, not from the
        // status code.
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", desk.Browser.LastPage);

        // Patients is included because saving the header also copies the insurance number onto the
        // patient's LastInsuranceNo1.
        var admission = factory.Query(db => db.Admissions.Include(a => a.Patients).Single(a => a.Id == desk.Admission.Id));
        Assert.Equal(("12345", 3, "ویزیت مجدد", desk.AdminId), (admission.InsuranceNo, admission.PageNo, admission.Description, admission.ProviderID));
        Assert.Equal("12345", admission.Patients.LastInsuranceNo1);
    }

    [Fact]
    public async Task TheDoctorAndTheProvidersAreChanged()
    {
        var desk = await Admit("تغییر پزشک", "0023456787");
        var doctor = factory.Add(new Doctors { FirstName = "سارا", LastName = "پزشک دوم", EducationLevel = DoctorsEducationLevels.General, RegisterationNo = 54321 });
        factory.Add(new LocationsDoctors { DoctorId = doctor.Id, LocationId = desk.Clinic.WardId });
        // The cached doctor list for this ward is dropped so the change form reads the ward's
        // doctors again and lists the doctor just linked.
        factory.Services.GetRequiredService<IMemoryCache>().Remove($"DoctorsLocations_{desk.Clinic.WardId}");
        var id = desk.Admission.Id.ToString();

        await desk.Browser.Get($"/HIS/Admissions/ChangeDoctor?id={id}&admissionId={id}", ajax: true);
        Assert.Contains("پزشک دوم", desk.Browser.LastPage);
        // The form preselects the education level of the admission's doctor; EducationLevelId "1"
        // posted below matches that option.
        Assert.Contains("<option selected=\"selected\" value=\"1\">عمومی</option>", desk.Browser.LastPage); // the doctor's level
        await desk.Browser.Post("/HIS/Admissions/ChangeDoctor", new()
        {
            ["Id"] = id, ["PatientId"] = desk.Patient.Id.ToString(), ["LocationId"] = desk.Clinic.WardId.ToString(),
            ["EducationLevelId"] = "1", ["DoctorID"] = doctor.Id.ToString()
        });
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", desk.Browser.LastPage);
        Assert.Equal(doctor.Id, Row(desk.Admission.Id).DoctorID);

        await desk.Browser.Get($"/HIS/Admissions/ChangeProviders?id={id}", ajax: true);
        Assert.Contains($"value=\"{desk.AdminId}\"", desk.Browser.LastPage);
        await desk.Browser.Post("/HIS/Admissions/ChangeProviders", new()
        {
            ["Id"] = id, ["PatientId"] = desk.Patient.Id.ToString(), ["LocationId"] = desk.Clinic.WardId.ToString(),
            ["ProviderID"] = desk.AdminId, ["ProviderID2"] = desk.AdminId
        });
        // Both provider slots are set to the admin; each Row call is a separate read of the same
        // admission.
        Assert.Equal((desk.AdminId, desk.AdminId), (Row(desk.Admission.Id).ProviderID, Row(desk.Admission.Id).ProviderID2));
    }

    [Fact]
    public async Task TheExtraInformationIsWrittenThenUpdated()
    {
        var desk = await Admit("اطلاعات تکمیلی", "0034567895");
        var id = desk.Admission.Id.ToString();

        await desk.Browser.Get($"/HIS/Admissions/RenderAdmissinInfo?admissionid={id}&fullname=x", ajax: true);
        // The admission has no information row yet, so the form carries AdmissionInfoId 0, and the
        // first post creates the row.
        Assert.Contains("name=\"AdmissionInfoId\" value=\"0\"", desk.Browser.LastPage);
        var form = new Dictionary<string, string>
        {
            ["AdmissionId"] = id, ["AdmissionInfoId"] = "0", ["LetterNo"] = "ن-۱۲", ["PersianLetterDate"] = DateTime.Today.ConvertMiladiToShamsi(),
            ["StartKM"] = "100", ["EndKM"] = "140", ["StartPoint"] = "تهران", ["EndPoint"] = "کرج", ["InfoStartTime"] = "08:30", ["MissionQty"] = "1"
        };
        await desk.Browser.Post("/HIS/Admissions/CreateOrUpdateAdmissinInfo", form);
        var info = factory.Query(db => db.AdmissionInformations.Single(i => i.AdmissionId == desk.Admission.Id));
        // The letter number posted with a Persian digit reads back with Latin digits, and "08:30"
        // is stored as the TimeSpan 8:30.
        Assert.Equal(("ن-12", 100, 140, new TimeSpan(8, 30, 0)), (info.LetterNo, info.StartKM, info.EndKM, info.InfoStartTime));

        await desk.Browser.Get($"/HIS/Admissions/RenderAdmissinInfo?admissionid={id}&fullname=x", ajax: true);
        Assert.Contains("value=\"کرج\"", desk.Browser.LastPage);
        // Posting the stored Id instead of 0 updates the existing row. If a second row were
        // created, the Single below would throw.
        form["AdmissionInfoId"] = info.Id.ToString();
        form["EndKM"] = "160";
        await desk.Browser.Post("/HIS/Admissions/CreateOrUpdateAdmissinInfo", form);
        Assert.Equal(160, factory.Query(db => db.AdmissionInformations.Single(i => i.AdmissionId == desk.Admission.Id).EndKM));
    }

    [Fact]
    public async Task OneInsuranceNumberGoesOnAllThePatientsActiveAdmissions()
    {
        var desk = await Admit("شماره بیمه", "0045678911");
        // A second admission for the same patient, which the bulk change must also reach.
        var other = AddAdmission(desk.Clinic, desk.Patient);

        await desk.Browser.Get($"/HIS/Admissions/ChangeAllInsuranceNo?id={desk.Admission.Id}", ajax: true);
        Assert.Contains("پایه شماره بیمه", desk.Browser.LastPage);
        await desk.Browser.Post("/HIS/Admissions/ChangeAllInsuranceNo", new()
        {
            ["AdmissionId"] = desk.Admission.Id.ToString(), ["PatientID"] = desk.Patient.Id.ToString(),
            ["InsurerId"] = desk.Clinic.PrimaryId.ToString(), ["InsuranceNo"] = "998877"
        });
        // Only the first admission's id was posted, yet both admissions carry the new number.
        Assert.Equal(("998877", "998877"), (Row(desk.Admission.Id).InsuranceNo, Row(other.Id).InsuranceNo));
    }

    [Fact]
    public async Task TheAccountIsClosedOpenedAndTheAdmissionConfirmed()
    {
        var desk = await Admit("حساب", "0056789122");
        var id = desk.Admission.Id;

        await desk.Browser.Get($"/HIS/Admissions/ClosePatientAccountStatus?id={id}", ajax: true);
        Assert.Contains("0056789122", desk.Browser.LastPage);
        var form = PatientForm(desk);
        // The close form's month and comment are stored along with the Complete status.
        form["InsuranceSectionMonthEnum"] = "3";
        form["InsuranceSectionComment"] = "ارسال شد";
        await desk.Browser.Post("/HIS/Admissions/ClosePatientAccountStatus", form);
        Assert.Equal((AccountStatusType.Complete, "ارسال شد"), (Row(id).AccountStatusType, Row(id).InsuranceSectionComment));

        await desk.Browser.Get($"/HIS/Admissions/OpenPatientAccountStatus?id={id}", ajax: true);
        Assert.Contains("0056789122", desk.Browser.LastPage);
        // Reopening needs only the patient fields, and it sets the status back to Open.
        await desk.Browser.Post("/HIS/Admissions/OpenPatientAccountStatus", PatientForm(desk));
        Assert.Equal(AccountStatusType.Open, Row(id).AccountStatusType);

        await desk.Browser.Get($"/HIS/Admissions/ChangeCompleteAdmission?id={id}", ajax: true);
        // ChangeCompleteAdmission is a GET that answers with the JSON string "Ok". It marks the
        // admission complete and sets the account status to Complete at the same time.
        Assert.Equal("\"Ok\"", desk.Browser.LastPage);
        Assert.Equal((true, AccountStatusType.Complete), (Row(id).IsComplete, Row(id).AccountStatusType));
    }

    [Fact]
    public async Task AnAdmissionIsCancelledWithItsReasonAndItsServices()
    {
        var desk = await Admit("لغو", "0067891233");
        // A 150000 service is attached so the cancel can be seen switching it off along with the
        // admission.
        var service = factory.Add(new ServiceEvent { AdmissionId = desk.Admission.Id, MasterServiceId = desk.Clinic.Service1, Qty = 1, PayAmount = 150000 });

        await desk.Browser.Get($"/HIS/Admissions/DisableAdmission?id={desk.Admission.Id}", ajax: true);
        Assert.Contains("انصراف پزشک", desk.Browser.LastPage);
        var form = PatientForm(desk);
        form["CancelReasonID"] = "2";
        form["Description"] = "بیمار نیامد";
        // Cancel reason 2 and the description are written onto the admission itself, replacing its
        // description.
        await desk.Browser.Post("/HIS/Admissions/DisableAdmission", form);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", desk.Browser.LastPage);

        var admission = Row(desk.Admission.Id);
        Assert.Equal((false, 2, "بیمار نیامد"), (admission.IsActive, admission.CancelReasonID, admission.Description));
        Assert.False(factory.Query(db => db.ServiceEvents.Single(s => s.Id == service.Id).IsActive));
    }

    [Fact]
    public async Task TheBalanceOfAnAdmissionIsShown()
    {
        var desk = await Admit("مانده", "0078912342");
        factory.Add(new ServiceEvent { AdmissionId = desk.Admission.Id, MasterServiceId = desk.Clinic.Service1, Qty = 1, PayAmount = 150000 });
        // Worked balance: a 150000 service minus a 100000 income payment leaves 50000.
        // GetTotalDebt returns that as plain decimal text.
        factory.Add(new BillingAccount { AdmissionId = desk.Admission.Id, Amount = 100000, CashOperationType = CashOperationType.Income });

        await desk.Browser.Get($"/HIS/Admissions/GetTotalDebt?admissionid={desk.Admission.Id}", ajax: true);
        Assert.Equal(50000m, decimal.Parse(desk.Browser.LastPage));
        Assert.Equal(HttpStatusCode.OK, (await desk.Browser.Get($"/HIS/Admissions/ReloadBillingAccount?admissionid={desk.Admission.Id}", ajax: true)).StatusCode);
        // The billing partial prints amounts with thousands separators, showing both the service
        // total and the remaining debt.
        Assert.Contains("150,000", desk.Browser.LastPage);
        Assert.Contains("50,000", desk.Browser.LastPage);
    }

    [Fact]
    public async Task AConfirmedAdmissionRefusesChanges()
    {
        var desk = await Admit("تایید شده", "0089123451");
        var id = desk.Admission.Id;
        // Confirming first is what makes every change form below refuse.
        await desk.Browser.Get($"/HIS/Admissions/ChangeCompleteAdmission?id={id}", ajax: true);

        var editUrl = $"/HIS/Admissions/Edit/{id}?locationid={desk.Clinic.WardId}";
        await desk.Browser.Get(editUrl, ajax: true);
        // The edit form answers with the same closed-account message on both GET and POST, so a
        // direct post cannot get around the check on the form.
        Assert.Contains("حساب بیمار بسته شده است! امکان ویرایش وجود ندارد", desk.Browser.LastPage);
        await desk.Browser.Post(editUrl, EditForm(desk));
        Assert.Contains("حساب بیمار بسته شده است! امکان ویرایش وجود ندارد", desk.Browser.LastPage);

        await desk.Browser.Get($"/HIS/Admissions/ChangeDoctor?id={id}&admissionId={id}", ajax: true);
        // The doctor and providers forms answer with the confirmed-admission message instead.
        Assert.Contains("این مراجعه تایید شده است امکان ویرایش وجود ندارد", desk.Browser.LastPage);
        await desk.Browser.Post("/HIS/Admissions/ChangeDoctor", new()
        {
            ["Id"] = id.ToString(), ["PatientId"] = desk.Patient.Id.ToString(), ["LocationId"] = desk.Clinic.WardId.ToString(), ["DoctorID"] = desk.Clinic.DoctorId.ToString()
        });
        Assert.Contains("این مراجعه تایید شده است امکان ویرایش وجود ندارد", desk.Browser.LastPage);
        await desk.Browser.Get($"/HIS/Admissions/ChangeProviders?id={id}", ajax: true);
        Assert.Contains("این مراجعه تایید شده است امکان ویرایش وجود ندارد", desk.Browser.LastPage);

        await desk.Browser.Get($"/HIS/Admissions/DisableAdmission?id={id}", ajax: true);
        Assert.Contains("حساب بیمار بسته شده است. امکان لغو وجود ندارد", desk.Browser.LastPage);
        await desk.Browser.Post("/HIS/Admissions/DisableAdmission", PatientForm(desk));
        // The cancel POST checks for an open account and gives a different message from the GET.
        // The admission stays active.
        Assert.Contains("حساب بیمار باز نیست. امکان لغو وجود ندارد", desk.Browser.LastPage);
        await desk.Browser.Get($"/HIS/Admissions/ClosePatientAccountStatus?id={id}", ajax: true);
        // Closing an account that the confirmation already closed is refused as well.
        Assert.Contains("حساب بیمار قبلا بسته شده است", desk.Browser.LastPage);
        Assert.True(Row(id).IsActive);
    }

    [Fact]
    public async Task ACancelIsRefusedWithoutThePatientOrWhenThePatientPaidAndThenTheAccountStaysShut()
    {
        var desk = await Admit("لغو ممنوع", "0091234565");
        var id = desk.Admission.Id;
        await desk.Browser.Get($"/HIS/Admissions/OpenPatientAccountStatus?id={id}", ajax: true);
        // A newly added admission's account is already open, so opening it again is refused.
        Assert.Contains("حساب بیمار باز است", desk.Browser.LastPage);

        await desk.Browser.Get($"/HIS/Admissions/DisableAdmission?id={id}", ajax: true);
        var form = PatientForm(desk);
        form["NationalCode"] = "";
        await desk.Browser.Post("/HIS/Admissions/DisableAdmission", form);
        // With the national code blank, the patient can't be matched and the cancel is refused.
        Assert.Contains("فقط یک بیمار انتخاب نمایید / اطلاعات مراجعه خوانده نشد", desk.Browser.LastPage);

        factory.Add(new BillingAccount { AdmissionId = id, Amount = 100000, CashOperationType = CashOperationType.Income });
        await desk.Browser.Post("/HIS/Admissions/DisableAdmission", PatientForm(desk));
        // An income payment with no refund blocks the cancel, and the admission stays active.
        Assert.Contains("بیمار دارای حساب مالی فعال است، یا بازپرداخت ثبت نشده است", desk.Browser.LastPage);
        Assert.True(Row(id).IsActive);

        // A refund of the same 100000 clears the block, so the next cancel, with reason 1,
        // deactivates the admission.
        factory.Add(new BillingAccount { AdmissionId = id, Amount = 100000, CashOperationType = CashOperationType.Refund });
        form = PatientForm(desk);
        form["CancelReasonID"] = "1";
        await desk.Browser.Post("/HIS/Admissions/DisableAdmission", form);
        Assert.False(Row(id).IsActive);
        await desk.Browser.Get($"/HIS/Admissions/ClosePatientAccountStatus?id={id}", ajax: true);
        // Once the admission is cancelled, its account can't be closed until its status is
        // corrected.
        Assert.Contains("مراجعه بیمار لغو شده است. ابتدا وضعیت حساب را اصلاح فرمایید", desk.Browser.LastPage);
    }

    [Fact]
    public async Task WrongInputsAreAnsweredWithTheirMessages()
    {
        var desk = await Admit("ورودی نادرست", "0101234562");
        var editUrl = $"/HIS/Admissions/Edit/{desk.Admission.Id}?locationid={desk.Clinic.WardId}";
        await desk.Browser.Get(editUrl, ajax: true);
        var form = EditForm(desk);
        // Month 13 and day 40 both fail the Shamsi date check, and the provider is blank. Both
        // messages appear in one response, so validation reports the errors together.
        form["PersianVisitDate"] = "1403/13/40";
        form["ProviderID"] = "";
        await desk.Browser.Post(editUrl, form);
        Assert.Contains("تاریخ ویزیت صحیح نیست", desk.Browser.LastPage);
        Assert.Contains("انتخاب کارشناس / راننده الزامی است", desk.Browser.LastPage);

        await desk.Browser.Get($"/HIS/Admissions/RenderAdmissinInfo?admissionid={desk.Admission.Id}&fullname=x", ajax: true);
        // Day 35 exceeds every Shamsi month, so the completion date is rejected.
        await desk.Browser.Post("/HIS/Admissions/CreateOrUpdateAdmissinInfo", new() { ["AdmissionId"] = desk.Admission.Id.ToString(), ["PersianCompleteDate"] = "1403/02/35" });
        Assert.Contains("تاریخ تکمیل صحیح نیست", desk.Browser.LastPage);

        await desk.Browser.Get($"/HIS/Admissions/ChangeAllInsuranceNo?id={desk.Admission.Id}", ajax: true);
        var numbers = new Dictionary<string, string> { ["PatientID"] = desk.Patient.Id.ToString(), ["InsurerId"] = "1", ["InsuranceNo"] = "1" };
        await desk.Browser.Post("/HIS/Admissions/ChangeAllInsuranceNo", numbers);
        // InsurerId 1 is answered with the message refusing an update for that insurer; no
        // AdmissionId is posted in this form.
        Assert.Contains("بیمه آزاد قابل بروزرسانی نیست", desk.Browser.LastPage);
        numbers["InsurerId"] = desk.Clinic.PrimaryId.ToString();
        numbers["InsuranceNo"] = "";
        await desk.Browser.Post("/HIS/Admissions/ChangeAllInsuranceNo", numbers);
        // With a real insurer but an empty number, the post asks for the insurance number.
        Assert.Contains("لطفا شماره بیمه را تعیین نمایید", desk.Browser.LastPage);

        var free = factory.Add(new Patient { FirstName = "بیمار", LastName = "آزاد", NationalCode = "0000000000" });
        await desk.Browser.Get($"/HIS/Admissions/ChangeAllInsuranceNo?id={AddAdmission(desk.Clinic, free).Id}", ajax: true);
        // For an admission of this patient, even the GET of the bulk form answers with the
        // no-national-code or unknown-insurance message.
        Assert.Contains("بیمار بدون کد ملی یا بیمه ناشناخته است", desk.Browser.LastPage);
    }
}

// Stand-in for the Rasa insurer services (inquiry, coverage, claims) (see Program.cs; the Rasa API token is in RasaApiEndpoints.cs): answers computed from the request, not the real service.
// It knows one account, the settings HealthCare:UserName and HealthCare:Password (stand-in-user /
// stand-in-password when unset): a request with any other user or password is refused (401). The
// insured person and their policy are computed from the national code the request names (any 10
// digits); the sessions that a coverage inquiry opens and the claims registered in them are kept
// in memory, and a claim's covered amount is taken from the person's remaining ceiling until it is
// cancelled.
using System.Collections.Concurrent;
using System.Text;

namespace OutsideServices;

public static class HealthCareEndpoints
{
    private static readonly ConcurrentDictionary<string, string> SessionNationalCodes = new();
    private static readonly ConcurrentDictionary<string, RasaClaim> Claims = new();
    private static int _lastClaimNumber = 100000;
    private static int _lastLetterNumber;

    private static readonly string[] FirstNames = ["علی", "مریم", "حسین", "زهرا", "رضا", "فاطمه", "مهدی", "سارا", "امیر", "نرگس"];
    private static readonly string[] LastNames = ["احمدی", "رضایی", "محمدی", "کریمی", "حسینی", "موسوی", "جعفری", "صادقی", "نوری", "کاظمی"];

    /// <summary>
    /// Maps the stand-in's endpoints under /healthcare.
    /// </summary>
    public static void MapHealthCare(this WebApplication app)
    {
        var userName = app.Configuration["HealthCare:UserName"] ?? "stand-in-user";
        var password = app.Configuration["HealthCare:Password"] ?? "stand-in-password";
        bool Known(RasaAccount account) => account.UserName == userName && account.Password == password;
        var rasa = app.MapGroup("/healthcare/rasa");

        rasa.MapPost("/inquiry", (PersonRequest request) =>
        {
            if (!Known(request))
                return Refused();
            var person = Person.Of(request.NationalCode);
            if (person == null)
                return NotInsured(request.NationalCode);
            var policy = person.Policy();
            return Results.Json(new
            {
                isSuccess = true,
                error = "",
                nationalCode = person.NationalCode,
                firstName = person.FirstName,
                lastName = person.LastName,
                fatherName = person.FatherName,
                birthDate = person.BirthDate,
                gender = person.Gender,
                phoneNumber = person.PhoneNumber,
                image = person.Image(),
                mainInsuredNationalCode = person.NationalCode,
                insurerCompanyName = "رسا",
                policyNumber = "P" + person.NationalCode,
                policyStartDate = policy.Start,
                policyEndDate = policy.End,
                contractNumber = person.ContractNumber,
                contractStatus = "فعال",
                firstInsuranceCompany = person.FirstInsuranceCompany,
                coverageName = "درمان تکمیلی",
                coverageRemainedAmount = Remained(person),
                franchisePercent = person.FranchisePercent
            });
        });

        rasa.MapPost("/coverage", (CoverageRequest request) =>
        {
            if (!Known(request))
                return Refused();
            var person = Person.Of(request.NationalCode);
            if (person == null)
                return NotInsured(request.NationalCode);
            var sessionCode = Guid.NewGuid().ToString("N");
            SessionNationalCodes[sessionCode] = person.NationalCode;
            var policy = person.Policy();
            return Results.Json(new
            {
                isSuccess = true,
                error = "",
                sessionCode,
                contractNumber = person.ContractNumber,
                contractStatus = "فعال",
                policyStartDate = policy.Start,
                policyEndDate = policy.End,
                mainInsuredNationalCode = person.NationalCode,
                firstInsuranceCode = request.InsuranceCode ?? "",
                coverageRemainedAmount = Remained(person),
                franchisePercent = person.FranchisePercent
            });
        });

        rasa.MapPost("/introduction-letters", (LetterRequest request) =>
        {
            if (!Known(request))
                return Refused();
            if (!InSession(request.SessionCode, request.NationalCode))
                return Results.Json(new { isSuccess = false, errorMessage = "جلسه استعلام پوشش برای این بیمه شده معتبر نیست" });
            var now = DateTime.Now;
            return Results.Json(new
            {
                isSuccess = true,
                errorMessage = "",
                claimNumber = "L" + Interlocked.Increment(ref _lastLetterNumber),
                issueDate = now,
                hospitalizationStartDate = now,
                letterStatusName = "صادر شده",
                hospitalizationCause = request.HospitalizationCause,
                doctorName = "نظام پزشکی " + request.RegisterationNo
            });
        });

        rasa.MapPost("/claims", (ClaimRequest request) =>
        {
            if (!Known(request))
                return Refused();
            if (!InSession(request.SessionCode, request.NationalCode))
                return Results.Json(new { isSuccess = false, error = "جلسه استعلام پوشش برای این بیمه شده معتبر نیست" });
            var person = Person.Of(request.NationalCode);
            if (request.CoveredAmount > Remained(person))
                return Results.Json(new { isSuccess = false, error = $"سقف باقیمانده تعهد ({Remained(person)}) کمتر از مبلغ درخواستی است" });
            var claimNumber = Interlocked.Increment(ref _lastClaimNumber).ToString();
            Claims[claimNumber] = new RasaClaim(person.NationalCode, request.CoveredAmount);
            return Results.Json(new { isSuccess = true, error = "", claimNumber });
        });

        rasa.MapPost("/claims/cancel", (CancelRequest request) =>
        {
            if (!Known(request))
                return Refused();
            if (request.ClaimNumber == null || !Claims.TryGetValue(request.ClaimNumber, out var claim))
                return Results.Json(new { isSuccess = false, error = $"پرونده {request.ClaimNumber} یافت نشد" });
            if (!Claims.TryUpdate(request.ClaimNumber, claim with { Cancelled = true }, claim with { Cancelled = false }))
                return Results.Json(new { isSuccess = false, error = $"پرونده {request.ClaimNumber} قبلا ابطال شده است" });
            return Results.Json(new { isSuccess = true, error = "" });
        });
    }

    private static IResult Refused()
    {
        const string error = "نام کاربری یا رمز عبور وب سرویس رسا نادرست است";
        return Results.Json(new { isSuccess = false, error, errorMessage = error }, statusCode: StatusCodes.Status401Unauthorized);
    }

    private static IResult NotInsured(string nationalCode) =>
        Results.Json(new { isSuccess = false, error = $"بیمه شده ای با کد ملی {nationalCode} در سامانه رسا یافت نشد" });

    private static bool InSession(string sessionCode, string nationalCode) =>
        sessionCode != null && SessionNationalCodes.TryGetValue(sessionCode, out var code) && code == nationalCode;

    /// <summary>
    /// The person's ceiling less what their claims not cancelled cover.
    /// </summary>
    private static long Remained(Person person) =>
        person.Ceiling - Claims.Values.Where(w => w.NationalCode == person.NationalCode && !w.Cancelled).Sum(s => s.CoveredAmount);

    private record RasaClaim(string NationalCode, long CoveredAmount, bool Cancelled = false);

    /// <summary>
    /// The insured person whose data follow from the digits of their national code.
    /// </summary>
    private class Person
    {
        private readonly int[] _digits;

        private Person(string nationalCode)
        {
            NationalCode = nationalCode;
            _digits = nationalCode.Select(c => c - '0').ToArray();
        }

        public static Person Of(string nationalCode) =>
            nationalCode?.Length == 10 && nationalCode.All(char.IsAsciiDigit) ? new Person(nationalCode) : null;

        public string NationalCode { get; }
        public string FirstName => FirstNames[_digits[9]];
        public string LastName => LastNames[_digits[8]];
        public string FatherName => FirstNames[(_digits[7] / 2) * 2];
        public DateTime BirthDate => new(1940 + (_digits[0] * 10 + _digits[1]) % 70, 1 + _digits[2], 1 + _digits[3] * 2);
        public int Gender => _digits[9] % 2 == 0 ? 1 : 2;
        public string PhoneNumber => "0912" + NationalCode[3..];
        public string ContractNumber => "RC-" + NationalCode[..3];
        public string FirstInsuranceCompany => _digits[6] % 2 == 0 ? "سلامت" : "تامین اجتماعی";
        public int FranchisePercent => _digits.Sum() % 3 * 10;
        public long Ceiling => (_digits[5] + 1) * 10_000_000L;

        /// <summary>
        /// The policy runs for the current Gregorian year.
        /// </summary>
        public (DateTime Start, DateTime End) Policy()
        {
            var start = new DateTime(DateTime.Today.Year, 1, 1);
            return (start, start.AddYears(1).AddDays(-1));
        }

        /// <summary>
        /// The person's card photo: a small SVG with their name and national code, in Base64.
        /// </summary>
        public string Image() => Convert.ToBase64String(Encoding.UTF8.GetBytes(
            $"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"160\" height=\"60\"><text x=\"8\" y=\"25\">{FirstName} {LastName}</text><text x=\"8\" y=\"50\">{NationalCode}</text></svg>"));
    }

    private class RasaAccount
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string EconomicCode { get; set; }
    }

    private class PersonRequest : RasaAccount
    {
        public string NationalCode { get; set; }
    }

    private class CoverageRequest : PersonRequest
    {
        public string InsuranceCode { get; set; }
    }

    private class LetterRequest : PersonRequest
    {
        public string SessionCode { get; set; }
        public string RegisterationNo { get; set; }
        public string HospitalizationCause { get; set; }
    }

    private class ClaimRequest : PersonRequest
    {
        public string SessionCode { get; set; }
        public long CoveredAmount { get; set; }
    }

    private class CancelRequest : RasaAccount
    {
        public string ClaimNumber { get; set; }
    }
}

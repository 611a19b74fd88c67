// Stand-in for the IHIO/SAMAD web service of the health insurer (see Program.cs): answers computed from the request, not the real service.
//
// Rules a tester can follow (every answer is {resCode, resMessage, info}; resCode 1 = done, 0 = refused):
// - Login: any user name; the right password is the user name written backwards
//   (user "clinic7" → password "7cinilc"). Any other password is refused.
// - Two-step users are those whose user name starts with "otp" (any case). Their login answers
//   info.isTwoStep = true and "sends" a one-time code: the last 4 characters of the user name
//   (user "otp4821" → code "4821"). Other users get their token with the login itself.
// - A token (kept in memory, 8 hours) goes in "Authorization: Bearer …"; every call below the
//   login needs one. POST /Token renews: it gives a new token for the login when the user is
//   one-step, or when the token it was sent is still live; the old token then stops working.
// - Partner ids are numbers computed from the user name; sub-partners and c-parties from their ids.
// - An inquiry (InquiryPatient, CitizenSession, SubscriptionReview) answers from the national code it
//   was sent (10 digits with a valid check digit, else refused); the price is computed from the
//   c-party item id and the count, the insurer paying 70%.
// - RegisterReceptionSamad answers a new SAMAD code, kept in memory; InquiryPatient for the same
//   national code lists it in info.samadCodes.
using System.Collections.Concurrent;

namespace OutsideServices;

public static class IhioEndpoints
{
    private const int OrgSharePercentage = 70;
    private static readonly TimeSpan TokenLife = TimeSpan.FromHours(8);
    private static readonly ConcurrentDictionary<string, (string UserName, DateTime Expiration)> Tokens = new();
    private static readonly ConcurrentDictionary<string, string> CpartySessions = new();
    private static readonly ConcurrentDictionary<string, ConcurrentQueue<string>> SamadCodes = new();
    private static int _samadSequence;

    public record Login(string UserName, string Password, string Otp, string Token);
    public record Citizen(string CpartySessionId, string NationalCode);
    public record Subscription(string NationalCode, int Type, string CpartyItemId, int Qty, string Code);
    public record Reception(string NationalCode, int PartnerId, int CPartyId);

    /// <summary>
    /// Maps the stand-in's endpoints under /ihio.
    /// </summary>
    public static void MapIhio(this WebApplication app)
    {
        var ihio = app.MapGroup("/ihio");

        ihio.MapPost("/CreateCPartySession", (Login login) =>
        {
            if (!RightPassword(login))
                return WrongLogin();
            var twoStep = IsTwoStep(login.UserName);
            var info = PartnerInfo(login.UserName, twoStep);
            if (twoStep)
                return Answer(1, "کد تایید به تلفن همراه ثبت شده ارسال شد", info);
            var (token, expiration) = NewToken(login.UserName);
            return Answer(1, "نشست باز شد", info with { token = token, expiration = expiration });
        });

        ihio.MapPost("/CPartySessionOtp", (Login login) =>
        {
            if (!RightPassword(login))
                return WrongLogin();
            if (!IsTwoStep(login.UserName))
                return Answer(0, "احراز هویت دو مرحله ای برای این کاربر فعال نیست");
            if (login.Otp?.Trim() != OtpOf(login.UserName))
                return Answer(0, "کد تایید نادرست است");
            var (token, expiration) = NewToken(login.UserName);
            return Answer(1, "ورود با کد تایید انجام شد", PartnerInfo(login.UserName, true) with { token = token, expiration = expiration });
        });

        ihio.MapPost("/Token", (Login login) =>
        {
            if (!RightPassword(login))
                return WrongLogin();
            var live = UserOf(login.Token) == login.UserName;
            if (IsTwoStep(login.UserName) && !live)
                return Answer(0, "احراز هویت دو مرحله ای فعال است: ابتدا کد تایید را درخواست و وارد کنید");
            if (login.Token != null)
                Tokens.TryRemove(login.Token, out _);
            var (token, expiration) = NewToken(login.UserName);
            return Answer(1, "توکن جدید صادر شد", new { token, expiration });
        });

        ihio.MapPost("/CpartyIdentification", (HttpRequest request) =>
        {
            var userName = UserOf(BearerOf(request));
            if (userName == null)
                return NoToken();
            var cpartySessionId = Guid.NewGuid().ToString("N");
            CpartySessions[cpartySessionId] = userName;
            return Answer(1, "نشست طرف قرارداد باز شد", new { cpartySessionId });
        });

        ihio.MapPost("/CitizenSession", (HttpRequest request, Citizen citizen) =>
        {
            var userName = UserOf(BearerOf(request));
            if (userName == null)
                return NoToken();
            if (citizen.CpartySessionId == null || !CpartySessions.TryGetValue(citizen.CpartySessionId, out var owner) || owner != userName)
                return Answer(0, "نشست طرف قرارداد معتبر نیست");
            if (!ValidNationalCode(citizen.NationalCode))
                return WrongNationalCode();
            var person = Person(citizen.NationalCode);
            return Answer(1, "نشست بیمار باز شد", new
            {
                citizenSessionId = Guid.NewGuid().ToString("N"),
                nationalCode = citizen.NationalCode,
                person.firstName,
                person.lastName
            });
        });

        ihio.MapGet("/InquiryPatient", (HttpRequest request, string nationalCode) =>
        {
            if (UserOf(BearerOf(request)) == null)
                return NoToken();
            if (!ValidNationalCode(nationalCode))
                return WrongNationalCode();
            var person = Person(nationalCode);
            return Answer(1, "استعلام انجام شد", new
            {
                nationalCode,
                person.firstName,
                person.lastName,
                person.gender,
                person.birthDate,
                person.insuranceBox,
                samadCodes = SamadCodes.TryGetValue(nationalCode, out var codes) ? codes.ToList() : new List<string>()
            });
        });

        ihio.MapPost("/SubscriptionReview", (HttpRequest request, Subscription subscription) =>
        {
            if (UserOf(BearerOf(request)) == null)
                return NoToken();
            if (!ValidNationalCode(subscription.NationalCode))
                return WrongNationalCode();
            var count = Math.Max(subscription.Qty, 1);
            // Each item has a unit price of 50,000 to 1,000,000 rials computed from its id; no item
            // (a reading of the patient's information) costs nothing.
            decimal unitPrice = string.IsNullOrEmpty(subscription.CpartyItemId) ? 0 : 50_000m * (1 + StableNumber(subscription.CpartyItemId) % 20);
            var total = unitPrice * count;
            var orgAmount = total * OrgSharePercentage / 100;
            return Answer(1, "استعلام قیمت انجام شد", new
            {
                price = new
                {
                    calculated = new
                    {
                        total,
                        orgAmount,
                        orgSharePercentage = OrgSharePercentage,
                        insuredAmount = total - orgAmount,
                        maxSupportCoveredCount = count
                    }
                },
                resultMessage = new[]
                {
                    new { type = "INFO", text = $"بیمار {subscription.NationalCode}: {count} عدد از قلم {subscription.CpartyItemId}، سهم سازمان {OrgSharePercentage} درصد" }
                }
            });
        });

        ihio.MapPost("/RegisterReceptionSamad", (HttpRequest request, Reception reception) =>
        {
            if (UserOf(BearerOf(request)) == null)
                return NoToken();
            if (!ValidNationalCode(reception.NationalCode))
                return WrongNationalCode();
            if (reception.PartnerId <= 0 || reception.CPartyId <= 0)
                return Answer(0, "شناسه شریک کاری یا طرف قرارداد نامعتبر است");
            var samadCode = $"{reception.CPartyId}{Interlocked.Increment(ref _samadSequence):D6}";
            SamadCodes.GetOrAdd(reception.NationalCode, _ => new ConcurrentQueue<string>()).Enqueue(samadCode);
            return Answer(1, "پذیرش در سامانه سماد ثبت شد", new { samadCode });
        });

        ihio.MapGet("/FetchSubPartner", (HttpRequest request) =>
        {
            var userName = UserOf(BearerOf(request));
            if (userName == null)
                return NoToken();
            var partnerId = PartnerIdOf(userName);
            return Answer(1, "زیر شریک های کاری", Enumerable.Range(1, 2).Select(i => new
            {
                subPartnerItemId = $"{partnerId}{i:D2}",
                partnerId,
                title = $"زیر شریک کاری {i} از {userName}"
            }));
        });

        ihio.MapGet("/FetchCparty", (HttpRequest request, string id) =>
        {
            if (UserOf(BearerOf(request)) == null)
                return NoToken();
            if (string.IsNullOrWhiteSpace(id))
                return Answer(0, "شناسه زیر شریک کاری خالی است");
            return Answer(1, "همکاران زیر شریک کاری", Enumerable.Range(1, 3).Select(i => new
            {
                cpartyItemId = $"{id}-{i}",
                cPartyId = 100_000 + StableNumber($"{id}-{i}") % 900_000,
                title = $"همکار {i} زیر شریک کاری {id}"
            }));
        });
    }

    private static IResult Answer(int resCode, string resMessage, object info = null)
    {
        return Results.Json(new { resCode, resMessage, info });
    }

    private static IResult WrongLogin() => Answer(0, "نام کاربری یا کلمه عبور نادرست است");

    private static IResult NoToken() => Answer(0, "توکن نامعتبر یا منقضی شده است؛ دوباره وارد شوید");

    private static IResult WrongNationalCode() => Answer(0, "کد ملی نامعتبر است");

    private static bool RightPassword(Login login)
    {
        return !string.IsNullOrEmpty(login?.UserName) && login.Password == new string(login.UserName.Reverse().ToArray());
    }

    private static bool IsTwoStep(string userName) => userName.StartsWith("otp", StringComparison.OrdinalIgnoreCase);

    private static string OtpOf(string userName) => userName.Length <= 4 ? userName : userName[^4..];

    private static int PartnerIdOf(string userName) => 100_000 + StableNumber(userName) % 900_000;

    private record PartnerInfoAnswer(bool isTwoStep, int partnerId, int cPartyId, string partnerName, string token, DateTime? expiration);

    private static PartnerInfoAnswer PartnerInfo(string userName, bool twoStep)
    {
        return new PartnerInfoAnswer(twoStep, PartnerIdOf(userName), 100_000 + StableNumber("cparty:" + userName) % 900_000,
            $"شریک کاری {userName}", null, null);
    }

    private static (string Token, DateTime Expiration) NewToken(string userName)
    {
        var token = Guid.NewGuid().ToString("N");
        var expiration = DateTime.UtcNow.Add(TokenLife);
        Tokens[token] = (userName, expiration);
        return (token, expiration);
    }

    /// <summary>
    /// The user of a live token, else null.
    /// </summary>
    private static string UserOf(string token)
    {
        return token != null && Tokens.TryGetValue(token, out var entry) && entry.Expiration > DateTime.UtcNow ? entry.UserName : null;
    }

    private static string BearerOf(HttpRequest request)
    {
        var header = request.Headers.Authorization.ToString();
        return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header[7..].Trim() : null;
    }

    /// <summary>
    /// Ten digits, not all the same, whose last digit is the check digit of the first nine.
    /// </summary>
    private static bool ValidNationalCode(string code)
    {
        if (code is not { Length: 10 } || !code.All(char.IsAsciiDigit) || code.Distinct().Count() == 1)
            return false;
        var sum = Enumerable.Range(0, 9).Sum(i => (code[i] - '0') * (10 - i));
        var remainder = sum % 11;
        return code[9] - '0' == (remainder < 2 ? remainder : 11 - remainder);
    }

    /// <summary>
    /// A person made from the digits of the national code.
    /// </summary>
    private static (string firstName, string lastName, string gender, string birthDate, string insuranceBox) Person(string nationalCode)
    {
        int Digit(int i) => nationalCode[i] - '0';
        var birthDate = $"{1320 + (Digit(3) * 10 + Digit(4)) % 80}/{Digit(5) % 12 + 1:D2}/{(Digit(6) * 10 + Digit(7)) % 29 + 1:D2}";
        return ("بیمه شده", nationalCode[^4..], Digit(8) % 2 == 0 ? "مرد" : "زن", birthDate,
            Digit(2) % 2 == 0 ? "صندوق بیمه همگانی" : "صندوق کارکنان دولت");
    }

    /// <summary>
    /// A number that depends only on the text (FNV-1a), so an id gives the same answer on every run.
    /// </summary>
    private static int StableNumber(string text)
    {
        unchecked
        {
            var hash = 2166136261;
            foreach (var c in text)
                hash = (hash ^ c) * 16777619;
            return (int)(hash & 0x7fffffff);
        }
    }
}

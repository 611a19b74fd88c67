// Stand-in for the Bank Melli's (Jafam) claim service (see Program.cs): answers computed from the request, not the real service.
// It knows one account, the settings Bmi:UserName and Bmi:Password (stand-in-user /
// stand-in-password when unset): a request with any other user or password is refused (401). An
// inquiry (validity "Validity") answers the insured employee computed from the prescription code
// it was sent; any other validity registers the prescription under a new validation code, kept in
// memory, that a later delete names to cancel it. A prescription code registered and not cancelled
// is refused as a duplicate.
using System.Collections.Concurrent;
using System.Text.Json.Serialization;

namespace OutsideServices;

public static class BmiEndpoints
{
    private static readonly ConcurrentDictionary<string, Registration> Registrations = new();
    private static int _lastValidationCode = 5000000;

    private static readonly string[] FirstNames = ["علی", "مریم", "حسین", "زهرا", "رضا", "فاطمه", "مهدی", "سارا", "امیر", "نرگس"];
    private static readonly string[] LastNames = ["احمدی", "رضایی", "محمدی", "کریمی", "حسینی", "موسوی", "جعفری", "صادقی", "نوری", "کاظمی"];

    /// <summary>
    /// Maps the stand-in's endpoints under /bmi.
    /// </summary>
    public static void MapBmi(this WebApplication app)
    {
        var userName = app.Configuration["Bmi:UserName"] ?? "stand-in-user";
        var password = app.Configuration["Bmi:Password"] ?? "stand-in-password";
        bool Known(Account account) => account.UserName == userName && account.Password == password;
        var bmi = app.MapGroup("/bmi");

        bmi.MapPost("/prescriptions", (PrescriptionRequest request) =>
        {
            if (!Known(request))
                return Refused();
            if (string.IsNullOrWhiteSpace(request.PrescriptionCode))
                return Error(StatusCodes.Status400BadRequest, "کد نسخه (کد ملی / کد پرسنلی بیمه شده) ارسال نشده است");
            var employee = EmployeeOf(request.PrescriptionCode);
            if (request.Validity == "Validity")
                return Answer("200", $"{employee.Name} دارای پوشش بیمه ای است", new Message { Employee = employee });

            var items = request.Items ?? [];
            if (items.Count == 0)
                return Error(StatusCodes.Status400BadRequest, "نسخه بدون خدمت قابل ثبت نیست");
            var registered = Registrations.Values.FirstOrDefault(f => f.PrescriptionCode == request.PrescriptionCode && !f.Cancelled);
            if (registered != null)
                return Error(StatusCodes.Status409Conflict, $"این نسخه قبلا با کد رهگیری {registered.ValidationCode} ثبت شده است",
                    new Message { IsDuplicate = "1", ValidationCode = registered.ValidationCode, Employee = employee });
            var validationCode = Interlocked.Increment(ref _lastValidationCode).ToString();
            Registrations[validationCode] = new Registration(validationCode, request.PrescriptionCode);
            return Answer("200", $"نسخه با کد رهگیری {validationCode} ثبت شد", new Message
            {
                IsDuplicate = "0",
                ValidationCode = validationCode,
                Employee = employee,
                Doctor = new Doctor { Title = request.RegistrationNo == "*" ? "پزشک عمومی" : "نظام پزشکی " + request.RegistrationNo },
                Items = items.Select(s => new Item { Jc = s.Jc, Cn = s.Cn, Tp = s.Tp, Pe = s.Ep, Desc = [] }).ToList(),
                Alerts = []
            });
        });

        bmi.MapPost("/prescriptions/delete", (DeleteRequest request) =>
        {
            if (!Known(request))
                return Refused();
            if (request.ValidationCode == null || !Registrations.TryGetValue(request.ValidationCode, out var registration)
                || registration.PrescriptionCode != request.PrescriptionCode)
                return Error(StatusCodes.Status404NotFound, $"نسخه ای با کد رهگیری {request.ValidationCode} و کد نسخه {request.PrescriptionCode} یافت نشد");
            if (!Registrations.TryUpdate(request.ValidationCode, registration with { Cancelled = true }, registration with { Cancelled = false }))
                return Error(StatusCodes.Status409Conflict, $"نسخه {request.ValidationCode} قبلا ابطال شده است");
            return Answer("200", $"نسخه {request.ValidationCode} ابطال شد", null);
        });
    }

    private static IResult Answer(string code, string name, Message message) =>
        Results.Json(new Reply { Status = "ok", Code = code, Name = name, Message = message });

    private static IResult Error(int statusCode, string name, Message message = null) =>
        Results.Json(new Reply { Status = "error", Code = statusCode.ToString(), Name = name, Message = message }, statusCode: statusCode);

    private static IResult Refused() =>
        Error(StatusCodes.Status401Unauthorized, "نام کاربری یا رمز عبور سرویس بانک ملی نادرست است");

    /// <summary>
    /// The insured employee whose data follow from the characters of the prescription code.
    /// </summary>
    private static Employee EmployeeOf(string prescriptionCode)
    {
        var sum = prescriptionCode.Sum(c => c);
        return new Employee
        {
            Name = FirstNames[sum % 10] + " " + LastNames[sum / 10 % 10],
            Code = prescriptionCode,
            Personnel = (sum * 7919 % 1000000).ToString("D6"),
            Group = sum % 2 == 0 ? "شاغل" : "بازنشسته",
            SpecialGroup = "0",
            IsRetired = sum % 2 == 0 ? "0" : "1"
        };
    }

    private record Registration(string ValidationCode, string PrescriptionCode, bool Cancelled = false);

    private class Account
    {
        [JsonPropertyName("economic_code")] public string EconomicCode { get; set; }
        [JsonPropertyName("username")] public string UserName { get; set; }
        [JsonPropertyName("password")] public string Password { get; set; }
        [JsonPropertyName("location_code")] public int LocationCode { get; set; }
    }

    private class PrescriptionRequest : Account
    {
        [JsonPropertyName("prescription_code")] public string PrescriptionCode { get; set; }
        [JsonPropertyName("prescription_type")] public string PrescriptionType { get; set; }
        [JsonPropertyName("validity")] public string Validity { get; set; }
        [JsonPropertyName("registration_no")] public string RegistrationNo { get; set; }
        [JsonPropertyName("total_price")] public int TotalPrice { get; set; }
        [JsonPropertyName("payment")] public int Payment { get; set; }
        [JsonPropertyName("items")] public List<RequestItem> Items { get; set; }
    }

    private class RequestItem
    {
        [JsonPropertyName("jc")] public string Jc { get; set; }
        [JsonPropertyName("cn")] public string Cn { get; set; }
        [JsonPropertyName("tp")] public string Tp { get; set; }
        [JsonPropertyName("ep")] public string Ep { get; set; }
    }

    private class DeleteRequest : Account
    {
        [JsonPropertyName("prescription_code")] public string PrescriptionCode { get; set; }
        [JsonPropertyName("validation_code")] public string ValidationCode { get; set; }
    }

    private class Reply
    {
        [JsonPropertyName("status")] public string Status { get; set; }
        [JsonPropertyName("code")] public string Code { get; set; }
        [JsonPropertyName("name")] public string Name { get; set; }
        [JsonPropertyName("message")] public Message Message { get; set; }
    }

    private class Message
    {
        [JsonPropertyName("is_duplicate")] public string IsDuplicate { get; set; }
        [JsonPropertyName("validation_code")] public string ValidationCode { get; set; }
        [JsonPropertyName("employee")] public Employee Employee { get; set; }
        [JsonPropertyName("doctor")] public Doctor Doctor { get; set; }
        [JsonPropertyName("items")] public List<Item> Items { get; set; }
        [JsonPropertyName("alerts")] public List<string> Alerts { get; set; }
    }

    private class Employee
    {
        [JsonPropertyName("name")] public string Name { get; set; }
        [JsonPropertyName("code")] public string Code { get; set; }
        [JsonPropertyName("personnel")] public string Personnel { get; set; }
        [JsonPropertyName("group")] public string Group { get; set; }
        [JsonPropertyName("special_group")] public string SpecialGroup { get; set; }
        [JsonPropertyName("is_retired")] public string IsRetired { get; set; }
    }

    private class Doctor
    {
        [JsonPropertyName("title")] public string Title { get; set; }
    }

    private class Item
    {
        [JsonPropertyName("jc")] public string Jc { get; set; }
        [JsonPropertyName("cn")] public string Cn { get; set; }
        [JsonPropertyName("tp")] public string Tp { get; set; }
        [JsonPropertyName("pe")] public string Pe { get; set; }
        [JsonPropertyName("desc")] public List<string> Desc { get; set; }
    }
}

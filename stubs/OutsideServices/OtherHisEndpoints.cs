// Stand-in for the doctor list of another HIS (see Program.cs): answers computed from the request, not the real service.
using System.Text.Json;

namespace OutsideServices;

public static class OtherHisEndpoints
{
    // The login of this other HIS, sent in the userName, password and organization headers (the
    // import form of /Admin/Convert/CreateFromExamDoctor takes it). Any other is refused.
    public const string UserName = "his-user";
    public const string Password = "his-password";
    public const string Organization = "his-org";

    // How many doctors this other HIS has; the request pages through them.
    public const int DoctorCount = 12;

    /// <summary>
    /// Maps the stand-in's endpoints under /his.
    /// </summary>
    public static void MapOtherHis(this WebApplication app)
    {
        // A page of the doctor list: `counts` doctors of page `page`, each with a national code
        // of its own place in the list.
        app.MapPost("/his/api/doctors/list-doctors-by-kind-dep", async (HttpRequest request) =>
        {
            var headers = request.Headers;
            if (headers["userName"] != UserName || headers["password"] != Password || headers["organization"] != Organization)
                return Results.Json(new { message = "نام کاربری، رمز عبور یا سازمان درست نیست" }, statusCode: 401);
            var sent = await JsonSerializer.DeserializeAsync<JsonElement>(request.Body);
            var counts = sent.TryGetProperty("counts", out var c) ? c.GetInt32() : 0;
            var page = sent.TryGetProperty("page", out var p) ? p.GetInt32() : 0;
            if (counts < 1 || page < 1)
                return Results.Json(new { message = "تعداد و صفحه باید بزرگ تر از صفر باشند" }, statusCode: 400);
            var first = (long)(page - 1) * counts + 1;
            var doctorList = new List<object>();
            for (var n = first; n < first + counts && n <= DoctorCount; n++)
                doctorList.Add(new { nationalCode = NationalCode(n), firstname = "پزشک", lastname = $"شماره {n}", mobile = $"0912{n:D7}" });
            return Results.Json(new { result = new { doctorList } });
        });
    }

    /// <summary>
    /// A valid national code for the n-th doctor: nine digits from n and the check digit.
    /// </summary>
    private static string NationalCode(long n)
    {
        var digits = (300000000 + n * 1013).ToString();
        var sum = digits.Select((d, i) => (d - '0') * (10 - i)).Sum() % 11;
        return digits + (sum < 2 ? sum : 11 - sum);
    }
}

// Stand-in for the Saman's PC-POS payment service (see Program.cs): answers computed from the request, not the real service.
using System.Collections.Concurrent;
using System.Text.Json;
using Microsoft.AspNetCore.WebUtilities;

namespace OutsideServices;

public static class SamanKishEndpoints
{
    // The login that the program's client (SamanKish) is written with: its Basic client
    // credential and the password grant's user. Any other is refused.
    private const string ClientCredentials = "<client-credentials>";
    private const string UserName = "<username>";
    private const string Password = "<password>";

    // The client reads the answers with System.Text.Json's defaults: names as they stand.
    private static readonly JsonSerializerOptions AsWritten = new();
    private static readonly JsonSerializerOptions AnyCase = new() { PropertyNameCaseInsensitive = true };

    private static readonly ConcurrentDictionary<string, DateTime> Tokens = new();
    private static readonly ConcurrentDictionary<string, DateTime> Identifiers = new();
    private static readonly ConcurrentDictionary<string, Payment> Payments = new();
    private static int _lastIdentifier;

    /// <summary>
    /// Maps the stand-in's endpoints under /seppay.
    /// </summary>
    public static void MapSamanKish(this WebApplication app)
    {
        // The identity service: a password grant with the client's Basic credential gives a
        // bearer token for the PC-POS service.
        app.MapPost("/seppay/idn/connect/token", async (HttpRequest request) =>
        {
            var form = QueryHelpers.ParseQuery(await new StreamReader(request.Body).ReadToEndAsync());
            var scopes = form["scope"].ToString().Split(' ');
            if (request.Headers.Authorization.ToString() != "Basic " + ClientCredentials)
                return Results.Json(new { error = "invalid_client" }, AsWritten, statusCode: 401);
            if (form["grant_type"] != "password" || form["username"] != UserName || form["password"] != Password || !scopes.Contains("SepCentralPcPos"))
                return Results.Json(new { error = "invalid_grant" }, AsWritten, statusCode: 400);
            var token = Guid.NewGuid().ToString("N");
            Tokens[token] = DateTime.Now.AddHours(1);
            return Results.Json(new { access_token = token, expires_in = 3600, token_type = "Bearer" }, AsWritten);
        });

        // A new identifier for the next payment.
        app.MapPost("/seppay/cpcpos/v1/PcPosTransaction/ReciveIdentifier", (HttpRequest request) =>
        {
            if (!Authorized(request))
                return Refused();
            var identifier = Interlocked.Increment(ref _lastIdentifier).ToString("D12");
            Identifiers[identifier] = DateTime.Now;
            return Results.Json(new { IsSuccess = true, ErrorCode = 0, ErrorDescription = (string)null, Data = new { Identifier = identifier } }, AsWritten);
        });

        // Starts a payment on the terminal under an identifier given above; the card is never
        // read here, so the payment stays unpaid.
        app.MapPost("/seppay/cpcpos/v1/PcPosTransaction/StartPayment", async (HttpRequest request) =>
        {
            if (!Authorized(request))
                return Refused();
            var sent = await JsonSerializer.DeserializeAsync<PaymentRequest>(request.Body, AnyCase);
            if (string.IsNullOrEmpty(sent.TerminalID) || !long.TryParse(sent.Amount, out var amount) || amount <= 0)
                return Failed(sent, 3, "شماره پایانه یا مبلغ معتبر نیست");
            var payment = new Payment(sent.Identifier, sent.TerminalID, sent.Amount, sent.ResNum, sent.AccountType, sent.TransactionType, DateTime.Now);
            if (sent.Identifier == null || !Identifiers.ContainsKey(sent.Identifier) || !Payments.TryAdd(sent.Identifier, payment))
                return Failed(sent, 2, "شناسه تراکنش معتبر نیست");
            return Results.Json(new
            {
                sent.TerminalID, sent.Amount, sent.AccountType, sent.ResNum, sent.Identifier, sent.userNotifiable, sent.TransactionType,
                IsSuccess = true, ErrorCode = 0, ErrorDescription = (string)null, Data = Data(payment)
            }, AsWritten);
        });

        // The state of a payment, found by its identifier or by the terminal and reservation
        // number (the admission) of the last payment that carried them: always unpaid (a cancel
        // of the pending request leaves it so).
        app.MapPost("/seppay/cpcpos/v1/PcPosTransaction/Inquery", async (HttpRequest request) =>
        {
            if (!Authorized(request))
                return Refused();
            var sent = await JsonSerializer.DeserializeAsync<PaymentRequest>(request.Body, AnyCase);
            var payment = sent.Identifier != null
                ? Payments.GetValueOrDefault(sent.Identifier)
                : Payments.Values.Where(p => p.TerminalID == sent.TerminalID && p.ResNum == sent.ResNum).MaxBy(p => p.CreateOn);
            if (payment == null || payment.TerminalID != sent.TerminalID)
                return Failed(sent, 4, "تراکنش پیدا نشد");
            return Results.Json(new
            {
                payment.TerminalID, payment.Amount, payment.AccountType, payment.ResNum, payment.Identifier, payment.TransactionType,
                IsSuccess = true, ErrorCode = 0, ErrorDescription = (string)null, Data = Data(payment)
            }, AsWritten);
        });
    }

    private static bool Authorized(HttpRequest request)
    {
        var header = request.Headers.Authorization.ToString();
        return header.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase) && Tokens.TryGetValue(header[7..], out var expires) && expires > DateTime.Now;
    }

    private static IResult Refused() =>
        Results.Json(new { IsSuccess = false, ErrorCode = 401, ErrorDescription = "توکن معتبر نیست" }, AsWritten, statusCode: 401);

    private static IResult Failed(PaymentRequest sent, int errorCode, string description) =>
        Results.Json(new { sent.TerminalID, sent.Identifier, sent.ResNum, IsSuccess = false, ErrorCode = errorCode, ErrorDescription = description }, AsWritten);

    private static object Data(Payment payment) => new
    {
        payment.Identifier, payment.TerminalID, TransactionType = payment.TransactionType.ToString(), AccountType = payment.AccountType.ToString(),
        payment.CreateOn, payment.ResNum, payment.Amount, State = 0, StateDescription = "UNPAID", ResponseDescription = "پرداخت نشده"
    };

    private record Payment(string Identifier, string TerminalID, string Amount, string ResNum, int AccountType, int TransactionType, DateTime CreateOn);

    private class PaymentRequest
    {
        public string TerminalID { get; set; }
        public string Amount { get; set; }
        public int AccountType { get; set; }
        public string ResNum { get; set; }
        public string Identifier { get; set; }
        public JsonElement? userNotifiable { get; set; }
        public int TransactionType { get; set; }
    }
}

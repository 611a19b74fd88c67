// Example: Saman's PC-POS client (SamanKish) against the stand-in (stubs/OutsideServices): a
// token, a started payment and its inquiry, each answer printed. Start the stand-in first with
//     dotnet run --project stubs/OutsideServices --urls http://127.0.0.1:5080
// then run this with
//     dotnet run --project stubs/SamanKishExample
// (another address: --SamanKish:IdentityUrl=... --SamanKish:PcPosUrl=...).
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SamanKish.Repository;

Console.OutputEncoding = System.Text.Encoding.UTF8;
var configuration = new ConfigurationBuilder()
    .AddInMemoryCollection(new Dictionary<string, string>
    {
        ["SamanKish:IdentityUrl"] = "http://127.0.0.1:5080/seppay/idn",
        ["SamanKish:PcPosUrl"] = "http://127.0.0.1:5080/seppay/cpcpos"
    })
    .AddCommandLine(args)
    .Build();
using var logging = LoggerFactory.Create(b => b.AddSimpleConsole());
var client = new SamanKishRepository(logging.CreateLogger<SamanKishRepository>(), configuration);

var token = await client.GetTokenAsync();
if (token == null)
{
    Console.WriteLine("GetTokenAsync: no token (is the stand-in running at " + configuration["SamanKish:IdentityUrl"] + "?)");
    return 1;
}
Console.WriteLine($"GetTokenAsync: {token.token_type} {token.access_token}, expires in {token.expires_in} s");

var payment = await client.StartPaymentAsync("250000", 1001, "T-1001", "بیمار نمونه");
Console.WriteLine($"StartPaymentAsync: IsSuccess {payment.IsSuccess}, ErrorCode {payment.ErrorCode}, Identifier {payment.Identifier}, " +
    $"terminal {payment.TerminalID}, amount {payment.Amount}, ResNum {payment.ResNum}, state {payment.Data?.StateDescription}");

var inquiry = await client.InqueryAsync(payment.TerminalID, payment.Identifier);
Console.WriteLine($"InqueryAsync: IsSuccess {inquiry.IsSuccess}, ErrorCode {inquiry.ErrorCode}, Identifier {inquiry.Data?.Identifier}, " +
    $"state {inquiry.Data?.State} {inquiry.Data?.StateDescription} ({inquiry.Data?.ResponseDescription})");
return 0;

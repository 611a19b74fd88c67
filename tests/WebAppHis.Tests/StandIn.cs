using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using OutsideServices;

namespace WebAppHis.Tests;

/// <summary>
/// The stand-in for the outside web services (stubs/OutsideServices), started once for the whole
/// run on a free port of this machine; the program's settings point at it.
/// </summary>
public static class StandIn
{
    private static readonly Lazy<string> Started = new(() =>
    {
        var app = StandInServer.Build(["--urls", "http://127.0.0.1:0"]);
        app.StartAsync().GetAwaiter().GetResult();
        return app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
    });

    public static string Url => Started.Value;
}

// Stand-in server for the web services of other organisations that the program calls and that
// can't be reached here: the insurers' services (IHIO/SAMAD, Rasa, Bank Melli), the car and driver
// API, another HIS's doctor list and Saman's PC-POS payment service. It is not their code: each
// answer is computed from the request, so the program's clients can be run against it.
// Start it with: dotnet run --project stubs/OutsideServices --urls http://127.0.0.1:5080
namespace OutsideServices;

public static class StandInServer
{
    public static async Task Main(string[] args)
    {
        await Build(args).RunAsync();
    }

    /// <summary>
    /// The stand-in with every service mapped under its own path prefix.
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        app.MapIhio();
        app.MapHealthCare();
        app.MapRasaApi();
        app.MapBmi();
        app.MapCarDriver();
        app.MapOtherHis();
        app.MapSamanKish();
        return app;
    }
}

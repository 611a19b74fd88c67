// Stand-in for the Rasa insurer API's token service (see Program.cs): answers computed from the request, not the real service.
namespace OutsideServices;

public static class RasaApiEndpoints
{
    /// <summary>
    /// Maps the stand-in's endpoints under /rasa-api.
    /// </summary>
    public static void MapRasaApi(this WebApplication app)
    {
    }
}

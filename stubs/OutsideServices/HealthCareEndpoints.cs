// Stand-in for the Rasa insurer services (inquiry, coverage, claims) and the Rasa API token (see Program.cs): answers computed from the request, not the real service.
namespace OutsideServices;

public static class HealthCareEndpoints
{
    /// <summary>
    /// Maps the stand-in's endpoints under /healthcare.
    /// </summary>
    public static void MapHealthCare(this WebApplication app)
    {
    }
}

// Stand-in for the IHIO/SAMAD web service of the health insurer (see Program.cs): answers computed from the request, not the real service.
namespace OutsideServices;

public static class IhioEndpoints
{
    /// <summary>
    /// Maps the stand-in's endpoints under /ihio.
    /// </summary>
    public static void MapIhio(this WebApplication app)
    {
    }
}

// Stand-in for the Saman's PC-POS payment service (see Program.cs): answers computed from the request, not the real service.
namespace OutsideServices;

public static class SamanKishEndpoints
{
    /// <summary>
    /// Maps the stand-in's endpoints under /seppay.
    /// </summary>
    public static void MapSamanKish(this WebApplication app)
    {
    }
}

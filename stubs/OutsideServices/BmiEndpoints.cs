// Stand-in for the Bank Melli's (Jafam) claim service (see Program.cs): answers computed from the request, not the real service.
namespace OutsideServices;

public static class BmiEndpoints
{
    /// <summary>
    /// Maps the stand-in's endpoints under /bmi.
    /// </summary>
    public static void MapBmi(this WebApplication app)
    {
    }
}

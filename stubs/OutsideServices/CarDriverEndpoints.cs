// Stand-in for the car and driver API of ambulance missions (see Program.cs): answers computed from the request, not the real service.
namespace OutsideServices;

public static class CarDriverEndpoints
{
    /// <summary>
    /// Maps the stand-in's endpoints under /cars.
    /// </summary>
    public static void MapCarDriver(this WebApplication app)
    {
    }
}

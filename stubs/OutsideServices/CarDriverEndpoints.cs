// Stand-in for the car and driver API of ambulance missions (see Program.cs): answers computed from the request, not the real service.
// Every request must carry the headers x-api-token and x-api-access-key with the settings
// ExternalApiSettings:ApiToken and ExternalApiSettings:ApiAccessKey (stand-in-token /
// stand-in-key when unset, the values the program's appsettings.json sends); otherwise it is
// refused (401). The drivers and their cars are the ones posted to /cars/drivers, kept in memory;
// GET /cars/drivers lists them as JSON (only the user's when ?userId= is given).
using System.Collections.Concurrent;

namespace OutsideServices;

public static class CarDriverEndpoints
{
    private static readonly ConcurrentDictionary<int, CarDriver> Drivers = new();
    private static int _lastId;

    /// <summary>
    /// Maps the stand-in's endpoints under /cars.
    /// </summary>
    public static void MapCarDriver(this WebApplication app)
    {
        var token = app.Configuration["ExternalApiSettings:ApiToken"] ?? "stand-in-token";
        var accessKey = app.Configuration["ExternalApiSettings:ApiAccessKey"] ?? "stand-in-key";
        var cars = app.MapGroup("/cars");
        cars.AddEndpointFilter(async (context, next) =>
        {
            var headers = context.HttpContext.Request.Headers;
            return headers["x-api-token"] == token && headers["x-api-access-key"] == accessKey
                ? await next(context)
                : Results.Json(new { error = "x-api-token / x-api-access-key نادرست است" }, statusCode: StatusCodes.Status401Unauthorized);
        });

        cars.MapGet("/drivers", (string userId = null) =>
            Results.Json(Drivers.Values
                .Where(w => string.IsNullOrEmpty(userId) || w.UserId == userId)
                .OrderBy(o => o.Id)
                .Select(s => new { s.Id, Name = s.CarName + " - " + s.Plaque, s.UserId, s.DriverName, s.CarName, s.Plaque })));

        cars.MapPost("/drivers", (CarDriver driver) =>
        {
            if (string.IsNullOrWhiteSpace(driver.DriverName) || string.IsNullOrWhiteSpace(driver.Plaque))
                return Results.Json(new { error = "نام راننده و پلاک خودرو لازم است" }, statusCode: StatusCodes.Status400BadRequest);
            var saved = driver with { Id = Interlocked.Increment(ref _lastId) };
            Drivers[saved.Id] = saved;
            return Results.Json(saved, statusCode: StatusCodes.Status201Created);
        });
    }

    private record CarDriver(int Id, string UserId, string DriverName, string CarName, string Plaque);
}

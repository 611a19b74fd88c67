// Stand-in for the Rasa insurer API's token service (see Program.cs): answers computed from the request, not the real service.
//
// Rules a tester can follow: POST /rasa-api/token with {userName, password}. The right password is
// the user name written backwards (client "clinic7" → "7cinilc"), and the login that the program's
// Rasa token test (IhioController.RasaToken) is written with is taken too; it answers a new token
// {access_token, token_type, expires_in}. Any other login is refused with HTTP 401 and
// {error, error_description}.
namespace OutsideServices;

public static class RasaApiEndpoints
{
    public record TokenRequest(string UserName, string Password);

    // The login that the program's Rasa token test is written with.
    private const string TestUserName = "sample_client";
    private const string TestPassword = "YOUR_PASSWORD_HERE";

    /// <summary>
    /// Maps the stand-in's endpoints under /rasa-api.
    /// </summary>
    public static void MapRasaApi(this WebApplication app)
    {
        app.MapPost("/rasa-api/token", (TokenRequest request) =>
        {
            if (!(request?.UserName == TestUserName && request.Password == TestPassword)
                && (string.IsNullOrEmpty(request?.UserName) || request.Password != new string(request.UserName.Reverse().ToArray())))
                return Results.Json(new { error = "invalid_grant", error_description = "نام کاربری یا کلمه عبور نادرست است" },
                    statusCode: StatusCodes.Status401Unauthorized);
            return Results.Json(new { access_token = Guid.NewGuid().ToString("N"), token_type = "Bearer", expires_in = 3600 });
        });
    }
}

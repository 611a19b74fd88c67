/*
 * Posts a user name and password to the token endpoint and reads the answer as RasaToken;
 * connection failures and unreadable answers give null.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.Extensions.Configuration;

namespace Service.RasaApi
{
    /// <summary>
    /// Calls the Rasa API at the address of the setting "RasaApi:BaseUrl".
    /// </summary>
    public class RasaApiClient(HttpClient client, IConfiguration configuration) : IRasaApi
    {
        private readonly string _baseUrl = configuration["RasaApi:BaseUrl"]?.TrimEnd('/');

        public async Task<RasaToken> CreateToken(string userName, string password, CancellationToken cancellationToken)
        {
            try
            {
                // A cancellation is not caught, so the OperationCanceledException reaches the
                // caller.
                using var response = await client.PostAsJsonAsync($"{_baseUrl}/token", new { userName, password }, cancellationToken);
                // The status code is not checked, so an error answer is read as a RasaToken
                // whenever its JSON allows it.
                return await response.Content.ReadFromJsonAsync<RasaToken>(cancellationToken);
            }
            catch (Exception e) when (e is HttpRequestException or JsonException or NotSupportedException)
            {
                return null;
            }
        }
    }
}

using System.Net.Http.Json;

namespace Common.Service
{
    /// <summary>
    /// Calls the REST API of another system (another HIS) with that system's login.
    /// </summary>
    public static class ApiService
    {
        private static readonly HttpClient Client = new();

        /// <summary>
        /// Posts data as JSON to url, with the login in the userName, password and organization
        /// headers, and reads the JSON answer; default when the answer is not a success.
        /// </summary>
        public static async Task<T> GetApiResult<T>(string url, string userName, string password, string organization, object data)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = JsonContent.Create(data) };
            request.Headers.Add("userName", userName);
            request.Headers.Add("password", password);
            request.Headers.Add("organization", organization);
            using var response = await Client.SendAsync(request);
            return response.IsSuccessStatusCode ? await response.Content.ReadFromJsonAsync<T>() : default;
        }

        /// <summary>
        /// The value without the zeros it is padded with on the left.
        /// </summary>
        public static string RemovePadLeftZero(string value)
        {
            return value?.TrimStart('0');
        }
    }
}

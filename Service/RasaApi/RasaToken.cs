using System.Text.Json.Serialization;

namespace Service.RasaApi
{
    /// <summary>
    /// The Rasa API's answer to a token request: the token, or the error of a refused login.
    /// </summary>
    public class RasaToken
    {
        [JsonPropertyName("access_token")]
        public string AccessToken { get; set; }

        [JsonPropertyName("token_type")]
        public string TokenType { get; set; }

        [JsonPropertyName("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonPropertyName("error")]
        public string Error { get; set; }

        [JsonPropertyName("error_description")]
        public string ErrorDescription { get; set; }
    }
}

/*
 * Token request bodies: TokenRequest carries username and password, and TokenRequestOAuth2 adds
 * the OAuth2 grant_type, client_id and client_secret fields. The lowercase snake_case names match
 * the form field names that OAuth2 clients send.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.HisApi
{
    public class TokenRequest
    {
        [Required]
        public string username { get; set; }
        /// <summary>
        /// Not marked Required, unlike username.
        /// </summary>
        public string password { get; set; }

    }

    public class TokenRequestOAuth2
    {
        /// <summary>
        /// The only required field; under OAuth2 the grant type decides which of the other fields
        /// are needed.
        /// </summary>
        [Required]
        public string grant_type { get; set; }

        public string username { get; set; }
        public string password { get; set; }
        public string client_id { get; set; }

        public string client_secret { get; set; }
    }
}

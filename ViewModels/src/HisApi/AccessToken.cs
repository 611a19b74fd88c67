/*
 * Builds token responses from a JwtSecurityToken, with snake_case JSON keys that match the OAuth2
 * token response fields. Each constructor serializes the token to its compact string form, sets
 * token_type to "Bearer", and computes expires_in as the seconds left until the token's ValidTo.
 */
using Microsoft.IdentityModel.Tokens;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Text.Json.Serialization;

namespace ViewModels.HisApi
{
    public class AccessToken
    {
        [JsonPropertyName("access_token")]
        public string access_token { get; set; }
        [JsonPropertyName("token_type")]
        public string token_type { get; set; }
        [JsonPropertyName("expires_in")]
        public int expires_in { get; set; }

        public AccessToken(JwtSecurityToken securityToken)
        {
            this.access_token = new JwtSecurityTokenHandler().WriteToken(securityToken);
            this.token_type = "Bearer";
            // For a token that expires one hour from now, about 3599.8 seconds remain, and the int
            // cast truncates that to 3599; a token that has already expired yields a negative
            // value.
            this.expires_in = (int)(securityToken.ValidTo - DateTime.UtcNow).TotalSeconds;
        }
    }
    public class AccessTokenOAuth2
    {
        [JsonPropertyName("access_token")]
        public string access_token { get; set; }
        /// <summary>
        /// The constructor never assigns this, so it stays null unless the caller sets it after
        /// construction.
        /// </summary>
        [JsonPropertyName("refresh_token")]
        public string refresh_token { get; set; }
        [JsonPropertyName("token_type")]
        public string token_type { get; set; }
        [JsonPropertyName("expires_in")]
        public int expires_in { get; set; }

        /// <summary>
        /// Same steps as AccessToken; only the extra refresh_token field differs.
        /// </summary>
        public AccessTokenOAuth2(JwtSecurityToken securityToken)
        {
            this.access_token = new JwtSecurityTokenHandler().WriteToken(securityToken);
            this.token_type = "Bearer";
            this.expires_in = (int)(securityToken.ValidTo - DateTime.UtcNow).TotalSeconds;
        }
    }
}

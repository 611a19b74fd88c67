using Microsoft.AspNetCore.Authorization;

namespace Common.Api.Attributes
{
    /// <summary>
    /// [Authorize] through the JWT bearer scheme (the token of api/v1/Token/GetToken in the
    /// Authorization header) instead of the site's cookie; Policy is AuthorizeAttribute's.
    /// </summary>
    public class JwtAuthenticationAttribute : AuthorizeAttribute
    {
        /// <summary>
        /// The name under which Program registers the scheme (JwtBearerDefaults.AuthenticationScheme).
        /// </summary>
        public const string Scheme = "Bearer";

        public JwtAuthenticationAttribute()
        {
            AuthenticationSchemes = Scheme;
        }
    }
}

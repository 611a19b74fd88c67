using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using Service.Api.Contracts;
using ViewModels.HisApi;
using ViewModels.Settings;

namespace Service.Api
{
    /// <summary>
    /// Issues the API's tokens: valid from NotBeforeMinutes after now until ExpirationMinutes after
    /// now, for Issuer and Audience, signed with SecretKey (HMAC-SHA256) and encrypted with
    /// EncrypKey (16 bytes, AES-128). Program validates them with the same settings.
    /// </summary>
    public class JwtService(IOptions<JwtSettings> jwtSettings, IUserClaimsPrincipalFactory<User> claimsFactory) : IJwtService
    {
        public async Task<AccessToken> GenerateTokenAsync(User user)
        {
            var settings = jwtSettings.Value;
            var principal = await claimsFactory.CreateAsync(user);
            var now = DateTime.UtcNow;
            var descriptor = new SecurityTokenDescriptor
            {
                Issuer = settings.Issuer,
                Audience = settings.Audience,
                IssuedAt = now,
                NotBefore = now.AddMinutes(settings.NotBeforeMinutes),
                Expires = now.AddMinutes(settings.ExpirationMinutes),
                SigningCredentials = new SigningCredentials(
                    new SymmetricSecurityKey(Encoding.UTF8.GetBytes(settings.SecretKey)), SecurityAlgorithms.HmacSha256Signature),
                EncryptingCredentials = new EncryptingCredentials(
                    new SymmetricSecurityKey(Encoding.UTF8.GetBytes(settings.EncrypKey)), SecurityAlgorithms.Aes128KW, SecurityAlgorithms.Aes128CbcHmacSha256),
                Subject = new ClaimsIdentity(principal.Claims)
            };
            var token = new JwtSecurityTokenHandler().CreateJwtSecurityToken(descriptor);
            return new AccessToken(token);
        }
    }
}

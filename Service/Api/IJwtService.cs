using Entities.IdentityEntities;
using ViewModels.HisApi;

namespace Service.Api.Contracts
{
    public interface IJwtService
    {
        /// <summary>
        /// A bearer token for the user, with the claims of the site's sign-in (id, name, roles),
        /// signed and encrypted with the keys of JwtSettings.
        /// </summary>
        Task<AccessToken> GenerateTokenAsync(User user);
    }
}

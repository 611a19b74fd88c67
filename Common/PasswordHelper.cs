using Microsoft.AspNetCore.Identity;

namespace Common
{
    public static class PasswordHelper
    {
        /// <summary>
        /// The password hashed as Identity stores and checks it (User.PasswordHash).
        /// </summary>
        public static Task<string> EncryptPasswordAsyncclass(string password)
        {
            return Task.FromResult(new PasswordHasher<object>().HashPassword(null, password));
        }
    }
}

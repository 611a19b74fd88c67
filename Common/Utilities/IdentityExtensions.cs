/*
 * Helpers between ASP.NET Core Identity and MVC: they read a user's id and name from an identity
 * and copy Identity errors into model state.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.Security.Principal;

namespace Common.Utilities
{
    public static class IdentityExtensions
    {
        public static string GetUserId(this IIdentity identity)
        {
            // Returns null for a null identity, for an identity that isn't a ClaimsIdentity, or
            // when there is no NameIdentifier claim.
            return (identity as ClaimsIdentity)?.FindFirst(ClaimTypes.NameIdentifier)?.Value;
        }

        public static string GetUserName(this IIdentity identity)
        {
            return identity?.Name;
        }

        /// <summary>
        /// Each error of an Identity operation becomes a model error of the page.
        /// </summary>
        public static void AddErrorsFromResult(this ModelStateDictionary modelState, IdentityResult result)
        {
            // Errors go under the empty key, so they appear in the validation summary rather than
            // beside a field.
            foreach (var error in result.Errors)
                modelState.AddModelError(string.Empty, error.Description);
        }
    }
}

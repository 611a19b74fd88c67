using System.Security.Claims;

namespace Data
{
    public static class PortalDbContextBulkExtensions
    {
        /// <summary>
        /// Saves the changes made to many tracked rows at once (the invoice screen's close of many
        /// admissions' accounts), in one SaveChangesAsync, which stamps them with the request's
        /// user (the <paramref name="user"/> the callers pass). Closing the admissions' dependent
        /// rows as well is asked by no caller and is not done: true is refused.
        /// </summary>
        public static Task<int> SaveBulkChangesAsync(this PortalDbContext context, ClaimsPrincipal user, string description,
            bool setAdmissionsInpatientAllDependenciesToClosed, CancellationToken cancellationToken = default)
        {
            if (setAdmissionsInpatientAllDependenciesToClosed)
                throw new NotSupportedException("Closing the admissions' dependent rows is not done here.");
            return context.SaveChangesAsync(cancellationToken);
        }
    }
}

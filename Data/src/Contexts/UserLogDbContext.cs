/*
 * Separate EF Core context that exposes only the Audit entity, as the AuditLog set, and keeps an
 * HTTP context accessor without adding save-time behavior of its own.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Entities.BaseEntities;


namespace Data.Contexts
{
    public class UserLogDbContext : DbContext
    {
        private readonly IHttpContextAccessor _accessor;

        public UserLogDbContext(DbContextOptions<UserLogDbContext> options, IHttpContextAccessor accessor) : base(options)
        {
            _accessor = accessor;
        }

        #region -- DbSet

        #region -- Admin

        public virtual DbSet<Audit> AuditLog { get; set; }


        #endregion

        #endregion

    }

}

/*
 * Adds the home-page applications entity to the model through a ModelBuilder extension that the
 * context has to call while building its model.
 */
using Entities.HomeEntities;
using Microsoft.EntityFrameworkCore;

namespace Data.Mappings.HomeMappings
{
    public static class LocalApplicationsConfigs
    {
        /// <summary>
        /// HIS.LocalApplications: the applications and links listed on the home page.
        /// </summary>
        public static void ApplyLocalApplicationsConfig(this ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<LocalApplications>(e =>
            {
                e.HasKey(k => k.LocalAppID);
                e.ToTable("LocalApplications", "HIS");
                // The same whole-second GETDATE() default as the other tables, used when EF sends
                // no InsertDate.
                e.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            });
        }
    }
}

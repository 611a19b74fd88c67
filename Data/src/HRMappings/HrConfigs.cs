using Entities.Hr;
using Microsoft.EntityFrameworkCore;

namespace Data.HRMappings
{
    public static class HrConfigs
    {
        /// <summary>
        /// The HR schema: staff requests to human resources and the months whose
        /// payslips a location has opened. A location or user with rows here cannot be deleted.
        /// </summary>
        public static void ApplyHrConfigs(this ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<HrRequest>(e =>
            {
                e.HasKey(k => k.Id);
                e.ToTable("HrRequest", "HR");
                e.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
                e.HasOne(c => c.Locations).WithMany(l => l.HrRequest).HasForeignKey(f => f.LocationId).OnDelete(DeleteBehavior.Restrict);
                e.HasOne(c => c.User).WithMany(u => u.HrRequest).HasForeignKey(f => f.UserId).OnDelete(DeleteBehavior.Restrict);
            });

            modelBuilder.Entity<ActivateFishSalary>(e =>
            {
                e.HasKey(k => k.Id);
                e.ToTable("ActivateFishSalary", "HR");
                e.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
                e.HasOne(c => c.Locations).WithMany(l => l.ActivateFishSalary).HasForeignKey(f => f.LocationId).OnDelete(DeleteBehavior.Restrict);
            });
        }
    }
}

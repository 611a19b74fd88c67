/*
 * Gathers the four CRM entity configurations into one ModelBuilder extension and defines the
 * CrmSMS mapping alongside it.
 */
using Entities.CRM;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.CRMMappings;

public static class CrmConfigs
{
    /// <summary>
    /// Call this from a context's OnModelCreating; a CRM entity whose mapping is not applied here
    /// falls back to EF conventions and loses its CRM schema.
    /// </summary>
    public static void ApplyCrmConfigs(this ModelBuilder modelBuilder)
    {
        modelBuilder.ApplyConfiguration(new ApplyCrmMapping());
        modelBuilder.ApplyConfiguration(new ApplyCrmCustomersMapping());
        modelBuilder.ApplyConfiguration(new ApplyCrmPersonMapping());
        modelBuilder.ApplyConfiguration(new ApplyBlackListPhoneNumberMapping());
    }
}

public class ApplyCrmMapping : IEntityTypeConfiguration<CrmSMS>
{
    public void Configure(EntityTypeBuilder<CrmSMS> builder)
    {
        builder.HasKey(k => k.Id);
        builder.ToTable(name: "CrmSMS", schema: "CRM");
        // Content and Title become 500-character columns, and the database rejects longer values
        // on save.
        builder.Property(p => p.Content).HasMaxLength(maxLength: 500);
        builder.Property(p => p.Title).HasMaxLength(maxLength: 500);

        // Deleting a location that an SMS still references is refused rather than cascaded.
        builder.HasOne(c => c.Locations).WithMany(c => c.CrmSMS).HasForeignKey(f => f.LocationId).OnDelete(DeleteBehavior.NoAction);
    }
}

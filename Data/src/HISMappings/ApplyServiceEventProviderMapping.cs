/*
 * Maps ServiceEventProvider to HIS.ServiceEventProvider, keyed by Id, and ties each row to a
 * service event, a role, a doctor and a provider, none of which cascade deletes.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyServiceEventProviderMapping : IEntityTypeConfiguration<ServiceEventProvider>
{
    public void Configure(EntityTypeBuilder<ServiceEventProvider> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("ServiceEventProvider", "HIS");
        builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        builder.Property(p => p.Description).HasMaxLength(300);

        // Restrict means deleting a service event, role, doctor or provider that still has rows
        // here is refused rather than cascaded, so those rows must be removed or repointed first.
        builder.HasOne(c => c.ServiceEvent).WithMany(a => a.ServiceEventProviders).HasForeignKey(f => f.ServiceEventId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.ServicesEventRoles).WithMany(a => a.ServiceEventProviders).HasForeignKey(f => f.ServiceEvnetRoleId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.Doctors).WithMany(a => a.ServiceEventProviders).HasForeignKey(f => f.DoctorId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.Providers).WithMany(a => a.ServiceEventProviders).HasForeignKey(f => f.ProviderId).OnDelete(DeleteBehavior.Restrict);
    }
}

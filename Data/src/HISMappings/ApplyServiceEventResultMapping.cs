/*
 * Maps ServiceEventResult onto HIS.ServiceEventResult with the same insert-time default and
 * description cap as ServiceEvent. Each result is tied to a service event, a master service and a
 * master service result, all with Restrict deletes.
 */
using Entities.Drugstores;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyServiceEventResultMapping : IEntityTypeConfiguration<ServiceEventResult>
    {
        public void Configure(EntityTypeBuilder<ServiceEventResult> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("ServiceEventResult", "HIS");
            builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            builder.Property(p => p.Description).HasMaxLength(300);
            // Amount is registered without precision or length, so the provider's default column
            // type applies, unlike the explicitly sized amounts on ServiceEvent.
            builder.Property(p => p.Amount);
            builder.HasOne(c => c.ServiceEvent)
             .WithMany(a => a.ServiceEventResult)
             .HasForeignKey(f => f.ServiceEventId)
             .OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.MasterService)
             .WithMany(a => a.ServiceEventResult)
             .HasForeignKey(f => f.MasterServiceId)
             .OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.MasterServiceResult)
                .WithMany(a => a.ServiceEventResult)
                .HasForeignKey(f => f.MasterServiceResultId)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }
}

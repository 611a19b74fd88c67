/*
 * Maps RoutineServiceDetail: each detail row ties one RoutineService to one MasterService with a
 * quantity, a description and a database-stamped InsertDate.
 */
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class RoutineServiceDetailMapping : IEntityTypeConfiguration<RoutineServiceDetail>
{
    public void Configure(EntityTypeBuilder<RoutineServiceDetail> builder)
    {
        builder.ToTable(nameof(RoutineServiceDetail), "HIS");
        builder.HasKey(k => k.Id);
        builder.Property(p => p.Description).HasMaxLength(200);
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // Restrict on both links means neither the routine service nor the master service can be
        // deleted while detail rows reference it.
        builder.HasOne<RoutineService>(r => r.RoutineService).WithMany(c => c.RoutineServiceDetail)
            .HasForeignKey(f => f.RoutineServiceId).OnDelete(DeleteBehavior.Restrict);
        
        builder.HasOne<MasterService>(r => r.MasterService).WithMany(c => c.RoutineServiceDetail)
            .HasForeignKey(f => f.MasterServiceId).OnDelete(DeleteBehavior.Restrict);

        // Quantity is stored as decimal(15,2), so at most two decimal places are kept.
        builder.Property(d => d.Qty).HasPrecision(15, 2);
    }
}

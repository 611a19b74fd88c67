/*
 * Maps MasterServiceResult to a HIS-schema table in which each result row belongs to one
 * MasterService and has a title, a description and a database-stamped InsertDate.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class MasterServiceResultMapping : IEntityTypeConfiguration<MasterServiceResult>
{
    public void Configure(EntityTypeBuilder<MasterServiceResult> builder)
    {
        builder.ToTable(nameof(MasterServiceResult), "HIS");
        builder.HasKey(k => k.Id);
        builder.Property(p => p.Title).HasMaxLength(100);
        builder.Property(p => p.Description).HasMaxLength(200);
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // Restrict stops a master service from being deleted while it still has result rows.
        builder.HasOne<MasterService>(r => r.MasterService).WithMany(c => c.MasterServiceResult).HasForeignKey(f => f.MasterServiceId).OnDelete(DeleteBehavior.Restrict);
    }
}

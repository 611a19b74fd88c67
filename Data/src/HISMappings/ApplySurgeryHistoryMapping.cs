/*
 * Maps SurgeryHistory to a HIS-schema table shaped as a tree through ParentId, in the same way as
 * the disease history mapping.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplySurgeryHistoryMapping : IEntityTypeConfiguration<SurgeryHistory>
{
    public void Configure(EntityTypeBuilder<SurgeryHistory> builder)
    {
        builder.HasKey(k => k.Id);
        builder.ToTable(nameof(SurgeryHistory), "HIS");
        builder.Property(c => c.SurgeryName).HasMaxLength(50);
        // Restrict blocks deleting a node that still has children.
        builder.HasOne<SurgeryHistory>(c => c.Parent).WithMany(a => a.SurgeryHistories).HasForeignKey(f => f.ParentId).OnDelete(DeleteBehavior.Restrict);
    }
}

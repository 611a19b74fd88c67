/*
 * Maps DiseaseHistory to a HIS-schema table arranged as a tree, where a row can link to a parent
 * row.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyDiseaseHistoryMapping : IEntityTypeConfiguration<DiseaseHistory>
{
    public void Configure(EntityTypeBuilder<DiseaseHistory> builder)
    {
        builder.HasKey(k => k.Id);
        builder.ToTable(nameof(DiseaseHistory), "HIS");
        builder.Property(c => c.DiseaseName).HasMaxLength(50);
      
        // Restrict blocks deleting a row that still has children, so a subtree must be removed
        // starting from its leaves.
        builder.HasOne<DiseaseHistory>(c => c.Parent).WithMany(a => a.DiseaseHistories).HasForeignKey(f => f.ParentId).OnDelete(DeleteBehavior.Restrict);
    }
}

/*
 * Maps insurer histories to the HIS schema with a database-stamped insert date and a capped
 * description and name, and links each history to one insurer-location row. The key follows EF
 * Core's naming convention.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class InsurerHistoryMapping : IEntityTypeConfiguration<InsurerHistory>
{
    public void Configure(EntityTypeBuilder<InsurerHistory> builder)
    {
        builder.ToTable(nameof(InsurerHistory), "HIS");

        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        builder.Property(p => p.Description).HasMaxLength(200);
        builder.Property(p => p.HistoryName).HasMaxLength(50);

        builder.Property(p => p.HistoryName).HasMaxLength(50);
        // Restrict blocks deleting an insurer-location row that still has histories.
        builder.HasOne(c => c.InsurersLocations).WithMany(a => a.InsurerHistories).HasForeignKey(f => f.InsurersLocationsId).OnDelete(DeleteBehavior.Restrict);
    }

    #region Constructor

    public InsurerHistoryMapping()
    {

    }
    #endregion
}

/*
 * Maps insurer history details to the HIS schema, keyed on Id, with fixed decimal precision on the
 * technical, professional, anesthesia and fixed cost values, and links each detail to its insurer
 * history.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class InsurerHistoryDetailMapping : IEntityTypeConfiguration<InsurerHistoryDetail>
{
    public void Configure(EntityTypeBuilder<InsurerHistoryDetail> builder)
    {
        builder.ToTable(nameof(InsurerHistoryDetail), "HIS");
          builder.HasKey(k => k.Id);
          // Precision 9 with scale 2 caps these values at 9999999.99, while the fixed cost below,
          // at precision 15 and scale 2, goes up to 9999999999999.99.
          builder.Property(p => p.TechnicalValue).HasPrecision(9, 2);

        builder.Property(p => p.ProfessionalValue).HasPrecision(9, 2);
        builder.Property(p => p.AnesthesiaValue).HasPrecision(9, 2);

        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        builder.Property(p => p.Description).HasMaxLength(200);
        builder.Property(p => p.FixedCostValue).HasPrecision(15,2);

        // Restrict keeps a history from being deleted while details still refer to it.
        builder.HasOne(c => c.InsurerHistory).WithMany(a => a.InsurerHistoryDetails).HasForeignKey(f => f.InsurerHistoryId).OnDelete(DeleteBehavior.Restrict);
    }

    #region Constructor

    public InsurerHistoryDetailMapping()
    {

    }
    #endregion
}

/*
 * Maps TurnRatingRkQuotaDetail to HIS.TurnRatingRkQuotaDetail, keyed by Id, linking one quota
 * (QuotaId) to one lot (LotId) per row, with a whole-second InsertDate default.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyTurnRatingQoutaDetailsMapping : IEntityTypeConfiguration<TurnRatingRkQuotaDetail>
{
    public void Configure(EntityTypeBuilder<TurnRatingRkQuotaDetail> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("TurnRatingRkQuotaDetail", "HIS");

        builder.Property(x => x.Description).HasMaxLength(300);
        builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // Deleting a lot or quota still referenced here is blocked, not cascaded.
        builder.HasOne(c => c.TurnRatingRKLots).WithMany(c => c.TurnRatingRkQuotaDetails).HasForeignKey(f => f.LotId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.TurnRatingQuota).WithMany(c => c.TurnRatingRkQuotaDetails).HasForeignKey(f => f.QuotaId).OnDelete(DeleteBehavior.Restrict);
    }
}

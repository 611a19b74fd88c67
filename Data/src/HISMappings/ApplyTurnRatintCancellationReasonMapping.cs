/*
 * Maps TurnRatingCancellationReason to HIS.TurnRatingCancellationReason, keyed by Id, with 100-
 * and 300-character limits on name and description and a whole-second InsertDate default;
 * receptions reference it through CancellationId.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyTurnRatintCancellationReasonMapping : IEntityTypeConfiguration<TurnRatingCancellationReason>
{
    public void Configure(EntityTypeBuilder<TurnRatingCancellationReason> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("TurnRatingCancellationReason", "HIS");

        builder.Property(x => x.ReasonName).HasMaxLength(100);
        builder.Property(x => x.Description).HasMaxLength(300);
        builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
    }
}

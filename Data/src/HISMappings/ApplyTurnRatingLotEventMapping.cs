/*
 * Maps TurnRatingRKLotEvent to HIS.TurnRatingRKLotEvent, keyed by Id, and each event row points to
 * a reception through TurnId and to a lot through LotId.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyTurnRatingLotEventMapping : IEntityTypeConfiguration<TurnRatingRKLotEvent>
{
    public void Configure(EntityTypeBuilder<TurnRatingRKLotEvent> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("TurnRatingRKLotEvent", "HIS");

        builder.Property(x => x.Description).HasMaxLength(300);
        builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // Both links use Restrict, so a reception or lot that still has events cannot be deleted
        // until those events are gone.
        builder.HasOne(c => c.TurnRatingReception).WithMany(c => c.TurnRatingRkLotEvent).HasForeignKey(f => f.TurnId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.TurnRatingRKLots).WithMany(c => c.TurnRatingRKLotEvents).HasForeignKey(f => f.LotId).OnDelete(DeleteBehavior.Restrict);

    }
}

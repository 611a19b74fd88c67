/*
 * Maps TurnRatingRKLots to HIS.TurnRatingRKLots, keyed by Id, setting column sizes and a
 * whole-second InsertDate default; its links to events and quota details are configured from those
 * sides.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyTurnRatingRkLotsMapping : IEntityTypeConfiguration<TurnRatingRKLots>
{
    public void Configure(EntityTypeBuilder<TurnRatingRKLots> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("TurnRatingRKLots", "HIS");

        builder.Property(x => x.LotCode).HasMaxLength(64);
        builder.Property(x => x.LotName).HasMaxLength(256);
        builder.Property(x => x.UnitName).HasMaxLength(256);
        // decimal(38,6) allows 38 digits in total with 6 after the point, which leaves 32 before
        // it.
        builder.Property(x => x.Mojodi).HasPrecision(38, 6);
        builder.Property(x => x.Description).HasMaxLength(300);
        builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
    }
}

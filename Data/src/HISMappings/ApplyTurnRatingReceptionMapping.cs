/*
 * Maps TurnRatingReception to HIS.TurnRatingReception, keyed by Id. Each reception references a
 * location, patient, admission reason, insurer, sickness type and cancellation reason, and quotas
 * and lot events point back to it. Every link here uses Restrict, so none of those parents can be
 * deleted while a reception uses them.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyTurnRatingReceptionMapping : IEntityTypeConfiguration<TurnRatingReception>
{
    public void Configure(EntityTypeBuilder<TurnRatingReception> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("TurnRatingReception", "HIS");

        builder.Property(x => x.Description).HasMaxLength(300);
        builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        builder.HasOne(c => c.Locations).WithMany(c => c.TurnRatingReception).HasForeignKey(f => f.LocationId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.Patients).WithMany(c => c.TurnRatingReception).HasForeignKey(f => f.PatientId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.AdmissionReason).WithMany(c => c.TurnRatingReception).HasForeignKey(f => f.ReasonId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.Insurers).WithMany(c => c.TurnRatingReception).HasForeignKey(f => f.InsurerId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.SicknessType).WithMany(c => c.TurnRatingReception).HasForeignKey(f => f.SicknessTypeId).OnDelete(DeleteBehavior.Restrict);
        // CancellationId ties a reception to a TurnRatingCancellationReason row, and whether it
        // may be empty depends on that property's nullability.
        builder.HasOne(c => c.TurnRatingCancellationReason).WithMany(c => c.TurnRatingReception).HasForeignKey(f => f.CancellationId).OnDelete(DeleteBehavior.Restrict);

    }
}

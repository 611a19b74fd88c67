/*
 * Maps TurnRatingQuota to HIS.TurnRatingQuota, keyed by Id, with limited name and description
 * lengths, a whole-second InsertDate default, and restricted links to a patient and a reception.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyTurnRatingQoutaMapping : IEntityTypeConfiguration<TurnRatingQuota>
{
    public void Configure(EntityTypeBuilder<TurnRatingQuota> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("TurnRatingQuota", "HIS");

        builder.Property(x => x.QuotaName).HasMaxLength(100);
        builder.Property(x => x.Description).HasMaxLength(300);
        builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // PatientId and TurnId are stored separately, and this mapping does not require the
        // patient to match the reception's patient.
        builder.HasOne(c => c.Patient).WithMany(c => c.TurnRatingQuota).HasForeignKey(f => f.PatientId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.TurnRatingReception).WithMany(c => c.TurnRatingQuota).HasForeignKey(f => f.TurnId).OnDelete(DeleteBehavior.Restrict);
    }
}

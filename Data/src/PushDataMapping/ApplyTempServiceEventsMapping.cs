/*
 * Configures TempServiceEvents as table Sync.TempServiceEvents keyed on Id. It gives PushDateTime
 * a seconds-precision default and fixes decimal precision for the quantity and every money column.
 * It also links each row to TempAdmission through AdmissionId, and the database won't cascade
 * deletes along that link.
 */
using Entities.SyncData;
using Microsoft.EntityFrameworkCore;
using System.Reflection.Emit;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.PushDataMapping
{
    public class ApplyTempServiceEventsMapping : IEntityTypeConfiguration<TempServiceEvents>
    {
        public void Configure(EntityTypeBuilder<TempServiceEvents> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("TempServiceEvents", schema: "Sync");

            builder.Property(t => t.PushDateTime).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            builder.Property(p => p.Description).HasMaxLength(300);

            // decimal(15,2) gives Qty up to 13 integer digits plus two decimals, so a fractional
            // quantity such as 2.5 is kept exactly.
            builder.Property(d => d.Qty).HasPrecision(15, 2);
            // Each amount is decimal(18,2), which allows at most 16 digits before the point, so
            // 9999999999999999.99 is the largest value that fits.
            builder.Property(d => d.TotalAmount).HasPrecision(18, 2);
            builder.Property(d => d.Amount).HasPrecision(18, 2);
            builder.Property(d => d.PayAmount).HasPrecision(18, 2);

            builder.Property(d => d.Insurer1Amount).HasPrecision(18, 2);
            builder.Property(d => d.Insurer1TotalAmount).HasPrecision(18, 2);
            builder.Property(d => d.Insurer1ShareAmount).HasPrecision(18, 2);
            builder.Property(d => d.PatientAmount).HasPrecision(18, 2);
            builder.Property(d => d.FranchiseAmount).HasPrecision(18, 2);

            builder.Property(d => d.Insurer2Amount).HasPrecision(18, 2);
            builder.Property(d => d.Insurer2TotalAmount).HasPrecision(18, 2);
            builder.Property(d => d.Insurer2ShareAmount).HasPrecision(18, 2);
            builder.Property(d => d.Insurer2LimitAmount).HasPrecision(18, 2);
            builder.Property(d => d.DeductionsAmount1).HasPrecision(18, 2);
            builder.Property(d => d.DeductionsAmount2).HasPrecision(18, 2);

            // KA1 through KT2 use the same decimal(18,2) shape as the insurer amounts above.
            builder.Property(d => d.KA1).HasPrecision(18, 2);
            builder.Property(d => d.KP1).HasPrecision(18, 2);
            builder.Property(d => d.KT1).HasPrecision(18, 2);
            builder.Property(d => d.KA2).HasPrecision(18, 2);
            builder.Property(d => d.KP2).HasPrecision(18, 2);
            builder.Property(d => d.KT2).HasPrecision(18, 2);

            // As in the ward detail mapping, NoAction means an admission that still has service
            // events can't be deleted until those rows are removed.
            builder.HasOne(c => c.TempAdmission)
                    .WithMany(a => a.TempServiceEvents)
                    .HasForeignKey(f => f.AdmissionId)
                    .OnDelete(DeleteBehavior.NoAction);
        }
    }
}

/*
 * Configures TempAdmission as table Sync.TempAdmission keyed on Id. It caps string column lengths,
 * fixes decimal precision for the two credit limits and gives PushDateTime a database-side
 * default. The ward detail and service event mappings both point their AdmissionId foreign keys at
 * this table.
 */
using Entities.SyncData;
using Microsoft.EntityFrameworkCore;
using System.Reflection.Emit; 
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.PushDataMapping
{
public class ApplyTempAdmissionMapping : IEntityTypeConfiguration<TempAdmission>
    {
        public void Configure(EntityTypeBuilder<TempAdmission> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("TempAdmission", schema: "Sync");

            builder.Property(p => p.UnknownPatientName).HasMaxLength(150);
            builder.Property(p => p.Description).HasMaxLength(300);

            builder.Property(p => p.InsuranceNo).HasMaxLength(20);
            builder.Property(p => p.InsuranceSerialNo).HasMaxLength(20);
            builder.Property(p => p.InsuranceNo2).HasMaxLength(20);

            builder.Property(p => p.ProviderID).HasMaxLength(450);
            builder.Property(p => p.ProviderID2).HasMaxLength(450);
            builder.Property(p => p.LastPosIdentifier).HasMaxLength(450);
            builder.Property(p => p.Insurer2ClaimNumber).HasMaxLength(20);

            // decimal(29,2) keeps two fractional digits and allows up to 27 digits before the
            // point.
            builder.Property(p => p.MaxCreditInsurer1).HasPrecision(29, 2);
            builder.Property(p => p.MaxCreditInsurer2).HasPrecision(29, 2);
            

            // Style 120 formats as yyyy-mm-dd hh:mi:ss, so the round trip through VARCHAR drops
            // milliseconds: a time of 10:15:30.457 is stored as 10:15:30.000.
            builder.Property(t => t.PushDateTime).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        }
    }
}

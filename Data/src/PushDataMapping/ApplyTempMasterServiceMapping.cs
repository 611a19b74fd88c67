/*
 * Maps TempMasterService to Sync.TempMasterService keyed on Id, limits the lengths of its name,
 * code and description columns, and defaults PushDateTime in the database.
 */
using Entities.SyncData;
using Microsoft.EntityFrameworkCore;
using System.Reflection.Emit;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.PushDataMapping
{

    public class ApplyTempMasterServiceMapping : IEntityTypeConfiguration<TempMasterService>
    {
        public void Configure(EntityTypeBuilder<TempMasterService> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("TempMasterService", schema: "Sync");

            builder.Property(p => p.ServiceName).HasMaxLength(300);
            builder.Property(p => p.DisplayServiceName).HasMaxLength(500);
            builder.Property(p => p.Description).HasMaxLength(200);
            // NationalCode is capped at 10 characters here, while TempDoctors and TempPatient
            // allow 12 for their NationalCode columns.
            builder.Property(p => p.NationalCode).HasMaxLength(10);
            builder.Property(p => p.RasaServiceCode).HasMaxLength(10);
            
            builder.Property(p => p.LoincCode).HasMaxLength(15);
            builder.Property(p => p.LatinName).HasMaxLength(300);
            builder.Property(p => p.AbstractName).HasMaxLength(500);
            builder.Property(p => p.PersianName).HasMaxLength(100);

            builder.Property(p => p.IntegratedCode).HasMaxLength(100);
            
            // GetDate() passes through style 120 text, which keeps seconds and discards
            // milliseconds before the value is converted back to DATETIME.
            builder.Property(t => t.PushDateTime).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        }
    }
}

/*
 * Maps insurance floppy settings to the HIS schema with an explicit Id key, a database-stamped
 * insert date and length caps on description, title, file name and code, and seeds one active
 * outpatient setting row.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyInsuranceFloppySettingMapping : IEntityTypeConfiguration<InsuranceFloppySetting>
{
    public void Configure(EntityTypeBuilder<InsuranceFloppySetting> builder)
    {
        builder.ToTable(nameof(InsuranceFloppySetting), "HIS");
        builder.HasKey(k => k.Id);
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        builder.Property(p => p.Description).HasMaxLength(200);
        builder.Property(p => p.Title).HasMaxLength(50);
        builder.Property(p => p.FileName).HasMaxLength(50);

        builder.Property(n => n.Code).HasMaxLength(10);


        // The seed row must carry its Id, and its Title, FileName, Code and Description must fit
        // the caps set above, or the migration insert fails.
        builder.HasData(
        new InsuranceFloppySetting { Id = 1, IsActive = true,Title= "ویزیت سرپایی",
            AdmitFloppyType= AdmitFloppyType.OutPatient,
            FileName = "Nos1.txt",
            Code = "1234",
            ParentLocationId = 88,
            Description = "بیمارستان نمونه "
        });
    }
}

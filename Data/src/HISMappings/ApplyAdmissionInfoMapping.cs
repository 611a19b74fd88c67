/*
 * Maps AdmissionInfo to the HIS.AdmissionInfo table keyed by AdmissionInfoId, caps the letter,
 * route and certificate text columns, and gives InsertDate a database default; no relationships or
 * seed rows are set up here.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyAdmissionInfoMapping : IEntityTypeConfiguration<AdmissionInfo>
    {
        public void Configure(EntityTypeBuilder<AdmissionInfo> builder)
        {

            // The key is AdmissionInfoId, not Id as in the other HIS mappings, so lookups by key
            // must use this property.
            builder.HasKey(k => k.AdmissionInfoId);

            builder.ToTable("AdmissionInfo", "HIS");

            builder.Property(p => p.LetterSigner)
                .HasMaxLength(50);

            builder.Property(p => p.Recepiant)
                .HasMaxLength(150);

            builder.Property(p => p.SessionQty)
                .HasMaxLength(30);

            builder.Property(p => p.LetterNo)
                .HasMaxLength(30);

            builder.Property(p => p.Title)
                .HasMaxLength(30);
       
            builder.Property(p => p.BonyadCertNo)
                .HasMaxLength(20);
       
            builder.Property(p => p.StartPoint)
                .HasMaxLength(200);
       
            builder.Property(p => p.EndPoint)
                .HasMaxLength(200);

            // The same whole-second GETDATE() default as the other HIS tables; it applies only
            // when the insert leaves InsertDate out.
            builder.Property(p => p.InsertDate)
                .HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))")
                ;

            builder.Property(p => p.Description)
                .HasMaxLength(300);
           

        }
    }
}

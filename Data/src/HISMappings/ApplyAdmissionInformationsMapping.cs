/*
 * Maps AdmissionInformations to HIS.AdmissionInformations with the same column limits as
 * AdmissionInfo plus PlaceOfServices, and links each row to a JanbazOffice, an admission and a
 * Car. All three links use Restrict, so a referenced office, admission or car cannot be deleted
 * while a row here still points at it.
 */
using Entities.HIS;
using Entities.IdentityEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyAdmissionInformationsMapping : IEntityTypeConfiguration<AdmissionInformations>
    {
        public void Configure(EntityTypeBuilder<AdmissionInformations> builder)
        {

            builder.HasKey(k => k.Id);

            builder.ToTable("AdmissionInformations", "HIS");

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
       
            builder.Property(p => p.PlaceOfServices)
                .HasMaxLength(80);
       
            builder.Property(p => p.BonyadCertNo)
                .HasMaxLength(20);
       
            builder.Property(p => p.StartPoint)
                .HasMaxLength(200);
       
            builder.Property(p => p.EndPoint)
                .HasMaxLength(200);

            builder.Property(p => p.InsertDate)
                .HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))")
                ;

            builder.Property(p => p.Description)
                .HasMaxLength(300);
           
// JanbazOfficeId here and CarId below are named as foreign keys of many-to-one links, so one
// office or car can appear on many rows.
builder.HasOne(c=>c.JanbazOffice).WithMany(a=>a.AdmissionInformations).HasForeignKey(f=>f.JanbazOfficeId).OnDelete(DeleteBehavior.Restrict);
// This one-to-one link names no foreign key, so EF Core picks the dependent side and key property
// from the entity classes by convention, and model building fails if it cannot tell which side
// depends on the other.
builder.HasOne(c=>c.Admissions).WithOne(a=>a.AdmissionInformations).OnDelete(DeleteBehavior.Restrict);
builder.HasOne(c=>c.Car).WithMany(a=>a.AdmissionInformations).HasForeignKey(f=>f.CarId).OnDelete(DeleteBehavior.Restrict);
             

        }
    }
}

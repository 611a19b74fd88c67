/*
 * Maps AdmissionReason to HIS.AdmissionReason, ties each reason to a location through LocationID
 * and seeds one placeholder row.
 */
using Entities.HIS;
using Entities.IdentityEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyAdmissionReasonMapping : IEntityTypeConfiguration<AdmissionReason>
    {
        public void Configure(EntityTypeBuilder<AdmissionReason> builder)
        {

            builder.HasKey(k => k.Id);

            builder.ToTable("AdmissionReason", "HIS");

            builder.Property(p => p.ReasonName)
                .HasMaxLength(100);
           
            builder.Property(p => p.InsertDate)
                .HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))")
                ;

            builder.Property(p => p.Description)
                .HasMaxLength(300);
            // Restrict means a location that still has reasons cannot be deleted; its reasons are
            // not removed along with it.
            builder.HasOne(c => c.Locations)
                   .WithMany(a => a.AdmissionReasons)
                   .HasForeignKey(f=>f.LocationID)
                   .OnDelete(DeleteBehavior.Restrict);
            // Id 1 named "--" is seeded so a placeholder reason exists as soon as migrations have
            // run.
            builder.HasData(
                new AdmissionReason { Id=1,ReasonName="--",IsActive=true,InsertBy="AutoGenerate"});
        }
    }
}

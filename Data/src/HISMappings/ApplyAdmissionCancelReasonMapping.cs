/*
 * Configures how EF Core stores AdmissionCancelReason: an Id key, the HIS.AdmissionCancelReason
 * table, length caps on the name and description, a database-side InsertDate default and four
 * seeded reasons.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyAdmissionCancelReasonMapping : IEntityTypeConfiguration<AdmissionCancelReason>
    {
        public void Configure(EntityTypeBuilder<AdmissionCancelReason> builder)
        {

            builder.HasKey(k => k.Id);

            builder.ToTable("AdmissionCancelReason", "HIS");

            builder.Property(p => p.CancelReaseonName)
                .HasMaxLength(100);
           
            // If InsertDate is left at its CLR default, EF Core leaves it out of the INSERT and
            // SQL Server fills it; the round trip through text drops fractional seconds, so
            // 10:15:30.457 is stored as 10:15:30.
            builder.Property(p => p.InsertDate)
                .HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))")
                ;

            builder.Property(p => p.Description)
                .HasMaxLength(300);
           
            // HasData needs these explicit Ids; a later migration updates or deletes the seeded
            // rows when this list changes.
            builder.HasData(
                new AdmissionCancelReason { Id=1,CancelReaseonName="انصراف بیمار",IsActive=true,InsertBy="AutoGenerate"},
                new AdmissionCancelReason { Id=2,CancelReaseonName="انصراف پزشک",IsActive=true,InsertBy="AutoGenerate"},
                new AdmissionCancelReason { Id=3,CancelReaseonName="خرابی دستگاه",IsActive=true,InsertBy="AutoGenerate"},
                new AdmissionCancelReason { Id=4,CancelReaseonName="نبود امکانات",IsActive=true,InsertBy="AutoGenerate"});
        }
    }
}

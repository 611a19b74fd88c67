/*
 * Maps profile detail rows to the DoctorDrugProfileDetails table in the HIS schema; each row
 * belongs to one DoctorDrugProfile and points at one MasterService.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.HISMappings
{
    public class ApplyDoctorDrugProfileDetailsMapping : IEntityTypeConfiguration<DoctorDrugProfileDetails>
    {
        public void Configure(EntityTypeBuilder<DoctorDrugProfileDetails> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("DoctorDrugProfileDetails", "HIS");

            // Restrict makes deleting a profile that still has detail rows fail instead of
            // removing them, so its details must be deleted first.
            builder.HasOne(c => c.DoctorDrugProfile)
                .WithMany(m => m.DoctorDrugProfileDetails)
                .HasForeignKey(f => f.DoctorDrugProfileId)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne(c => c.MasterService)
                .WithMany(m => m.DoctorDrugProfileDetails)
                .HasForeignKey(f => f.MasterServiceId)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }
}

/*
 * Maps drug profiles to the DoctorDrugProfile table in the HIS schema, each owned by one doctor
 * through DoctorId.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.HISMappings
{
    public class ApplyDoctorDrugProfileMapping : IEntityTypeConfiguration<DoctorDrugProfile>
    {
        public void Configure(EntityTypeBuilder<DoctorDrugProfile> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("DoctorDrugProfile", "HIS");

            builder.Property(p => p.Name).HasMaxLength(50);

            // With Restrict, a doctor who still owns profiles can't be deleted until those
            // profiles are removed.
            builder.HasOne(c => c.Doctors)
                .WithMany(m => m.DoctorDrugProfile)
                .HasForeignKey(f => f.DoctorId)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }
}

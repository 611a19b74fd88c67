/*
 * Maps DoctorFieldService rows to the HIS schema; each row joins one location, one master service
 * subcategory and one doctor field category.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.HIS;


namespace Data.HISMappings
{
    public class ApplyDoctorFiledServiceMapping : IEntityTypeConfiguration<DoctorFieldService>
    {
        public void Configure(EntityTypeBuilder<DoctorFieldService> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("DoctorFieldService", "HIS");

            // All three links use Restrict, so a location, subcategory or field category still
            // referenced here can't be deleted until these rows are gone.
            builder.HasOne(c => c.Locations)
                .WithMany(m => m.DoctorFiledService)
                .HasForeignKey(f => f.LocationId)
                .OnDelete(DeleteBehavior.Restrict);

            // The key property SubCategoryId doesn't follow the navigation name, so it is named
            // here rather than left to EF Core's conventions.
            builder.HasOne(c => c.MasterServiceSubCategory)
                .WithMany(m => m.DoctorFieldService)
                .HasForeignKey(f => f.SubCategoryId)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne(c => c.DoctorFieldCategory)
                .WithMany(m => m.DoctorFiledService)
                .HasForeignKey(f => f.DoctorFieldId)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }
}

/*
 * Maps doctor job categories to the DoctorJobCategory table in the HIS schema and seeds five fixed
 * categories, Ids one through five.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyDoctorJobCategoryMapping : IEntityTypeConfiguration<DoctorJobCategory>
    {
        public void Configure(EntityTypeBuilder<DoctorJobCategory> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("DoctorJobCategory", "HIS");

            builder.Property(p => p.JobName).HasMaxLength(50);


            // A category added here needs an Id above five that no existing row uses, and each
            // added entry becomes an insert in the next migration.
            builder.HasData(new DoctorJobCategory[]
            {
                new() {JobName = "داخلی", Id = 1},
                new() {JobName = "جراحی", Id = 2},
                new() {JobName = "بیهوشی", Id = 3},
                new() {JobName = "دندانپزشکی", Id = 4},
                new() {JobName = "فیزیوتراپی", Id = 5}
               
            });
        }
    }
}

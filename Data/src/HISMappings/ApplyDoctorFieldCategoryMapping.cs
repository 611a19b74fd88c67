/*
 * Maps doctor field categories to the DoctorFieldCategory table in the HIS schema and seeds six
 * fixed categories with Ids one through six.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyDoctorFieldCategoryMapping : IEntityTypeConfiguration<DoctorFieldCategory>
    {
        public void Configure(EntityTypeBuilder<DoctorFieldCategory> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("DoctorFieldCategory", "HIS");

            builder.Property(p => p.FieldName).HasMaxLength(50);

            // Seed rows carry explicit Ids because migrations match seeded data by key: editing a
            // name becomes an update, while changing an Id becomes a delete plus an insert, which
            // fails if doctors still refer to the old Id.
            builder.HasData(new DoctorFieldCategory[]
            {
                new() {FieldName = "قلب", Id = 1},
                new() {FieldName = "طب اورژانس", Id = 2},
                new() {FieldName = "داخلی", Id = 3},
                new() {FieldName = "ارتوپدی", Id = 4},
                new() {FieldName = "گوش و حلق و بینی", Id = 5},
                new() {FieldName = "کلیه و مجاری ادرار", Id = 6}
            });
        }
    }
}

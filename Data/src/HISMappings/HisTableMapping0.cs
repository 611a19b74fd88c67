/*
 * Configures Entity Framework Core lookup and location tables: family relations and education
 * levels in the HIS schema with fixed seed rows, provider field services linking a location, a
 * service subcategory and a user, and a province, city and district hierarchy. Each class is a
 * separate IEntityTypeConfiguration applied when the model is built, so the order of the classes
 * does not matter. Every foreign key here uses Restrict, so a parent row cannot be deleted while
 * child rows point at it, and the children must be removed first.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;

namespace Data.HISMappings

{
    public class ApplyFamilyRelationMapping : IEntityTypeConfiguration<FamillyRelation>
    {
        public void Configure(EntityTypeBuilder<FamillyRelation> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("FamillyRelation", "HIS");
            // These caps become column sizes in generated migrations, so longer values are
            // rejected by the database on save.
            builder.Property(x => x.RelationName).HasMaxLength(10);
            builder.Property(x => x.RelationCode).HasMaxLength(10);

            // Migrations write these seed rows with explicit Ids, and Id equals RelationCode for 1
            // through 10. Changing or removing a row here produces an update or delete in the next
            // migration, so rows that refer to these Ids need to be checked first.
            builder.HasData(
                new FamillyRelation() { Id = 1, RelationName = "بیمه شده اصلی", RelationCode = 1 },
                new FamillyRelation() { Id = 2, RelationName = "پدر", RelationCode = 2 },
                new FamillyRelation() { Id = 3, RelationName = "مادر", RelationCode = 3 },
                new FamillyRelation() { Id = 4, RelationName = "همسر", RelationCode = 4 },
                new FamillyRelation() { Id = 5, RelationName = "پسر", RelationCode = 5 } ,
                new FamillyRelation() { Id = 6, RelationName = "دختر", RelationCode = 6 } ,
                new FamillyRelation() { Id = 7, RelationName = "برادر", RelationCode = 7 } ,
                new FamillyRelation() { Id = 8, RelationName = "خواهر", RelationCode = 8 } ,
                new FamillyRelation() { Id = 9, RelationName = "عروس", RelationCode = 9 } ,
                new FamillyRelation() { Id = 10, RelationName = "داماد", RelationCode = 10 }
            );
        }
    }


    public class ApplyEducationLevelsMapping : IEntityTypeConfiguration<EducationLevels>
    {
        public void Configure(EntityTypeBuilder<EducationLevels> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("EducationLevels", "HIS");
            builder.Property(x => x.EducationName).HasMaxLength(50);
            builder.Property(x => x.EducationCode).HasMaxLength(3);
            // The SQL turns the current server time into style-120 text, which has no fractional
            // seconds, and back into DATETIME, so stored insert times are cut to whole seconds.
            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");


            // Each Id equals the numeric value of its EducationCode, and the Ids are not
            // consecutive: there is no 5, and 190 and 191 come after 211. The Ids must stay
            // explicit, and the order of the list does not change what is seeded.
            builder.HasData

            (
                new EducationLevels() { Id = 1, EducationName = "بی سواد", EducationCode = "1", IsActive = true },
                new EducationLevels() { Id = 2, EducationName = "ابتدایی", EducationCode = "2", IsActive = true },
                new EducationLevels() { Id = 3, EducationName = "راهنمایی", EducationCode = "3", IsActive = true },
                new EducationLevels() { Id = 4, EducationName = "متوسطه", EducationCode = "4", IsActive = true },
                new EducationLevels() { Id = 6, EducationName = "دیپلم", EducationCode = "6", IsActive = true } ,
                new EducationLevels() { Id = 100, EducationName = "دانشجوی کاردانی", EducationCode = "100", IsActive = true } ,
                new EducationLevels() { Id = 101, EducationName = "کاردانی", EducationCode = "101", IsActive = true } ,
                new EducationLevels() { Id = 110, EducationName = "دانشجوی کارشناسی", EducationCode = "110", IsActive = true } ,
                new EducationLevels() { Id = 111, EducationName = "کارشناسی", EducationCode = "111", IsActive = true } ,
                new EducationLevels() { Id = 140, EducationName = "دانشجوی کارشناسی ارشد", EducationCode = "140", IsActive = true } ,
                new EducationLevels() { Id = 141, EducationName = "کارشناسی ارشد", EducationCode = "141", IsActive = true } ,
                new EducationLevels() { Id = 150, EducationName = "دانشجوی دکترای حرفه ای", EducationCode = "150", IsActive = true } ,
                new EducationLevels() { Id = 151, EducationName = "دکترای حرفه ای", EducationCode = "151", IsActive = true } ,
                new EducationLevels() { Id = 170, EducationName = "دانشجوی تخصص", EducationCode = "170", IsActive = true },
                new EducationLevels() { Id = 171, EducationName = "تخصص", EducationCode = "171", IsActive = true },
                new EducationLevels() { Id = 200, EducationName = "دانشجوی فوق تخصص", EducationCode = "200", IsActive = true },
                new EducationLevels() { Id = 201, EducationName = "فوق تخصص", EducationCode = "201", IsActive = true },
                new EducationLevels() { Id = 210, EducationName = "دانشجوی فلوشیپ", EducationCode = "210", IsActive = true },
                new EducationLevels() { Id = 211, EducationName = "فلوشیپ", EducationCode = "211", IsActive = true },
                new EducationLevels() { Id = 190, EducationName = "دانشجوی دکترای تخصصی", EducationCode = "190", IsActive = true },
                new EducationLevels() { Id = 191, EducationName = "دکترای تخصصی", EducationCode = "191", IsActive = true }
            );

        }
    }



    public class ApplyDoctorFieldServiceMapping : IEntityTypeConfiguration<ProviderFieldService>
    {
        public void Configure(EntityTypeBuilder<ProviderFieldService> builder)
        {
            // Each row ties together a location, a service subcategory and a user. Because all
            // three relationships are Restrict, deleting one of those parents is refused while
            // rows here still reference it.
            builder.HasKey(d => d.Id);
            builder.ToTable("ProviderFieldService", "HIS");

            builder.HasOne(c => c.Locations)
                .WithMany(m => m.ProviderFieldService)
                .HasForeignKey(f => f.LocationId)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne(c => c.MasterServiceSubCategory)
                .WithMany(m => m.ProviderFieldService)
                .HasForeignKey(f => f.SubCategoryId)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne(c => c.User)
                .WithMany(m => m.ProviderFieldService)
                .HasForeignKey(f => f.UserId)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }

    public class ApplyProvinceMapping : IEntityTypeConfiguration<Province>
    {
        public void Configure(EntityTypeBuilder<Province> builder)
        {
            builder.HasKey(k => k.Id);
            // Unlike the HIS tables above, no schema is given here, so Province, City and
            // CityDistrict go into the model's default schema.
            builder.ToTable("Province");

            builder.Property(x => x.ProvinceName).HasMaxLength(30);

        }
    }

    public class ApplyCityMapping : IEntityTypeConfiguration<City>
    {
        public void Configure(EntityTypeBuilder<City> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("City");

            // Province, city and district names are all capped at 30 characters.
            builder.Property(x => x.CityName).HasMaxLength(30);


            // Provinces and cities are one-to-many through ProvinceId, so a province that still
            // has cities cannot be deleted until those cities are gone.
            builder.HasOne(c => c.Province)
                .WithMany(c => c.City)
                .HasForeignKey(f => f.ProvinceId)
                .OnDelete(DeleteBehavior.Restrict);

        }
    }


    public class ApplyCityDistrictMapping : IEntityTypeConfiguration<CityDistrict>
    {
        public void Configure(EntityTypeBuilder<CityDistrict> builder)
        {
            // The key property is CityDistrictId, unlike the Id keys used by the other tables in
            // this file.
            builder.HasKey(k => k.CityDistrictId);
            builder.ToTable("CityDistrict");

            builder.Property(x => x.DistrictName).HasMaxLength(30);


            // Districts hang off CityId with the same Restrict rule, so a city is deletable only
            // after its districts are removed.
            builder.HasOne(c => c.City)
                .WithMany(c => c.CityDistricts)
                .HasForeignKey(f => f.CityId)
                .OnDelete(DeleteBehavior.Restrict);

        }
    }
}

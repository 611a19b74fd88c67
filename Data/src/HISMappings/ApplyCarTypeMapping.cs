/*
 * Groups three EF Core configurations as nested classes. Cars belong to a car type, CarDriver rows
 * join a car to a user, and car types are seeded with three fixed rows. Each class maps its entity
 * to a table in the HIS schema, caps its text columns and gives InsertDate a server default.
 * Because CarConfigs is internal, the nested public classes are reachable only inside this
 * assembly.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.HIS;
using Entities.IdentityEntities;

namespace Data.HISMappings;

internal class CarConfigs
{
    public class ApplyCarMapping : IEntityTypeConfiguration<Car>
    {
        public void Configure(EntityTypeBuilder<Car> builder)
        {
            builder.HasKey(k => k.Id);

            builder.ToTable("Car", "HIS");
            builder.Property(x => x.Name).HasMaxLength(100);
            builder.Property(x => x.Plaque).HasMaxLength(30);
            builder.Property(x => x.Description).HasMaxLength(300);

            builder.Property(t => t.InsertDate).
                HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

            // Restrict means a car type cannot be deleted while any car still points to it through
            // CarTypeId.
            builder.HasOne(c => c.CarType).WithMany(c => c.Cars).HasForeignKey(f => f.CarTypeId).
                OnDelete(DeleteBehavior.Restrict);

        }
    }

    public class ApplyCarDriverMapping : IEntityTypeConfiguration<CarDriver>
    {
        public void Configure(EntityTypeBuilder<CarDriver> builder)
        {
            builder.HasKey(k => k.Id);

            builder.ToTable("CarDriver", "HIS");
            builder.Property(x => x.Description).HasMaxLength(300);

            builder.Property(t => t.InsertDate).
                HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

            // CarDriver links a Car and a User. Restrict on both sides keeps either one from being
            // deleted while a CarDriver row references it.
            builder.HasOne(c => c.Car).WithMany(c => c.CarDrivers).HasForeignKey(f => f.CarId).
                OnDelete(DeleteBehavior.Restrict);

            builder.HasOne(c => c.User).WithMany(c => c.CarDrivers).HasForeignKey(f => f.UserId).
                OnDelete(DeleteBehavior.Restrict);
        }
    }

    public class ApplyCarTypeMapping : IEntityTypeConfiguration<CarType>
    {
        public void Configure(EntityTypeBuilder<CarType> builder)
        {
            builder.HasKey(k => k.Id);

            builder.ToTable("CarType", "HIS");
            builder.Property(x => x.Name).HasMaxLength(100);
            builder.Property(x => x.Description).HasMaxLength(300);
            builder.Property(t => t.InsertDate).
                HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

            // HasData seeds the rows with explicit Ids 1 to 3 through migrations. Editing, adding
            // or removing an object here changes the next generated migration, which then updates,
            // inserts or deletes the matching row.
            builder.HasData
                (
                    new CarType() {Id = 1, Name = "آمبولانس", IsActive = true },
                    new CarType() { Id = 2, Name = "سواری", IsActive = true },
                    new CarType() { Id = 3, Name = "مینی بوس", IsActive = true }
                );
        }
    }
}

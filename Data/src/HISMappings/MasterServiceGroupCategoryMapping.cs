/*
 * Configures how EF Core stores MasterServiceGroupCategory rows in the HIS schema. It sets the
 * table and key, string column sizes and a database default for InsertDate, and seeds nine rows
 * that migrations insert. MasterService and MasterServiceSubCategory rows refer to these
 * categories through GroupCategoryId, and both of those links restrict deletes.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.HISMappings;

public class MasterServiceGroupCategoryMapping : IEntityTypeConfiguration<MasterServiceGroupCategory>
{
    public void Configure(EntityTypeBuilder<MasterServiceGroupCategory> builder)
    {
        #region Table

        builder.ToTable("MasterServiceGroupCategory", "HIS");

        #endregion

        #region Key

        builder.HasKey(k => k.Id);

        #endregion


        #region Properties

        // Style 120 formats GETDATE() as yyyy-mm-dd hh:mi:ss, and converting that text back to
        // DATETIME drops the fractional seconds. A time of 10:15:30.437 is therefore stored as
        // 10:15:30.000. The database applies this default only when the insert leaves the column
        // to it.
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // Each limit sets the size of the column that the migration creates.
        builder.Property(p => p.GroupCategoryName).HasMaxLength(100);
        builder.Property(p => p.Description).HasMaxLength(200);
        builder.Property(p => p.ServiceType).HasMaxLength(4);
        builder.Property(p => p.ArmyFloppyFileName).HasMaxLength(5);
        builder.Property(p => p.ArmyFloppyServiceCode).HasMaxLength(5);

        // HasData needs the explicit Id values, because migrations match seed rows by key. Editing
        // or removing one of these rows makes the next migration update or delete that row.
        builder.HasData(
            new MasterServiceGroupCategory { Id = 1, IsActive = true, GroupCategoryName="ویزیت",  InsertBy = "0000000000"},
            new MasterServiceGroupCategory { Id = 2, IsActive = true, GroupCategoryName="مشاوره",  InsertBy = "0000000000"},
            new MasterServiceGroupCategory { Id = 3, IsActive = true, GroupCategoryName="خدمات داخلی",  InsertBy = "0000000000"},
            new MasterServiceGroupCategory { Id = 4, IsActive = true, GroupCategoryName="خدمات جراحی",  InsertBy = "0000000000"},
            new MasterServiceGroupCategory { Id = 5, IsActive = true, GroupCategoryName="دارو و لوازم",  InsertBy = "0000000000"},
            new MasterServiceGroupCategory { Id = 6, IsActive = true, GroupCategoryName="طب فیزیکی",  InsertBy = "0000000000"},
            new MasterServiceGroupCategory { Id = 7, IsActive = true, GroupCategoryName="تصویر بردای",  InsertBy = "0000000000"},
            new MasterServiceGroupCategory { Id = 8, IsActive = true, GroupCategoryName="آزمایشگاه",  InsertBy = "0000000000"},
            new MasterServiceGroupCategory { Id = 9, IsActive = true, GroupCategoryName="قلب و عروق",  InsertBy = "0000000000"}
        );
        #endregion

        #region Relations



        #endregion
    }
}

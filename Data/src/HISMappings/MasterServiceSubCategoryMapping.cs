/*
 * Configures the MasterServiceSubCategory table in the HIS schema and seeds sixteen subcategories.
 * Each subcategory belongs to a group category through GroupCategoryId. MasterService rows then
 * point to both a group category and a subcategory, so the categories form two levels above
 * services. Every relationship in this chain uses restricted delete, so categories can only be
 * removed from the bottom up, once nothing references them. The seeds here and in the group
 * category mapping are applied by the same migrations.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class MasterServiceSubCategoryMapping : IEntityTypeConfiguration<MasterServiceSubCategory>
{
    public void Configure(EntityTypeBuilder<MasterServiceSubCategory> builder)
    {
        #region Table

        builder.ToTable("MasterServiceSubCategory", "HIS");

        #endregion

        #region Key

        builder.HasKey(k => k.Id);

        #endregion

        #region Properties

        // The default keeps whole seconds only: style 120 text converted back to DATETIME loses
        // milliseconds.
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        builder.Property(p => p.SubCategoryName).HasMaxLength(100);
        builder.Property(p => p.Description).HasMaxLength(200);

        #endregion

        #region Relations

        // Each subcategory references one group category through GroupCategoryId. With Restrict,
        // deleting a group category that still has subcategories fails instead of cascading.
        builder.HasOne(p => p.MasterServiceGroupCategories).WithMany(p => p.MasterServiceSubCategories)
            .HasForeignKey(f => f.GroupCategoryId).OnDelete(DeleteBehavior.Restrict);

        // HasData needs the explicit Id values 1 to 16, because migrations track seed rows by key.
        // Editing a name here makes the next migration update that row, and removing an entry
        // makes it delete that row.
        builder.HasData(
            new MasterServiceSubCategory { Id = 1, IsActive = true, SubCategoryName="خدمات داخلی",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 2, IsActive = true, SubCategoryName="خدمات جراحی",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 3, IsActive = true, SubCategoryName="ویزیت عمومی",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 4, IsActive = true, SubCategoryName="ویزیت متخصص",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 5, IsActive = true, SubCategoryName="ویزیت فوق تخصص",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 6, IsActive = true, SubCategoryName="ویزیت فلوشیپ",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 7, IsActive = true, SubCategoryName="دارو",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 8, IsActive = true, SubCategoryName="لوازم مصرفی",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 9, IsActive = true, SubCategoryName="لوازم بهداشتی",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 10, IsActive = true, SubCategoryName="حق فنی",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 11, IsActive = true, SubCategoryName="هماتولوژی",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 12, IsActive = true, SubCategoryName="بیوشیمی",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 13, IsActive = true, SubCategoryName="سونوگرای",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 14, IsActive = true, SubCategoryName="رادیولوژی",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 15, IsActive = true, SubCategoryName="CT-Scan",  InsertBy = "0000000000"},
            new MasterServiceSubCategory { Id = 16, IsActive = true, SubCategoryName="MRI",  InsertBy = "0000000000"}
        );
        #endregion
    }
}

/*
 * Configures the MasterService table in the HIS schema: its key, column sizes, the InsertDate
 * default and two links to the category tables. Each service points to one group category and one
 * subcategory through its foreign keys, and both links restrict deletes.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class MasterServiceMapping : IEntityTypeConfiguration<MasterService>
{
    public void Configure(EntityTypeBuilder<MasterService> builder)
    {
        #region Table

        builder.ToTable("MasterService", "HIS");

        #endregion

        #region Key

        builder.HasKey(k => k.Id);

        #endregion


        #region Properties

        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // Each limit becomes the size of the matching column in the migration.
        builder.Property(p => p.ServiceName).HasMaxLength(300);
        builder.Property(p => p.DisplayServiceName).HasMaxLength(500);
        builder.Property(p => p.Description).HasMaxLength(200);
        builder.Property(p => p.NationalCode).HasMaxLength(10);
        builder.Property(p => p.RasaServiceCode).HasMaxLength(10);
        builder.Property(p => p.LoincCode).HasMaxLength(15);
        builder.Property(p => p.PersianName).HasMaxLength(100);
        builder.Property(p => p.IntegratedCode).HasMaxLength(100);
        builder.Property(p => p.LatinName).HasMaxLength(300);
        builder.Property(p => p.AbstractName).HasMaxLength(500);


        #endregion

        #region Relations

        // With Restrict, deleting a group category that still has services fails. The services are
        // neither deleted nor set to null.
        builder.HasOne(c => c.GroupCategory).WithMany(c => c.MasterServices).HasForeignKey(f => f.GroupCategoryId).OnDelete(DeleteBehavior.Restrict);

        // The same rule applies to subcategories: one still used by a service cannot be deleted.
        builder.HasOne(c => c.SubCategory).WithMany(c => c.MasterServices).HasForeignKey(f => f.SubCategoryId)
            .OnDelete(DeleteBehavior.Restrict);

        #endregion
    }
}

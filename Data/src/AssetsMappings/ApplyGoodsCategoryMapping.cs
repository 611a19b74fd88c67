/*
 * Configures goods categories: key, a table in the Assets schema named after the class, a database
 * default for InsertDate, and a required link to a location.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.AssetsEntities;

namespace Data.AssetsMappings
{
    /// <summary>
    /// Assets.GoodsCategory, one set of categories per location.
    /// </summary>
    public class ApplyGoodsCategoryMapping : IEntityTypeConfiguration<GoodsCategory>
    {
        public void Configure(EntityTypeBuilder<GoodsCategory> builder)
        {
            builder.HasKey(k => k.CategoryID);
            builder.ToTable(typeof(GoodsCategory).Name, "Assets");
            // The SQL default trims GETDATE() to whole seconds via style 120 text. It applies only
            // when EF sends no value for the column.
            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

            // With Restrict, a location that still has categories can't be deleted until they are
            // removed.
            builder.HasOne(c => c.Locations).WithMany(a => a.GoodsCategory).HasForeignKey(f => f.LocationID).OnDelete(DeleteBehavior.Restrict);
        }
    }
}

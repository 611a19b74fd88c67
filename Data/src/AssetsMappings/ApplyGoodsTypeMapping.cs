/*
 * Maps goods types to an Assets table keyed by TypeID, with InsertDate defaulted by the database
 * to the current time in whole seconds.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.AssetsEntities;

namespace Data.AssetsMappings
{
    public class ApplyGoodsTypeMapping : IEntityTypeConfiguration<GoodsType>
    {
        public void Configure(EntityTypeBuilder<GoodsType> builder)
        {
            builder.HasKey(k => k.TypeID);
            // The table name comes from typeof(...).Name, so renaming the class renames the table.
            builder.ToTable(typeof(GoodsType).Name, "Assets");
            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        }
    }
}

/*
 * Maps goods units to an Assets table keyed by Id, with the same whole-second InsertDate default
 * as the other Assets tables.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.AssetsEntities;

namespace Data.AssetsMappings
{
    public class ApplyGoodsUnitMapping : IEntityTypeConfiguration<GoodsUnit>
    {
        public void Configure(EntityTypeBuilder<GoodsUnit> builder)
        {
            builder.HasKey(k => k.Id);
            // The table name follows the class name through typeof(...).Name.
            builder.ToTable(typeof(GoodsUnit).Name, "Assets");
            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        }
    }
}

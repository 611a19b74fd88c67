using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.AssetsEntities;

namespace Data.AssetsMappings
{
    /// <summary>
    /// Assets.Goods. The navigation names differ from their types (AssestsCategory, AssetsType),
    /// so each link names its key column; a category, type or unit in use cannot be deleted.
    /// </summary>
    public class ApplyGoodsMapping : IEntityTypeConfiguration<Goods>
    {
        public void Configure(EntityTypeBuilder<Goods> builder)
        {
            builder.HasKey(k => k.GoodsID);
            builder.ToTable(typeof(Goods).Name, "Assets");
            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

            builder.HasOne(c => c.AssestsCategory).WithMany(a => a.AssetsGoods).HasForeignKey(f => f.CategoryID).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.AssetsType).WithMany(a => a.AssetsGoods).HasForeignKey(f => f.TypeID).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.GoodsUnit).WithMany(a => a.AssetsGoods).HasForeignKey(f => f.UnitID).OnDelete(DeleteBehavior.Restrict);
        }
    }
}

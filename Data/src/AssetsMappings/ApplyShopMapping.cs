using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.AssetsEntities;

namespace Data.AssetsMappings
{
    /// <summary>
    /// Assets.Shops, the suppliers of a location; a shop that still has documents cannot be
    /// deleted (see ApplyAssetesDocumentsMapping).
    /// </summary>
    public class ApplyShopMapping : IEntityTypeConfiguration<Shops>
    {
        public void Configure(EntityTypeBuilder<Shops> builder)
        {
            builder.HasKey(k => k.ShopID);
            builder.ToTable(typeof(Shops).Name, "Assets");
            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

            builder.HasOne(c => c.Locations).WithMany(a => a.Shops).HasForeignKey(f => f.LocationID).OnDelete(DeleteBehavior.Restrict);
        }
    }
}

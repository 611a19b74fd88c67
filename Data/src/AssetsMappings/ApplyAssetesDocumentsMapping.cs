/*
 * Maps the asset document header into the Assets schema with text length limits, money precision,
 * an insert timestamp default rounded to whole seconds, and restrict-on-delete links to location,
 * shop and user.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.AssetsEntities;

namespace Data.AssetsMappings
{
    public class ApplyAssetesDocumentsMapping : IEntityTypeConfiguration<AssetsDocuments>
    {
        public void Configure(EntityTypeBuilder<AssetsDocuments> builder)
        {

            builder.HasKey(k => k.AssetsDocumentsID);

            builder.ToTable(typeof(AssetsDocuments).Name, "Assets");

            builder.Property(p => p.Description).HasMaxLength(300);

            builder.Property(p => p.DocNo).HasMaxLength(20);

            // Precision 15 with scale 2 allows 13 digits before the point, so totals reach
            // 9999999999999.99.
            builder.Property(p => p.TotalInPrice).HasPrecision(15, 2);

            builder.Property(p => p.TotalOutPrice).HasPrecision(15, 2);

            // Style 120 renders GETDATE() as yyyy-mm-dd hh:mi:ss, so converting back drops
            // milliseconds: 10:15:30.457 is stored as 10:15:30.000.
            builder.Property(t => t.InsertDate)
              .HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

            // With Restrict, deleting a location, shop or user that documents still reference
            // fails instead of cascading.
            builder.HasOne(c => c.Locations)
                .WithMany(a => a.AssetsDocuments)
                .HasForeignKey(f => f.LocationID)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne(c => c.Shops)
                .WithMany(a => a.AssetsDocuments)
                .HasForeignKey(f => f.ShopID)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne(c => c.User)
                .WithMany(a => a.AssetsDocuments)
                .HasForeignKey(f => f.UserID)
                .OnDelete(DeleteBehavior.Restrict);

        }
    }
}

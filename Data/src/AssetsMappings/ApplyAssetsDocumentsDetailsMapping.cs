/*
 * Maps document line items into the Assets schema with quantity and price precision, the same
 * seconds-rounded insert default as the header, and restricted links to goods and to the parent
 * document.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.AssetsEntities;

namespace Data.AssetsMappings
{
    public class ApplyAssetsDocumentsDetailsMapping : IEntityTypeConfiguration<AssetsDocumentsDetails>
    {
        public void Configure(EntityTypeBuilder<AssetsDocumentsDetails> builder)
        {

            builder.HasKey(k => k.DetailID);

            builder.ToTable(typeof(AssetsDocumentsDetails).Name, "Assets");

            builder.Property(p => p.Description).HasMaxLength(300);

            // Scale 2 with precision 12 keeps two decimals and at most 10 integer digits.
            builder.Property(p => p.Qty).HasPrecision(12,2);

            builder.Property(p => p.InPrice).HasPrecision(12,2);

            builder.Property(p => p.OutPrice).HasPrecision(12,2);

            builder.Property(t => t.InsertDate)
              .HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

            builder.HasOne(c => c.Goods)
                .WithMany(a => a.AssetsDocumentsDetails)
                .HasForeignKey(f => f.GoodsID)
                .OnDelete(DeleteBehavior.Restrict);

            // Deleting a document fails while detail rows still point at it, so its lines must be
            // removed first.
            builder.HasOne(c => c.AssetsDocuments)
                .WithMany(a => a.AssetsDocumentsDetails)
                .HasForeignKey(f => f.AssetsDocumentID)
                .OnDelete(DeleteBehavior.Restrict);

        }
    }
}

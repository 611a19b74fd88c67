/*
 * Maps drug document line items to the DrugDocDetails table in the HIS schema; each line is tied
 * to a DrugDoc header and a MasterService and carries decimal quantities and prices.
 */
using Entities.Drugstores;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyDrugDocDetailsMapping : IEntityTypeConfiguration<DrugDocDetails>
    {
        public void Configure(EntityTypeBuilder<DrugDocDetails> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("DrugDocDetails", "HIS");

            builder.Property(x => x.Description).HasMaxLength(300);
            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            // Precision 18 with scale 2 leaves 16 digits before the point and two after, so a
            // quantity of 2.5 fits exactly but a third decimal place is not kept.
            builder.Property(p => p.Qty).HasPrecision(18, 2);
            builder.Property(p => p.BuyPrice).HasPrecision(18, 2);
            builder.Property(p => p.SalePrice).HasPrecision(18, 2);
            // Manufacture and expiry dates are held as text of up to 50 characters, apart from the
            // DATETIME InsertDate.
            builder.Property(x => x.PersianManufactureDate).HasMaxLength(50);
            builder.Property(x => x.PersianExpireDate).HasMaxLength(50);

            builder.HasOne(c => c.MasterService)
                .WithMany(c => c.DrugDocDetails)
                .HasForeignKey(f => f.MasterServiceId)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne(c => c.DrugDoc)
                .WithMany(c => c.DrugDocDetails)
                .HasForeignKey(f => f.DrugDocId)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }
}

/*
 * Maps drug document headers to the DrugDoc table in the HIS schema; each header belongs to one
 * location and one drug company and carries buy and sale totals.
 */
using Entities.Drugstores;
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyDrugDocMapping : IEntityTypeConfiguration<DrugDoc>
    {
        public void Configure(EntityTypeBuilder<DrugDoc> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("DrugDoc", "HIS");

            builder.Property(x => x.Description).HasMaxLength(300);
            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            // The totals use the same decimal(18,2) scale as line prices in DrugDocDetails, but
            // nothing in these mappings computes them from the lines.
            builder.Property(p => p.TotalBuyAmount).HasPrecision(18, 2);
            builder.Property(p => p.TotalSaleAmount).HasPrecision(18, 2);

            // Restrict keeps a location or company from being deleted while any document still
            // references it.
            builder.HasOne(c => c.Locations)
                .WithMany(c => c.DrugDocs)
                .HasForeignKey(f => f.LocationId)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne(c => c.DrugCompany)
                .WithMany(c => c.DrugDocs)
                .HasForeignKey(f => f.DrugCompanyId)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }
}

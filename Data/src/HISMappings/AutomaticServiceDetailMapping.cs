/*
 * Maps the detail rows of an automatic service. Each row belongs to one AutomaticService and names
 * two MasterService rows, a main one and a related one, along with a quantity.
 */
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class AutomaticServiceDetailMapping : IEntityTypeConfiguration<AutomaticServiceDetail>
{
    public void Configure(EntityTypeBuilder<AutomaticServiceDetail> builder)
    {
        builder.ToTable(nameof(AutomaticServiceDetail), "HIS");
        builder.HasKey(k => k.Id);
        builder.Property(p => p.Description).HasMaxLength(200);
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        builder.HasOne<AutomaticService>(r => r.AutomaticService).WithMany(c => c.AutomaticServiceDetail)
            .HasForeignKey(f => f.AutomaticServiceId).OnDelete(DeleteBehavior.Restrict);
        
        builder.HasOne<MasterService>(r => r.MasterService).WithMany(c => c.AutomaticServiceDetail)
            .HasForeignKey(f => f.MasterServiceId).OnDelete(DeleteBehavior.Restrict);
        
        // Two relationships run to MasterService, so each navigation is paired with its own
        // inverse collection. This keeps the two foreign keys apart.
        builder.HasOne<MasterService>(r => r.MasterServiceRelated).WithMany(c => c.AutomaticServiceDetailRelated)
            .HasForeignKey(f => f.MasterServiceRelatedId).OnDelete(DeleteBehavior.Restrict);

        // decimal(15,2) holds up to 13 digits before the point and 2 after it.
        builder.Property(d => d.Qty).HasPrecision(15, 2);
    }
}

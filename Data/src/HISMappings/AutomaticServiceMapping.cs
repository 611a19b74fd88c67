/*
 * Maps AutomaticService, the header whose detail rows are mapped separately, to a HIS-schema table
 * attached to one location.
 */
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class AutomaticServiceMapping : IEntityTypeConfiguration<AutomaticService>
{
    public void Configure(EntityTypeBuilder<AutomaticService> builder)
    {
        builder.ToTable(nameof(AutomaticService), "HIS");
        builder.HasKey(k => k.Id);
        builder.Property(p => p.Title).HasMaxLength(100);
        builder.Property(p => p.Description).HasMaxLength(200);
        // The database fills InsertDate, cut to whole seconds, when an insert leaves it unset.
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // A location that has automatic services cannot be deleted.
        builder.HasOne<Locations>(r => r.Locations).WithMany(c => c.AutomaticServices).HasForeignKey(f => f.LocationId).OnDelete(DeleteBehavior.Restrict);
    }
}

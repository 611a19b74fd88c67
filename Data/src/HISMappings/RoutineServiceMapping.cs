/*
 * Maps RoutineService to a HIS-schema table of titled, coded entries, each attached to one
 * location, with InsertDate stamped by the database.
 */
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class RoutineServiceMapping : IEntityTypeConfiguration<RoutineService>
{
    public void Configure(EntityTypeBuilder<RoutineService> builder)
    {
        builder.ToTable(nameof(RoutineService), "HIS");
        builder.HasKey(k => k.Id);
        builder.Property(p => p.Title).HasMaxLength(100);
        // Code is capped at 20 characters, and longer values are rejected when saved.
        builder.Property(p => p.Code).HasMaxLength(20);
        builder.Property(p => p.Description).HasMaxLength(200);
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // A location cannot be deleted while routine services refer to it.
        builder.HasOne<Locations>(r => r.Locations).WithMany(c => c.RoutineService).HasForeignKey(f => f.LocationId).OnDelete(DeleteBehavior.Restrict);
    }
}

/*
 * Maps SicknessType to HIS.SicknessType, keyed by Id, with length limits on name and description,
 * a whole-second InsertDate default and a link to a location.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplySicknessTypeMapping : IEntityTypeConfiguration<SicknessType>
{
    public void Configure(EntityTypeBuilder<SicknessType> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("SicknessType", "HIS");

        builder.Property(x => x.TypeName).HasMaxLength(50);
        builder.Property(x => x.Description).HasMaxLength(300);
        builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");


        // NoAction leaves the referential check to the database instead of having EF Core cascade
        // the delete.
        builder.HasOne(l => l.Locations).WithMany(s => s.SicknessType).HasForeignKey(f => f.LocationId).OnDelete(DeleteBehavior.NoAction);

    }
}

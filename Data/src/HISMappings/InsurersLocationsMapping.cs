/*
 * Maps the rows that pair an insurer with a location, in the HIS schema, with a database-stamped
 * insert date and capped descriptions. These pairs lead to insurer histories, and those histories
 * lead on to their details.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class InsurersLocationsMapping : IEntityTypeConfiguration<InsurersLocations>
{
    public void Configure(EntityTypeBuilder<InsurersLocations> builder)
    {
        builder.ToTable(nameof(InsurersLocations), "HIS");

        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        builder.Property(p => p.Description).HasMaxLength(200);
        // Both links use Restrict, so neither a location nor an insurer can be deleted while a
        // pairing row refers to it.
        builder.HasOne(c => c.Locations).WithMany(m => m.InsurersLocations).HasForeignKey(f => f.LocationId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.Insurers).WithMany(m => m.InsurersLocations).HasForeignKey(f => f.InsurerId).OnDelete(DeleteBehavior.Restrict);
    }

    #region Constructor

    public InsurersLocationsMapping()
    {

    }
    #endregion
}

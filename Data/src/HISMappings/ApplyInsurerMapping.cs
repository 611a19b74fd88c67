/*
 * Maps insurers to the HIS schema, with a database-stamped insert date, 200-character
 * descriptions, and links to an insurance box and an insurance group. The key is left to EF Core's
 * convention of a property named Id or InsurerId.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyInsurerMapping : IEntityTypeConfiguration<Insurer>
{
    public void Configure(EntityTypeBuilder<Insurer> builder)
    {
        builder.ToTable(nameof(Insurer), "HIS");


        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        builder.Property(p => p.Description).HasMaxLength(200);

        // Restrict makes deleting a box or a group fail while any insurer still refers to it,
        // instead of deleting those insurers along with it.
        builder.HasOne(p => p.InsuranceBox).WithMany(p => p.Insurers).HasForeignKey(f => f.InsuranceBoxId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(p => p.InsuranceGroup).WithMany(p => p.Insurers).HasForeignKey(f => f.InsuranceGroupId).OnDelete(DeleteBehavior.Restrict);
    }

    #region Constructor

    public ApplyInsurerMapping()
    {

    }
    #endregion
}

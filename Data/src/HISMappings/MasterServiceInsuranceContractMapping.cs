/*
 * Maps the contract table that links a master service, an insurer history and an insurer location.
 * The table holds one row per combination of the three. Each link is a foreign key with restricted
 * delete, so none of the three parents can be removed while contract rows still reference it.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class MasterServiceInsuranceContractMapping : IEntityTypeConfiguration<MasterServiceInsuranceContract>
{
    public void Configure(EntityTypeBuilder<MasterServiceInsuranceContract> builder)
    {
        #region Table

        builder.ToTable("MasterServiceInsuranceContract", "HIS");

        #endregion

        #region Key

        // The composite key allows a given service, insurer history and location only once. A
        // second row with the same three values is rejected.
        builder.HasKey(k => new {k.InsurerHistoryId, k.MasterServiceId, k.InsurerlocationId});

        #endregion

        #region Properties

        // This default keeps whole seconds only, the same as on the other HIS tables.
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        #endregion

        #region Relations

        builder.HasOne(c => c.MasterService).WithMany(c => c.Contracts).HasForeignKey(f => f.MasterServiceId)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(c => c.InsurerHistory).WithMany(c => c.Contracts).HasForeignKey(f => f.InsurerHistoryId)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(c => c.InsurersLocations).WithMany(c => c.Contracts).HasForeignKey(f => f.InsurerlocationId)
            .OnDelete(DeleteBehavior.Restrict);

        #endregion
    }
}

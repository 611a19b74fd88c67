/*
 * Maps BillingAccount to HIS.BillingAccount and ties each row to an admission and to the users
 * recorded in InsertedBy and UpdatedBy, all with restrict delete.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.HIS;
using Entities.IdentityEntities;

namespace Data.HISMappings;

public class ApplyBillingAccountMapping : IEntityTypeConfiguration<BillingAccount>
{
    public void Configure(EntityTypeBuilder<BillingAccount> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("BillingAccount", "HIS");
        builder.Property(x => x.Description).HasMaxLength(300);

        builder.Property(t => t.InsertDate).
            HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // decimal(19,2) keeps two fractional digits and up to 17 digits before the point.
        builder.Property(p => p.Amount).HasPrecision(19, 2);

        builder.HasOne(c => c.Admission).WithMany(c => c.BillingAccounts).HasForeignKey(f => f.AdmissionId).
            OnDelete(DeleteBehavior.Restrict);

        // Two relationships go to the same user entity, so each needs its own inverse collection.
        // BillingAccountsInserter and BillingAccountsUpdater let EF tell the inserter link from
        // the updater link.
        builder.HasOne(c => c.InserterUser).WithMany(c => c.BillingAccountsInserter).HasForeignKey(f => f.InsertedBy).
            OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(c => c.UpdaterUser).WithMany(c => c.BillingAccountsUpdater).HasForeignKey(f => f.UpdatedBy).
            OnDelete(DeleteBehavior.Restrict);

    }
}

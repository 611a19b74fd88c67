/*
 * Maps BankCash to HIS.BankCash, with a server-set InsertDate, three two-decimal amount columns,
 * and links to a bank branch and a location.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.LocationsEntities;
using Entities.PublicEntities;

namespace Data.HISMappings;

public class ApplyBankCashMapping : IEntityTypeConfiguration<BankCash>
{
    public void Configure(EntityTypeBuilder<BankCash> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("BankCash", "HIS");

        builder.Property(t => t.InsertDate).
            HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // Precision 29 with scale 2 leaves 27 digits before the decimal point in each amount
        // column.
        builder.Property(p => p.CashAmount).HasPrecision(29, 2);
        builder.Property(p => p.TransferAmount).HasPrecision(29, 2);
        builder.Property(p => p.UnCommitAmount).HasPrecision(29, 2);

        // Both links use Restrict, so a bank branch or location that has BankCash rows cannot be
        // deleted until those rows are removed.
        builder.HasOne(c => c.BankBranch).WithMany(m => m.BankCash).HasForeignKey(f => f.BankBranchId).
            OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.Locations).WithMany(m => m.BankCash).HasForeignKey(f => f.LocationId).
            OnDelete(DeleteBehavior.Restrict);
    }
}

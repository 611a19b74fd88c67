/*
 * EF Core configuration that maps BankBranch to HIS.BankBranch, limits AccountNo and BranchName to
 * 50 characters, and links each branch to one location and one bank.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.LocationsEntities;
using Entities.PublicEntities;

namespace Data.HISMappings;

public class ApplyBankBranchMapping : IEntityTypeConfiguration<BankBranch>
{
    public void Configure(EntityTypeBuilder<BankBranch> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("BankBranch", "HIS");
        builder.Property(x => x.AccountNo).HasMaxLength(50);
        builder.Property(x => x.BranchName).HasMaxLength(50);

        // Style 120 renders GetDate as yyyy-mm-dd hh:mi:ss, and converting that back to DATETIME
        // drops the fractional seconds, so 10:15:30.457 is stored as 10:15:30.000.
        builder.Property(t => t.InsertDate).
            HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // With Restrict, deleting a location or bank fails while branches still reference it,
        // instead of cascading.
        builder.HasOne(c => c.Locations).WithMany(m => m.BankBranches).HasForeignKey(f => f.LocationId).
            OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(c => c.Banks).WithMany(m => m.BankBranches).HasForeignKey(f => f.BankId).
            OnDelete(DeleteBehavior.Restrict);
    }
}

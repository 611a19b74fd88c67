/*
 * Holds two configurations in the HIS schema, both with server-side InsertDate defaults. Cash has
 * a two-decimal Amount and links to a location, to the inserting and updating users, and to a
 * billing account. CashSession is a separate table with start and end amounts and no relationships
 * configured here.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;

namespace Data.HISMappings;

public class ApplyCashMapping : IEntityTypeConfiguration<Cash>
{
    public void Configure(EntityTypeBuilder<Cash> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("Cash", "HIS");
        builder.Property(x => x.Description).HasMaxLength(300);

        builder.Property(t => t.InsertDate).
            HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // decimal(19,2) allows up to 17 digits before the point.
        builder.Property(p => p.Amount).HasPrecision(19, 2);

        builder.HasOne(c => c.Locations).WithMany(c => c.Cash).HasForeignKey(f => f.LocationId).
            OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.InserterUser).WithMany(c => c.CashInserter).HasForeignKey(f => f.InsertedBy).
            OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.UpdaterUser).WithMany(c => c.CashUpdater).HasForeignKey(f => f.UpdatedBy).
            OnDelete(DeleteBehavior.Restrict);
        // Each Cash row points to one billing account through BillingId, while a billing account
        // lists many Cash rows. Restrict blocks deleting a billing account that still has Cash
        // rows.
        builder.HasOne(c => c.BillingAccounts).WithMany(c => c.Cash).HasForeignKey(f => f.BillingId).
            OnDelete(DeleteBehavior.Restrict);
    }
}
public class ApplyCashSessionMapping : IEntityTypeConfiguration<CashSession>
{
    public void Configure(EntityTypeBuilder<CashSession> builder)
    {
        // CashSession uses SessionId as its primary key rather than an Id property.
        builder.HasKey(k => k.SessionId);

        builder.ToTable("CashSession", "HIS");
        builder.Property(x => x.Description).HasMaxLength(300);

        builder.Property(t => t.InsertDate).
            HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        builder.Property(p => p.StartAmount).HasPrecision(19, 2);
        builder.Property(p => p.EndAmount).HasPrecision(19, 2);
    }
}

/*
 * Configures the help-desk entities in the HDIS schema: requests, their referrals and role
 * taskworks, all registered through ApplyRequestWardConfig. Each table takes its class name and
 * gets a database-filled insert date, and each referral depends on a request through
 * RequestWardID.
 */
using Data.HelpDesk;
using Entities.HelpDesk;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HelpDesk;
public static class RequestWardConfig
{
    public static void ApplyRequestWardConfig(this ModelBuilder modelbuilder)
    {
        modelbuilder.ApplyConfiguration(new RequestWardMapping());
        modelbuilder.ApplyConfiguration(new RequestWardRefersMapping());
        modelbuilder.ApplyConfiguration(new RoleTaskworkMapping());
    }
}

public class RequestWardMapping : IEntityTypeConfiguration<RequestWard>
{
    public void Configure(EntityTypeBuilder<RequestWard> builder)
    {
        // The table name comes from the class name, so renaming RequestWard renames its table and
        // needs a migration.
        builder.ToTable(name: typeof(RequestWard).Name, schema: "HDIS");
        // Required Unicode text maps to nvarchar(4000) NOT NULL, so the database rejects a null
        // Description on save.
        builder.Property(d => d.Description).HasMaxLength(4000).IsRequired(true).IsUnicode(true);
        builder.Property(d => d.Title).HasMaxLength(500).IsRequired(true).IsUnicode(true);
        // Style 120 round-trips the current time through text and drops the fractions of a second.
        builder.Property(i => i.InsertDate).HasDefaultValueSql(sql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
    }
}

public class RequestWardRefersMapping : IEntityTypeConfiguration<RequestWardRefer>
{
    public void Configure(EntityTypeBuilder<RequestWardRefer> builder)
    {
        builder.ToTable(name: typeof(RequestWardRefer).Name, schema: "HDIS");
        builder.HasKey(k => k.ReferID);
        builder.Property(i => i.InsertDate).HasDefaultValueSql(sql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        builder.Property(d => d.Description).HasMaxLength(4000).IsRequired(true).IsUnicode(true);
        // Restrict blocks deleting a request that still has referrals; the referrals must be
        // removed first, because EF will not delete them for it.
        builder.HasOne(l => l.RequestWard).WithMany(w => w.RequestWardRefers).HasForeignKey(f => f.RequestWardID).OnDelete(DeleteBehavior.Restrict);
    }
}

public class RoleTaskworkMapping : IEntityTypeConfiguration<RoleTaskwork>
{
    public void Configure(EntityTypeBuilder<RoleTaskwork> builder)
    {
        builder.ToTable(name: typeof(RoleTaskwork).Name, schema: "HDIS");
        // RoleTaskworkId is the key, and Title is limited to 100 Unicode characters.
        builder.HasKey(k => k.RoleTaskworkId);
        builder.Property(i => i.InsertDate).HasDefaultValueSql(sql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        builder.Property(d => d.Description).HasMaxLength(400).IsRequired(true).IsUnicode(true);
        builder.Property(d => d.Title).HasMaxLength(100).IsRequired(true).IsUnicode(true);
    }
}

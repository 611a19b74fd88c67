/*
 * Maps CashDiscount to HIS.CashDiscount with a many-to-one link to its discount type and a
 * one-to-one link to a billing account.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.HIS;

namespace Data.HISMappings;

public class ApplyCashDiscountMapping : IEntityTypeConfiguration<CashDiscount>
{
    public void Configure(EntityTypeBuilder<CashDiscount> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("CashDiscount", "HIS");
        builder.Property(x => x.Description).HasMaxLength(300);

        builder.Property(t => t.InsertDate).
            HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // decimal(18,2) allows up to 16 digits before the point and two after, for both Amount and
        // LastAmount.
        builder.Property(p => p.Amount).HasPrecision(18, 2);
        builder.Property(p => p.LastAmount).HasPrecision(18, 2);


        builder.HasOne(c => c.CashDiscountType).WithMany(c => c.CashDiscounts)
            .HasForeignKey(f => f.CashDiscountTypeId).
            OnDelete(DeleteBehavior.Restrict);

        // In a one-to-one, HasForeignKey<CashDiscount> makes CashDiscount the dependent that holds
        // BillingId. EF then gives BillingId a unique index, so a billing account has at most one
        // discount row.
        builder.HasOne(c => c.BillingAccounts).WithOne(c => c.CashDiscounts)
            .HasForeignKey<CashDiscount>(f => f.BillingId).
            OnDelete(DeleteBehavior.Restrict);
    }
}

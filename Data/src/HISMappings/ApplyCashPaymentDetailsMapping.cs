/*
 * Maps CashPaymentDetails to HIS.CashPaymentDetails and links each detail row to a Cash row and to
 * an admission, both with restrict delete.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.HIS;

namespace Data.HISMappings;

public class ApplyCashPaymentDetailsMapping : IEntityTypeConfiguration<CashPaymentDetails>
{
    public void Configure(EntityTypeBuilder<CashPaymentDetails> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("CashPaymentDetails", "HIS");
        builder.Property(x => x.Description).HasMaxLength(300);

        builder.Property(t => t.InsertDate).
            HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // A Cash row can have many detail rows. With Restrict, deleting that Cash row fails while
        // its details remain.
        builder.HasOne(c => c.Cash).WithMany(c => c.CashPaymentDetails).HasForeignKey(f => f.CashId).
            OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(c => c.Admission).WithMany(c => c.CashPaymentDetails).HasForeignKey(f => f.AdmissionId).
            OnDelete(DeleteBehavior.Restrict);

    }
}

/*
 * Gives the four summed money columns DiscountAmounts, PaidAmounts, PayAmounts and RefundAmounts
 * the type decimal(18,2), so EF needs no default decimal type for them.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ViewModels.HIS;

namespace Data.HISMappings;

public class ApplyReceptionTableViewmodelMapping : IEntityTypeConfiguration<ReceptionTableView>
{
    public void Configure(EntityTypeBuilder<ReceptionTableView> builder)
    {
        builder.Property(p => p.DiscountAmounts).HasPrecision(18, 2);
        builder.Property(p => p.PaidAmounts).HasPrecision(18, 2);
        builder.Property(p => p.PayAmounts).HasPrecision(18, 2);
        builder.Property(p => p.RefundAmounts).HasPrecision(18, 2);
    }
}

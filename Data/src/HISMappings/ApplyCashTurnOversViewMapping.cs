/*
 * Gives Amount on the cash turnover view model the type decimal(18,2), which holds 18 digits with
 * 2 after the point.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ViewModels.HIS.Views;

namespace Data.HISMappings;

public class ApplyCashTurnOversViewMapping : IEntityTypeConfiguration<CashTurnOversView>
{
    public void Configure(EntityTypeBuilder<CashTurnOversView> builder)
    {
        builder.Property(p => p.Amount).HasPrecision(18, 2);
    }
}

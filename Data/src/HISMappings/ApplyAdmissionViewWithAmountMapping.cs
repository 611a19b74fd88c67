/*
 * Gives the seven money columns of the admission-with-amount view model the type decimal(18,2),
 * which holds sixteen integer digits and two fractional digits.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ViewModels.HIS.Views;

namespace Data.HISMappings;

public class ApplyAdmissionViewWithAmountMapping : IEntityTypeConfiguration<AdmissionViewWithAmountView>
{
    public void Configure(EntityTypeBuilder<AdmissionViewWithAmountView> builder)
    {
        // An explicit precision stops EF from warning that a decimal has no store type, and a
        // value such as 12.345 ends up with two decimal places.
        builder.Property(p => p.TotalAmount).HasPrecision(18, 2);
        builder.Property(p => p.PatientAmount).HasPrecision(18, 2);
        builder.Property(p => p.PayAmount).HasPrecision(18, 2);
        builder.Property(p => p.Insurer1TotalAmount).HasPrecision(18, 2);
        builder.Property(p => p.Insurer1ShareAmount).HasPrecision(18, 2);
        builder.Property(p => p.Insurer2TotalAmount).HasPrecision(18, 2);
        builder.Property(p => p.Insurer2ShareAmount).HasPrecision(18, 2);
    }
}

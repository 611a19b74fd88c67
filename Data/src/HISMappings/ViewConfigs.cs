/*
 * Configures EF Core model settings for report and view types, chiefly the decimal precision of
 * the price breakdown view. ApplyViewConfigs is a ModelBuilder extension that applies five
 * configuration classes, each of which adds its type to the model and runs its Configure
 * immediately. These classes set no table names or keys, so those come from EF conventions or from
 * configuration applied elsewhere.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ViewModels.HIS.Views;

namespace Data.HISMappings
{
    public static class ViewConfigs
    {
        public static void ApplyViewConfigs(this ModelBuilder modelBuilder)
        {

            modelBuilder.ApplyConfiguration(new ApplyAdmissionViewMapping());
            modelBuilder.ApplyConfiguration(new ApplyMasterServicePriceViewMapping());
            modelBuilder.ApplyConfiguration(new ApplyAdmissionViewWithAmountMapping());
            modelBuilder.ApplyConfiguration(new ApplyCashTurnOversViewMapping());

            modelBuilder.ApplyConfiguration(new ApplyReceptionTableViewmodelMapping());



        }

    }
    public class ApplyAdmissionViewMapping : IEntityTypeConfiguration<AdmissionView>
    {
        public void Configure(EntityTypeBuilder<AdmissionView> builder)
        {

        }
    }

    public class ApplyMasterServicePriceViewMapping : IEntityTypeConfiguration<MasterServicePriceView>
    {
        public void Configure(EntityTypeBuilder<MasterServicePriceView> builder)
        {

            // HasPrecision(18, 2) maps to decimal(18,2) on SQL Server, which allows 16 digits
            // before the point and 2 after, so the largest storable amount is 9999999999999999.99.
            // Without it, EF Core falls back to its default decimal mapping and warns.
            builder.Property(p => p.TotalAmount)
            .HasPrecision(18, 2);

            builder.Property(p => p.InsurerAmount)
            .HasPrecision(18, 2);

            builder.Property(p => p.Total)
            .HasPrecision(18, 2);

            // The coefficient and value columns below get the same precision, so each one is also
            // limited to two fractional digits.
            builder.Property(p => p.KA)
            .HasPrecision(18, 2);

            builder.Property(p => p.KAnesthesia)
            .HasPrecision(18, 2);

            builder.Property(p => p.KP)
            .HasPrecision(18, 2);

            builder.Property(p => p.KProfessional)
            .HasPrecision(18, 2);

            builder.Property(p => p.KT)
            .HasPrecision(18, 2);

            builder.Property(p => p.KTechnical)
            .HasPrecision(18, 2);

            builder.Property(p => p.ProfessionalValue)
                .HasPrecision(18, 2);

            builder.Property(p => p.TechnicalValue)
                .HasPrecision(18, 2);

            builder.Property(p => p.AnesthesiaValue)
                .HasPrecision(18, 2);

            builder.Property(p => p.FixedCostValue)
                .HasPrecision(18, 2);

            builder.Property(p => p.FixedCostValue)
                .HasPrecision(18, 2);

        }
    }




}

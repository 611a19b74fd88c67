/*
 * Maps CashPaymentDevice to HIS.CashPaymentDevice, caps its text fields, defaults InsertDate on
 * the server and attaches each device to a location.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.HIS;

namespace Data.HISMappings;

public class ApplyCashPaymentDeviceMapping : IEntityTypeConfiguration<CashPaymentDevice>
{
    public void Configure(EntityTypeBuilder<CashPaymentDevice> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("CashPaymentDevice", "HIS");
        builder.Property(x => x.Description).HasMaxLength(300);
        builder.Property(x => x.Title).HasMaxLength(50);
        builder.Property(x => x.TerminalId).HasMaxLength(50);
        // Fifteen characters fits a dotted IPv4 address or mask at its longest, such as
        // 255.255.255.255.
        builder.Property(x => x.IPAddress).HasMaxLength(15);
        builder.Property(x => x.SubNetMask).HasMaxLength(15);


        builder.Property(t => t.InsertDate).
            HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // Restrict stops a location from being deleted while any payment device still references
        // it.
        builder.HasOne(c => c.Locations).WithMany(c => c.CashPaymentDevice).HasForeignKey(f => f.LocationId).
            OnDelete(DeleteBehavior.Restrict);
    }
}

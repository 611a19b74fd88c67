/*
 * Maps drugs request detail rows into the HIS schema, with capped descriptions, two-decimal
 * quantities, a database-stamped insert date and links to their request and master service.
 */
using Entities.Drugstores;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.HISMappings;
public class ApplyDrugsRequestDetailsMapping : IEntityTypeConfiguration<DrugsRequestDetails>
{
    public void Configure(EntityTypeBuilder<DrugsRequestDetails> builder)
    {
        #region Keys / Indexes
          builder.HasKey(k => k.Id);
        #endregion
        builder.ToTable(nameof(DrugsRequestDetails), "HIS");
        builder.Property(x => x.Description).HasMaxLength(300);

        // Style 120 renders the current time as yyyy-mm-dd hh:mi:ss, so converting it back to
        // DATETIME drops fractions of a second; for example, 10:15:30.457 is stored as 10:15:30.
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        // Precision 18 with scale 2 lets request and response quantities reach
        // 9999999999999999.99, which is 16 digits before the point.
        builder.Property(p => p.RequestQty).HasPrecision(18, 2);
        builder.Property(p => p.ResponseQty).HasPrecision(18, 2);
        builder.HasOne(p => p.DrugsRequest).WithMany(m => m.DrugsRequestDetails).HasForeignKey(x => x.DrugsRequestId);
        builder.HasOne(p => p.MasterService).WithMany(m => m.DrugsRequestDetails).HasForeignKey(x => x.MasterServiceId);
    }

    #region Constructor

    public ApplyDrugsRequestDetailsMapping()
    {

    }
    #endregion
}

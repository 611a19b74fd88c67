/*
 * Maps prescription detail rows to the HIS schema, keyed on Id, with two-decimal quantities,
 * capped descriptions, a database-stamped insert date, and links to the owning prescription and to
 * a master service.
 */
using Entities.Drugstores;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyPrescriptionDetailMapping : IEntityTypeConfiguration<PrescriptionDetail>
{
    public void Configure(EntityTypeBuilder<PrescriptionDetail> builder)
    {
        #region Keys / Indexes
          builder.HasKey(k => k.Id);
        #endregion
        builder.ToTable(nameof(PrescriptionDetail), "HIS");

        // Precision 29 with scale 2 leaves 27 digits before the point for both the prescribed
        // quantity and the response quantity.
        builder.Property(x => x.Qty).HasPrecision(29, 2);
        builder.Property(x => x.ResponseQty).HasPrecision(29, 2);
        builder.Property(x => x.Description).HasMaxLength(300);


        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        // No delete behavior is set for these links, so EF Core's convention applies, which
        // cascades when the foreign key is required.
        builder.HasOne(p => p.Prescription).WithMany(m => m.PrescriptionDetails).HasForeignKey(x => x.PrescriptionId);
        builder.HasOne(p => p.MasterService).WithMany(m => m.PrescriptionDetails).HasForeignKey(x => x.MasterServiceId);
    }

    #region Constructor

    public ApplyPrescriptionDetailMapping()
    {

    }
    #endregion
}

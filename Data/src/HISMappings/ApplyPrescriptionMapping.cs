/*
 * Maps prescriptions to the HIS schema, keyed on Id, with 300-character descriptions and a
 * database-stamped insert date, and ties each prescription to one admission whose Prescription
 * collection lists it.
 */
using Entities.Drugstores;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyPrescriptionMapping : IEntityTypeConfiguration<Prescription>
{
    public void Configure(EntityTypeBuilder<Prescription> builder)
    {
        #region Keys / Indexes
        builder.HasKey(k => k.Id);
        #endregion
        builder.ToTable(nameof(Prescription), "HIS");
        builder.Property(x => x.Description).HasMaxLength(300);

        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // The foreign key is AdmissionId. No delete behavior is set, so the convention for that
        // key's nullability applies.
        builder.HasOne(p => p.Admission).WithMany(m => m.Prescription).HasForeignKey(x => x.AdmissionId);
    }

    #region Constructor

    public ApplyPrescriptionMapping()
    {

    }
    #endregion
}

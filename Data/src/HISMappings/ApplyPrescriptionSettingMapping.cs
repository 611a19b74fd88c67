/*
 * Maps prescription settings to the HIS schema, keyed on Id, with capped descriptions and a
 * database-stamped insert date, and links each setting to a location and to a group category.
 */
using Entities.Drugstores;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;
public class ApplyPrescriptionSettingMapping : IEntityTypeConfiguration<PrescriptionSetting>
{
    public void Configure(EntityTypeBuilder<PrescriptionSetting> builder)
    {
        #region Keys / Indexes
          builder.HasKey(k => k.Id);
        #endregion
        builder.ToTable(nameof(PrescriptionSetting), "HIS");
        builder.Property(x => x.Description).HasMaxLength(300);

        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        // The navigation is named Locations yet is a single reference. Its key is LocationId, and
        // the location side lists its settings in PrescriptionSetting.
        builder.HasOne(p => p.Locations).WithMany(m => m.PrescriptionSetting).HasForeignKey(x => x.LocationId);
        builder.HasOne(p => p.GroupCategory).WithMany(m => m.PrescriptionSetting).HasForeignKey(x => x.GroupCategoryId);
    }

    #region Constructor

    public ApplyPrescriptionSettingMapping()
    {

    }
    #endregion
}

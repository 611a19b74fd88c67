/*
 * Maps insurance boxes to the HIS schema, keyed on Id, with a database-stamped insert date and
 * descriptions of at most 200 characters; insurers point to boxes through the insurer mapping.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class InsuranceBoxMapping : IEntityTypeConfiguration<InsuranceBox>
{
    public void Configure(EntityTypeBuilder<InsuranceBox> builder)
    {
        builder.ToTable(nameof(InsuranceBox), "HIS");
            builder.HasKey(k => k.Id);
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        builder.Property(p => p.Description).HasMaxLength(200);
    }

    #region Constructor

    public InsuranceBoxMapping()
    {

    }
    #endregion
}

/*
 * Maps insurance groups to the HIS schema, keyed on Id, with a database-stamped insert date and
 * caps of 200 characters on descriptions and 50 on group names.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class InsuranceGroupMapping : IEntityTypeConfiguration<InsuranceGroup>
{
    public void Configure(EntityTypeBuilder<InsuranceGroup> builder)
    {
        builder.ToTable(nameof(InsuranceGroup), "HIS");
        builder.HasKey(k => k.Id);
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        builder.Property(p => p.Description).HasMaxLength(200);
        builder.Property(p => p.GroupName).HasMaxLength(50);
    }

    #region Constructor

    public InsuranceGroupMapping()
    {

    }
    #endregion
}

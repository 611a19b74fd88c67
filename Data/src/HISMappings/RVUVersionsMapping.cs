/*
 * Configures the RVUVersions table in the HIS schema with RVUVersionId as its key, column sizes,
 * the InsertDate default and one seeded version. RVUServices rows reference these versions, and a
 * referenced version cannot be deleted.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class RVUVersionsMapping : IEntityTypeConfiguration<RVUVersions>
{
    public void Configure(EntityTypeBuilder<RVUVersions> builder)
    {
        #region Table

        builder.ToTable("RVUVersions", "HIS");

        #endregion

        #region Key

        builder.HasKey(k => k.RVUVersionId);

        #endregion

        #region Properties

        builder.Property(p => p.Title).HasMaxLength(100);
        builder.Property(p => p.Description).HasMaxLength(200);
        builder.Property(p => p.RVUVersion).HasMaxLength(10);
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

        // The seed fixes RVUVersionId 1. Editing or removing this entry makes the next migration
        // update or delete that row.
        builder.HasData(
            new RVUVersions { RVUVersionId = 1, IsActive = true, RVUVersion = "3", Description = "نسخه سال 99", Title= "کتاب ارزش نسبی ویرایش سوم", InsertBy = "0000000000"}
        );
 
        #endregion

    }
}

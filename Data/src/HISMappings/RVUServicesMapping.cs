/*
 * Configures the RVUServices table in the HIS schema: text column sizes, decimal precision for the
 * four K values, the InsertDate default, and the link to the RVU version that each row belongs to.
 * No key is set here, so EF Core takes the key from conventions or attributes on the entity.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class RVUServicesMapping : IEntityTypeConfiguration<RVUServices>
{
    public void Configure(EntityTypeBuilder<RVUServices> builder)
    {
        #region Table

        builder.ToTable("RVUServices", "HIS");

        #endregion

        #region Properties

        builder.Property(p => p.Device).HasMaxLength(100);
        builder.Property(p => p.GroupCategory).HasMaxLength(100);
        builder.Property(p => p.SubCategory).HasMaxLength(150);
        builder.Property(p => p.CodeProperty).HasMaxLength(4);
        builder.Property(p => p.NationalCode).HasMaxLength(6);
        builder.Property(p => p.ServiceName).HasMaxLength(800);
        builder.Property(p => p.Description).HasMaxLength(1000);
        // Precision 9 with scale 2 allows seven digits before the point and two after. The largest
        // value is 9999999.99, and a value such as 12.345 is kept to two decimal places.
        builder.Property(c => c.KTotal).HasPrecision(9, 2);
        builder.Property(c => c.KProfessional).HasPrecision(9, 2);
        builder.Property(c => c.KTechnical).HasPrecision(9, 2);
        builder.Property(c => c.KAnesthesia).HasPrecision(9, 2);
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
 

        #endregion

        #region Relations
        // Each service row references one version through RVUVersionID. Restrict stops a version
        // from being deleted while services still use it.
        builder.HasOne(r => r.RVUVersions).WithMany(c => c.RVUServices).HasForeignKey(f=>f.RVUVersionID).OnDelete(DeleteBehavior.Restrict);
       
        #endregion
    }
}

/*
 * Maps the DrugsRequest entity for EF Core to the DrugsRequest table in the HIS schema, with Id as
 * key, a 300-character Description and a database default for InsertDate.
 */
using Entities.Drugstores;
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyDrugsRequestMapping : IEntityTypeConfiguration<DrugsRequest>
    {
        public void Configure(EntityTypeBuilder<DrugsRequest> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("DrugsRequest", "HIS");

            builder.Property(x => x.Description).HasMaxLength(300);
            // SQL Server fills this to whole seconds when the insert leaves InsertDate unset.
            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

            // Each request links to one Admission through AdmissionId, and Admission.DrugsRequests
            // holds the other side.
            builder.HasOne(p => p.Admission)
                .WithMany(m => m.DrugsRequests)
                .HasForeignKey(x => x.AdmissionId);
        }
    }
}

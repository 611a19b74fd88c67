/*
 * Configures the PatientSurgeryHistory join table in the HIS schema, linking a patient to a
 * surgery history record. Neither link cascades on delete, so a patient or surgery history still
 * referenced here cannot be deleted.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.LocationsEntities;

namespace Data.HISMappings
{
    public class ApplyPatientSurgeryHistoryMapping : IEntityTypeConfiguration<PatientSurgeryHistory>
    {
        public void Configure(EntityTypeBuilder<PatientSurgeryHistory> builder)
        {
            // The pair of ids is the key, so a given surgery history can be linked to the same
            // patient only once.
            builder.HasKey(k => new { k.PatientId, k.SurgeryHistoryId });
            builder.ToTable("PatientSurgeryHistory", "HIS");


            builder.HasOne(c => c.Patient)
                .WithMany(a => a.PatientSurgeryHistories)
                .HasForeignKey(f => f.PatientId)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne(c => c.SurgeryHistories)
                .WithMany(a => a.PatientSurgeryHistories)
                .HasForeignKey(f => f.SurgeryHistoryId)
                .OnDelete(DeleteBehavior.Restrict);


          

        }

    }
}

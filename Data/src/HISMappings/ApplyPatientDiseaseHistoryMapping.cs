/*
 * Maps PatientDiseaseHistory as the join table linking each patient to disease history entries.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyPatientDiseaseHistoryMapping : IEntityTypeConfiguration<PatientDiseaseHistory>
{
    public void Configure(EntityTypeBuilder<PatientDiseaseHistory> builder)
    {
        // The composite key allows one row per patient and disease pair, so inserting a duplicate
        // pair fails.
        builder.HasKey(k => new { k.PatientId, k.DiseaseHistoryId });
        builder.ToTable(nameof(PatientDiseaseHistory), "HIS");
        // Restrict, here and on the next relationship, blocks deleting a patient or a disease
        // entry that join rows still reference.
        builder.HasOne<Patient>(c => c.Patient).WithMany(a => a.PatientDiseaseHistories).HasForeignKey(f => f.PatientId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne<DiseaseHistory>(c=>c.DiseaseHistory).WithMany(a => a.PatientDiseaseHistories).HasForeignKey(f => f.DiseaseHistoryId).OnDelete(DeleteBehavior.Restrict);

    }
}

/*
 * Maps PatientRecords to a HIS-schema table and ties each record to one patient and one location.
 */
using Entities.HIS;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyPatientRecordsMapping : IEntityTypeConfiguration<PatientRecords>
{
    public void Configure(EntityTypeBuilder<PatientRecords> builder)
    {
        builder.HasKey(k => k.Id);
        builder.ToTable(nameof(PatientRecords), "HIS");
        builder.Property(x => x.NationalCode).HasMaxLength(10);
        builder.Property(x => x.RecordNo).HasMaxLength(10);
        // As on Patient, the server time cut to whole seconds fills InsertDate when the insert
        // does not supply it.
        builder.Property(t=>t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        // Neither a patient nor a location can be deleted while records point at it.
        builder.HasOne<Patient>(c => c.Patient).WithMany(a => a.PatientRecords).HasForeignKey(f => f.PatientID).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne<Locations>(c => c.Locations).WithMany(a => a.PatientRecords).HasForeignKey(f => f.LocationID).OnDelete(DeleteBehavior.Restrict);

    }
}

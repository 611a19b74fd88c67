/*
 * Configures TempPatient as table Sync.TempPatient keyed on Id. Each listed string column gets a
 * fixed maximum length, and PushDateTime gets a database default truncated to whole seconds.
 * Properties not named here keep the mapping EF Core derives by convention.
 */
using Entities.SyncData;
using Microsoft.EntityFrameworkCore;
using System.Reflection.Emit;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.PushDataMapping
{
public class ApplyTempPatientMapping : IEntityTypeConfiguration<TempPatient>
    {
        public void Configure(EntityTypeBuilder<TempPatient> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("TempPatient", schema: "Sync");

            builder.Property(x => x.FirstName).HasMaxLength(50);
            builder.Property(x => x.LastName).HasMaxLength(70);
            builder.Property(x => x.FatherName).HasMaxLength(50);
            builder.Property(x => x.NationalCode).HasMaxLength(12);
            builder.Property(x => x.HomeTel).HasMaxLength(50);
            builder.Property(x => x.TelNo1).HasMaxLength(50);
            // PhoneNumber allows 11 characters here but 15 in TempDoctors, so a 12-character
            // number fits TempDoctors.PhoneNumber but is rejected for a patient.
            builder.Property(x => x.PhoneNumber).HasMaxLength(11);
            builder.Property(x => x.Address).HasMaxLength(400);

            builder.Property(x => x.BonyadRecordNo).HasMaxLength(20);
            // SHSeries is capped at 7 characters, the shortest limit in this mapping.
            builder.Property(x => x.SHSeries).HasMaxLength(7);
            builder.Property(x => x.JanbazCode).HasMaxLength(20);

            builder.Property(x => x.BirthPlace).HasMaxLength(50);
            builder.Property(x => x.FatherLastName).HasMaxLength(50);
            
            builder.Property(x => x.MotherFirstName).HasMaxLength(50);
            builder.Property(x => x.MotherLastName).HasMaxLength(50);
            builder.Property(x => x.PostalCode).HasMaxLength(10);

            builder.Property(x => x.SHSerial).HasMaxLength(15);
            builder.Property(x => x.SHNo).HasMaxLength(10);
            builder.Property(x => x.PersonCode).HasMaxLength(10);


            builder.Property(t => t.PushDateTime).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        }
    }
}

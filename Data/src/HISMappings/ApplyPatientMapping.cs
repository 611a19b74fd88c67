/*
 * Maps Patient to a HIS-schema table: it caps the text columns, lets the database stamp
 * InsertDate, and links each patient to an amputation level and a family relation.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyPatientMapping : IEntityTypeConfiguration<Patient>
{
    public void Configure(EntityTypeBuilder<Patient> builder)
    {
        builder.HasKey(k => k.Id);
        builder.ToTable(nameof(Patient), "HIS");
        // These lengths become column sizes. Saving a longer value fails at the database, and
        // resizing a column needs a migration.
        builder.Property(x => x.FirstName).HasMaxLength(50);
        builder.Property(x => x.LastName).HasMaxLength(70);
        builder.Property(x => x.FatherName).HasMaxLength(50);
        builder.Property(x => x.NationalCode).HasMaxLength(12);
        builder.Property(x => x.HomeTel).HasMaxLength(50);
        builder.Property(x => x.TelNo1).HasMaxLength(50);
        builder.Property(x => x.PhoneNumber).HasMaxLength(11);
        builder.Property(x => x.Address).HasMaxLength(400);
        builder.Property(x => x.BonyadRecordNo).HasMaxLength(20);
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
        // The default applies when the insert leaves InsertDate unset. Formatting with style 120
        // and converting back drops fractions of a second, so 10:15:30.457 is stored as 10:15:30.
        builder.Property(t=>t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        // Restrict keeps a lookup row from being deleted while any patient refers to it.
        builder.HasOne<AmputationLevel>(c => c.AmputationLevel).WithMany(c => c.Patients).HasForeignKey(f => f.AmputationLevelId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne<FamillyRelation>(c => c.FamillyRelation).WithMany(c => c.Patients).HasForeignKey(f => f.FamillyRelationId).OnDelete(DeleteBehavior.Restrict);
    }
}

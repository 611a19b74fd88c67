/*
 * Maps doctors to the Doctors table in the HIS schema, caps text column lengths, has the server
 * stamp InsertDate, and links each doctor to a job category, a field category, a bank and an
 * identity user.
 */
using Entities.HIS;
using Entities.IdentityEntities;
using Entities.PublicEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyDoctorsMapping : IEntityTypeConfiguration<Doctors>
    {
        public void Configure(EntityTypeBuilder<Doctors> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("Doctors", "HIS");

            builder.Property(p => p.FirstName).HasMaxLength(50);
            builder.Property(p => p.LastName).HasMaxLength(50);
            builder.Property(p => p.Address).HasMaxLength(300);
            builder.Property(p => p.HomeTel).HasMaxLength(20);
            // These lengths become column sizes, so the database rejects longer values on save; a
            // 16-character phone number doesn't fit the 15 allowed here.
            builder.Property(p => p.PhoneNumber).HasMaxLength(15);
            builder.Property(p => p.TelNo1).HasMaxLength(20);
            builder.Property(p => p.NationalCode).HasMaxLength(12);
            builder.Property(p => p.Email).HasMaxLength(100);
            builder.Property(p => p.MatabNo).HasMaxLength(50);
            builder.Property(p => p.AccountNo).HasMaxLength(50);
            builder.Property(p => p.Sheba).HasMaxLength(50);
            // UserID is a string foreign key, and 450 keeps it within SQL Server's 900-byte index
            // key limit for the index EF Core creates on foreign keys.
            builder.Property(p => p.UserID).HasMaxLength(450);

            // The server fills this whole-second timestamp only when the inserted entity leaves
            // InsertDate at its type's default value.
            builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

            // None of the four links cascade, so deleting a job category, field category, bank or
            // user fails while any doctor still refers to it.
            builder.HasOne(c => c.DoctorJobCategory)
                .WithMany(m => m.Doctors)
                .HasForeignKey(f => f.DoctorJobId)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne(c => c.DoctorFieldCategory)
                .WithMany(m => m.Doctors)
                .HasForeignKey(f => f.DoctorFieldId)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne(c => c.Bank)
                .WithMany(m => m.Doctors)
                .HasForeignKey(f => f.BankId)
                .OnDelete(DeleteBehavior.Restrict);

            builder.HasOne(c => c.User)
                .WithMany(m => m.Doctors)
                .HasForeignKey(f => f.UserID)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }
}

/*
 * Configures TempDoctors as table Sync.TempDoctors keyed on Id, setting a maximum length for each
 * contact, identity and bank string column and a seconds-precision default for PushDateTime.
 */
using Entities.SyncData;
using Microsoft.EntityFrameworkCore;
using System.Reflection.Emit;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.PushDataMapping
{

    public class ApplyTempDoctorsMapping : IEntityTypeConfiguration<TempDoctors>
    {
        public void Configure(EntityTypeBuilder<TempDoctors> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("TempDoctors", schema: "Sync");

            // On SQL Server these lengths become nvarchar(n) columns instead of nvarchar(max), so
            // saving a longer string fails in the database rather than being cut short.
            builder.Property(p => p.FirstName).HasMaxLength(50);
            builder.Property(p => p.LastName).HasMaxLength(50);
            builder.Property(p => p.Address).HasMaxLength(300);

            builder.Property(p => p.HomeTel).HasMaxLength(20);
            builder.Property(p => p.PhoneNumber).HasMaxLength(15);
            builder.Property(p => p.TelNo1).HasMaxLength(20);

            builder.Property(p => p.NationalCode).HasMaxLength(12);
            builder.Property(p => p.Email).HasMaxLength(100);
            builder.Property(p => p.MatabNo).HasMaxLength(50);

            builder.Property(p => p.AccountNo).HasMaxLength(50);
            builder.Property(p => p.Sheba).HasMaxLength(50);

            builder.Property(p => p.UserID).HasMaxLength(450);

            // The default applies only when EF omits the column on insert, which it does while
            // PushDateTime still holds its CLR default value.
            builder.Property(t => t.PushDateTime).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        }
    }
}

/*
 * Configures the EF Core model for three sync types (doctors, master services and users), each
 * mapped to a table in the "Sync" schema, keyed on Id, with length limits on its string columns.
 * ApplySyncDataConfigs is an extension on ModelBuilder that runs each configuration class in turn.
 * ApplyConfiguration adds the type to the model and calls its Configure at once, so this must run
 * while the model is being built, typically from OnModelCreating.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ViewModels.SyncDbViewmodel;

namespace Data.HISMappings
{
    public static class SyncDataConfigs
    {
        /// <summary>
        /// The order of these calls does not matter, because each one configures a different entity
        /// type.
        /// </summary>
        public static void ApplySyncDataConfigs(this ModelBuilder modelBuilder)
        {
            modelBuilder.ApplyConfiguration(new ApplySyncDoctorsMapping());
            modelBuilder.ApplyConfiguration(new ApplySyncMasterServiceMapping());
            modelBuilder.ApplyConfiguration(new ApplySyncUserMapping());
        }
    }

    public class ApplySyncDoctorsMapping : IEntityTypeConfiguration<SyncDoctorsView>
    {
        public void Configure(EntityTypeBuilder<SyncDoctorsView> builder)
        {

            // EF Core needs a key for every tracked entity type that is not declared keyless, so
            // Id is named as the key explicitly.
            builder.HasKey(d => d.Id);
            // Queries for this type read [Sync].[SyncDoctorsView] rather than a table in the
            // default schema.
            builder.ToTable("SyncDoctorsView", "Sync");

            builder.Property(p => p.FirstName)
            .HasMaxLength(50);

            builder.Property(p => p.LastName)
            .HasMaxLength(50);

            builder.Property(p => p.PhoneNumber)
            .HasMaxLength(15);

            // NationalCode allows 12 characters here but 10 in the master service and user
            // mappings, so a value copied across must fit the smaller limit.
            builder.Property(p => p.NationalCode)
            .HasMaxLength(12);

            builder.Property(p => p.UserID)
            .HasMaxLength(450);
        }
    }

    public class ApplySyncMasterServiceMapping : IEntityTypeConfiguration<SyncMasterServiceView>
    {
        public void Configure(EntityTypeBuilder<SyncMasterServiceView> builder)
        {
            // EF Core does not check these length limits on SaveChanges; they shape generated
            // column types and parameter sizes, so an overlong value is rejected by the database.
            builder.ToTable("SyncMasterServiceView", "Sync");
            builder.HasKey(k => k.Id);

            builder.Property(p => p.ServiceName)
           .HasMaxLength(300);

            builder.Property(p => p.DisplayServiceName)
            .HasMaxLength(500);

            builder.Property(p => p.PersianName)
            .HasMaxLength(100);

            builder.Property(p => p.IntegratedCode)
           .HasMaxLength(100);

            builder.Property(p => p.NationalCode)
            .HasMaxLength(10);

            builder.Property(p => p.RasaServiceCode)
            .HasMaxLength(10);

            builder.Property(p => p.DrugForm)
           .HasMaxLength(100);


            builder.Property(p => p.IntegratedCode)
           .HasMaxLength(100);

            builder.Property(p => p.LatinName)
            .HasMaxLength(300);

        }
    }

    public class ApplySyncUserMapping : IEntityTypeConfiguration<SyncUsersView>
    {
        public void Configure(EntityTypeBuilder<SyncUsersView> builder)
        {
            builder.ToTable("SyncUsersView", "Sync");

            builder.HasKey(k => k.Id);

            // UserName uses the same 450-character limit as UserID in the doctors mapping.
            builder.Property(p => p.UserName)
            .HasMaxLength(450);

            builder.Property(p => p.FirstName)
            .HasMaxLength(50);

            builder.Property(p => p.LastName)
            .HasMaxLength(50);

            builder.Property(p => p.PhoneNumber)
            .HasMaxLength(15);

            builder.Property(p => p.FatherName)
            .HasMaxLength(50);

            builder.Property(p => p.NationalCode)
            .HasMaxLength(10);

            builder.Property(p => p.RegisterationNo)
            .HasMaxLength(20);

            builder.Property(p => p.Description)
            .HasMaxLength(200);

            builder.Property(p => p.Code)
            .HasMaxLength(10);

            builder.Property(p => p.Bio)
            .HasMaxLength(100);
        }
    }
}

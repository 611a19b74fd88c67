/*
 * Defines how Entity Framework Core maps locations, their types and activity types, their links to
 * roles, users, doctors and provider users, and reports with their role access onto the database.
 * ApplyLocationConfig is the single entry point: a context's model building calls it once on its
 * ModelBuilder, and it registers each configuration class below. Those classes then run their
 * Configure methods against the shared model. The link tables use composite keys and non-cascading
 * deletes, so a location, role, user, doctor or report that is still referenced cannot be removed
 * until its link rows are deleted first.
 */
using Data.Mappings.HomeMappings;
using Entities.LocationsEntities;
using Entities.HIS;
using Entities.ReportsEntities;
using Entities.WorkTableEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.IdentityEntities;

namespace Data.HISMappings
{
    public static class LocationConfigs
    {
        /// <summary>
        /// Extension method, so model building can call modelbuilder.ApplyLocationConfig(); the
        /// order of the calls does not matter because EF Core resolves relationships after every
        /// configuration has been applied.
        /// </summary>
        public static void ApplyLocationConfig(this ModelBuilder modelbuilder)
        {
            modelbuilder.ApplyConfiguration(new LocationsMapping());
            modelbuilder.ApplyConfiguration(new LocationsTypeMapping());
            modelbuilder.ApplyConfiguration(new LocationActivityTypeMapping());
            modelbuilder.ApplyConfiguration(new LocationRolesMapping());
            modelbuilder.ApplyConfiguration(new LocationUsersMapping());
            modelbuilder.ApplyConfiguration(new LocationDoctorsMapping());
            modelbuilder.ApplyConfiguration(new LocationProviderUsersMapping());
            modelbuilder.ApplyConfiguration(new ReportsMapping());
            modelbuilder.ApplyConfiguration(new ReportAccessMapping());
            modelbuilder.ApplyConfiguration(new ApplyUserVisitedPageHistoryMapping());
        }
    }

    public class LocationsMapping : IEntityTypeConfiguration<Locations>
    {
        public void Configure(EntityTypeBuilder<Locations> builder)
        {
            // IsUnicode makes the column nvarchar(200), and IsRequired makes it NOT NULL, so
            // saving a location with a null name fails at the database.
            builder.Property(n => n.LocationName).HasMaxLength(200).IsRequired().IsUnicode();
            builder.Property(n => n.IconAddress).HasMaxLength(200);
            builder.Property(n => n.ManagerName).HasMaxLength(100);
            builder.Property(n => n.ManagerTitle).HasMaxLength(100);
            builder.Property(n => n.TechnicalManagerFirstName).HasMaxLength(50);
            builder.Property(n => n.TechnicalManagerLastName).HasMaxLength(50);
            builder.Property(n => n.TechnicalManagerTitle).HasMaxLength(50);
            // Length 10 means a longer value is rejected by SQL Server with a truncation error
            // rather than being cut short.
            builder.Property(n => n.TechnicalManagerNationalCode).HasMaxLength(10);
            builder.Property(n => n.TechnicalManagerRegisteration).HasMaxLength(10);
            builder.Property(n => n.ArmyLocationCode).HasMaxLength(10);
            builder.Property(n => n.ArmyFileName).HasMaxLength(10);
            builder.Property(n => n.ReportsFolder).HasMaxLength(300);
            builder.Property(n => n.LocationDisplayName).HasMaxLength(300);
            builder.Property(n => n.FishSalaryDbName).HasMaxLength(300);
            builder.Property(n => n.FishSalarySpName).HasMaxLength(300);
            builder.Property(n => n.FishSalaryServerAddress).HasMaxLength(300);
            builder.Property(n => n.FishSalaryPersonSpName).HasMaxLength(300);

            // Style 120 renders the current time as text of the form yyyy-mm-dd hh:mi:ss, and
            // converting it back drops fractional seconds, so a row inserted at 10:15:30.457
            // stores 10:15:30.000; the default applies only when the insert supplies no value.
            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            // Self-reference for a location tree; Restrict keeps a parent from being deleted while
            // child locations point at it, and SQL Server would reject a cascading delete on a
            // self-referencing key anyway.
            builder.HasOne(l => l.Parent).WithMany(m => m.locations)
                .HasForeignKey(f => f.ParentLocationID).OnDelete(DeleteBehavior.Restrict);
            // Restrict on type and activity type keeps the seeded lookup rows from being deleted
            // while any location uses them.
            builder.HasOne(c => c.LocationType).WithMany(m => m.Locations)
                .HasForeignKey(f => f.LocationTypeID).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.LocationsActivityType).WithMany(m => m.Locations)
                .HasForeignKey(f => f.LocationActivityTypeID).OnDelete(DeleteBehavior.Restrict);

        }
    }

    public class LocationsTypeMapping : IEntityTypeConfiguration<LocationsType>
    {
        public void Configure(EntityTypeBuilder<LocationsType> builder)
        {
            // The LocationsType table uses LocationsTypeID as its key rather than a conventional
            // Id property, so the key is declared explicitly.
            builder.ToTable("LocationsType");
            builder.HasKey(h => h.LocationsTypeID);
            builder.Property(c => c.TypeName).HasMaxLength(50);

            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            // Seed rows are applied through migrations and need explicit key values; ID 1 leaves
            // IsBranch at its default while IDs 2 and 3 set it to true, and editing these values
            // produces an update in the next migration.
            builder.HasData(
                 new LocationsType { TypeName = "مرکز", LocationsTypeID = 1 },
                 new LocationsType { TypeName = "مدیریت", LocationsTypeID = 2, IsBranch = true },
                 new LocationsType { TypeName = "قسمت", LocationsTypeID = 3, IsBranch = true }
                );
        }

    }

    public class LocationActivityTypeMapping : IEntityTypeConfiguration<LocationActivityType>
    {
        public void Configure(EntityTypeBuilder<LocationActivityType> builder)
        {
            builder.ToTable("LocationActivityType");
            builder.HasKey(h => h.Id);
            builder.Property(c => c.ActivityName).HasMaxLength(50);

            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            // Two seeded activity types with fixed IDs 1 and 2; locations can reference them by ID
            // without a prior insert.
            builder.HasData(
                 new LocationActivityType { ActivityName = "درمانی", Id = 1 },
                 new LocationActivityType { ActivityName = "اداری", Id = 2 }
                );
            // Activity types also form a tree through ParentActivityTypeID, and a parent with
            // children cannot be deleted.
            builder.HasOne(l => l.Parent).WithMany(m => m.locationActivityTypes)
                            .HasForeignKey(f => f.ParentActivityTypeID).OnDelete(DeleteBehavior.Restrict);

        }

    }
    public class LocationRolesMapping : IEntityTypeConfiguration<LocationRoles>
    {
        public void Configure(EntityTypeBuilder<LocationRoles> builder)
        {
            // The anonymous member name LocationID does not rename anything; EF uses the accessed
            // properties, so the key is the pair LocationId plus RoleID, and adding the same role
            // to the same location twice violates the key.
            builder.HasKey(k => new { LocationID = k.LocationId, k.RoleID });
            // Stored in the UIS schema, apart from the HIS schema used for doctors and reports.
            builder.ToTable("LocationRoles", "UIS");
            // NoAction leaves referential checks to the database, so deleting a role or location
            // that still has link rows fails there.
            builder.HasOne(l => l.Role).WithMany(m => m.LocationRoles)
                            .HasForeignKey(f => f.RoleID).OnDelete(DeleteBehavior.NoAction);
            builder.HasOne(l => l.Locations).WithMany(m => m.LocationsRoles)
                            .HasForeignKey(f => f.LocationId).OnDelete(DeleteBehavior.NoAction);
        }
    }

    public class LocationUsersMapping : IEntityTypeConfiguration<LocationUsers>
    {
        public void Configure(EntityTypeBuilder<LocationUsers> builder)
        {
            // Composite key of LocationId and UserId; one row per user per location.
            builder.HasKey(k => new { LocationID = k.LocationId, k.UserId });
            builder.ToTable("LocationUsers", "UIS");
            builder.HasOne(l => l.User).WithMany(m => m.LocationUsers)
                            .HasForeignKey(f => f.UserId).OnDelete(DeleteBehavior.NoAction);
            builder.HasOne(l => l.Locations).WithMany(m => m.LocationUsers)
                            .HasForeignKey(f => f.LocationId).OnDelete(DeleteBehavior.NoAction);
        }
    }

    public class LocationDoctorsMapping : IEntityTypeConfiguration<LocationsDoctors>
    {
        public void Configure(EntityTypeBuilder<LocationsDoctors> builder)
        {
            // Key is LocationId plus DoctorId; the anonymous member names are ignored.
            builder.HasKey(k => new { LocationID = k.LocationId, DoctorID = k.DoctorId });
            builder.ToTable("LocationsDoctors", "HIS");
            // HasPrincipalKey points DoctorId at the doctor's Id property explicitly; if Id is not
            // that entity's primary key, EF adds an alternate key on it.
            builder.HasOne(l => l.Doctors).WithMany(m => m.LocationsDoctors)
                            .HasForeignKey(f => f.DoctorId)
                            .HasPrincipalKey(p => p.Id)
                            .OnDelete(DeleteBehavior.NoAction);
            builder.HasOne(l => l.Locations).WithMany(m => m.LocationsDoctors)
                            .HasForeignKey(f => f.LocationId).OnDelete(DeleteBehavior.NoAction);
        }

    }

    public class LocationProviderUsersMapping : IEntityTypeConfiguration<LocationsProviderUsers>
    {
        public void Configure(EntityTypeBuilder<LocationsProviderUsers> builder)
        {
            // Separate from LocationUsers; a user can appear here and in LocationUsers for the
            // same location, since the two tables have independent keys.
            builder.HasKey(k => new { LocationID = k.LocationId, k.UserID });
            builder.ToTable("LocationsProviderUsers", "UIS");
            // Restrict here, unlike NoAction on the other link tables, also makes EF refuse to
            // delete a tracked user or location whose link rows are loaded.
            builder.HasOne(l => l.User).WithMany(m => m.ProviderLocationsUsers)
                            .HasForeignKey(f => f.UserID).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(l => l.Locations).WithMany(m => m.ProviderLocationsUsers)
                            .HasForeignKey(f => f.LocationId).OnDelete(DeleteBehavior.Restrict);
        }
    }
    public class ReportsMapping : IEntityTypeConfiguration<Reports>
    {
        public void Configure(EntityTypeBuilder<Reports> builder)
        {
            builder.ToTable("Reports", "HIS");
            builder.Property(p => p.Description).HasMaxLength(500);
            builder.Property(p => p.FileName).HasMaxLength(300);
            builder.Property(p => p.FilePath).HasMaxLength(300);
            builder.Property(p => p.ReportNo).HasMaxLength(10);


            // Each report belongs to one location, and a location with reports cannot be deleted.
            builder.HasOne(l => l.Locations).WithMany(m => m.LocationReports)
                            .HasForeignKey(f => f.LocationId).OnDelete(DeleteBehavior.Restrict);
        }
    }

    public class ReportAccessMapping : IEntityTypeConfiguration<ReportAccess>
    {
        public void Configure(EntityTypeBuilder<ReportAccess> builder)
        {
            // Links roles to reports in the UIS schema; no composite key is declared, so the key
            // comes from the entity's own conventions.
            builder.ToTable("ReportAccess", "UIS");
            builder.HasOne(l => l.Role).WithMany(m => m.ReportAccess)
                            .HasForeignKey(f => f.RoleId).OnDelete(DeleteBehavior.Restrict);
            // Deleting a report is blocked while any role still has access rows for it.
            builder.HasOne(l => l.Reports).WithMany(m => m.ReportAccess)
                            .HasForeignKey(f => f.ReportsId).OnDelete(DeleteBehavior.Restrict);
        }
    }
}

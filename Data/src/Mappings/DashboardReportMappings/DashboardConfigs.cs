/*
 * Maps the dashboard entities (per-location stored procedure entries, report categories, insurance
 * demands and deposits) to tables in the Dashboard schema for Entity Framework Core.
 * ApplyDashboardConfigs extends ModelBuilder and applies the four configuration classes nested in
 * the same static class. Each class sets a key, string limits and a whole-second insert timestamp.
 * Every foreign key uses Restrict, so referenced rows cannot be deleted while others still point
 * at them.
 */
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.VELTEVEXDashboard;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.Mappings.DashboardReportMappings
{
    public static class DashboardConfigs
    {
        /// <summary>
        /// The four calls configure different entity types, so reordering them yields the same
        /// model.
        /// </summary>
        public static void ApplyDashboardConfigs(this ModelBuilder modelbuilder)
        {
            modelbuilder.ApplyConfiguration(new LocationDashboardSPMappings());
            modelbuilder.ApplyConfiguration(new LocationDashboardReportGroupMappings());
            modelbuilder.ApplyConfiguration(new InsuranceDamandMappings());
            modelbuilder.ApplyConfiguration(new DepositMappings());
        }


        /// <summary>
        /// for create LocationDashboardSPMappings
        /// </summary>
        public class LocationDashboardSPMappings : IEntityTypeConfiguration<LocationDashbordSP>
        {
            public void Configure(EntityTypeBuilder<LocationDashbordSP> builder)
            {
                builder.HasKey(k => k.ProcedureID);
                builder.ToTable("LocationDashbordSP", "Dashboard");


                builder.Property(b => b.ProcedureName).HasMaxLength(300);
                builder.Property(p => p.IPAddress).HasMaxLength(50);
                builder.Property(p => p.DbName).HasMaxLength(50);
                builder.Property(p => p.DbUserName).HasMaxLength(50);
                builder.Property(p => p.DbPassword).HasMaxLength(50);

                // Style 120 renders GetDate only to the second, so converting it back drops
                // milliseconds: a row inserted at 10:15:30.747 stores 10:15:30.000.
                builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

                // Each entry belongs to one location through LocationID and one report category
                // through ReportId, and neither referenced row can be deleted while entries exist.
                builder.HasOne(l => l.locations).WithMany(m => m.LocationDashbordSPs).HasForeignKey(f => f.LocationID).OnDelete(DeleteBehavior.Restrict);

                builder.HasOne(l => l.DashboardReportCategory).WithMany(m => m.LocationDashbordSPs).HasForeignKey(f => f.ReportId).OnDelete(DeleteBehavior.Restrict);
            }

        }
        /// <summary>
        /// for create LocationDashboardReportGroupMappings
        /// </summary>
        public class LocationDashboardReportGroupMappings : IEntityTypeConfiguration<DashboardReportCategory>
        {
            public void Configure(EntityTypeBuilder<DashboardReportCategory> builder)
            {
                builder.HasKey(k => k.ReportID);
                builder.ToTable("DashboardReportCategory", "Dashboard");
                builder.Property(b => b.ReportName).HasMaxLength(100);
                builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

                // A category can point at a parent through ParentReportID, and the parent lists
                // its children in ReportCategory; a category with children cannot be deleted until
                // they are moved or removed.
                builder.HasOne(l => l.Parent)
                    .WithMany(m => m.ReportCategory)
                    .HasForeignKey(f => f.ParentReportID)
                    .OnDelete(DeleteBehavior.Restrict);
            }

        }

        public class InsuranceDamandMappings : IEntityTypeConfiguration<InsuranceDemand>
        {
            public void Configure(EntityTypeBuilder<InsuranceDemand> builder)
            {
                builder.HasKey(k => k.InsuranceDemandId);
                builder.ToTable("InsuranceDemand", "Dashboard");
                builder.Property(b => b.Description).HasMaxLength(200);
                builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

                // A demand links a location, an insurance box and a financial year, and all three
                // foreign keys block deletion of the referenced row.
                builder.HasOne(c => c.Locations)
                    .WithMany(m => m.InsuranceDamands)
                    .HasForeignKey(f => f.LocationID)
                    .OnDelete(DeleteBehavior.Restrict);

                builder.HasOne(c => c.InsuranceBoxes)
                    .WithMany(m => m.InsuranceDemands)
                    .HasForeignKey(f => f.InsuranceBoxId)
                    .OnDelete(DeleteBehavior.Restrict);

                builder.HasOne(c => c.FinancialYear)
                    .WithMany(m => m.InsuranceDemands)
                    .HasForeignKey(f => f.FinancialYearID)
                    .OnDelete(DeleteBehavior.Restrict);
            }
        }
        public class DepositMappings : IEntityTypeConfiguration<Deposit>
        {
            public void Configure(EntityTypeBuilder<Deposit> builder)
            {
                // Deposit follows the same key, description limit and timestamp pattern as
                // InsuranceDemand, but it has only one relationship, to a location.
                builder.HasKey(k => k.DepositID);
                builder.ToTable("Deposit", "Dashboard");
                builder.Property(b => b.Description).HasMaxLength(200);
                builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

                builder.HasOne(c => c.Locations)
                    .WithMany(m => m.Deposits)
                    .HasForeignKey(f => f.LocationID)
                    .OnDelete(DeleteBehavior.Restrict);
            }
        }
    }

}

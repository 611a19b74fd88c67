/*
 * Maps ServiceEvent rows onto the HIS.ServiceEvent table when Entity Framework Core builds its
 * model. Configure sets the key, a server-side default for the insert time, a length cap on the
 * description, and fixed decimal precision for the quantity and every money column. It also sets
 * up eight many-to-one links, each naming the inverse collection on the other side. Every link
 * uses Restrict, so a referenced row cannot be removed while service events still point at it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.HIS;
using Entities.Drugstores;


namespace Data.HISMappings
{
    public class ApplyServiceEventMapping : IEntityTypeConfiguration<ServiceEvent>
    {
        public void Configure(EntityTypeBuilder<ServiceEvent> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("ServiceEvent", "HIS");
            // The database fills InsertDate when the insert omits it. Converting GetDate() to
            // style 120 text (yyyy-mm-dd hh:mi:ss) and back drops the milliseconds, so
            // 10:15:30.457 is stored as 10:15:30.000.
            builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            builder.Property(p => p.Description).HasMaxLength(300);
            // Qty allows 13 digits before the point and 2 after, so values are kept to two decimal
            // places. The amount columns below allow 16 digits before the point, up to
            // 9999999999999999.99.
            builder.Property(d => d.Qty).HasPrecision(15, 2);
            builder.Property(d => d.TotalAmount).HasPrecision(18, 2);
            builder.Property(d => d.Amount).HasPrecision(18, 2);
            builder.Property(d => d.PayAmount).HasPrecision(18, 2);
            builder.Property(d => d.Insurer1Amount).HasPrecision(18, 2);
            builder.Property(d => d.Insurer1TotalAmount).HasPrecision(18, 2);
            builder.Property(d => d.Insurer1ShareAmount).HasPrecision(18, 2);
            builder.Property(d => d.PatientAmount).HasPrecision(18, 2);
            builder.Property(d => d.FranchiseAmount).HasPrecision(18, 2);
            builder.Property(d => d.Insurer2Amount).HasPrecision(18, 2);
            builder.Property(d => d.Insurer2TotalAmount).HasPrecision(18, 2);
            builder.Property(d => d.Insurer2ShareAmount).HasPrecision(18, 2);
            builder.Property(d => d.Insurer2LimitAmount).HasPrecision(18, 2);
            builder.Property(d => d.DeductionsAmount1).HasPrecision(18, 2);
            builder.Property(d => d.DeductionsAmount2).HasPrecision(18, 2);
            builder.Property(d => d.KA1).HasPrecision(18, 2);
            builder.Property(d => d.KP1).HasPrecision(18, 2);
            builder.Property(d => d.KT1).HasPrecision(18, 2);
            builder.Property(d => d.KA2).HasPrecision(18, 2);
            builder.Property(d => d.KP2).HasPrecision(18, 2);
            builder.Property(d => d.KT2).HasPrecision(18, 2);
            builder.HasOne(c => c.Admission)
             .WithMany(a => a.ServiceEvents)
             .HasForeignKey(f => f.AdmissionId)
             .OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.MasterService)
             .WithMany(a => a.ServiceEvents)
             .HasForeignKey(f => f.MasterServiceId)
             .OnDelete(DeleteBehavior.Restrict);
            // The insert and update users are spelled out as two relationships, each with its own
            // foreign key and inverse collection, so each navigation pairs with the right column.
            builder.HasOne(c => c.InserterUser)
             .WithMany(a => a.ServiceEventInserter)
             .HasForeignKey(f => f.InsertedBy)
             .OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.UpdaterUser)
             .WithMany(a => a.ServiceEventUpdater)
             .HasForeignKey(f => f.UpdatedBy)
             .OnDelete(DeleteBehavior.Restrict);
            // As with the users, the first and second insurer history links use separate keys and
            // separate inverse collections, so the two are never mixed up.
            builder.HasOne(c => c.InsurerHistoryDetails1)
             .WithMany(a => a.SeviceHistoryInsurer1)
             .HasForeignKey(f => f.InsurerHistoryDetailId1)
             .OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.InsurerHistoryDetails2)
             .WithMany(a => a.SeviceHistoryInsurer2)
             .HasForeignKey(f => f.InsurerHistoryDetailId2)
             .OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.DrugDosageType)
                .WithMany(a => a.ServiceEvent)
                .HasForeignKey(f => f.DrugDosageTypeId)
                .OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.PrescriptionDetail)
             .WithMany(a => a.ServiceEvents)
             .HasForeignKey(f => f.PrescriptionDetailId)
             .OnDelete(DeleteBehavior.Restrict);
        }

    }
}

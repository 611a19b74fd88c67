/*
 * Configures admissions: key, table, an InsertDate default, money precision, and every foreign key
 * with its inverse collection and Restrict delete. The entity has several links to the same
 * principal types. Each navigation must therefore stay paired with its own collection and column.
 * If one explicit pairing were removed, EF would have to guess the match and could fail on the
 * ambiguity.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    /// <summary>
    /// Maps Admission to HIS.Admission. Admission points three times at Doctors, twice at Insurer
    /// and four times at User, so each link names its inverse collection and key column; by
    /// convention alone EF Core could not pair them. Every link is Restrict.
    /// </summary>
    public class ApplyAdmissionsMapping : IEntityTypeConfiguration<Admission>
    {
        public void Configure(EntityTypeBuilder<Admission> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("Admission", "HIS");
            // Trims GETDATE() to whole seconds; it applies only when EF sends no InsertDate.
            builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            // Precision 18,2 gives at most 16 digits before the decimal point and 2 after it.
            builder.Property(p => p.MaxCreditInsurer1).HasPrecision(18, 2);
            builder.Property(p => p.MaxCreditInsurer2).HasPrecision(18, 2);

            // Three separate doctor links, each with its own inverse collection and key column on
            // the doctor side.
            builder.HasOne(c => c.Doctors).WithMany(a => a.Admissions).HasForeignKey(f => f.DoctorID).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.AdmittingDoctors).WithMany(a => a.AdmissionDoctors).HasForeignKey(f => f.AdmittingDoctorId).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.ReferringDoctors).WithMany(a => a.ReferralDoctors).HasForeignKey(f => f.ReferringDoctorId).OnDelete(DeleteBehavior.Restrict);
            // InsurerID and InsurerID2 are nullable (the nurse-station query maps a missing one to
            // 0), so an admission may have no insurer.
            builder.HasOne(c => c.Insurers).WithMany(a => a.Admissions).HasForeignKey(f => f.InsurerID).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.Insurers2).WithMany(a => a.Admissions2).HasForeignKey(f => f.InsurerID2).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.Provider).WithMany(a => a.AdmissionProvider).HasForeignKey(f => f.ProviderID).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.Provider2).WithMany(a => a.AdmissionProvider2).HasForeignKey(f => f.ProviderID2).OnDelete(DeleteBehavior.Restrict);
            // InsertedBy supplies AdmissionUserId and the inserter's name in the nurse-station
            // row.
            builder.HasOne(c => c.InserterUser).WithMany(a => a.AdmissionsInserter).HasForeignKey(f => f.InsertedBy).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.UpdaterUser).WithMany(a => a.AdmissionsUpdater).HasForeignKey(f => f.UpdatedBy).OnDelete(DeleteBehavior.Restrict);
            // Restrict means deleting a patient who still has admissions fails in the database
            // instead of removing those admissions.
            builder.HasOne(c => c.Patients).WithMany(a => a.Admissions).HasForeignKey(f => f.PatientID).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.Locations).WithMany(a => a.Admissions).HasForeignKey(f => f.LocationID).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.IntroducerPatient).WithMany(a => a.Admissions).HasForeignKey(f => f.IntroducerPatientId).OnDelete(DeleteBehavior.Restrict);
            // Restrict keeps any reason, cancel reason or arrival mode still used by an admission
            // from being deleted.
            builder.HasOne(c => c.AdmissionReason).WithMany(a => a.Admissions).HasForeignKey(f => f.AdmissionReasonID).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.AdmissionCancelReason).WithMany(a => a.Admissions).HasForeignKey(f => f.CancelReasonID).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.ArrivalMode).WithMany(a => a.Admissions).HasForeignKey(f => f.ArrivalModeId).OnDelete(DeleteBehavior.Restrict);
        }
    }
}

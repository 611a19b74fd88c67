/*
 * Maps AdmissionWardDetail to the HIS.AdmissionWardDetail table, keyed by Id, with server-side
 * time defaults and restricted links to an admission and a bed.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyAdmissionWardWardDetailMapping : IEntityTypeConfiguration<AdmissionWardDetail>
{
    public void Configure(EntityTypeBuilder<AdmissionWardDetail> builder)
    {
        builder.HasKey(k => k.Id);

        builder.ToTable("AdmissionWardDetail", "HIS");
        // Style 120 formats the time as yyyy-mm-dd hh:mi:ss, so converting it back drops
        // fractional seconds and stores whole-second server time.
        builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        builder.Property(p => p.StartDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        
        builder.HasOne(c => c.Admission).WithMany(a => a.AdmissionWardDetails).HasForeignKey(f => f.AdmissionId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(c => c.Beds).WithMany(a => a.AdmissionWardDetail).HasForeignKey(f => f.BedId).OnDelete(DeleteBehavior.Restrict);
    }
}

/*
 * Maps OpAdmission to HIS.OpAdmission and links each row to its admission and to several staff
 * roles: a doctor, two standbys, an assistant and two providers. Every link names its own
 * navigation pair and foreign key and uses Restrict, so a referenced row cannot be deleted while
 * an OpAdmission still refers to it.
 */
using Entities.HIS;
using Entities.IdentityEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyOpAdmissionMapping : IEntityTypeConfiguration<OpAdmission>
    {
        public void Configure(EntityTypeBuilder<OpAdmission> builder)
        {

            builder.HasKey(k => k.Id);

            builder.ToTable("OpAdmission", "HIS");

            builder.Property(p => p.InsertDate)
                .HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))")
                ;

            builder.Property(p => p.Description)
                .HasMaxLength(300);
           
// One admission can have many OpAdmission rows, joined through AdmissionId.
builder.HasOne(c=>c.Admission).WithMany(a=>a.OpAdmission).HasForeignKey(f=>f.AdmissionId).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.Doctors).WithMany(a => a.OpAdmission).HasForeignKey(f => f.DoctorId).OnDelete(DeleteBehavior.Restrict);
            // Standby1 and Standby2 each get their own inverse collection and key column, so EF
            // Core keeps them as two separate relationships instead of pairing navigations by
            // convention.
            builder.HasOne(c => c.Standby1).WithMany(a => a.Standby1).HasForeignKey(f => f.StandbyId1).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.Standby2).WithMany(a => a.Standby2).HasForeignKey(f => f.StandbyId2).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.Assistant).WithMany(a => a.Assistant).HasForeignKey(f => f.AssistantId1).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.Provider1).WithMany(a => a.OpAdmissionProvider1).HasForeignKey(f => f.ProviderId1).OnDelete(DeleteBehavior.Restrict);
            builder.HasOne(c => c.Provider2).WithMany(a => a.OpAdmissionProvider2).HasForeignKey(f => f.ProviderId2).OnDelete(DeleteBehavior.Restrict);
            
             

        }
    }
}

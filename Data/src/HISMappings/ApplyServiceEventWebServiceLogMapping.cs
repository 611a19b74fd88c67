/*
 * Maps the service event web-service log entity to the HIS.ServiceEventWebServiceLog table,
 * setting its key, column length limits, a database-side default for InsertDate and a
 * delete-restricted link to its service event.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.HIS;
using Entities.Drugstores;


namespace Data.HISMappings
{
    public class ApplyServiceEventWebServiceLogMapping : IEntityTypeConfiguration<ServiceEventWebServiceLog>
    {
        public void Configure(EntityTypeBuilder<ServiceEventWebServiceLog> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("ServiceEventWebServiceLog", "HIS");
            // Style 120 formats the current time as yyyy-mm-dd hh:mi:ss, so converting it back to
            // DATETIME drops milliseconds; this default applies only when an insert leaves the
            // column out.
            builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            // Description shares the save-time length rule noted below.
            builder.Property(p => p.Description).HasMaxLength(300);
            // SQL Server rejects values longer than these limits when saving.
            builder.Property(p => p.MainInsuredNationalCode).HasMaxLength(10);
            builder.Property(p => p.InsurerCompanyName).HasMaxLength(50);
            builder.Property(p => p.PolicyNumber).HasMaxLength(100);
            builder.Property(p => p.ContractNumber).HasMaxLength(100);
            builder.Property(p => p.FirstInsuranceCompany).HasMaxLength(100);
            builder.Property(p => p.CoverageName).HasMaxLength(100);
            // An event keeps any number of logs; it cannot be deleted while one remains.
            builder.HasOne(c => c.ServiceEvents)
                .WithMany(a => a.ServiceEventWebServiceLogs)
                .HasForeignKey(f => f.ServiceEventId)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }
}

/*
 * Maps CrmCustomer to the CRM.CrmCustomer table and ties each customer row to one CrmSMS and one
 * Patient through foreign keys.
 */
using Entities.CRM;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.CRMMappings;

public class ApplyCrmCustomersMapping : IEntityTypeConfiguration<CrmCustomer>
{
    public void Configure(EntityTypeBuilder<CrmCustomer> builder)
    {
        builder.HasKey(k => k.Id);
        builder.ToTable(name: "CrmCustomer", schema: "CRM");
        // With NoAction, the database refuses to delete an SMS or patient that customer rows still
        // reference, rather than cascading.
        builder.HasOne(c => c.CrmSMS).WithMany(c => c.CrmCustomers).HasForeignKey(f => f.CrmSMSId).OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(c => c.Patient).WithMany(c => c.CrmCustomers).HasForeignKey(f => f.PatientId).OnDelete(DeleteBehavior.NoAction);
    }
}

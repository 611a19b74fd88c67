/*
 * Maps CrmPerson to the CRM.CrmPerson table and links each row to one CrmSMS and one User, and the
 * database refuses to delete either parent while persons still reference it.
 */
using Entities.CRM;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.CRMMappings;

public class ApplyCrmPersonMapping : IEntityTypeConfiguration<CrmPerson>
{
    public void Configure(EntityTypeBuilder<CrmPerson> builder)
    {
        builder.HasKey(k => k.Id);
        builder.ToTable(name: "CrmPerson", schema: "CRM");
        builder.HasOne(c => c.CrmSMS).WithMany(c => c.CrmPerson).HasForeignKey(f => f.CrmSMSId).OnDelete(DeleteBehavior.NoAction);

        builder.HasOne(c => c.User).WithMany(c => c.CrmPerson).HasForeignKey(f => f.UserId).OnDelete(DeleteBehavior.NoAction);
    }
}

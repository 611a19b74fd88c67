/*
 * Maps the BlackListPhoneNumber entity to the BlackListPhoneNumber table in the CRM schema, keyed
 * on Id, and is registered through ApplyCrmConfigs.
 */
using Entities.CRM;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.CRMMappings;

public class ApplyBlackListPhoneNumberMapping : IEntityTypeConfiguration<BlackListPhoneNumber>
{
    public void Configure(EntityTypeBuilder<BlackListPhoneNumber> builder)
    {
        builder.HasKey(k => k.Id);
        builder.ToTable(name: "BlackListPhoneNumber", schema: "CRM");
    }
}

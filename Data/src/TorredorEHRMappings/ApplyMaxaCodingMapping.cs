using Entities.TorredorEHRs;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.TorredorEHRMappings;

/// <summary>
/// TorredorEHR.MaxaCoding: one MAXA terminology with its Persian value; its codes are the
/// MaxaCodingDetail rows.
/// </summary>
public class ApplyMaxaCodingMapping : IEntityTypeConfiguration<MaxaCoding>
{
    public void Configure(EntityTypeBuilder<MaxaCoding> builder)
    {
        builder.HasKey(k => k.Id);
        builder.ToTable(name: "MaxaCoding", schema: "TorredorEHR");
    }
}

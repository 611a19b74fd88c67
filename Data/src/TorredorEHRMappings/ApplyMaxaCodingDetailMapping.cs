/*
 * Configures MaxaCodingDetail rows. Id is the key, and the table sits in the TorredorEHR schema.
 * MaxaCodingId ties each detail to one MaxaCoding, whose MaxaCodingDetails collection is the other
 * side of that link.
 */
using Entities.TorredorEHRs;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.TorredorEHRMappings;

/// <summary>
/// TorredorEHR.MaxaCodingDetail; a MaxaCoding that still has details cannot be deleted.
/// </summary>
public class ApplyMaxaCodingDetailMapping : IEntityTypeConfiguration<MaxaCodingDetail>
{
    public void Configure(EntityTypeBuilder<MaxaCodingDetail> builder)
    {
        builder.HasKey(k => k.Id);
        builder.ToTable(name: "MaxaCodingDetail", schema: "TorredorEHR");
        builder.HasOne(c => c.MaxaCoding).WithMany(m => m.MaxaCodingDetails).HasForeignKey(f => f.MaxaCodingId).OnDelete(DeleteBehavior.Restrict);
    }
}

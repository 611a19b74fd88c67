/*
 * Maps MaritalStatusData to a HIS-schema table and seeds it with four fixed rows that migrations
 * insert.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyMaritalStatusMapping : IEntityTypeConfiguration<MaritalStatusData>
{
    public void Configure(EntityTypeBuilder<MaritalStatusData> builder)
    {
        builder.HasKey(k => k.Id);
        builder.ToTable(nameof(MaritalStatusData), "HIS");
        builder.Property(c => c.MaritalName).HasMaxLength(50);

        // Initial seed data for marital statuses
        builder.HasData(
            new MaritalStatusData { Id = 1, MaritalName = "طلاق", IsActive = true, SepasMaritalStatusCode = 1 },
            new MaritalStatusData { Id = 2, MaritalName = "متاهل", IsActive = true, SepasMaritalStatusCode = 2 },
            new MaritalStatusData { Id = 3, MaritalName = "مجرد", IsActive = true, SepasMaritalStatusCode = 3 },
            new MaritalStatusData { Id = 4, MaritalName = "همسر فوت شده", IsActive = true, SepasMaritalStatusCode = 4 }
        );


    }
}

/*
 * Maps AmputationLevel to HIS.AmputationLevel with a 50-character name, a database-side InsertDate
 * default and one seeded "-" level.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyAmputationLevelMapping : IEntityTypeConfiguration<AmputationLevel>
    {
        public void Configure(EntityTypeBuilder<AmputationLevel> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("AmputationLevel", "HIS");
            builder.Property(x => x.LevelName)
                .HasMaxLength(50);
            builder.Property(t => t.InsertDate)
           .HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            // HasData needs the explicit Id; changing these values makes the next migration update
            // the row.
            builder.HasData(
                new AmputationLevel { LevelName = "-", Id = 1, IsActive = true});
        }
    }
}

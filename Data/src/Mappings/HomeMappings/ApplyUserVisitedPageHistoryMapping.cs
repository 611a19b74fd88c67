/*
 * EF Core calls Configure while building its model, setting the key, the UIS table and a
 * database-filled insert time for each recorded page visit.
 */
using Entities.WorkTableEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.Mappings.HomeMappings
{
    /// <summary>
    /// UIS.UserVisitedPageHistory: the pages each user opened; a user with history rows cannot be
    /// deleted.
    /// </summary>
    public class ApplyUserVisitedPageHistoryMapping : IEntityTypeConfiguration<UserVisitedPageHistory>
    {
        public void Configure(EntityTypeBuilder<UserVisitedPageHistory> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("UserVisitedPageHistory", "UIS");
            // The database fills InsertDate when EF leaves it out; the style 120 text round-trip
            // drops the fraction, so 12:30:45.873 is stored as 12:30:45.
            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            builder.HasOne(c => c.User).WithMany(u => u.UserVisitedPageHistories).HasForeignKey(f => f.UserId).OnDelete(DeleteBehavior.Restrict);
        }
    }
}

/*
 * Maps cash discount types to the CashDiscountType table in the HIS schema and seeds two fixed
 * rows that exist once the migrations have run.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyCashDiscountTypeMapping : IEntityTypeConfiguration<CashDiscountType>
    {
        public void Configure(EntityTypeBuilder<CashDiscountType> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("CashDiscountType", "HIS");

            builder.Property(x => x.Description).HasMaxLength(300);
            builder.Property(x => x.Title).HasMaxLength(50);
            // Style 120 renders the server's current time as text without fractional seconds, so
            // converting that text back to DATETIME stores the insert time in whole seconds.
            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");

            builder.HasData(new CashDiscountType[]
            {
                new() {Id = 1, Title = "مدیریت", IsActive = true},
                new() {Id = 2, Title = "پزشک", IsActive = true}
            });
        }
    }
}

/*
 * Maps the Bank entity from Entities.PublicEntities into the HIS schema and seeds fourteen banks,
 * with Id 1 as a "-" placeholder.
 */
using Entities.PublicEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyBankMapping : IEntityTypeConfiguration<Bank>
    {
        public void Configure(EntityTypeBuilder<Bank> builder)
        {

            builder.HasKey(k => k.Id);

            // Although Bank comes from the public entity namespace, its table is placed in the HIS
            // schema here.
            builder.ToTable("Bank", "HIS");

            builder.Property(x => x.BankName)
                .HasMaxLength(50);
             builder.Property(t => t.InsertDate)
                .HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            // Ids 1 to 14 are fixed in the migration data; removing an entry makes a later
            // migration delete that row, and any stored bank Id keeps meaning the same number, so
            // renumbering changes which bank existing data names.
            builder.HasData(
                new Bank { Id = 1, BankName = "-", IsActive = true },
                new Bank { Id = 2, BankName = "سامان", IsActive = true },
                new Bank { Id = 3, BankName = "دی", IsActive = true },
                new Bank { Id = 4, BankName = "ملت", IsActive = true },
                new Bank { Id = 5, BankName = "صادرات", IsActive = true },
                new Bank { Id = 6, BankName = "تجارت", IsActive = true },
                new Bank { Id = 7, BankName = "پارسیان", IsActive = true },
                new Bank { Id = 8, BankName = "پاسارگاد", IsActive = true },
                new Bank { Id = 9, BankName = "ملی", IsActive = true },
                new Bank { Id = 10, BankName = "رفاه", IsActive = true },
                new Bank { Id = 11, BankName = "نوین", IsActive = true },
                new Bank { Id = 12, BankName = "کارآفرین", IsActive = true },
                new Bank { Id = 13, BankName = "رسالت", IsActive = true },
                new Bank { Id = 14, BankName = "سپه", IsActive = true });
        }
    }
}

/*
 * Maps drug companies to the DrugCompany table in the HIS schema, limits Description, Name and
 * PhoneNumber to 300 characters each, and lets the server set InsertDate with whole-second
 * precision.
 */
using Entities.Drugstores;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings
{
    public class ApplyDrugCompanyMapping : IEntityTypeConfiguration<DrugCompany>
    {
        public void Configure(EntityTypeBuilder<DrugCompany> builder)
        {
            builder.HasKey(k => k.Id);
            builder.ToTable("DrugCompany", "HIS");

            builder.Property(x => x.Description).HasMaxLength(300);
            builder.Property(x => x.Name).HasMaxLength(300);
            builder.Property(x => x.PhoneNumber).HasMaxLength(300);
            builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
        }
    }
}

/*
 * Maps janbaz offices to a table named after the class in the HIS schema, keyed on Id, with length
 * caps on the text columns and an insert date stamped by the database.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public class ApplyJanbazOfficeMapping : IEntityTypeConfiguration<JanbazOffice>
{
    public void Configure(EntityTypeBuilder<JanbazOffice> builder)
    {
        builder.HasKey(k => k.Id);
        builder.ToTable(typeof(JanbazOffice).Name, "HIS");
        builder.Property(p => p.Description).HasMaxLength(300);
        builder.Property(p => p.JanbazOfficeName).HasMaxLength(300);
        builder.Property(p => p.JanbazOfficeTelNo).HasMaxLength(50);
        builder.Property(p => p.JanbazOfficeAddress).HasMaxLength(400);
        // The database fills this only when the insert leaves the column out; a value set in code
        // is stored as given.
        builder.Property(t => t.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
      
    }
}

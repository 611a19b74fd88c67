/*
 * Maps BasePatient to table BasePatient in schema HIS with Id as key, and leaves every other
 * column to EF Core conventions.
 */
using Entities.SyncData;
using Microsoft.EntityFrameworkCore;
using System.Reflection.Emit;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.PushDataMapping
{
    public class ApplyBasePatientMapping : IEntityTypeConfiguration<BasePatient>
    {
        public void Configure(EntityTypeBuilder<BasePatient> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("BasePatient", schema: "HIS");
        }
    }
}

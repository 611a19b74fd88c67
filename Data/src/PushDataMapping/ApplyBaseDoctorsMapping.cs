/*
 * Maps the BaseDoctors entity to table BaseDoctors in schema HIS with Id as primary key, and
 * leaves every other column to EF Core conventions.
 */
using Entities.SyncData;
using Microsoft.EntityFrameworkCore;
using System.Reflection.Emit;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.PushDataMapping
{
    public class ApplyBaseDoctorsMapping : IEntityTypeConfiguration<BaseDoctors>
    {
        public void Configure(EntityTypeBuilder<BaseDoctors> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("BaseDoctors", schema: "HIS");
        }
    }
}

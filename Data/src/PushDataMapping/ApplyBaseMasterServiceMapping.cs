/*
 * Maps BaseMasterService to table BaseMasterService in the HIS schema, keyed on Id; no column
 * limits are set, so its properties keep EF Core's conventional types.
 */
using Entities.SyncData;
using Microsoft.EntityFrameworkCore;
using System.Reflection.Emit;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.PushDataMapping
{
    public class ApplyBaseMasterServiceMapping : IEntityTypeConfiguration<BaseMasterService>
    {
        public void Configure(EntityTypeBuilder<BaseMasterService> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("BaseMasterService", schema: "HIS");
        }
    }
}

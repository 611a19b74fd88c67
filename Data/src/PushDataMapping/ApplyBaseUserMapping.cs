/*
 * Maps BaseUser to table BaseUser, keyed on Id; unlike the other Base tables, it sits in schema
 * UIS rather than HIS.
 */
using Entities.SyncData;
using Microsoft.EntityFrameworkCore;
using System.Reflection.Emit;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Data.PushDataMapping
{
    public class ApplyBaseUserMapping : IEntityTypeConfiguration<BaseUser>
    {
        public void Configure(EntityTypeBuilder<BaseUser> builder)
        {
            builder.HasKey(d => d.Id);
            builder.ToTable("BaseUser", schema: "UIS");
        }
    }
}

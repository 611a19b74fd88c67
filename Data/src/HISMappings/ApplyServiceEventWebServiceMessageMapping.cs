/*
 * Maps ServiceEventWebServiceMessage onto HIS.ServiceEventWebServiceMessage, linking each message
 * to one service event.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Entities.HIS;


namespace Data.HISMappings
{
    public class ApplyServiceEventWebServiceMessageMapping : IEntityTypeConfiguration<ServiceEventWebServiceMessage>
    {
        public void Configure(EntityTypeBuilder<ServiceEventWebServiceMessage> builder)
        {
            builder.HasKey(k => k.Id);
            // SQL Server generates the GUID key when EF sends none. NEWSEQUENTIALID() values
            // increase on a given machine, which keeps new rows at the end of the key index.
            builder.Property(k => k.Id).HasDefaultValueSql("NEWSEQUENTIALID()");
            builder.ToTable("ServiceEventWebServiceMessage", "HIS");
            builder.Property(p => p.InsertDate).HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            builder.Property(p => p.Description).HasMaxLength(300);
            // NoAction adds no ON DELETE rule, so the database refuses to delete a service event
            // that still has messages.
            builder.HasOne(c => c.ServiceEvent)
             .WithMany(a => a.ServiceEventWebServiceMessage)
             .HasForeignKey(f => f.ServiceEventId)
             .OnDelete(DeleteBehavior.NoAction);
        }
    }
}

/*
 * Maps the internal messaging entities (messages, per-recipient rows and attached files) to tables
 * in the MSG schema for Entity Framework Core. One extension method on ModelBuilder applies the
 * three configuration classes. Each class sets a key, length limits and a database-side insert
 * timestamp. Every foreign key uses Restrict, so deleting a user, message or receiver row fails
 * while dependents still reference it, rather than cascading.
 */
using Entities.IdentityEntities;
using Entities.InternalMessenger;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.InternalMessenger
{
    public static class InternalMassengeConfigs
    {
        /// <summary>
        /// Each ApplyConfiguration call runs the matching Configure immediately; the three
        /// configure different entities, so their order does not change the model.
        /// </summary>
        public static void ApplyInternalMessengerConfigs(this ModelBuilder modelBuilder)
        {
            modelBuilder.ApplyConfiguration(new ApplyInternalMessengerMapping());
            modelBuilder.ApplyConfiguration(new ApplyInternalMessageReceiverMapping());
            modelBuilder.ApplyConfiguration(new ApplyAInternalMessageFilesMapping());
        }
    }

    public class ApplyInternalMessengerMapping : IEntityTypeConfiguration<InternalMessage>
    {
        public void Configure(EntityTypeBuilder<InternalMessage> builder)
        {
            //Primary Key
            builder.HasKey(k => k.Id);

            //Table & Column Mappings
            builder.ToTable("InternalMessage", "MSG");
            // SQL Server formats GetDate as text with style 120, which stops at whole seconds, and
            // converts it back, so milliseconds are dropped; EF uses this default only when it
            // leaves the column out of the INSERT.
            builder.Property(p => p.InsertDate)
                .HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            builder.Property(p => p.Description).HasMaxLength(300);
            builder.Property(p => p.Subject).HasMaxLength(300);
            builder.Property(p => p.No1).HasMaxLength(100);


            ////Relationships
            builder.HasOne(c => c.SenderUser)
                .WithMany(a => a.InternalMessages)
                .HasForeignKey(f => f.SenderUserId)
                .OnDelete(DeleteBehavior.Restrict);

            // With Restrict, a message still referenced through ReplyId cannot be deleted until
            // those rows are removed or repointed.
            builder.HasOne(c => c.ReplyMessage)
                .WithMany(a => a.InternalMessages)
                .HasForeignKey(f => f.ReplyId)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }

    public class ApplyInternalMessageReceiverMapping : IEntityTypeConfiguration<InternalMessageReceiver>
    {
        public void Configure(EntityTypeBuilder<InternalMessageReceiver> builder)
        {
            //Primary Key
            builder.HasKey(k => k.Id);

            //Table & Column Mappings
            builder.ToTable("InternalMessageReceiver", "MSG");
            builder.Property(p => p.InsertDate)
                .HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            builder.Property(p => p.Description).HasMaxLength(300);

            ////Relationships
            builder.HasOne(c => c.InternalMessage)
                .WithMany(a => a.InternalMessageReceiver)
                .HasForeignKey(f => f.MessageId)
                .OnDelete(DeleteBehavior.Restrict);

            // A receiver row ties one message to one user, and neither of them can be deleted
            // while receiver rows point at it.
            builder.HasOne(c => c.ReceiverUser)
                .WithMany(a => a.InternalMessageReceivers)
                .HasForeignKey(f => f.ReceiverUserId)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }

    public class ApplyAInternalMessageFilesMapping : IEntityTypeConfiguration<InternalMessageFile>
    {
        public void Configure(EntityTypeBuilder<InternalMessageFile> builder)
        {
            //Primary Key
            builder.HasKey(k => k.Id);

            //Table & Column Mappings
            builder.ToTable("InternalMessageFile", "MSG");
            builder.Property(p => p.Extension).HasMaxLength(10);
            builder.Property(p => p.InsertDate)
                .HasDefaultValueSql("CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))");
            builder.Property(p => p.Description).HasMaxLength(300);
            builder.Property(p => p.FileType).HasMaxLength(300);

            ////Relationships
            builder.HasOne(c => c.InternalMessage)
                .WithMany(a => a.InternalMessageFile)
                .HasForeignKey(f => f.MessageId)
                .OnDelete(DeleteBehavior.Restrict);

            // A file can point at a whole message through MessageId and also at one receiver row
            // through ReceiverId, so an attachment may belong to a single recipient.
            builder.HasOne(c => c.InternalMessageReceivers)
                .WithMany(a => a.InternalMessageFile)
                .HasForeignKey(f => f.ReceiverId)
                .OnDelete(DeleteBehavior.Restrict);
        }
    }
}

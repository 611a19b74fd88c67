/*
 * A file in the internal messenger, stored as raw bytes in an SQL Server image column with its
 * name, extension, type and download count. MessageId and ReceiverId are both nullable, so a file
 * may hang off a message, a receiver's row, or both.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Entities.BaseEntities;

namespace Entities.InternalMessenger
{
    public class InternalMessageFile : BaseEntity
    {

        public long Id { get; set; }
        [Column(TypeName = "image")]
        public byte[] DataBytes { get; set; }
        public string FileName { get; set; }
        public string Extension { get; set; }
        public string FileType { get; set; }
        public int DownloadCount { get; set; }

        public long? MessageId { get; set; }
        public InternalMessage InternalMessage { get; set; }

        public long? ReceiverId { get; set; }
        public InternalMessageReceiver InternalMessageReceivers { get; set; }
    }
}

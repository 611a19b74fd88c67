/*
 * One receiver's row for an internal message. MessageId is required, while ReadDateTime and
 * ReplyDateTime stay null until set. The row links the receiving user, any reply text and files
 * linked to this row.
 */
using System;
using System.Collections.Generic;
using Entities.BaseEntities;
using Entities.IdentityEntities;

namespace Entities.InternalMessenger
{
    public class InternalMessageReceiver : BaseEntity
    {
        public long Id { get; set; }
        public long MessageId { get; set; }
        public InternalMessage InternalMessage { get; set; }
        public DateTime? ReadDateTime { get; set; }
        public DateTime? ReplyDateTime { get; set; }
        public string ReplyContent { get; set; }
        public string ReceiverUserId { get; set; }
        public User ReceiverUser { get; set; }
        public ICollection<InternalMessageFile> InternalMessageFile { get; set; }
    }
}

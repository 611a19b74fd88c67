/*
 * A message in the internal messenger: a sender, subject, content, status and send time. Receivers
 * and attached files are held in child collections. ReplyId optionally points at another message,
 * which ties a reply to what it answers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using Entities.BaseEntities;
using Entities.IdentityEntities;

namespace Entities.InternalMessenger
{
    [Description("پیام رسان")]
    public class InternalMessage: BaseEntity
    {
        public long Id { get; set; }
        public string Subject { get; set; }
        public string Content { get; set; }
        public string No1 { get; set; }
        public int No2 { get; set; }
        public MessageStatusType StatusType { get; set; }
        /// <summary>
        /// Null while no send time is recorded.
        /// </summary>
        public DateTime? SendDateTime { get; set; }
        public string SenderUserId { get; set; }
        public User SenderUser { get; set; }
        /// <summary>
        /// Null for a message that replies to no other message.
        /// </summary>
        public long? ReplyId { get; set; }
        public InternalMessage ReplyMessage { get; set; }
        public ICollection<InternalMessage> InternalMessages { get; set; }
        public ICollection<InternalMessageReceiver> InternalMessageReceiver { get; set; }
        public ICollection<InternalMessageFile> InternalMessageFile { get; set; }

    }
}

/*
 * Holds reply data in two text fields, Content and MessageContent, and two file lists: metadata in
 * MessageAttachment and uploads in Files. It names a single receiver, not a list. It does not
 * derive from CommonViewmodel, so members that base class adds to the other message models are
 * absent. No property has a validation attribute, so an empty reply passes model validation.
 */
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.InternalMessenger
{

    /// <summary>
    /// Title:
    /// InternalMessengerReplyViewmodel
    /// Description:
    /// View Model پاسخ به پیام با جزئیات پیام.
    /// </summary>
    public class InternalMessengerReplyViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        [Display(Name = "MessageId")]
        [JsonPropertyName("MessageId")]
        public long MessageId { get; set; }

        [Display(Name = "موضوع")]
        [JsonPropertyName("Subject")]
        public string Subject { get; set; }

        /// <summary>
        /// ReceiverName has no JSON name attribute and ReceiverUserId is excluded from JSON, so
        /// JSON clients see the name but never the id.
        /// </summary>
        [Display(Name = "گیرنده")]
        public string ReceiverName { get; set; }

        [Display(Name = "شناسه گیرنده")]
        [JsonIgnore]
        public string ReceiverUserId { get; set; }

        [Display(Name = "شناسه فرستنده")]
        [JsonIgnore]
        public string SenderUserId { get; set; }

        [Display(Name = "فرستنده")]
        [JsonPropertyName("SenderName")]
        public string SenderName { get; set; }

        [Display(Name = "شماره ")]
        public string No1 { get; set; }

        [Display(Name = "شماره روز")]
        public int No2 { get; set; }

        [Display(Name = "متن پیام")]
        public string Content { get; set; }

        [Display(Name = "پیام")]
        public string MessageContent { get; set; }

        public List<FileAttachmentViewmodel> MessageAttachment { get; set; }

        [Display(Name = "پیوست")]
        [JsonPropertyName("Files")]
        public List<IFormFile> Files { get; set; }
    }
}

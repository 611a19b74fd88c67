/*
 * Holds one message for display. Besides the fields used when composing, it adds send, read and
 * reply times as preformatted strings, a list of FileAttachmentViewmodel entries describing files,
 * and a list of raw IFormFile uploads. Here Receivers is a single string, not the array used when
 * composing, and it is left out of JSON output.
 */
using Entities.InternalMessenger;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.InternalMessenger
{

    /// <summary>
    /// Title:
    /// InternalMessengerDetailViewmodel
    /// Description:
    /// View Model نمایش جزئیات پیام.
    /// </summary>
    public class InternalMessengerDetailViewmodel : CommonViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        [Display(Name = "MessageId")]
        [JsonPropertyName("MessageId")]
        public long MessageId { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "گیرندگان")]
        [JsonIgnore]
        public string Receivers { get; set; }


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

        /// <summary>
        /// The three times are plain text, not DateTime, so nothing in this class parses or checks
        /// them, and any sorting on them is by characters, not by time.
        /// </summary>
        [Display(Name = "زمان ارسال")]
        [JsonPropertyName("PersianSendDateTime")]
        public string PersianSendDateTime { get; set; }

        [Display(Name = "زمان خواندن")]
        [JsonPropertyName("PersianReadDateTime")]
        public string PersianReadDateTime { get; set; }

        [Display(Name = "زمان پاسخ")]
        [JsonPropertyName("PersianReplyDateTime")]
        public string PersianReplyDateTime { get; set; }

        [Display(Name = "وضعیت")]
        [JsonPropertyName("StatusName")]
        public string StatusTypeName { get; set; }

        [Display(Name = "وضعیت")]
        [JsonPropertyName("StatusType")]
        public MessageStatusType StatusType { get; set; }

        [Display(Name = "موضوع")]
        [JsonPropertyName("Subject")]
        public string Subject { get; set; }

        [Display(Name = "شماره")]
        [JsonPropertyName("MessageNo")]
        public string MessageNo { get; set; }

        /// <summary>
        /// Attachment describes files only by Id, name and type, with no content. Files below
        /// carries uploaded content, and both lists can be set at once.
        /// </summary>
        public List<FileAttachmentViewmodel> Attachment { get; set; }

        [Display(Name = "پیوست")]
        [JsonPropertyName("Files")]
        public List<IFormFile> Files { get; set; }
    }

    /// <summary>
    /// Per-file metadata shared by the detail, edit and reply models. It has no validation or JSON
    /// attributes, so serialization uses the property names under the serializer's naming policy.
    /// </summary>
    public class FileAttachmentViewmodel
    {
        public long Id { get; set; }

        public string FileName { get; set; }

        public string FileType { get; set; }

        public bool AttachBy { get; set; }
    }
}

/*
 * Describes one row in a message list, matching the inbox row but without read and reply times.
 * Ids are hidden from JSON, sender and receivers are exposed as text, the send time is a
 * preformatted string, and status is carried three ways. It derives from CommonViewmodel, and
 * since no property has a validation attribute, model validation places no constraint on it.
 */
using Entities.InternalMessenger;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.InternalMessenger
{

    /// <summary>
    /// Title:
    /// InternalMessengerViewmodel
    /// Description:
    /// View Model پیام رسان داخلی
    /// </summary>
    public class InternalMessengerViewmodel : CommonViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        [Display(Name = "MessageId")]
        [JsonPropertyName("MessageId")]
        public long MessageId { get; set; }

        /// <summary>
        /// Uses the same non-ASCII JSON key as the other message models, so rows from this model
        /// and the inbox model share the same row key.
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }


        [Display(Name = "شناسه کاربر")]
        [JsonIgnore]
        public string ReceiverUserId { get; set; }

        [Display(Name = "شناسه فرستنده")]
        [JsonIgnore]
        public string SenderUserId { get; set; }


        [Display(Name = "فرستنده")]
        [JsonPropertyName("SenderName")]
        public string SenderName { get; set; }

        [Display(Name = "زمان ارسال")]
        [JsonPropertyName("PersianSendDateTime")]
        public string PersianSendDateTime { get; set; }

        /// <summary>
        /// StatusTypeName, StatusType and Status are set independently, and this class does nothing
        /// to prevent a mismatch between them.
        /// </summary>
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

        [Display(Name = "گیرندگان")]
        [JsonPropertyName("Receivers")]
        public string Receivers { get; set; }

        [Display(Name = "Status")]
        [JsonPropertyName("Status")]
        public int Status { get; set; }
    }

}

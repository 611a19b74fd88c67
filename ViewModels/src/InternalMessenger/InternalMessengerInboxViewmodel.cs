/*
 * Describes one row in a list of received messages. Each row pairs sender, subject and number with
 * send, read and reply times as formatted strings, plus two separate status values. The user ids
 * are hidden from JSON, while the display names and a receivers string are exposed.
 */
using Entities.InternalMessenger;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.InternalMessenger
{

    /// <summary>
    /// Title:
    /// InternalMessengerInboxViewmodel
    /// Description:
    /// View Model پیغام های دریافت شده
    /// </summary>
    public class InternalMessengerInboxViewmodel : CommonViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        [Display(Name = "MessageId")]
        [JsonPropertyName("MessageId")]
        public long MessageId { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }


        /// <summary>
        /// ReceiverUserId and SenderUserId are never written to or read from JSON, so they are set
        /// only through code or non-JSON binding.
        /// </summary>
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

        [Display(Name = "زمان خواندن")]
        [JsonPropertyName("PersianReadDateTime")]
        public string PersianReadDateTime { get; set; }

        [Display(Name = "زمان پاسخ")]
        [JsonPropertyName("PersianReplyDateTime")]
        public string PersianReplyDateTime { get; set; }

        /// <summary>
        /// StatusType, its display text StatusTypeName and the integer Status are three independent
        /// properties. Nothing here keeps them consistent, so each must be set separately.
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

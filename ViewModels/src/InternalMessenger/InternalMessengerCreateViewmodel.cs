/*
 * Holds the data for composing a message. Model validation requires the receiver array and the
 * subject, and attached files arrive as IFormFile entries from a multipart form. Only properties
 * not marked JsonIgnore appear in JSON, under the names their attributes give. It also inherits
 * whatever CommonViewmodel carries.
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
    /// InternalMessengerCreateViewmodel
    /// Description:
    /// View Model ایجاد
    /// </summary>
    public class InternalMessengerCreateViewmodel : CommonViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        [Display(Name = "MessageId")]
        [JsonPropertyName("MessageId")]
        public long MessageId { get; set; }

        /// <summary>
        /// The JSON key for Row is the non-ASCII text in the attribute, so clients reading the row
        /// number must use that exact key and not "Row".
        /// </summary>
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        /// <summary>
        /// Required rejects only a null array, so an empty array with zero receivers still passes
        /// validation. The Display name fills the {0} placeholder of the error message. JsonIgnore
        /// affects System.Text.Json alone, so form binding still fills this property.
        /// </summary>
        [Display(Name = "گیرنده / گیرندگان")]
        [JsonIgnore]
        [Required(ErrorMessage = "لطفا {0} را مشخص نمایید")]
        public string[] ReceiverUserIds { get; set; }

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

        [Display(Name = "وضعیت")]
        [JsonPropertyName("StatusName")]
        public string StatusTypeName { get; set; }

        [Display(Name = "وضعیت")]
        [JsonPropertyName("StatusType")]
        public MessageStatusType StatusType { get; set; }

        [Display(Name = "موضوع")]
        [JsonPropertyName("Subject")]
        [Required(ErrorMessage = "لطفا {0} را تعیین نمایید")]
        public string Subject { get; set; }

        [Display(Name = "شماره")]
        [JsonPropertyName("MessageNo")]
        public string MessageNo { get; set; }

        [Display(Name = "پیوست")]
        [JsonPropertyName("Files")]
        public List<IFormFile> Files { get; set; }
    }
}

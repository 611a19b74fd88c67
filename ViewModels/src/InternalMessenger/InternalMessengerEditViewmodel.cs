/*
 * Holds the input for changing a message. As when composing, the receiver array and the subject
 * are required, and it can carry both attachment metadata and new IFormFile uploads. It has no
 * MessageId or status fields, so the message is identified only by Id.
 */
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;

namespace ViewModels.InternalMessenger
{

    /// <summary>
    /// Title:
    /// InternalMessengerEditViewmodel
    /// Description:
    /// View Model ویرایش پیام داخلی
    /// </summary>
    public class InternalMessengerEditViewmodel : CommonViewmodel
    {
        [Display(Name = "شناسه")]
        [JsonPropertyName("Id")]
        public long Id { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        /// <summary>
        /// As when composing, Required fails only when the array is null, not when it is empty. The
        /// Display name is substituted for {0} in the error message.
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


        [Display(Name = "موضوع")]
        [JsonPropertyName("Subject")]
        [Required(ErrorMessage = "لطفا {0} را تعیین نمایید")]
        public string Subject { get; set; }

        [Display(Name = "شماره")]
        [JsonPropertyName("MessageNo")]
        public string MessageNo { get; set; }

        public List<FileAttachmentViewmodel> Attachment { get; set; }

        [Display(Name = "پیوست")]
        [JsonPropertyName("Files")]
        public List<IFormFile> Files { get; set; }
    }
}

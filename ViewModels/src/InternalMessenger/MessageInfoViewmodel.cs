/*
 * Holds one receiver's record: a name plus read and reply times as formatted strings. It has no
 * validation or JSON attributes, so serialization uses the property names under the active naming
 * policy.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels.InternalMessenger
{

    /// <summary>
    /// Title:
    /// MessageInfoViewmodel
    /// Description:
    /// View Model اطلاعات پیام
    /// </summary>
    public class MessageInfoViewmodel
    {
        public long Id { get; set; }

        [Display(Name = "گیرنده")]
        public string ReceiverName { get; set; }

        [Display(Name = "زمان خواندن")]
        public string PersianReadDateTime { get; set; }

        [Display(Name = "زمان پاسخ")]
        public string PersianReplyDateTime { get; set; }
    }

}

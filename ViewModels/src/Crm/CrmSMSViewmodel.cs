/*
 * Holds one SMS message row for listing, with title, content, insert and send dates, a visitor
 * date range, and location and contact type names. The contact type id and the receiver and
 * delivered counts are JsonIgnore, so they stay out of the JSON output.
 */
using ViewModels.CommonViewModels;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using ViewModels.ReportRequiermentsViewModels;

namespace ViewModels.Crm
{
    public class CrmSMSViewmodel : CommonViewmodel
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        /// <summary>
        /// Hides the inherited Title, as PersianInsertDate below does too, so both get their own
        /// JSON names; MaxLength caps Title at 50 and Content at 1000 characters.
        /// </summary>
        [Display(Name = "عنوان")]
        [JsonPropertyName("Title")]
        [MaxLength(50)]
        public string Title { get; set; }


        [Display(Name = "محتوای پیام")]
        [JsonPropertyName("Content")]
        [MaxLength(1000)]
        public string Content { get; set; }

        [Display(Name = "تاریخ ثبت")]
        [JsonPropertyName("PersianInsertDate")]
        public string PersianInsertDate { get; set; }

        [Display(Name = "تاریخ ارسال")]
        [JsonPropertyName("PersianSentDate")]
        public string PersianSentDate { get; set; }

        [Display(Name = "مراجعین از تاریخ")]
        [JsonPropertyName("PersianFromDate")]
        public string PersianFromDate { get; set; }

        [Display(Name = "تا تاریخ")]
        [JsonPropertyName("PersianToDate")]
        public string PersianToDate { get; set; }

        [JsonPropertyName("ParentLocationName")]
        public string ParentLocationName { get; set; }

        [JsonPropertyName("SubLocationName")]
        public string SubLocationName { get; set; }

        [JsonPropertyName("ContactTypeName")]
        public string ContactTypeName { get; set; }


        [JsonIgnore]
        public int ContactTypeId { get; set; }

        [JsonIgnore]
        public int ReceiverQty { get; set; }

        [JsonIgnore]
        public int DeliveredQty { get; set; }
    }
}

/*
 * Holds the create and edit form for an SMS message: a parent center, title, content, a visitor
 * date range, and the chosen location ids together with the location tree they are picked from.
 */
using ViewModels.CommonViewModels;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using ViewModels.ReportRequiermentsViewModels;

namespace ViewModels.Crm
{
    public class CrmSMSCEViewmodel : CommonViewmodel
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        [JsonPropertyName("ParentLocationId")]
        public int ParentLocationId { get; set; }

        [Display(Name = "نام مرکز")]
        [JsonPropertyName("ParentLocationName")]
        public string ParentLocationName { get; set; }

        /// <summary>
        /// Hides the inherited virtual Title instead of overriding it, adding a 50 character limit
        /// and the JSON name Title.
        /// </summary>
        [Display(Name = "عنوان")]
        [JsonPropertyName("Title")]
        [MaxLength(50)]
        public string Title { get; set; }


        [Display(Name = "محتوای پیام")]
        [JsonPropertyName("Content")]
        [MaxLength(1000)]
        public string Content { get; set; }

        [Display(Name = "مراجعین از تاریخ")]
        [JsonPropertyName("PersianFromDate")]
        public string PersianFromDate { get; set; }

        [Display(Name = "تا تاریخ")]
        [JsonPropertyName("PersianToDate")]
        public string PersianToDate { get; set; }

        /// <summary>
        /// Required fails only when the array is null; an empty array passes. The {0} placeholder
        /// is filled with the display name.
        /// </summary>
        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationIds")]
        [Required(ErrorMessage = "انتخاب کردن '{0}' الزامی است")]
        public int[] LocationIds { get; set; }

        [JsonPropertyName("LocationsList")]
        public TreeViewmodel<int> LocationsList { get; set; }
    }
}

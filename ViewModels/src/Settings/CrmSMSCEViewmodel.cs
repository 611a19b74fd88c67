/*
 * Form and grid model for a message tied to a parent location: a title, the content, a from/to
 * date range held as strings, and the selected locations together with a location tree.
 */
using ViewModels.CommonViewModels;
using ViewModels.ReportRequiermentsViewModels;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.Settings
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
        /// MaxLength limits Title to 50 characters and Content to 1000 during validation.
        /// </summary>
        [MaxLength(50)]
        [Display(Name = "عنوان")]
        [JsonPropertyName("Title")]
        public string Title { get; set; }

        [MaxLength(1000)]
        [Display(Name = "محتوای پیام")]
        [JsonPropertyName("Content")]
        public string Content { get; set; }

        [Display(Name = "مراجعین از تاریخ")]
        [JsonPropertyName("PersianFromDate")]
        public string PersianFromDate { get; set; }

        [Display(Name = "تا تاریخ")]
        [JsonPropertyName("PersianToDate")]
        public string PersianToDate { get; set; }

        /// <summary>
        /// Required rejects only a null array. An empty array still passes validation.
        /// </summary>
        [Display(Name = "مکان مراجعه")]
        [JsonPropertyName("LocationIds")]

        [Required(ErrorMessage = "انتخاب کردن '{0}' الزامی است")]
        public int[] LocationIds { get; set; }
        /// <summary>
        /// Location tree with int keys, serialized alongside the selected ids.
        /// </summary>
        [JsonPropertyName("LocationsList")]
        public TreeViewmodel<int> LocationsList { get; set; }
    }
}

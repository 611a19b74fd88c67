/*
 * Selects a year and a Persian month at a location; PersianMonthEnum comes from the static import
 * of DateCoordinatorForReport.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using static DateCoordinatorForReport;

namespace ViewModels.HumanResourceViewmodels
{
    public class ActivateFishSalaryViewmodel
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        /// <summary>
        /// Range accepts 1 through 1410 inclusive, so the int default 0 fails here even though
        /// Required cannot reject it.
        /// </summary>
        [JsonPropertyName("سال")]
        [Required(ErrorMessage = "سال را صحیح وارد نمایید")]
        [Range(1, 1410)]
        [Display(Name = "سال")]
        public int Year_ { get; set; }

        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }

        [JsonPropertyName("ماه")]
        [Display(Name = "ماه")]
        public PersianMonthEnum PersianMonth { get; set; }

        /// <summary>
        /// NotMapped keeps this row number out of Entity Framework mapping.
        /// </summary>
        [NotMapped]
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
    }
}

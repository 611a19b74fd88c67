/*
 * Carries one disease-history entry to the UI or JSON: a name, an optional parent for grouping, a
 * row number and an active flag, while the image and the child entity list stay out of JSON.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

using Entities.HIS;

using ViewModels.CommonViewModels;

namespace ViewModels.HIS.HisAdmin
{
    public class DiseaseHistoryViewmodel
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }

        /// <summary>
        /// Fails on null, empty or blank text, and {0} in the message is replaced by the Display
        /// name.
        /// </summary>
        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        [Required(ErrorMessage = "وارد نمودن {0} الزامی است.")]
        public string DiseaseName { get; set; }
        [JsonIgnore]
        public string Image { get; set; }
        [JsonPropertyName("PID")]
        public int? ParentId { get; set; }

        /// <summary>
        /// Left out of the JSON when null, so an entry with no group has no key for it.
        /// </summary>
        [Display(Name = "گروه")]
        [JsonPropertyName("گروه")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string ParentName { get; set; }
        [JsonIgnore]
        public virtual List<DiseaseHistory> DiseaseHistories { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }

        [Display(Name = "فعال / غیرفعال")]
        [JsonPropertyName("IsActive")]
        public virtual bool IsActive { get; set; }
    }
}

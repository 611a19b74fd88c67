/*
 * Carries one doctor's row in a location listing: JSON output uses the Persian labels as keys, and
 * the data annotations check the name and registration fields when the class binds form input.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ViewModels.Location
{
    public class LocationDoctorsShowViewmodel
    {
        /// <summary>
        /// Excluded from JSON in both directions, so the row version never travels in this shape.
        /// </summary>
        [JsonIgnore]
        public Byte[] RowVersion { get; set; }

        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
        [JsonPropertyName("Id")]
        public int DoctorID { get; set; }

        [Display(Name = "نام")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        [JsonPropertyName("نام")]
        public string FirstName { get; set; }

        [Display(Name = "نام خانوادگی")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [MinLength(2)]
        [MaxLength(50)]
        [JsonPropertyName("نام خانوادگی")]
        public string LastName { get; set; }

        /// <summary>
        /// Range(1, 999000) is what rejects an unset number: an int defaults to 0, which Required
        /// alone never flags.
        /// </summary>
        [Display(Name = "نظام پزشکی")]
        [Required(ErrorMessage = "وارد کردن ' {0}'الزامی است")]
        [Range(1, 999000)]
        [JsonPropertyName("نظام پزشکی")]
        public int RegisterationNo { get; set; }

        public string LocationName { get; set; }
    }
}

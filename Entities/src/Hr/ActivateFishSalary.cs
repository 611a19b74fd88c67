/*
 * A row that pairs one location with a year and a Persian month, described as activating the pay
 * slip. It serializes with Persian JSON property names and keeps the Locations navigation out of
 * JSON, so only LocationId travels.
 */
using Entities.LocationsEntities;
using System;
using Entities.Person;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel;
using Entities.BaseEntities;


namespace Entities.Hr
{
    [Description("فعال کردن فیش حقوقی")]
    public class ActivateFishSalary : BaseEntity
    {
        [JsonPropertyName("Id")]
        public int Id { get; set; }
        /// <summary>
        /// Range allows 1 through 1410, so 1403 passes, while an unset value of 0 or a value of
        /// 1411 fails validation.
        /// </summary>
        [JsonPropertyName("سال")]
        [Required(ErrorMessage = "سال را صحیح وارد نمایید")]
        [Range(1, 1410)]
        [Display(Name = "سال")]
        public int Year_ { get; set; }
        [JsonPropertyName("LocationId")]
        public int LocationId { get; set; }
        [JsonIgnore]
        public Locations Locations { get; set; }
        [JsonPropertyName("ماه")]
        [Display(Name = "ماه")]
        public DateCoordinatorForReport.PersianMonthEnum PersianMonth { get; set; }
        /// <summary>
        /// Not mapped to a column, so the row number lives only in memory and in JSON.
        /// </summary>
        [NotMapped]
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
    }
}

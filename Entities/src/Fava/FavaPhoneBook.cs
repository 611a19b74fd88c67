/*
 * Records a phone book contact: first and last name, up to three phones of at most 15 characters
 * each, and a bio and a description of at most 150 characters each. It does not derive from
 * BaseEntity, so its Description stands alone. Each field carries a Persian display name and JSON
 * name, while the identifier is serialized as "Id".
 */
using Common;
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.Fava
{
    public class FavaPhoneBook
    {
        [JsonPropertyName("Id")]
        public int FavaPhoneBookId { get; set; }

        [MaxLength(50)]
        [Display(Name = "نام")]
        [JsonPropertyName("نام")]
        public string FirstName { get; set; }

        [MaxLength(50)]
        [Display(Name = "نام خانوادگی")]
        [JsonPropertyName("نام خانوادگی")]
        public string LastName { get; set; }

        [MaxLength(15)]
        [Display(Name = "تلفن 1")]
        [JsonPropertyName("تلفن1")]
        public string Phone1 { get; set; }

        [MaxLength(15)]
        [Display(Name = "تلفن 2")]
        [JsonPropertyName("تلفن2")]
        public string Phone2 { get; set; }

        [MaxLength(15)]
        [Display(Name = "تلفن 3")]
        [JsonPropertyName("تلفن3")]
        public string Phone3 { get; set; }

        [MaxLength(150)]
        [Display(Name = "خلاصه")]
        [JsonPropertyName("خلاصه")]
        public string Bio { get; set; }

        [MaxLength(150)]
        [Display(Name = "شرح")]
        [JsonPropertyName("شرح")]
        public string Description { get; set; }

        /// <summary>
        /// NotMapped keeps Row out of the database, so its value is never stored. Its JSON name
        /// still writes it into serialized output.
        /// </summary>
        [NotMapped]
        [JsonPropertyName("ردیف")]
        public int Row { get; set; }
    }
}
